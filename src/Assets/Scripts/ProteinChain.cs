/*
 * Animates the end of a SpriteShape spline. Every ChangeRate seconds a coroutine picks a random
 * head position inside ValidPositions and a random left tangent. Each frame, Update moves the last
 * point and its tangent toward those targets at MovementRate and RotationRate units per second.
 * Start reads the last point's authored position and tangent, so the motion begins from the drawn
 * shape.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.U2D;

public class ProteinChain : MonoBehaviour
{
    public float ChangeRate = 5f;
    public float MovementRate = 1f;
    public float RotationRate = 1f;
    public Rect ValidPositions = new Rect(0, 0, 1, 1);
    private Vector3 CurrentHeadPosition;
    private Vector3 TargetHeadPosition;
    private Vector3 CurrentTangent;
    private Vector3 TargetTangent;
    private SpriteShapeController ssc;

    void Start()
    {
        ssc = GetComponent<SpriteShapeController>();
        Spline s = ssc.spline;
        int lastIndex = s.GetPointCount() - 1;
        // Current and target start equal, so the head stays still until the first target is
        // picked.
        CurrentHeadPosition = TargetHeadPosition = s.GetPosition(lastIndex);
        CurrentTangent = TargetTangent = s.GetLeftTangent(lastIndex);

        StartCoroutine(SetNewTarget());
    }

    // Update is called once per frame
    void Update()
    {
        Spline s = ssc.spline;
        int lastIndex = s.GetPointCount() - 1;
        CurrentHeadPosition = Vector3.MoveTowards(CurrentHeadPosition, TargetHeadPosition, MovementRate * Time.deltaTime);
        CurrentTangent = Vector3.MoveTowards(CurrentTangent, TargetTangent, RotationRate * Time.deltaTime);
        s.SetPosition(lastIndex, CurrentHeadPosition);
        s.SetLeftTangent(lastIndex, CurrentTangent);
    }

    private IEnumerator SetNewTarget()
    {
        while (true) {
            yield return new WaitForSeconds(ChangeRate);

            // Spline points are local to this object, which matches the gizmo drawing the rect
            // offset by transform.position.
            TargetHeadPosition = new Vector3(Random.Range(ValidPositions.xMin, ValidPositions.xMax), Random.Range(ValidPositions.yMin, ValidPositions.yMax), 0);
            // Each component is in -1..1 and is then doubled, so the tangent components fall in
            // -2..2.
            TargetTangent = (new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0)) * 2f;
        }
    }

    private void OnDrawGizmosSelected()
    {
        // Draws the rect's four edges in world space so the reachable area shows when the object
        // is selected.
        var a = transform.position + new Vector3(ValidPositions.x, ValidPositions.y, 0);
        var b = a + new Vector3(ValidPositions.width, 0, 0);
        var c = a + new Vector3(0, ValidPositions.height, 0);
        var d = a + new Vector3(ValidPositions.width, ValidPositions.height, 0);
        Gizmos.DrawLine(a, b);
        Gizmos.DrawLine(a, c);
        Gizmos.DrawLine(c, d);
        Gizmos.DrawLine(b, d);
    }
}
