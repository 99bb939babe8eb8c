/*
 * Turns a received projectile into a laser fired toward Target. Start computes the spawn point and
 * angle once, and each Receive destroys the incoming projectile and spawns a Laser whose Origin is
 * this transform.
 */
using System.Linq;
using UnityEngine;

public class Crystal : MonoBehaviour
{
    public Transform Target;
    public GameObject Laser;

    private Vector3 SpawnPoint;
    private float SpawnRotation;

    void Start()
    {
        // Hits are ordered from Target outward, so Last is the hit nearest this object's centre.
        SpawnPoint = Physics2D.LinecastAll(Target.position, transform.position).Last().point;
        SpawnRotation = Vector2.SignedAngle(Vector2.up, Target.position - transform.position);
    }

    public void Receive(Projectile p)
    {
        Destroy(p.gameObject);
        Fire();
    }

    private void Fire()
    {
        GameObject laser = Instantiate(Laser, SpawnPoint, Quaternion.Euler(0, 0, SpawnRotation));
        laser.GetComponent<CrystalLaser>().Origin = transform;
    }
}
