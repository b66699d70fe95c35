/*
 * Base behaviour for a placed turret. It builds Turret stats from turretCode on Awake, tracks
 * damage and kills for reporting, and times stuns with a spinning indicator. Range is the stats
 * range plus boosts from registered effect turrets. Upgrades change the stats and swap the visible
 * body, either at once or through a coroutine that sinks the turret, swaps the body and raises it
 * again while paused. isInGame is false when no game manager exists, which turns Update off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(BoxCollider))]
public abstract class TurretComponent : Obstacle {
	public int turretCode;
	[HideInInspector]
	public float damageTracker = 0f;
	[HideInInspector]
	public int unitsKilled = 0;
	[HideInInspector]
	public Turret stats = null;
	[HideInInspector]
	public bool isInGame = true;
	protected HashSet<TurretEffect> rangeEffects = new HashSet<TurretEffect>();
	private float stunTimeLeft;
	private GameObject stunIndicator;
	private bool paused;

	public override void Awake() {
		base.Awake();
		stats = new Turret(turretCode);
		isInGame = Constant.GetGameManager() != null;
	}

	public void UnitKilled() {
		unitsKilled += 1;
	}

	public void UnitDamaged(float damage) {
		damageTracker += damage;
	}

	public override void Start() {
		base.Start();
	}

	public virtual void Update() {
		// Stun time only counts down while the turret is active and not mid-animation, so pausing
		// also freezes a stun.
		if (paused || !isInGame) {
			return;
		}

		stunTimeLeft -= Time.deltaTime;
		if (stunTimeLeft > 0f && stunIndicator != null) {
			var rectTransform = stunIndicator.GetComponent<RectTransform>();
			var eulerAngle = rectTransform.transform.eulerAngles;
			rectTransform.rotation = Quaternion.Euler(eulerAngle.x, eulerAngle.y, eulerAngle.z + 1f);
			return;
		}
		if (stunIndicator != null) {
			Destroy(stunIndicator);	
		}
	}

	public void Stun(float stunEffectTime) {
		stunTimeLeft = stunEffectTime;
		// A repeated stun only resets the timer. The indicator is created once and placed above
		// the turret's scaled height.
		if (stunIndicator == null) {
			stunIndicator = (GameObject)GameObject.Instantiate(Constant.GetObject("Prefabs/UI/Stunned"));
			stunIndicator.transform.SetParent(transform, false);
			var stunLocalPosition = stunIndicator.transform.localPosition;
			stunLocalPosition.y = transform.lossyScale.y + 2f;
			stunIndicator.transform.localPosition = stunLocalPosition;
		}
	}
	public bool IsStunned() {
		return stunTimeLeft > 0f;
	}

	public bool IsPaused() {
		return paused;
	}

	public float GetRange() {
		// Each distinct boost adds its own share of the base range; base 10 with boosts 0.2 and
		// 0.3 gives 10 + 2 + 3 = 15. Destroyed effect turrets compare equal to null in Unity and
		// are skipped, and a stunned one contributes 0.
		var trueRange = 0f;
		foreach (var effect in rangeEffects) {
			if (effect == null) {
				continue;
			}
			trueRange += GetDefaultRange() * effect.GetBoost();
		}
		return trueRange + GetDefaultRange();
	}

	public void SetRangeEffect(TurretEffect cause) {
		// Adding the same effect twice is ignored, so each cause counts once in GetRange.
		if (rangeEffects.Contains(cause)) {
			return;
		}
		rangeEffects.Add(cause);
	}

	public float GetDefaultRange() {
		return stats.range;
	}

	public int GetCode() {
		return turretCode;
	}

	public bool IsInRange(GameObject gameObject) {
		return Vector3.Distance(transform.position, gameObject.transform.position) <= GetRange();
	}

	public int GetLevel() {
		return stats.currentLevel;
	}

	public bool CanUpgrade() {
		var level = stats.currentLevel + 1;
		// The next level must also be purchased in the player's progress for this turret code,
		// besides being allowed by the stats' level cap.
		return stats.CanUpgrade() && !(Constant.GetProgress().GetTurretLevelsPurchased()[GetCode()] < level);
	}

	public Detail GetRangeDetail() {
		var rangeString = Convert.ToString(Constant.RoundFloat(GetDefaultRange(), 2));
		var rangeBonus = Constant.RoundFloat(GetRange() - GetDefaultRange(), 2);
		if (rangeBonus > 0f) {
			rangeString += " + <color=green>" + rangeBonus + "</color>";
		}
		return _GenerateDetail("Range", rangeString, Detail.FieldTypes.Text);
	}

	public virtual List<Detail> GetDetails() {
		var detailList = new List<Detail>();
		detailList.Add(_GenerateDetail(stats.name + " Level " + stats.currentLevel, stats.description, Detail.FieldTypes.LongText));
		return detailList;
	}

	protected DetailSingle _GenerateDetail(string label, string value, Detail.FieldTypes fieldType) {
		return new DetailSingle(label, value, fieldType);
	}

	protected DetailSingle _GenerateDetail(string label, Detail.FieldTypes fieldType) {
		return new DetailSingle(label, null, fieldType);
	}

	public virtual bool Upgrade(bool animate) {
		if (!stats.CanUpgrade()) {
			return false;
		}
		stats.Upgrade();
		if (animate) {
			StartCoroutine(UpgradeAnimation());
		} else {
			_SwapTurretBody();
		}
		return true;
	}

	public void Downgrade() {
		stats.Downgrade();
		_SwapTurretBody();
	}

	public virtual bool Upgrade() {
		return Upgrade(true);
	}

	public void SwapTurretBody(int levelNumber) {
		// Levels without an entry in upgradeMeshes keep the current body. Otherwise all children
		// are removed before the new body is attached at unit scale.
		if (!stats.upgradeMeshes.ContainsKey(levelNumber)) {
			return;
		}
		var swapBody = (GameObject)GameObject.Instantiate(Constant.GetObject(stats.upgradeMeshes[levelNumber]));
		Constant.DeleteChildren(transform);
		swapBody.transform.SetParent(transform, false);
		swapBody.transform.localScale = new Vector3(1f, 1f, 1f);
	}

	public void SwapStats(Turret stats) {
		this.stats = stats;
	}

	protected virtual void _SwapTurretBody() {
		SwapTurretBody(stats.currentLevel);
	}

	private IEnumerator UpgradeAnimation() {
		const float moveSpeed = 0.2f;
		const float waitTime = 0.05f;

		// Waits for any running animation to end, so animations run one after another. While
		// paused, Update and the fire loops also hold.
		while (paused) {
			yield return new WaitForSecondsRealtime(0.1f);	
		}

		paused = true;
		var heightLevel = 0.5f;
		// The turret sinks 0.2 units every 0.05 real seconds down to half a unit below minus its
		// scaled height; a scale of 2 gives a bottom of -2.5.
		var bottom = -(transform.lossyScale.y + 0.5f);
		while (transform.position.y > bottom) {
			var pos = transform.position;
			pos.y -= moveSpeed;
			if (pos.y < bottom) {
				pos.y = bottom;
			}
			transform.position = pos;
			yield return new WaitForSecondsRealtime(waitTime);
		}

		_SwapTurretBody();

		// Rises back to the fixed height 0.5, unless the turret was sold meanwhile.
		while (transform.position.y < heightLevel && Constant.GetBuildingComponent().allTurrets.Contains(this)) {
			var pos = transform.position;
			pos.y += moveSpeed;
			if (pos.y > heightLevel) {
				pos.y = heightLevel;	
			}
			transform.position = pos;
			yield return new WaitForSecondsRealtime(waitTime);
		}
		paused = false;
	}

	/// <summary>
	/// Reads the cost from the next level's upgrade record, so it throws at a level with no further
	/// entry.
	/// </summary>
	public float GetUpgradeCost() {
		return stats.upgrades[stats.currentLevel + 1].cost;
	}

	public float GetSellRefundAmount() {
		// The refund is TURRET_REFUND_PERCENT (70%) of level times base cost, e.g.
		// level 2 with cost 100 gives 140.
		var sellAmount = stats.currentLevel * Constant.TURRET_PROPERTIES[turretCode].cost;
		sellAmount = sellAmount * Constant.TURRET_REFUND_PERCENT / 100f;
		return Constant.RoundFloat(sellAmount);
	}

	private void OnDrawGizmosSelected() {
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(transform.position, GetRange());
	}
}
