/*
 * A shooting turret whose bullets are spawned as children of the fire point at its local origin,
 * so they move with the fire point instead of starting from a world position.
 */
using UnityEngine;

public class TurretShootLocal : TurretShooting {
	protected override void _Shoot(Transform firePoint) {
		if (firePoint == null) {
			return;
		}
		var bullet = SimplePool.Spawn(bulletPrefab, Vector3.zero, Quaternion.Euler(Vector3.zero));
		var bulletComponent = bullet.GetComponent<Bullet>();
		bullet.transform.SetParent(firePoint, false);
		bullet.transform.localPosition = new Vector3(0, 0, 0);

		if (bulletComponent != null) {
			bulletComponent.Seek(this, target);
		}
	}
}
