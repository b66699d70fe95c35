/*
 * A trigger sphere around an effect turret whose radius follows the turret's range. It forwards
 * each enter and exit of another collider to the turret's ColliderEffectEvent.
 */
using UnityEngine;

public class TurretAreaOfEffectCollider : MonoBehaviour {
	public TurretEffect turret;
	private SphereCollider sphereCollider;

	public void Start() {
		sphereCollider = GetComponent<SphereCollider>();
		_SetColliderSize();
	}

	private void _SetColliderSize() {
		sphereCollider.radius = turret.GetRange() * 2; // for some reason a multiplier needed to be added
	}

	public void Upgrade() {
		_SetColliderSize();
	}

	public void OnTriggerEnter(Collider collider) {
		turret.ColliderEffectEvent(collider, true);
	}

	public void OnTriggerExit(Collider collider) {
		turret.ColliderEffectEvent(collider, false);
	}
}
