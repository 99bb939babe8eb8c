using UnityEngine;

public class DirectionGizmo : MonoBehaviour
{
    public float size = 10f;

    // Update is called once per frame
    void Update()
    {
        // Green is local up, the direction things move. Red is local right. Each ray lasts one
        // frame.
        Debug.DrawRay(transform.position, transform.up * size, Color.green);
        Debug.DrawRay(transform.position, transform.right * size, Color.red);
    }
}
