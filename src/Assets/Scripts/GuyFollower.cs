/*
 * Tracks LittleGuy's x and y each frame, keeps its own z, and removes itself once the target is
 * gone.
 */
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
        var guyPos = LittleGuy.position;
        transform.position = new Vector3(guyPos.x, guyPos.y, transform.position.z);
    }
}
