/*
 * A particle bullet that lives for a fixed time after SeekStart and sprays particles whose start
 * speed equals the turret's range. It damages each enemy it touches at most once per
 * damageInterval. Trigger contact and particle collision share one cooldown dictionary, keyed by
 * the UnitComponent instance ID, which SeekStart replaces on every firing. BulletUpdate counts the
 * lifetime down and returns the object to SimplePool when it runs out.
 */
using System.Collections.Generic;
using UnityEngine;

public class BulletParticle : Bullet {
	/// <summary>
	/// Seconds left before each unit can be damaged again. A unit seen for the first time enters at
	/// 0, so its first contact deals damage at once.
	/// </summary>
	private Dictionary<int, float> timeSinceLastDamage;
	private ParticleSystem particleSystemComponent;
	private ParticleSystem.MainModule mainModule;
	public float damageInterval = 1f;
	private float currentLifeTime;
	private float fireLifeTime = 1f;

	public void Awake() {
		particleSystemComponent = GetComponent<ParticleSystem>();
		mainModule = particleSystemComponent.main;
	}

	public override void SeekStart() {
		base.SeekStart();
		timeSinceLastDamage = new Dictionary<int, float>();
		mainModule.startSpeed = GetTurret().GetRange();
		currentLifeTime = fireLifeTime;
		particleSystemComponent.Play();
	}

	public override void BulletUpdate() {
		currentLifeTime -= Time.deltaTime;
		base.BulletUpdate();
		if (currentLifeTime <= 0) {
			// Detaches from its parent before despawning, since TurretShootLocal parents bullets
			// to the fire point.
			gameObject.transform.SetParent(null);
			SimplePool.Despawn(gameObject);
			return;
		}
	}

	public void OnTriggerStay(Collider collider) {
		if (collider.gameObject.tag != Constant.ENEMY_TAG) {
			return;
		}

		var unit = collider.gameObject.GetComponent<UnitComponent>();

		if (unit == null) {
			return;
		}

		if (timeSinceLastDamage == null) {
			timeSinceLastDamage = new Dictionary<int, float>();
		}

		// With damageInterval 1, a unit is damaged on first contact. Its entry then drops by
		// deltaTime only on frames it is still touching, and it is damaged again once the entry
		// reaches 0, after about one second of contact.
		if (timeSinceLastDamage.ContainsKey(unit.GetInstanceID()) ) {
			timeSinceLastDamage[unit.GetInstanceID()] -= Time.deltaTime;
		} else {
			timeSinceLastDamage.Add(unit.GetInstanceID(), 0f);
		}

		if (timeSinceLastDamage[unit.GetInstanceID()] <= 0) {
			Damage(unit.gameObject);
			timeSinceLastDamage[unit.GetInstanceID()] = damageInterval;
		}
	}
	
	public void OnParticleCollision(GameObject unitBurned) {
		// Particle hits are ignored when the bullet is not seeking or before SeekStart has created
		// the dictionary.
		if (!IsSeeking() || timeSinceLastDamage == null) {
			return;
		}

		Debug.Log("seeking");

		var unit = unitBurned.GetComponent<UnitComponent>();

		if (unit == null) {
			return;
		}

		if (!GetTurret().IsValidTarget(unitBurned)) {
			return;
		}

		Debug.Log(timeSinceLastDamage);
		Debug.Log(unitBurned);
		if (timeSinceLastDamage.ContainsKey(unit.GetInstanceID()) ) {
			timeSinceLastDamage[unit.GetInstanceID()] -= Time.deltaTime;
		} else {
			timeSinceLastDamage.Add(unit.GetInstanceID(), 0f);
		}

		if (timeSinceLastDamage[unit.GetInstanceID()] <= 0) {
			Damage(unitBurned);
			timeSinceLastDamage[unit.GetInstanceID()] = damageInterval;
		}
	}
}
