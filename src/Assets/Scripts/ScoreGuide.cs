/*
 * Rotates this object each frame to point from the screen centre toward the current
 * ScoreZone.Elect.
 */
using UnityEngine;

public class ScoreGuide : MonoBehaviour
{
    void Update()
    {
        transform.localEulerAngles = new Vector3(0f, 0f, AngleToTarget());
    }

    private float AngleToTarget()
    {
        // Viewport (0.5, 0.5) is the centre of the main camera's view.
        var camPos = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0f));
        var diff = (Vector2)(ScoreZone.Elect.transform.position - camPos);

        // we should ignore the position of this object

        return Vector2.SignedAngle(Vector2.up, diff);
    }
}
