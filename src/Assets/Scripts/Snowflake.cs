/*
 * Launches this body once at Speed, StartingAngle degrees counter-clockwise from the x axis.
 */
using UnityEngine;

public class Snowflake : MonoBehaviour
{
    public float Speed = 1f;
    public float StartingAngle = 45f;
    private Rigidbody2D rb;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        float rad = StartingAngle * Mathf.Deg2Rad;
        rb.velocity = new Vector2(Mathf.Cos(rad), Mathf.Sin(rad)) * Speed;
    }
}
