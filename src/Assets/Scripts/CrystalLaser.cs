/*
 * A projectile that hands itself to any Crystal it touches, except the one that fired it.
 */
using UnityEngine;

public class CrystalLaser : Projectile
{
    public Transform Origin;

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.transform == Origin) {
            return;
        }

        var cr = collider.GetComponent<Crystal>();
        if (cr != null) {
            cr.Receive(this);
        }
    }
}
