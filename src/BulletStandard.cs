/*
 * A bullet that moves straight toward its target's position at the turret's bullet speed each
 * frame. When it would reach the target within a frame, it deals damage and returns itself to the
 * pool.
 */
using UnityEngine;

public class BulletStandard : Bullet {
	public override void BulletUpdate() {
		base.BulletUpdate();
		var overTarget = GetTargetPosition();
		overTarget.y = targetHeight;
		var direction = GetTargetPosition() - transform.position;
		var distanceThisFrame = GetTurret().GetBulletSpeed() * Time.deltaTime;

		// If the remaining distance is at most this frame's step, the bullet hits instead of
		// overshooting.
		if (direction.magnitude <= distanceThisFrame) {
			OnHit();
			return;
		}

		transform.Translate(direction.normalized * (distanceThisFrame), Space.World);
		transform.LookAt(target);
	}

	public virtual void OnHit() {
		Damage();
		SimplePool.Despawn(gameObject);
	}
}
