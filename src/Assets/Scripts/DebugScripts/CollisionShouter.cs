using UnityEngine;

public class CollisionShouter : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D fuck)
    {
        Debug.Log(fuck);
    }
}
