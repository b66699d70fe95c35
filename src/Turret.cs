/*
 * A serializable stats record for one turret type and level. An instance starts as a copy of the
 * template in Constant.TURRET_PROPERTIES for a turret code. Upgrade and Downgrade then add or
 * subtract per-level bonus records stored in upgrades, keyed by the level being reached. The
 * upgrades and upgradeMeshes dictionaries are assigned from the template by reference, so all
 * copies share them. CreateTurretAtLevel builds the scene object and drives its component up to a
 * level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Turret {
	public int maxLevels = 4;
	public int currentLevel = 1;
	public int turretCode;
	public string name;
	public string description;
	public string prefabPath;
	public string spritePath;
	public int defaultLockedLevel;
	public Dictionary<int, string> upgradeMeshes = new Dictionary<int, string>();
	public Dictionary<int, Turret> upgrades = new Dictionary<int, Turret>();
	public bool canTargetFlying;
	public bool canTargetGround;
	public float bulletSpeed;
	public float cost;
	public TurretShooting.DamageType damageType;
	public int maxChains;
	public float unlockCost;
	public float damage;
	public float rateOfFire;
	public int firePoints;
	public float range;
	public float explosionRange;
	public float effectPercent;

	public Turret() {}
	/// <summary>
	/// Applies each upgrade in turn from the template's starting level and does not consult
	/// CanUpgrade. upgrades must therefore hold an entry for every level up to levelNumber, or the
	/// dictionary lookup throws.
	/// </summary>
	public Turret(int turretCode, int levelNumber) {
		_Copy(turretCode);
		while (currentLevel < levelNumber) {
			Upgrade();
		}
	}
	public Turret(int turretCode) {
		_Copy(turretCode);
	}

	private void _Copy(int turretCode) {
		var turret = Constant.TURRET_PROPERTIES[turretCode];
		damage = turret.damage;
		rateOfFire = turret.rateOfFire;
		range = turret.range;
		explosionRange = turret.explosionRange;
		cost = turret.cost;
		bulletSpeed = turret.bulletSpeed;
		canTargetGround = turret.canTargetGround;
		canTargetFlying = turret.canTargetFlying;
		upgrades = turret.upgrades;
		upgradeMeshes = turret.upgradeMeshes;
		currentLevel = turret.currentLevel;

		this.turretCode = turret.turretCode;
		name = turret.name;
		description = turret.description;
		prefabPath = turret.prefabPath;
		spritePath = turret.spritePath;
		defaultLockedLevel = turret.defaultLockedLevel;
		maxLevels = turret.maxLevels;
		effectPercent = turret.effectPercent;
		firePoints = turret.firePoints;
		damageType = turret.damageType;
		maxChains = turret.maxChains;
		unlockCost = turret.unlockCost;
	}

	public void Upgrade() {
		// The level is raised first, so the bonus applied is the one keyed by the new level; going
		// from 1 to 2 adds upgrades[2]. Numeric stats accumulate, while spritePath and unlockCost
		// are replaced.
		currentLevel++;
		var upgrade = upgrades[currentLevel];
		damage += upgrade.damage;
		rateOfFire += upgrade.rateOfFire;
		range += upgrade.range;
		explosionRange += upgrade.explosionRange;
		effectPercent += upgrade.effectPercent;
		firePoints += upgrade.firePoints;
		maxChains += upgrade.maxChains;
		spritePath = upgrade.spritePath;
		unlockCost = upgrade.unlockCost;
	}

	/// <summary>
	/// Subtracts the bonuses added on reaching the current level, e.g. upgrades[3] from level 3.
	/// </summary>
	public void Downgrade() {
		var upgrade = upgrades[currentLevel];
		currentLevel--;
		damage -= upgrade.damage;
		rateOfFire -= upgrade.rateOfFire;
		range -= upgrade.range;
		explosionRange -= upgrade.explosionRange;
		effectPercent -= upgrade.effectPercent;
		firePoints -= upgrade.firePoints;
		maxChains -= upgrade.maxChains;
		// After stepping down, the sprite and unlock cost come from the new level's record, or
		// from the template when back at level 1.
		upgrade = currentLevel > 1 ? upgrades[currentLevel] : Constant.TURRET_PROPERTIES[turretCode];
		spritePath = upgrade.spritePath;
		unlockCost = upgrade.unlockCost;
	}

	public bool CanDowngrade() {
		return currentLevel > 1;
	}

	public bool CanUpgrade() {
		// With maxLevels 4, this is true only at levels 1 and 2, so upgrades gated by this check
		// stop at level 3.
		return currentLevel + 1 < maxLevels;
	}

	public static TurretComponent CreateTurretAtLevel(int turretCode, int level) {
		var turretObject = (GameObject)GameObject.Instantiate(Constant.GetObject(Constant.TURRET_PROPERTIES[turretCode].prefabPath));
		var turret = turretObject.GetComponent<TurretComponent>();
		// Upgrades without animation so the body swap happens at once; if Upgrade keeps failing
		// this loops forever, so level must be reachable.
		while (turret.stats.currentLevel < level) {
			turret.Upgrade(false);
		}
		return turret;
	}
}
