/*
 * Plain projectile that moves toward the target's last known position. When within one step of it,
 * the bullet deals single-target damage and despawns.
 */
using UnityEngine;

public class BulletMachineGun : Bullet
{
    public override void BulletUpdate()
    {

        base.BulletUpdate();

        float distThisFrame = this.GetTurret().GetBulletSpeed() * Time.deltaTime;

        Vector3 targetPosition = this.GetTargetPosition();
        this.transform.position = Vector3.MoveTowards(this.transform.position, targetPosition, distThisFrame);

        if ((this.GetTargetPosition() - this.transform.position).magnitude <= distThisFrame)
        {
            // If the target died or was reused meanwhile, Damage does nothing, but the bullet
            // still despawns.
            this.Damage();
            SimplePool.Despawn(this.gameObject);
            return;
        }

    }
}
