using UnityEngine;

public class CrystalLaser : Projectile
{
    public Transform Origin;

    private void OnTriggerEnter2D(Collider2D crystal)
    {
        if (crystal.transform == Origin) {
            return;
        }

        var cr = crystal.GetComponent<Crystal>();
        if (cr != null) {
            cr.Receive(this);
        }
    }
}
