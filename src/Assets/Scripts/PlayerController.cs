/*
 * Each physics step, turns the body toward the mouse pointer and pushes it forward. Damage removes
 * one hitpoint and updates the health display. It then either dies at zero or starts a recoil that
 * knocks the body back and ignores further hits for InvulnerabilityTime. Death saves the high
 * score, shows the game-over screen and spawns a corpse with the player's motion for the camera to
 * follow.
 */
using System.Collections;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public float ForwardSpeed = 1f;
    public float TurnFactor = 1f;
    [SerializeField] private int MaxHP = 3;
    [SerializeField] private float InvulnerabilityTime = 1f;
    [SerializeField] private float RecoilStrength = 1f;
    private int hitpoints;

    private bool isRecoiling = false;

    [SerializeField] private GameObject GameOverScreen;
    [SerializeField] private HealthIndicator HealthBar;
    [SerializeField] private GameObject Corpse;

    // Objects and refs//
    private Rigidbody2D rb;
    private SpriteRenderer sr;
    private Camera cam;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        sr = GetComponent<SpriteRenderer>();
        cam = Camera.main;
        hitpoints = MaxHP;
    }

    private void Update()
    {
        if (GameController.IsPaused) { return; }
    }

    private void FixedUpdate()
    {
        // Torque grows with the signed angle in radians; for example, a pointer 90 degrees to the
        // left with TurnFactor 1 gives about 1.57, counter-clockwise.
        float Turn = AngleDifference() * TurnFactor;
        rb.AddTorque(Turn);
        rb.AddRelativeForce(Vector2.up * ForwardSpeed);
    }

    private float AngleDifference()
    {
        var mousepos = cam.ScreenToWorldPoint(Input.mousePosition);
        float angle = Vector2.SignedAngle(transform.up, mousepos - transform.position);
        return angle * Mathf.Deg2Rad;
    }

    public void Damage(Vector2 normal)
    {
        // Hits during recoil are ignored, which gives the invulnerability window.
        if (isRecoiling) { return; }
        hitpoints -= 1;
        HealthBar.SetHealthLevel(hitpoints, MaxHP);
        if (hitpoints == 0) {
            Die();
        }
        else {
            StartCoroutine(Recoil(normal));
        }
    }

    public void Heal()
    {
        if (hitpoints < MaxHP) {
            hitpoints += 1;
        }
        HealthBar.SetHealthLevel(hitpoints, MaxHP);
    }

    public void Die()
    {
        GameController.SaveHighScore();
        GameOverScreen.SetActive(true);

        GameObject corpse = Instantiate(Corpse, transform.position, transform.rotation);

        Rigidbody2D crb = corpse.GetComponent<Rigidbody2D>();
        crb.velocity = rb.velocity;
        crb.angularVelocity = rb.angularVelocity;

        // Moves the camera's follower onto the corpse before this object is destroyed; otherwise
        // the follower would lose its target and remove itself.
        cam.GetComponent<GuyFollower>().LittleGuy = crb.transform;

        Destroy(this.gameObject);
    }

    IEnumerator Recoil(Vector2 normal)
    {
        isRecoiling = true;
        sr.color = Color.red;
        // Clears the current motion so the impulse alone sets the knockback.
        rb.angularVelocity = 0f;
        rb.velocity = Vector2.zero;
        rb.AddForce(normal * RecoilStrength, ForceMode2D.Impulse);
        yield return new WaitForSeconds(InvulnerabilityTime);
        sr.color = Color.white;
        isRecoiling = false;
    }
}
