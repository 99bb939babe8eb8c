using UnityEngine;

public class GuyFollower : MonoBehaviour
{
    public Transform LittleGuy;

    void Update()
    {
        if(LittleGuy == null) {
            Destroy(this);
            return;
        }
        var me = LittleGuy.position;
        transform.position = new Vector3(me.x, me.y, transform.position.z);
    }
}
