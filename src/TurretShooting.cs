/*
 * A turret that fires bullets at its target. On Start in a game, it collects every child named
 * FirePoint and runs one coroutine per fire point. Each coroutine waits out its countdown, then
 * shoots at rateOfFire shots per second while the turret has a target and is neither paused nor
 * stunned. Damage is the stats damage plus a share for each registered damage-boost turret.
 * GetDetails builds the info panel from these values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TurretShooting : TurretTarget {
	public enum DamageType {
		None,
		SingleTarget,
		Explosion,
		DamageOverTime,
		AreaOfEffect,
		ChainEffect
	}
	public GameObject bulletPrefab;
	public int shootSound = -1;
	public float shootVolume = 1f;
	private Dictionary<Transform, float> fireCountDowns;
	protected List<Transform> firePoints;
	private HashSet<TurretEffect> damageEffects = new HashSet<TurretEffect>();

	public override void Awake() {
		base.Awake();
	}

	public override void Start() {
		base.Start();
		if (!isInGame) {
			return;
		}
		_StartFirePointThreads();
	}

	public override void Update() {
		if (!isInGame) {
			return;
		}
		base.Update();
	}

	protected virtual void _StartFirePointThreads() {
		_SetAllFirePoints();
		_SetFirePointTimers();
		foreach (Transform child in firePoints) {
			// Each fire point starts with its own offset countdown, so several points fire
			// staggered instead of together.
			StartCoroutine(_HandleFirePoint(child, fireCountDowns[child]));
		}
	}

	private IEnumerator _HandleFirePoint(Transform firePoint, float timer) {
		while (true) {
			// A fire point that has been destroyed compares equal to null in Unity, which ends its
			// loop.
			if (firePoint == null) {
				yield break;
			}
			// While idle the countdown keeps dropping by 0.08 s per wait, so a turret that has
			// waited long enough fires as soon as a target appears.
			while (IsPaused() || IsStunned() || !_hasTarget()) {
				timer -= 0.08f;
				yield return new WaitForSeconds(0.08f);
			}
			if (timer > 0f) {
				yield return new WaitForSeconds(timer);
			}
			// If the target was lost during the wait, the countdown is not reset and the loop
			// checks again.
			if (!_hasTarget()) {
				continue;
			}
			// A rateOfFire of 2 gives 0.5 s between shots of this fire point.
			timer = 1f / GetFireRate();
			_Shoot(firePoint);
		}
	}

	public override List<Detail> GetDetails() {
		var detailList = base.GetDetails();

		var damageString = Convert.ToString(Constant.RoundFloat(GetDefaultDamage(), 2));
		var damageBonus = Constant.RoundFloat(GetDamage() - GetDefaultDamage(), 2);
		if (damageBonus > 0f) {
			damageString += " + <color=green>" + damageBonus + "</color>";
		}

		var damageSubDetails = new List<Detail>();
		damageSubDetails.Add(_GenerateDetail("Base Damage", damageString, Detail.FieldTypes.Text));
		damageSubDetails.Add(_GenerateDetail("<color=blue>*</color>", Detail.FieldTypes.HorizontalSeperator));
		damageSubDetails.Add(_GenerateDetail("Rate of Fire Per Second", Convert.ToString(Constant.RoundFloat(GetFireRate(), 2)), Detail.FieldTypes.Text));
		damageSubDetails.Add(_GenerateDetail("<color=blue>*</color>", Detail.FieldTypes.HorizontalSeperator));
		damageSubDetails.Add(_GenerateDetail("Fire Points", Convert.ToString(stats.firePoints), Detail.FieldTypes.Text));
		damageSubDetails.Add(_GenerateDetail("<color=blue>=</color>", Detail.FieldTypes.HorizontalSeperator));
		// The total is damage times rate times fire points; 10 * 2 * 3 gives 60.
		damageSubDetails.Add(_GenerateDetail("Total Damage Per Second", Convert.ToString(Constant.RoundFloat(GetDamage() * GetFireRate() * stats.firePoints, 2)), Detail.FieldTypes.Text));

		detailList.Add(new DetailMultiple(damageSubDetails));

		var damageTypeDetails = _GenerateDetail("Damage Type: " + Constant.DAMAGE_TYPES[stats.damageType], Constant.DAMAGE_TYPE_DESCRIPTIONS[stats.damageType], Detail.FieldTypes.Text);
		Detail damageTypeOptionalModifierDetail = null;

		// Only Explosion and ChainEffect get an extra row; other types show the description alone.
		switch (stats.damageType) {
			case DamageType.Explosion:
				damageTypeOptionalModifierDetail = _GenerateDetail("Explosion Radius", Convert.ToString(stats.explosionRange), Detail.FieldTypes.Text);
			break;
			case DamageType.ChainEffect:
				damageTypeOptionalModifierDetail = _GenerateDetail("Max Chains", Convert.ToString(stats.maxChains), Detail.FieldTypes.Text);
			break;
		}

		if (damageTypeOptionalModifierDetail != null) {
			var damageTypeDetailList = new List<Detail>();
			damageTypeDetailList.Add(damageTypeDetails);
			damageTypeDetailList.Add(damageTypeOptionalModifierDetail);
			detailList.Add(new DetailMultiple(damageTypeDetailList));
		} else {
			detailList.Add(damageTypeDetails);
		}

		var rangeDamageDetails = new List<Detail>();
		rangeDamageDetails.Add(GetRangeDetail());
		rangeDamageDetails.Add(_GenerateDetail("Target Flying", stats.canTargetFlying ? "true" : "false", Detail.FieldTypes.CheckBox));
		rangeDamageDetails.Add(_GenerateDetail("Target Ground", stats.canTargetGround ? "true" : "false", Detail.FieldTypes.CheckBox));
		detailList.Add(new DetailMultiple(rangeDamageDetails));

		if (isInGame) {
			var userReport = new List<Detail>();
			userReport.Add(_GenerateDetail("Total Damage Done", Convert.ToString(Constant.RoundFloat(damageTracker)), Detail.FieldTypes.Text));
			userReport.Add(_GenerateDetail("Units Killed", Convert.ToString(unitsKilled), Detail.FieldTypes.Text));
			detailList.Add(new DetailMultiple(userReport));
		}
		return detailList;
	}

	public float GetFireRate() {
		return stats.rateOfFire;
	}

	public float GetBulletSpeed() {
		return stats.bulletSpeed;
	}

	public float GetDefaultDamage() {
		return stats.damage;
	}

	public float GetDamage() {
		// Uses the same scheme as GetRange: each boost adds its share of base damage, so 20 with a
		// 0.5 boost gives 30. Stunned boosters add 0.
		var trueDamage = 0f;
		foreach (var effect in damageEffects) {
			if (effect == null) {
				continue;
			}
			trueDamage += GetDefaultDamage() * effect.GetBoost();
		}
		return trueDamage + GetDefaultDamage();
	}

	public void SetDamageEffect(TurretEffect cause) {
		if (damageEffects.Contains(cause)) {
			return;
		}
		damageEffects.Add(cause);
	}

	protected override void _SwapTurretBody() {
		base._SwapTurretBody();
		// A new body brings new fire points, so the fire loops are restarted after every swap.
		_StartFirePointThreads();
	}

	protected virtual void _Shoot(Transform firePoint) {
		if (firePoint == null) {
			return;
		}
		var bullet = SimplePool.Spawn(bulletPrefab, firePoint.position, firePoint.rotation);
		var bulletComponent = bullet.GetComponent<Bullet>();
		if (bulletComponent != null) {
			bulletComponent.Seek(this, target);
		}
	}

	public void PlayShootSound() {
		_HandleShootSound();
	}

	private void _HandleShootSound() {
		// -1 means no sound is configured.
		if (shootSound == -1) {
			return;
		}
		Constant.PlaySound(shootSound, shootVolume);
	}

	private void _SetAllFirePoints() {
		firePoints = new List<Transform>();
        foreach (Transform child in gameObject.GetComponentsInChildren<Transform>()) {
            if (child.gameObject.name == "FirePoint") {
                firePoints.Add(child);
            }
        }
	}

	private void _SetFirePointTimers() {
		fireCountDowns = new Dictionary<Transform, float>();
		var offset = 0f;
		foreach (var firePoint in firePoints) {
			// With rateOfFire 2 and three fire points, the first countdowns are 0.5, 0.7 and 0.9
			// s.
			fireCountDowns.Add(firePoint, 1f / GetFireRate() + offset);
			offset += 0.2f;
		}
	}

	private void _UpdateFirePointTimers() {
		foreach (var firePoint in firePoints) {
			if (firePoint == null) {
				continue;
			}
			fireCountDowns[firePoint] -= Time.deltaTime;
		}
		return;
	}
}
