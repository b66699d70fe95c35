/*
 * A turret that applies an area effect instead of shooting. Ice slows units, while DamageBoost and
 * RangeBoost raise the damage or range of shooting turrets. A child trigger collider reports who
 * enters and leaves, and ColliderEffectEvent routes each event by effectType to the matching
 * handler. A child projector shows the area at the current range, shrinks to 0 while stunned and
 * is switched off outside a game. The boost other turrets read drops to 0 while this turret is
 * stunned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TurretEffect : TurretComponent {
	public Effect effectType;
	private TurretAreaOfEffectCollider turretAreaOfEffectCollider;
	private Projector areaOfEffectProjector;

	public enum Effect {
		Ice,
		DamageBoost,
		RangeBoost
	}

	public override void Awake() {
		base.Awake();
		turretAreaOfEffectCollider = _GetAreaOfEffect().GetComponent<TurretAreaOfEffectCollider>();
		// Outside a game the projector is hidden and its reference dropped, so later size updates
		// do nothing.
		areaOfEffectProjector = GetComponentsInChildren<Projector>()[0];
		if (Constant.GetGameManager() == null) {
			_SetProjectorSize(0f);
			areaOfEffectProjector = null;
		}
	}

	protected override void _SwapTurretBody() {
		// Only old body children are destroyed; the projector and area collider survive the swap.
		foreach (Transform child in transform) {
			if (child.gameObject.name == "Projector" ||
				child.gameObject.name == "TurretAreaOfEffectCollider") {
				continue;
			}
			Destroy(child.gameObject);
		}
		var swapBody = (GameObject)GameObject.Instantiate(Constant.GetObject(stats.upgradeMeshes[stats.currentLevel]));
		swapBody.transform.SetParent(transform, false);
	}

	public override void Start() {
		base.Start();
		_SetProjectorSize(GetRange());
	}

	public override void Update() {
		base.Update();
		if (areaOfEffectProjector != null) {
			// Sizes below 1 count as hidden, so leaving a stun restores the range-sized area.
			if (IsStunned() && areaOfEffectProjector.orthographicSize > 0f) {
				_SetProjectorSize(0f);
			} else if (!IsStunned() && areaOfEffectProjector.orthographicSize < 1f) {
				_SetProjectorSize(GetRange());
			}
		}
	}

	private void _SetProjectorSize(float range) {
		if (areaOfEffectProjector != null) {
			areaOfEffectProjector.orthographicSize = range;
		}
	}

	public override bool Upgrade() {
		var upgradeSuccess = base.Upgrade();
		if (!upgradeSuccess) {
			return false;
		}
		// The collider and projector are resized only after a successful stats upgrade, using the
		// new range.
		turretAreaOfEffectCollider.Upgrade();
		_SetProjectorSize(GetRange());
		return true;
	}

	public override List<Detail> GetDetails() {
		var detailList = base.GetDetails();
		detailList.Add(GetRangeDetail());

		if (effectType == Effect.DamageBoost) {
			// effectPercent is a fraction, so 0.25 shows as 25%.
			detailList.Add(_GenerateDetail("Damage Boost Percentage", (stats.effectPercent * 100f) + "%", Detail.FieldTypes.Text));
		} else if (effectType == Effect.Ice) {
			detailList.Add(_GenerateDetail("Slowdown Effect Percentage", (stats.effectPercent * 100f) + "%", Detail.FieldTypes.Text));
		} else if (effectType == Effect.RangeBoost) {
			detailList.Add(_GenerateDetail("Range Boost Percentage", (stats.effectPercent * 100f) + "%", Detail.FieldTypes.Text));
		}

		return detailList;
	}

	public float GetBoost() {
		if (IsStunned()) {
			return 0f;
		}
		return stats.effectPercent;
	}

	public float GetEffectPercent() {
		if (IsStunned()) {
			return 0f;
		}
		return stats.effectPercent;
	}

	public void ColliderEffectEvent(Collider collider, bool enter) {
		if (effectType == Effect.Ice) {
			_HandleSpeedEffect(collider, enter);
		} else if (effectType == Effect.DamageBoost) {
			_HandleDamageBooster(collider, enter);
		} else if (effectType == Effect.RangeBoost) {
			_HandleRangeBooster(collider, enter);
		}
	}

	private GameObject _GetAreaOfEffect() {
		foreach(Transform child in gameObject.GetComponentsInChildren<Transform>()) {
			if (child.gameObject.name == "TurretAreaOfEffectCollider") {
	            return child.gameObject;
	        }
		}
		return null;
	}

	private void _HandleSpeedEffect(Collider collider, bool enter) {
		var movement = collider.gameObject.GetComponent<MovementComponent>();
		if (movement == null) {
			return;
		}
		movement.SetSpeedEffect(this, enter);
	}

	private void _HandleDamageBooster(Collider collider, bool enter) {
		var turretShooting = collider.gameObject.GetComponent<TurretShooting>();
		if (turretShooting == null) {
			return;
		}
		// Damage and range boosts act only on enter, and leaving the area does not unregister
		// them. The Ice handler passes exits as well.
		if (enter) {
			turretShooting.SetDamageEffect(this);
		}
	}
	private void _HandleRangeBooster(Collider collider, bool enter) {
		var turretShooting = collider.gameObject.GetComponent<TurretShooting>();
		if (turretShooting == null) {
			return;
		}
		if (enter) {
			turretShooting.SetRangeEffect(this);
		}
	}
}
