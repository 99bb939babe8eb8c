/*
 * Logs every 2D collision this object enters, for debugging.
 */
using UnityEngine;

public class CollisionShouter : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D collision)
    {
        Debug.Log(collision);
    }
}
