/*
 * Moves along its own up axis at Speed by resetting velocity each physics step, and destroys
 * itself after Lifetime seconds if that is positive.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    public float Speed = 1f;
    public float Lifetime = 0f;
    private Rigidbody2D rb;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        if (Lifetime > 0) { Destroy(this.gameObject, Lifetime); }
    }

    private void FixedUpdate()
    {
        rb.velocity = transform.up * Speed;
    }
}
