/*
 * Damages any player that enters this trigger, passing the offset from this object to the player
 * as the knockback direction.
 */
using UnityEngine;

public class Hurtbox : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collider)
    {
        PlayerController pc = collider.gameObject.GetComponent<PlayerController>();
        if (pc != null) {
            Vector2 damageOffset = collider.transform.position - transform.position;
            pc.Damage(damageOffset);
        }
    }
}
