/*
 * While enabled, spawns Fireball at this position every Interval seconds, each rotated Angle
 * degrees further than the last.
 */
using System.Collections;
using UnityEngine;

public class FireSpewer : MonoBehaviour
{
    public float Interval = 1f;
    public float Angle = 20f;
    public GameObject Fireball;
    private Coroutine cr;

    private float currentangle = 0f;

    private void OnEnable()
    {
        cr = StartCoroutine(Spitfire());
    }

    private void OnDisable()
    {
        // The accumulated angle is kept, so a later enable continues the rotation from where it
        // stopped.
        StopCoroutine(cr);
    }

    private IEnumerator Spitfire()
    {
        while (true) {
            yield return new WaitForSeconds(Interval);
            currentangle += Angle;
            // spawn a fireball every interval
            Instantiate(Fireball, transform.position, Quaternion.Euler(0, 0, currentangle));
        }
    }
}
