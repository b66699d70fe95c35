using UnityEngine;

/// <summary>
/// Picks what a turret shoots at: it keeps a valid target while it stays in range, otherwise takes
/// the nearest valid unit in range, and turns the turret toward it. Without a LevelLoader (store
/// and photo scenes) there is no target.
/// </summary>
public abstract class TurretTarget : TurretComponent {
	[HideInInspector]
	public Transform target;

	public override void Update() {
		base.Update();
		if (IsPaused() || IsStunned()) {
			return;
		}
		if (!_hasTarget() || !IsInRange(target.gameObject)) {
			target = _GetNearestTarget();
		}
		if (target != null) {
			var direction = target.position - transform.position;
			direction.y = 0f;
			if (direction != Vector3.zero) {
				transform.rotation = Quaternion.LookRotation(direction);
			}
		}
	}

	private Transform _GetNearestTarget() {
		Transform nearest = null;
		var levelLoader = Constant.GetLevelLoader();
		if (levelLoader == null) {
			return null;
		}
		levelLoader.ForeachUnit(unit => {
			if (!IsValidTarget(unit.gameObject) || !IsInRange(unit.gameObject)) {
				return;
			}
			if (nearest == null || Vector3.Distance(transform.position, unit.transform.position) < Vector3.Distance(transform.position, nearest.position)) {
				nearest = unit.transform;
			}
		});
		return nearest;
	}

	protected bool _hasTarget() {
		return target != null && IsValidTarget(target.gameObject);
	}

	/// <summary>
	/// An alive unit the turret's stats let it hit, flying or on the ground.
	/// </summary>
	public bool IsValidTarget(GameObject unitObject) {
		var unit = unitObject.GetComponent<UnitComponent>();
		if (unit == null || !unit.IsAlive()) {
			return false;
		}
		return unit.GetMovementComponent().Flying() ? stats.canTargetFlying : stats.canTargetGround;
	}
}
