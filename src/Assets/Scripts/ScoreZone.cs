/*
 * Keeps one active scoring area among several placed ones. Every ScoreZone records its position in
 * a shared list; the first to start becomes Elect and the rest destroy themselves. Score builds
 * while the player stays inside. On exit after earning MinimumScore, the player heals and the zone
 * jumps to another recorded position.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScoreZone : MonoBehaviour
{
    private static List<Vector3> Locations = new List<Vector3>();
    public static GameObject Elect = null;
    public float MinimumScore = 1000f;
    private float GivenScore;

    private void Awake()
    {
        // Statics outlive scene reloads, so Awake clears state left from the last load before any
        // Start adds positions.
        if (Locations.Count > 0) {
            Debug.Log("Clearing list");
            Locations.Clear();
        }
        if (Elect) {
            Elect = null;
        }
    }

    void Start()
    {
        Locations.Add(transform.position);
        if (Elect == null) {
            Elect = gameObject;
        }
        else {
            Destroy(gameObject);
        }
    }

    private void OnTriggerStay2D(Collider2D littleguy)
    {
        if (littleguy.GetComponent<PlayerController>() == null) { return; }
        var guyrb = littleguy.GetComponent<Rigidbody2D>();
        float angledif = Mathf.Abs(Vector2.Dot(littleguy.transform.up, guyrb.velocity.normalized));
        // Rewards sideways motion. angledif is the absolute cosine between facing and velocity, so
        // at speed 5, moving straight ahead scores 10*floor(1*5) = 50, and moving sideways scores
        // 10*floor(4*5) = 200.
        float newScore = 10 * Mathf.Floor(Mathf.Pow(2f - angledif, 2f) * guyrb.velocity.magnitude);
        GivenScore += newScore;
        GameController.score += newScore;
    }

    private void OnTriggerExit2D(Collider2D littleguy)
    {
        PlayerController pc = littleguy.GetComponent<PlayerController>();
        if (pc == null) { return; }
        if (GivenScore < MinimumScore) { return; }

        pc.Heal();
        GivenScore = 0;
        Vector3 newloc;
        // Rerolls until it picks a different position, unless only one exists.
        do {
            newloc = Locations[Random.Range(0, Locations.Count)];
        }
        while (newloc == transform.position && Locations.Count > 1);
        transform.position = newloc;
    }
}
