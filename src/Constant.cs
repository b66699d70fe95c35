/*
 * Central static registry for a turret-versus-units game. It holds the data tables for units,
 * turrets, consumables, map tiles, props, sounds and shop items, and it hands out shared scene
 * components and loaded assets. Scene components are found by GameObject name on first request and
 * kept in private static fields. Assets are loaded with Resources.Load and kept per path in public
 * dictionaries, which Init fills before play. Level structure is parsed from an XML text asset by
 * LoadLevels, and coin rewards are derived from level positions and turret unlock costs. Money,
 * unlocks and slot changes go to the shared progress object and are saved straight away.
 */
using System.Collections.Generic;
using UnityEngine;

public class Constant {

	/// <summary>
	/// Cached Map for GetMap. This field and the component fields below start null and are filled
	/// by their Get* method on the first lookup that finds the object. Unity's overloaded ==
	/// reports a destroyed component as null, so after a scene unload the next call searches again
	/// instead of returning the dead reference.
	/// </summary>
	static Map map = null;
	/// <summary>
	/// Asset caches keyed by the exact Resources path string. Each one stores whatever
	/// Resources.Load returned, including null for a path that did not load, so a bad path keeps
	/// returning null without a second load attempt. The dictionaries are public, so clearing one
	/// forces later calls to reload.
	/// </summary>
	public static Dictionary<string, Object> gameObjectCache = new Dictionary<string, Object>();
	public static Dictionary<string, TextAsset> textAssetCache = new Dictionary<string, TextAsset>();
	public static Dictionary<string, Sprite> spriteCache = new Dictionary<string, Sprite>();
	public static Dictionary<string, AudioClip> audioClipCache = new Dictionary<string, AudioClip>();
	public static Dictionary<string, Texture2D> textureCache = new Dictionary<string, Texture2D>();
	private static GameManager gameManager = null;
	private static Alert alert = null;
	private static RealTime time = null;
	private static BuildingComponent buildingComponent = null;
	private static AudioManager audioManager = null;
	private static InfoPanel infoPanel = null;
	private static FPSDisplay fps = null;
	private static Canvas canvas = null;
	private static LinePathComponent path = null;
	private static LevelLoader levelLoader = null;
	private static CanvasController canvasController = null;
	private static Camera mainCamera = null;
	/// <summary>
	/// Unlike the fields above it has no initializer, but a static reference field still starts
	/// null, so GetPurchaser follows the same lazy pattern as the other getters.
	/// </summary>
	private static Purchaser purchaser;

	/*UNITS*/
	public const int UNIT_SOLDIER = 0;
	public const int UNIT_MONSTER = 1;
	public const int UNIT_DEVIL = 2;
	public const int UNIT_ALIEN = 3;
	public const int UNIT_ZOMBIE = 4;
	public const int UNIT_RINO = 5;
	public const int UNIT_TRANSPORTER = 6;
	public const int UNIT_HEALER = 7;
	public const int UNIT_GOLEM = 8;
	public const int UNIT_GOBLIN = 9;

	/// <summary>
	/// Unit template per unit code. Each entry repeats its key in unitCode, so changing one without
	/// the other leaves the lookup key and the stored code disagreeing. Entries that omit flying
	/// keep the Unit default. A duplicate key in this or any other collection initializer in the
	/// class throws during static initialization, which makes every member of Constant unusable
	/// through a TypeInitializationException.
	/// </summary>
	public static Dictionary<int, Unit> UNIT_PROPERTIES = new Dictionary<int, Unit>() {
		{
			UNIT_SOLDIER, new Unit() {
				unitCode = UNIT_SOLDIER,
				prefabPath = "Prefabs/Units/Skeleton",
				spritePath = "Prefabs/Units/Sprites/Skeleton",
				name = "Skeleton",
				description = "Standard Foot Soldier.",
				health = 100,
				speed = 1.5f,
				points = 1
			}
		},
		{
			UNIT_MONSTER, new Unit() {
				unitCode = UNIT_MONSTER,
				prefabPath = "Prefabs/Units/Monster",
				spritePath = "Prefabs/Units/Sprites/Monster",
				name = "Ogre",
				description = "Very fast and tough infantry.",
				health = 350,
				speed = 2f,
				points = 5
			}
		},
		{
			UNIT_DEVIL, new Unit() {
				unitCode = UNIT_DEVIL,
				prefabPath = "Prefabs/Units/Devil",
				spritePath = "Prefabs/Units/Sprites/Devil",
				name = "Devil",
				description = "Flying mini devils.",
				health = 200f,
				speed = 1.5f,
				flying = true,
				points = 5
			}
		},
		{
			UNIT_ALIEN, new Unit() {
				unitCode = UNIT_ALIEN,
				prefabPath = "Prefabs/Units/Slime",
				spritePath = "Prefabs/Units/Sprites/Alien",
				name = "Slime",
				description = "Slow but tough infantry. When killed, duplicates into 2, 3 times.",
				health = 500,
				speed = 1,
				points = 6
			}
		},
		{
			UNIT_ZOMBIE, new Unit() {
				unitCode = UNIT_ZOMBIE,
				prefabPath = "Prefabs/Units/Zombie",
				spritePath = "Prefabs/Units/Sprites/Zombie",
				name = "Zombie",
				description = "Extremely slow, but extremely tough.",
				health = 700,
				speed = 0.5f,
				points = 7
			}
		},
		{
			UNIT_RINO, new Unit() {
				unitCode = UNIT_RINO,
				prefabPath = "Prefabs/Units/Rino",
				spritePath = "Prefabs/Units/Sprites/Rino",
				name = "Rino",
				description = "Stuns towers in range for 5 seconds.",
				health = 400,
				speed = 2f,
				points = 8
			}
		},
		{
			UNIT_TRANSPORTER, new Unit() {
				unitCode = UNIT_TRANSPORTER,
				prefabPath = "Prefabs/Units/Transporter",
				spritePath = "Prefabs/Units/Sprites/Transporter",
				name = "Skeleton Transporter",
				description = "Flying vehicle that drops Skeletons.",
				health = 400,
				speed = 0.4f,
				flying = true,
				points = 10
			}
		},
		{
			UNIT_HEALER, new Unit() {
				unitCode = UNIT_HEALER,
				prefabPath = "Prefabs/Units/Healer",
				spritePath = "Prefabs/Units/Sprites/Healer",
				name = "Healer",
				description = "Heals Nearby Units",
				health = 400,
				speed = 1.5f,
				flying = false,
				points = 8
			}
		},
		{
			UNIT_GOLEM, new Unit() {
				unitCode = UNIT_GOLEM,
				prefabPath = "Prefabs/Units/Golem",
				spritePath = "Prefabs/Units/Sprites/Golem",
				name = "Golem",
				description = "",
				health = 500,
				speed = 2f,
				flying = false,
				points = 10
			}
		},
		{
			UNIT_GOBLIN, new Unit() {
				unitCode = UNIT_GOBLIN,
				prefabPath = "Prefabs/Units/Goblin",
				spritePath = "Prefabs/Units/Sprites/Goblin",
				name = "Goblin",
				description = "",
				health = 100,
				speed = 2.5f,
				flying = false,
				points = 2
			}
		},
	};

	/// <summary>
	/// Resources path of the heal effect prefab. Init does not preload it, so its first load
	/// happens when a caller asks for it.
	/// </summary>
	public const string HEAL_EFFECT_PATH = "Prefabs/Units/Addons/HealEffect";

	/*TURRETS*/
	public const int TURRET_BASIC = 0;
	public const int TURRET_CROSSBOW = 1;
	public const int TURRET_FLAME_THORWER = 2;
	public const int TURRET_AIR_MISSILE = 3;
	public const int TURRET_TESLA = 4;
	public const int TURRET_LAZER = 5;
	public const int TURRET_ICE = 6;
	public const int TURRET_DAMAGE_BOOST = 7;
	/// <summary>
	/// Declared before MORTAR and GATLING but valued 10. The codes 0 to 10 are each used once, so a
	/// new turret code has to be checked against every value here, not only the last line.
	/// </summary>
	public const int TURRET_RANGE_BOOST = 10;
	public const int TURRET_MORTAR = 8;
	public const int TURRET_GATLING = 9;

	/// <summary>
	/// Turret template per turret code, with turretCode repeating the key. upgradeMeshes maps
	/// levels 1 to 3 to prefab paths. upgrades holds partial Turret entries for levels 2 and 3 that
	/// set only the fields they list, and how those combine with the base entry is decided by the
	/// code that reads them. Ice, Damage Boost and Range Boost set no damageType, bulletSpeed or
	/// firePoints, so they keep the Turret defaults. Every unlockCost, base and upgrade, feeds
	/// DebugTotalCoinsNeeded and CalculateCoinsPerStar, so changing a price also changes the
	/// computed coins per star.
	/// </summary>
	public static Dictionary<int, Turret> TURRET_PROPERTIES = new Dictionary<int, Turret>() {
		{
			TURRET_BASIC, new Turret() {
				turretCode = TURRET_BASIC,
				name = "Machine Gun",
				description = "Cute little machine guns, great for creating obstacles, not so great for killing enemies.",
				prefabPath = "Prefabs/Turrets/MachineGun2",
				spritePath = "Prefabs/Turrets/Sprites/Levels/MachineGun1",
				upgradeMeshes = new Dictionary<int, string> () {
						{1, "Prefabs/Turrets/Levels/MachineGun1"},
						{2, "Prefabs/Turrets/Levels/MachineGun2"},
						{3, "Prefabs/Turrets/Levels/MachineGun3"}
				},
				upgrades = new Dictionary<int, Turret> {
						 { 2, new Turret () {
								damage = 4,
								range = 0.5f,
								cost = 4,
								spritePath = "Prefabs/Turrets/Sprites/Levels/MachineGun2"
						 }},
						 { 3, new Turret () {
								damage = 8,
								range = 0.8f,
								cost = 4,
								spritePath = "Prefabs/Turrets/Sprites/Levels/MachineGun3"
						 }},
				},
				defaultLockedLevel = 3,
				cost = 8,
				rateOfFire = 10,
				damage = 2,
				range = 2,
				explosionRange = 0f,
				bulletSpeed = 30f,
				canTargetFlying = true,
				canTargetGround = true,
				firePoints = 1,
				damageType = TurretShooting.DamageType.SingleTarget
			}
		},
		{
			TURRET_CROSSBOW, new Turret() {
				turretCode = TURRET_CROSSBOW,
				name = "Crossbow",
				description = "Shoots fire arrows that slowly damage the enemy over time. Really good at the begining of the map, becuase it has more time to do damage.",
				prefabPath = "Prefabs/Turrets/Crossbow",
				spritePath = "Prefabs/Turrets/Sprites/Levels/Crossbow1",
				upgradeMeshes = new Dictionary<int, string> () {
						{1, "Prefabs/Turrets/Levels/Crossbow1"},
						{2, "Prefabs/Turrets/Levels/Crossbow2"},
						{3, "Prefabs/Turrets/Levels/Crossbow3"}
				},
				upgrades = new Dictionary<int, Turret>() {
						 { 2, new Turret () {
								damage = 15,
								range = 0.5f,
								cost = 15,
								unlockCost = 500,
								spritePath = "Prefabs/Turrets/Sprites/Levels/Crossbow2"
						 }},
						 { 3, new Turret () {
								damage = 15,
								range = 0.5f,
								cost = 15,
								unlockCost = 500,
								spritePath = "Prefabs/Turrets/Sprites/Levels/Crossbow3"
						 }}
				},
				defaultLockedLevel = 1,
				cost = 25,
				rateOfFire = 1f,
				damage = 15,
				range = 3.5f,
				explosionRange = 0f,
				maxLevels = 4,
				bulletSpeed = 10f,
				canTargetFlying = true,
				canTargetGround = true,
				firePoints = 1,
				damageType = TurretShooting.DamageType.DamageOverTime
			}
		},
		{
			TURRET_FLAME_THORWER, new Turret() {
				turretCode = TURRET_FLAME_THORWER,
				name = "Flame Thrower",
				description = "Shoots a stream of fire towards a target enemy, damaging all units nearby.",
				prefabPath = "Prefabs/Turrets/FlameThrower",
				spritePath = "Prefabs/Turrets/Sprites/Levels/Fire1",
				upgradeMeshes = new Dictionary<int, string> () {
						{1, "Prefabs/Turrets/Levels/FlameThrower1"},
						{2, "Prefabs/Turrets/Levels/FlameThrower2"},
						{3, "Prefabs/Turrets/Levels/FlameThrower3"}
				},
				upgrades = new Dictionary<int, Turret>() {
						 { 2, new Turret () {
								damage = 70,
								range = 0.5f,
								cost = 20,
								unlockCost = 500,
								spritePath = "Prefabs/Turrets/Sprites/Levels/Fire2"
						 }},
						 { 3, new Turret () {
								damage = 140,
								cost = 20,
								unlockCost = 500,
								spritePath = "Prefabs/Turrets/Sprites/Levels/Fire3"
						 }}
				},
				cost = 40,
				rateOfFire = 1f,
				damage = 35,
				range = 1f,
				explosionRange = 0f,
				bulletSpeed = 50f,
				canTargetFlying = false,
				canTargetGround = true,
				firePoints = 1,
				damageType = TurretShooting.DamageType.AreaOfEffect,
				defaultLockedLevel = 0,
				unlockCost = 600
			}
		},
		{
			TURRET_AIR_MISSILE, new Turret() {
				turretCode = TURRET_AIR_MISSILE,
				name = "Missile Launcher",
				description = "Shoots explosive homing missiles, great against ground and air enemies.",
				prefabPath = "Prefabs/Turrets/AirMissile2",
				spritePath = "Prefabs/Turrets/Sprites/Levels/Missile1",
				upgradeMeshes = new Dictionary<int, string> () {
						{1, "Prefabs/Turrets/Levels/AirMissile1"},
						{2, "Prefabs/Turrets/Levels/AirMissile2"},
						{3, "Prefabs/Turrets/Levels/AirMissile3"}
				},
				upgrades = new Dictionary<int, Turret>() {
						 { 2, new Turret () {
								damage = 50,
								cost = 25,
								firePoints = 1,
								unlockCost = 800,
								spritePath = "Prefabs/Turrets/Sprites/Levels/Missile2"
						 }},
						 { 3, new Turret () {
								damage = 50,
								cost = 25,
								firePoints = 2,
								unlockCost = 800,
								spritePath = "Prefabs/Turrets/Sprites/Levels/Missile3"
						 }}
				},
				cost = 50,
				rateOfFire = 1f,
				damage = 75,
				range = 4.5f,
				explosionRange = 0.5f,
				bulletSpeed = 15f,
				canTargetFlying = true,
				canTargetGround = true,
				firePoints = 1,
				damageType = TurretShooting.DamageType.Explosion,
				defaultLockedLevel = 0,
				unlockCost = 800
			}
		},
		{
			TURRET_TESLA, new Turret() {
				turretCode = TURRET_TESLA,
				name = "Tesla Tower",
				description = "Only get one of these if you mean business.",
				prefabPath = "Prefabs/Turrets/TeslaTower",
				spritePath = "Prefabs/Turrets/Sprites/Levels/Tesla1",
				upgradeMeshes = new Dictionary<int, string> () {
						{1, "Prefabs/Turrets/Levels/TeslaTower1"},
						{2, "Prefabs/Turrets/Levels/TeslaTower2"},
						{3, "Prefabs/Turrets/Levels/TeslaTower3"}
				},
				upgrades = new Dictionary<int, Turret>() {
						 { 2, new Turret () {
								damage = 40,
								range = 0.5f,
								cost = 25,
								unlockCost = 700,
								spritePath = "Prefabs/Turrets/Sprites/Levels/Tesla2"
						 }},
						 { 3, new Turret () {
								damage = 80,
								range = 0.5f,
								cost = 25,
								unlockCost = 700,
								spritePath = "Prefabs/Turrets/Sprites/Levels/Tesla3"
						 }}
				},
				cost = 50,
				rateOfFire = 5,
				damage = 20,
				range = 1.8f,
				explosionRange = 0f,
				bulletSpeed = 50f,
				canTargetFlying = false,
				canTargetGround = true,
				firePoints = 1,
				damageType = TurretShooting.DamageType.ChainEffect,
				maxChains = 3,
				defaultLockedLevel = 0,
				unlockCost = 700
			}
		},
		{
			TURRET_LAZER, new Turret() {
				turretCode = TURRET_LAZER,
				name = "Laser Beamer",
				description = "Shoots a laser in the direction of the target that will keep going until the end of the map. Great for times were enemies are lined up single file.",
				prefabPath = "Prefabs/Turrets/Lazer",
				spritePath = "Prefabs/Turrets/Sprites/Levels/Lazer1",
				upgradeMeshes = new Dictionary<int, string> () {
						{1, "Prefabs/Turrets/Levels/Lazer1"},
						{2, "Prefabs/Turrets/Levels/Lazer2"},
						{3, "Prefabs/Turrets/Levels/Lazer3"}
				},
				upgrades = new Dictionary<int, Turret>() {
						 { 2, new Turret () {
								damage = 100,
								range = 0.5f,
								cost = 20,
								unlockCost = 600,
								spritePath = "Prefabs/Turrets/Sprites/Levels/Lazer2"
						 }},
						 { 3, new Turret () {
								damage = 200,
								range = 0.5f,
								cost = 20,
								firePoints = 1,
								unlockCost = 600,
								spritePath = "Prefabs/Turrets/Sprites/Levels/Lazer3"
						 }}
				},
				cost = 40,
				rateOfFire = 1f,
				damage = 50,
				range = 3f,
				explosionRange = 0f,
				bulletSpeed = 35f,
				canTargetFlying = false,
				canTargetGround = true,
				firePoints = 1,
				damageType = TurretShooting.DamageType.AreaOfEffect,
				defaultLockedLevel = 0,
				unlockCost = 600
			}
		},
		{
			TURRET_ICE, new Turret() {
				turretCode = TURRET_ICE,
				name = "Ice Tower",
				description = "Slows enemies down significantly while they are within its effect radius.",
				prefabPath = "Prefabs/Turrets/IceTower",
				spritePath = "Prefabs/Turrets/Sprites/Levels/Ice1",
				upgradeMeshes = new Dictionary<int, string> () {
						{1, "Prefabs/Turrets/Levels/IceTower1"},
						{2, "Prefabs/Turrets/Levels/IceTower2"},
						{3, "Prefabs/Turrets/Levels/IceTower3"}
				},
				upgrades = new Dictionary<int, Turret>() {
						 { 2, new Turret () {
								effectPercent = .125f,
								range = 0.25f,
								cost = 15,
								unlockCost = 400,
								spritePath = "Prefabs/Turrets/Sprites/Levels/Ice2"
						 }},
						 { 3, new Turret () {
								effectPercent = .125f,
								range = 0.25f,
								cost = 15,
								unlockCost = 400,
								spritePath = "Prefabs/Turrets/Sprites/Levels/Ice3"
						 }}
				},
				defaultLockedLevel = 1,
				cost = 25,
				rateOfFire = 0f,
				damage = 0f,
				range = 1f,
				explosionRange = 0f,
				effectPercent = 0.25f
			}
		},
		{
			TURRET_DAMAGE_BOOST, new Turret() {
				turretCode = TURRET_DAMAGE_BOOST,
				name = "Damage Boost",
				description = "Increases the damage of nearby towers by up to 100%.",
				prefabPath = "Prefabs/Turrets/DamageBoost",
				spritePath = "Prefabs/Turrets/Sprites/Levels/Damage1",
				upgradeMeshes = new Dictionary<int, string> () {
						{1, "Prefabs/Turrets/Levels/DamageBoost1"},
						{2, "Prefabs/Turrets/Levels/DamageBoost2"},
						{3, "Prefabs/Turrets/Levels/DamageBoost3"}
				},
				upgrades = new Dictionary<int, Turret>() {
						 { 2, new Turret () {
								effectPercent = .33f,
								range = 0.5f,
								cost = 15,
								unlockCost = 400,
								spritePath = "Prefabs/Turrets/Sprites/Levels/Damage2"
						 }},
						 { 3, new Turret () {
								effectPercent = .34f,
								cost = 15,
								unlockCost = 400,
								spritePath = "Prefabs/Turrets/Sprites/Levels/Damage3"
						 }},
				},
				defaultLockedLevel = 1,
				cost = 25,
				rateOfFire = 0f,
				damage = 0f,
				range = 1f,
				explosionRange = 0f,
				effectPercent = .33f
			}
		},
		{
			TURRET_RANGE_BOOST, new Turret() {
				turretCode = TURRET_RANGE_BOOST,
				name = "Range Boost",
				description = "Increases the range of nearby towers by up to 45%.",
				prefabPath = "Prefabs/Turrets/RangeBoost",
				spritePath = "Prefabs/Turrets/Sprites/Levels/Range1",
				upgradeMeshes = new Dictionary<int, string> () {
						{1, "Prefabs/Turrets/Levels/RangeBoost1"},
						{2, "Prefabs/Turrets/Levels/RangeBoost2"},
						{3, "Prefabs/Turrets/Levels/RangeBoost3"}
				},
				upgrades = new Dictionary<int, Turret>() {
						 { 2, new Turret () {
								effectPercent = .15f,
								range = 0.5f,
								cost = 15,
								unlockCost = 400,
								spritePath = "Prefabs/Turrets/Sprites/Levels/Range2"
						 }},
						 { 3, new Turret () {
								effectPercent = .15f,
								cost = 15,
								unlockCost = 400,
								spritePath = "Prefabs/Turrets/Sprites/Levels/Range3"
						 }},
				},
				cost = 25,
				rateOfFire = 0f,
				damage = 0f,
				range = 1f,
				explosionRange = 0f,
				effectPercent = .15f,
				defaultLockedLevel = 0,
				unlockCost = 400
			}
		},
		{
			TURRET_MORTAR, new Turret() {
				turretCode = TURRET_MORTAR,
				name = "Mortar",
				description = "Short range explosive damage",
				prefabPath = "Prefabs/Turrets/Mortar",
				spritePath = "Prefabs/Turrets/Sprites/Levels/Mortar1",
				upgradeMeshes = new Dictionary<int, string> () {
						{1, "Prefabs/Turrets/Levels/Mortar1"},
						{2, "Prefabs/Turrets/Levels/Mortar2"},
						{3, "Prefabs/Turrets/Levels/Mortar3"}
				},
				upgrades = new Dictionary<int, Turret>() {
						 { 2, new Turret () {
								damage = 50,
								range = 0.5f,
								cost = 5,
								unlockCost = 250,
								spritePath = "Prefabs/Turrets/Sprites/Levels/Mortar2"
						 }},
						 { 3, new Turret () {
								damage = 100,
								range = 0.5f,
								cost = 5,
								unlockCost = 250,
								spritePath = "Prefabs/Turrets/Sprites/Levels/Mortar3"
						 }},
				},
				cost = 10,
				rateOfFire = 1,
				damage = 25,
				range = 2.5f,
				explosionRange = 0.5f,
				bulletSpeed = 5f,
				canTargetFlying = false,
				canTargetGround = true,
				firePoints = 1,
				damageType = TurretShooting.DamageType.Explosion,
				defaultLockedLevel = 2
			}
		},
		{
			TURRET_GATLING, new Turret() {
				turretCode = TURRET_GATLING,
				name = "Gatling",
				description = "Rapid Fire",
				prefabPath = "Prefabs/Turrets/Gatling",
				spritePath = "Prefabs/Turrets/Sprites/Levels/Gatling1",
				upgradeMeshes = new Dictionary<int, string> () {
						{1, "Prefabs/Turrets/Levels/Gatling1"},
						{2, "Prefabs/Turrets/Levels/Gatling2"},
						{3, "Prefabs/Turrets/Levels/Gatling3"}
				},
				upgrades = new Dictionary<int, Turret>() {
						 { 2, new Turret () {
								damage = 22,
								range = 0.5f,
								cost = 15,
								unlockCost = 500,
								spritePath = "Prefabs/Turrets/Sprites/Levels/Gatling2"
						 }},
						 { 3, new Turret () {
								damage = 44,
								range = 0.5f,
								cost = 15,
								unlockCost = 500,
								spritePath = "Prefabs/Turrets/Sprites/Levels/Gatling3"
						 }},
				},
				cost = 30,
				rateOfFire = 8,
				damage = 11,
				range = 2.2f,
				explosionRange = 0f,
				defaultLockedLevel = 1,
				bulletSpeed = 30f,
				canTargetFlying = true,
				canTargetGround = true,
				firePoints = 1,
				damageType = TurretShooting.DamageType.SingleTarget
			}
		}
	};

	/// <summary>
	/// Maps turret slot numbers 1 to 8 to a flag: true for slots 1 to 5 and false for 6 to 8.
	/// Looking up a slot outside 1 to 8 throws KeyNotFoundException.
	/// </summary>
	public static Dictionary<int, bool> TURRET_DEFAULT_LOCKED_SLOTS = new Dictionary<int, bool>() {
		{ 1, true },
		{ 2, true },
		{ 3, true },
		{ 4, true },
		{ 5, true },
		{ 6, false },
		{ 7, false },
		{ 8, false },
	};

	/// <summary>
	/// Player-facing explanation per damage type, covering the five DamageType values used in
	/// TURRET_PROPERTIES. Indexing with a type that has no entry here throws KeyNotFoundException.
	/// That matters for turrets whose template leaves damageType at the enum default.
	/// </summary>
	public static Dictionary<TurretShooting.DamageType, string> DAMAGE_TYPE_DESCRIPTIONS = new Dictionary<TurretShooting.DamageType, string>() {
		{ TurretShooting.DamageType.DamageOverTime, "Once latched on to the target, it will continuously deal damage, until either the unit dies or gets to the exit portal." },
		{ TurretShooting.DamageType.Explosion, "Deals damage to the target enemy and other enemies within its explosion radius." },
		{ TurretShooting.DamageType.AreaOfEffect, "Any enemies that enter the area of effect will be damaged." },
		{ TurretShooting.DamageType.ChainEffect, "After hitting the target enemy, if there is another enemy within range, it will jump to that enemy and damage it as well, up to X times." },
		{ TurretShooting.DamageType.SingleTarget, "Can only damage one enemy at a time." }
	};

	/// <summary>
	/// Short labels over the same five keys as DAMAGE_TYPE_DESCRIPTIONS. When a damage type is
	/// added, both dictionaries need an entry, or one lookup throws while the other succeeds.
	/// </summary>
	public static Dictionary<TurretShooting.DamageType, string> DAMAGE_TYPES = new Dictionary<TurretShooting.DamageType, string>() {
		{ TurretShooting.DamageType.DamageOverTime, "Over Time" },
		{ TurretShooting.DamageType.Explosion, "Explosion" },
		{ TurretShooting.DamageType.AreaOfEffect, "Area Of Effect" },
		{ TurretShooting.DamageType.ChainEffect, "Chain Effect" },
		{ TurretShooting.DamageType.SingleTarget, "Single Target" }
	};

	/*COMSUMABLES*/
	public const float UNLOCK_SLOT_COST = 300f;
	/// <summary>
	/// Consumable ids start at 1, not 0. They key CONSUMABLE_PROPERTIES, where each template
	/// repeats its key in id.
	/// </summary>
	public const int CONSUME_CLEAR = 1;
	public const int CONSUME_LIFE = 2;
	public const int CONSUME_MONEY = 3;

	/// <summary>
	/// Consumable template per id, giving its prefab, icon sprite and price. The name and
	/// description text are fixed strings, so changing what a prefab grants (3 lives, 25 dollars)
	/// also needs the text here changed to match.
	/// </summary>
	public static Dictionary<int, ConsumableTemplate> CONSUMABLE_PROPERTIES = new Dictionary<int, ConsumableTemplate>() {
		{ 
			CONSUME_CLEAR, new ConsumableTemplate() {
				id = CONSUME_CLEAR,
				name = "Bomb",
				description = "Destroy All Enemies",
				prefabPath = "Prefabs/Consumables/ClearEnemies",
				spritePath = "Prefabs/Consumables/Sprites/icon_bomb",
				cost = 50
			}
		},
		{ 
			CONSUME_LIFE, new ConsumableTemplate() {
				id = CONSUME_LIFE,
				name = "3 Extra Lives",
				description = "Gives you 3 extra lives",
				prefabPath = "Prefabs/Consumables/GainLives",
				spritePath = "Prefabs/Consumables/Sprites/icon_heart",
				cost = 40
			}
		},
		{ 
			CONSUME_MONEY, new ConsumableTemplate() {
				id = CONSUME_MONEY,
				name = "25 Dollars",
				description = "Gives you 25 extra dollars",
				prefabPath = "Prefabs/Consumables/GainMoney",
				spritePath = "Prefabs/Consumables/Sprites/icon_money",
				cost = 25
			}
		}
	};

	/*TILE TYPES*/
	public const char STONE_GRASS_1 = 'A';
	public const char STONE_GRASS_2 = 'B';
	public const char STONE_GRASS_3 = 'C';
	public const char STONE_GRASS_4 = 'D';
	public const char DIRT_GRASS_1 = 'E';
	public const char DIRT_GRASS_2 = 'F';
	public const char DIRT_GRASS_4 = 'H';
	public const char DIRT_GRASS_5 = 'a';
	public const char DIRT_GRASS_6 = 'b';
	public const char DIRT_GRASS_7 = 'c';
	public const char ROCKY_GRASS_1 = 'I';
	public const char ROCKY_GRASS_2 = 'J';
	public const char ROCKY_GRASS_3 = 'K';
	public const char ROCKY_GRASS_4 = 'L';
	public const char OUT_OF_BOUNDS = 'z';
	public const char DELETE_TOOL = 'X';
	public const char STONE1 = '1';
	public const char STONE2 = '2';
	public const char STONE3 = '3';
	public const char STONE4 = '4';
	public const char STONE5 = '5';
	public const char STONE6 = '6';

	/// <summary>
	/// Maps a tile char to its prefab path. Keys are case-sensitive chars, so 'A' (STONE_GRASS_1)
	/// and 'a' (DIRT_GRASS_5) are different tiles, and the digits '1' to '6' are stone tiles. Init
	/// preloads every prefab listed here. Indexing with a char that has no entry throws
	/// KeyNotFoundException.
	/// </summary>
	public static Dictionary<char, string> TILE_TYPES = new Dictionary<char, string>() {
		{ OUT_OF_BOUNDS, "Prefabs/Tiles/OutOfBoundsTile" },
		{ DELETE_TOOL, "Prefabs/Tiles/DeleteTool" },
		{ STONE_GRASS_4, "Prefabs/Tiles/StoneGrassPlane" },
		{ DIRT_GRASS_4, "Prefabs/Tiles/DirtGrassPlane" },
		{ ROCKY_GRASS_4, "Prefabs/Tiles/RockyGrassPlane" },
		{ STONE_GRASS_1, "Prefabs/Tiles/StoneGrass" },
		{ STONE_GRASS_2, "Prefabs/Tiles/StoneGrass2" },
		{ STONE_GRASS_3, "Prefabs/Tiles/StoneGrass3" },
		{ DIRT_GRASS_1, "Prefabs/Tiles/DirtGrass" },
		{ DIRT_GRASS_2, "Prefabs/Tiles/DirtGrass2" },
		{ DIRT_GRASS_5, "Prefabs/Tiles/DirtGrass5" },
		{ DIRT_GRASS_6, "Prefabs/Tiles/DirtGrass6" },
		{ DIRT_GRASS_7, "Prefabs/Tiles/DirtGrass7" },
		{ ROCKY_GRASS_1, "Prefabs/Tiles/RockyGrass" },
		{ ROCKY_GRASS_2, "Prefabs/Tiles/RockyGrass2" },
		{ ROCKY_GRASS_3, "Prefabs/Tiles/RockyGrass3" },
		{ STONE1, "Prefabs/Tiles/Stone1" },
		{ STONE2, "Prefabs/Tiles/Stone2" },
		{ STONE3, "Prefabs/Tiles/Stone3" },
		{ STONE4, "Prefabs/Tiles/Stone4" },
		{ STONE5, "Prefabs/Tiles/Stone5" },
		{ STONE6, "Prefabs/Tiles/Stone6" },
	};

	/*OBSTACLES*/

	public const string NOTHING = "0";
	public const string GATEWAY_START = "1";
	public const string GATEWAY_END = "2";
	public const string TURRET_BASIC_OBJ = "A";
	public const string TURRET_MISSLE_OBJ = "B";
	public const string TURRET_AIR_MISSLE_OBJ = "C";
	public const string TURRET_FLAME_THORWER_OBJ = "D";
	public const string TURRET_LAZER_OBJ = "E";
	public const string TURRET_TESLA_OBJ = "F";
	public const string TURRET_ICE_OBJ = "K";

	/// <summary>
	/// Maps a prop name to its prefab path. NOTHING ("0") maps to a null path, so a reader has to
	/// check for null before loading or instantiating. Keys are case-sensitive strings, and the
	/// short keys "01" and "02" lead to the Rock Group prefabs. Init does not preload these, so
	/// each prop loads on its first request.
	/// </summary>
	public static Dictionary<string, string> OBSTACLE_TYPES = new Dictionary<string, string>() {
		{ NOTHING, null },
		{ "MachineGun2", "Prefabs/Turrets/MachineGun2" },
		{ "Skeleton", "Prefabs/Things/Skeleton" },
		{ "Healer", "Prefabs/Things/Healer" },
		{ "Zombie", "Prefabs/Things/Zombie" },
		{ "Fire", "Prefabs/Things/Fire" },

		/* TERRITOUS */
		{ "graveyardentrance", "Prefabs/things/graveyardentrance" },
		{ "Graveyard_End", "Prefabs/things/Graveyard_End" },

		{ "DeadSkeleton1", "Prefabs/things/DeadSkeleton1" },
		{ "DeadSkeleton2", "Prefabs/things/DeadSkeleton2" },
		{ "DeadSkeleton3", "Prefabs/things/DeadSkeleton3" },
		{ "DeadSkeleton4", "Prefabs/things/DeadSkeleton4" },
		{ "DeadSkeleton5", "Prefabs/things/DeadSkeleton5" },

		{ "goldCoins", "Prefabs/things/goldCoins" },
		{ "Table", "Prefabs/things/Table" },
		{ "Chest1", "Prefabs/things/Props/Chest1" },
		{ "Chest2", "Prefabs/things/Props/Chest2" },
		{ "Chest3", "Prefabs/things/Props/Chest3" },

		{ "Tow_Tesla", "Prefabs/things/Tow_Tesla" },
		{ "AirMissile3", "Prefabs/things/AirMissile3" },

		/* CAMP */
		{ "Camp1_Shield", "Prefabs/Things/Props/Camp/Camp1_Shield" },
		{ "Camp1_Shooting_shield", "Prefabs/Things/Props/Camp/Camp1_Shooting_shield" },
		{ "Camp1_Tower", "Prefabs/Things/Props/Camp/Camp1_Tower" },
		{ "Camp2_Fierplace1", "Prefabs/Things/Props/Camp/Camp2_Fierplace1" },
		{ "Camp2_Fierplace2", "Prefabs/Things/Props/Camp/Camp2_Fierplace2" },
		{ "Camp2_tent", "Prefabs/Things/Props/Camp/Camp2_tent" },

		/* GRAVEYARD */
		{ "Graveyard_01", "Prefabs/Things/Props/Graveyard/Graveyard_01" },
		{ "Graveyard_02", "Prefabs/Things/Props/Graveyard/Graveyard_02" },
		{ "Graveyard_03", "Prefabs/Things/Props/Graveyard/Graveyard_03" },
		{ "Graveyard_04", "Prefabs/Things/Props/Graveyard/Graveyard_04" },
		{ "Graveyard_04_Long", "Prefabs/Things/Props/Graveyard/Graveyard_04_Long" },
		{ "Graveyard_04_Short", "Prefabs/Things/Props/Graveyard/Graveyard_04_Short" },
		{ "Graveyard_05", "Prefabs/Things/Props/Graveyard/Graveyard_05" },
		{ "Graveyard_06", "Prefabs/Things/Props/Graveyard/Graveyard_06" },
		{ "Graveyard_07", "Prefabs/Things/Props/Graveyard/Graveyard_07" },
		{ "Graveyard_08", "Prefabs/Things/Props/Graveyard/Graveyard_08" },
		{ "Graveyard_09", "Prefabs/Things/Props/Graveyard/Graveyard_09" },
		{ "Graveyard_10", "Prefabs/Things/Props/Graveyard/Graveyard_10" },
		{ "Graveyard_12", "Prefabs/Things/Props/Graveyard/Graveyard_12" },
		{ "Graveyard_13", "Prefabs/Things/Props/Graveyard/Graveyard_13" },
		{ "Graveyard_14", "Prefabs/Things/Props/Graveyard/Graveyard_14" },
		{ "Graveyard_15", "Prefabs/Things/Props/Graveyard/Graveyard_15" },
		{ "Graveyard_16", "Prefabs/Things/Props/Graveyard/Graveyard_16" },
		{ "Graveyard_17", "Prefabs/Things/Props/Graveyard/Graveyard_17" },
		{ "Graveyard_Urn1", "Prefabs/Things/Props/Graveyard/Graveyard_Urn1" },
		{ "Graveyard_Urn2", "Prefabs/Things/Props/Graveyard/Graveyard_Urn2" },

		/* GENERIC */
		{ "Sign1", "Prefabs/Things/Props/General/Sign1" },
		{ "Sign2", "Prefabs/Things/Props/General/Sign2" },
		{ "Well1", "Prefabs/Things/Props/General/Well1" },
		{ "Lamp1", "Prefabs/Things/Props/General/Lamp1" },
		{ "LampWithLight", "Prefabs/Things/Props/General/LampWithLight" },
		{ "Barrier1 - Horizontal", "Prefabs/Things/Props/General/Barrier1 - Horizontal" },
		{ "Barrier1 - Vertical", "Prefabs/Things/Props/General/Barrier1 - Vertical" },
		{ "Bench1", "Prefabs/Things/Props/General/Bench1" },
		{ "Bench2", "Prefabs/Things/Props/General/Bench2" },
		{ "Bucket", "Prefabs/Things/Props/General/Bucket" },

		/* TREES */
		{ "Tree1_1", "Prefabs/Things/Trees/Tree1_1" },
		{ "Tree1_1b", "Prefabs/Things/Trees/Tree1_1b" },
		{ "Tree1_2", "Prefabs/Things/Trees/Tree1_2" },
		{ "Tree1_2b", "Prefabs/Things/Trees/Tree1_2b" },
		{ "Tree1_3", "Prefabs/Things/Trees/Tree1_3" },
		{ "Tree1_3b", "Prefabs/Things/Trees/Tree1_3b" },
		{ "Tree1_4", "Prefabs/Things/Trees/Tree1_4" },
		{ "Tree1_4b", "Prefabs/Things/Trees/Tree1_4b" },
		{ "Tree1_5", "Prefabs/Things/Trees/Tree1_5" },
		{ "Tree1_5b", "Prefabs/Things/Trees/Tree1_5b" },

		{ "Tree2_1", "Prefabs/Things/Trees/Tree2_1" },
		{ "Tree2_2", "Prefabs/Things/Trees/Tree2_2" },
		{ "Tree2_3", "Prefabs/Things/Trees/Tree2_3" },
		{ "Tree2_4", "Prefabs/Things/Trees/Tree2_4" },
		{ "Tree2_5", "Prefabs/Things/Trees/Tree2_5" },
		{ "Tree2_6", "Prefabs/Things/Trees/Tree2_6" },
		{ "Tree2_7", "Prefabs/Things/Trees/Tree2_7" },
		{ "Tree2_8", "Prefabs/Things/Trees/Tree2_8" },

		{ "Tree3_01", "Prefabs/Things/Trees/Tree3_01" },
		{ "Tree3_01_aut", "Prefabs/Things/Trees/Tree3_01_aut" },
		{ "Tree3_02", "Prefabs/Things/Trees/Tree3_02" },
		{ "Tree3_02_aut", "Prefabs/Things/Trees/Tree3_02_aut" },
		{ "Tree3_03", "Prefabs/Things/Trees/Tree3_03" },
		{ "Tree3_03_aut", "Prefabs/Things/Trees/Tree3_03_aut" },
		{ "Tree3_04", "Prefabs/Things/Trees/Tree3_04" },
		{ "Tree3_04_aut", "Prefabs/Things/Trees/Tree3_04_aut" },
		{ "Tree3_05", "Prefabs/Things/Trees/Tree3_05" },
		{ "Tree3_05_aut", "Prefabs/Things/Trees/Tree3_05_aut" },
		{ "Tree3_06", "Prefabs/Things/Trees/Tree3_06" },
		{ "Tree3_06_aut", "Prefabs/Things/Trees/Tree3_06_aut" },
		{ "Tree3_07", "Prefabs/Things/Trees/Tree3_07" },
		{ "Tree3_07_aut", "Prefabs/Things/Trees/Tree3_07_aut" },

		{ "Tree4_01", "Prefabs/Things/Trees/Tree4_01" },
		{ "Tree4_02", "Prefabs/Things/Trees/Tree4_02" },
		{ "Tree4_03", "Prefabs/Things/Trees/Tree4_03" },
		{ "Tree4_04", "Prefabs/Things/Trees/Tree4_04" },
		{ "Tree4_05", "Prefabs/Things/Trees/Tree4_05" },

		/* MOBA */
		{ "Banner", "Prefabs/Things/Props/Moba/Banner" },
		{ "Barricade1", "Prefabs/Things/Props/Moba/Barricade1" },
		{ "Barrier1", "Prefabs/Things/Props/Moba/Barrier1" },
		{ "Barrier2", "Prefabs/Things/Props/Moba/Barrier2" },
		{ "Barrier3", "Prefabs/Things/Props/Moba/Barrier3" },
		{ "Barrier4", "Prefabs/Things/Props/Moba/Barrier4" },
		{ "Block1", "Prefabs/Things/Props/Moba/Block1" },
		{ "Block2", "Prefabs/Things/Props/Moba/Block2" },
		{ "Block3", "Prefabs/Things/Props/Moba/Block3" },
		{ "Block4", "Prefabs/Things/Props/Moba/Block4" },
		{ "Bones_01", "Prefabs/Things/Props/Moba/Bones_01" },
		{ "Bones_02", "Prefabs/Things/Props/Moba/Bones_02" },
		{ "Bones_03", "Prefabs/Things/Props/Moba/Bones_03" },
		{ "Bones_04", "Prefabs/Things/Props/Moba/Bones_04" },
		{ "Bones_05", "Prefabs/Things/Props/Moba/Bones_05" },
		{ "Brickwall1", "Prefabs/Things/Props/Moba/Brickwall1" },
		{ "Brickwall2", "Prefabs/Things/Props/Moba/Brickwall2" },
		{ "Brickwall3", "Prefabs/Things/Props/Moba/Brickwall3" },
		{ "Brickwall4", "Prefabs/Things/Props/Moba/Brickwall4" },
		{ "Brickwall_debris1", "Prefabs/Things/Props/Moba/Brickwall_debris1" },
		{ "Brickwall_debris2", "Prefabs/Things/Props/Moba/Brickwall_debris2" },
		{ "Bush_01", "Prefabs/Things/Props/Moba/Bush_01" },
		{ "Bush_02", "Prefabs/Things/Props/Moba/Bush_02" },
		{ "Bush_03", "Prefabs/Things/Props/Moba/Bush_03" },
		{ "Bush_04", "Prefabs/Things/Props/Moba/Bush_04" },
		{ "Bush_05", "Prefabs/Things/Props/Moba/Bush_05" },
		{ "Bush_06", "Prefabs/Things/Props/Moba/Bush_06" },
		{ "Bush_07", "Prefabs/Things/Props/Moba/Bush_07" },
		{ "Bush_08", "Prefabs/Things/Props/Moba/Bush_08" },
		{ "Bush_09", "Prefabs/Things/Props/Moba/Bush_09" },
		{ "Bush_thorned1", "Prefabs/Things/Props/Moba/Bush_thorned1" },
		{ "Campfire", "Prefabs/Things/Props/Moba/Campfire" },
		{ "CampFireOut", "Prefabs/Things/Props/Moba/CampFireOut" },
		{ "CampFireWithLight", "Prefabs/Things/Props/Moba/CampFireWithLight" },
		{ "Column1", "Prefabs/Things/Props/Moba/Column1" },
		{ "Column2", "Prefabs/Things/Props/Moba/Column2" },
		{ "Column3A", "Prefabs/Things/Props/Moba/Column3A" },
		{ "Column3B", "Prefabs/Things/Props/Moba/Column3B" },
		{ "Column3C", "Prefabs/Things/Props/Moba/Column3C" },
		{ "Crystal1", "Prefabs/Things/Props/Moba/Crystal1" },
		{ "Crystal2", "Prefabs/Things/Props/Moba/Crystal2" },
		{ "Crystal3", "Prefabs/Things/Props/Moba/Crystal3" },
		{ "Crystal4", "Prefabs/Things/Props/Moba/Crystal4" },
		{ "Crystal5", "Prefabs/Things/Props/Moba/Crystal5" },
		{ "Fence1", "Prefabs/Things/Props/Moba/Fence1" },
		{ "Fence2", "Prefabs/Things/Props/Moba/Fence2" },
		{ "Fence3", "Prefabs/Things/Props/Moba/Fence3" },
		{ "Fence_elements1", "Prefabs/Things/Props/Moba/Fence_elements1" },
		{ "Fence_elements2", "Prefabs/Things/Props/Moba/Fence_elements2" },
		{ "Fern1", "Prefabs/Things/Props/Moba/Fern1" },
		{ "Floor1", "Prefabs/Things/Props/Moba/Floor1" },
		{ "Floor2", "Prefabs/Things/Props/Moba/Floor2" },
		{ "Floor3", "Prefabs/Things/Props/Moba/Floor3" },
		{ "Floor4", "Prefabs/Things/Props/Moba/Floor4" },
		{ "Floor5", "Prefabs/Things/Props/Moba/Floor5" },
		{ "Floor6", "Prefabs/Things/Props/Moba/Floor6" },
		{ "Ground_Decal1", "Prefabs/Things/Props/Moba/Ground_Decal1" },
		{ "Ground_Decal2", "Prefabs/Things/Props/Moba/Ground_Decal2" },
		{ "Ground_Decal3", "Prefabs/Things/Props/Moba/Ground_Decal3" },
		{ "Ground_Decal_grass1", "Prefabs/Things/Props/Moba/Ground_Decal_grass1" },
		{ "Ground_Decal_Leaves1", "Prefabs/Things/Props/Moba/Ground_Decal_Leaves1" },
		{ "Ground_Decal_Leaves2", "Prefabs/Things/Props/Moba/Ground_Decal_Leaves2" },
		{ "Ivy1", "Prefabs/Things/Props/Moba/Ivy1" },
		{ "Ivy2", "Prefabs/Things/Props/Moba/Ivy2" },
		{ "Ivy3", "Prefabs/Things/Props/Moba/Ivy3" },
		{ "Ivy4", "Prefabs/Things/Props/Moba/Ivy4" },
		{ "Ivy5", "Prefabs/Things/Props/Moba/Ivy5" },
		{ "Jar1A", "Prefabs/Things/Props/Moba/Jar1A" },
		{ "Jar1B", "Prefabs/Things/Props/Moba/Jar1B" },
		{ "Jar2A", "Prefabs/Things/Props/Moba/Jar2A" },
		{ "Jar2B", "Prefabs/Things/Props/Moba/Jar2B" },
		{ "Lantern1", "Prefabs/Things/Props/Moba/Lantern1" },
		{ "Lumber", "Prefabs/Things/Props/Moba/Lumber" },
		{ "Plant_01", "Prefabs/Things/Props/Moba/Plant_01" },
		{ "Plant_02", "Prefabs/Things/Props/Moba/Plant_02" },
		{ "Plant_03", "Prefabs/Things/Props/Moba/Plant_03" },
		{ "Plant_04", "Prefabs/Things/Props/Moba/Plant_04" },
		{ "Plant_05", "Prefabs/Things/Props/Moba/Plant_05" },
		{ "Plant_06", "Prefabs/Things/Props/Moba/Plant_06" },
		{ "Plant_07", "Prefabs/Things/Props/Moba/Plant_07" },
		{ "Prop_Barrel", "Prefabs/Things/Props/Moba/Prop_Barrel" },
		{ "prop_barrel_large", "Prefabs/Things/Props/Moba/prop_barrel_large" },
		{ "Prop_Cargo1", "Prefabs/Things/Props/Moba/Prop_Cargo1" },
		{ "Prop_Cargo2", "Prefabs/Things/Props/Moba/Prop_Cargo2" },
		{ "Prop_Cargo3", "Prefabs/Things/Props/Moba/Prop_Cargo3" },
		{ "Prop_Chest1", "Prefabs/Things/Props/Moba/Prop_Chest1" },
		{ "prop_chest1_large", "Prefabs/Things/Props/Moba/prop_chest1_large" },
		{ "Prop_Chest2", "Prefabs/Things/Props/Moba/Prop_Chest2" },
		{ "Prop_Chest3", "Prefabs/Things/Props/Moba/Prop_Chest3" },
		{ "Prop_shield", "Prefabs/Things/Props/Moba/Prop_shield" },
		{ "Prop_Sword", "Prefabs/Things/Props/Moba/Prop_Sword" },
		{ "01", "Prefabs/Things/Props/Moba/Rock Group 01" },
		{ "02", "Prefabs/Things/Props/Moba/Rock Group 02" },
		{ "Rock_Moba_01", "Prefabs/Things/Props/Moba/Rock_Moba_01" },
		{ "Rock_Moba_02", "Prefabs/Things/Props/Moba/Rock_Moba_02" },
		{ "Rock_Moba_03", "Prefabs/Things/Props/Moba/Rock_Moba_03" },
		{ "Rock_Moba_04", "Prefabs/Things/Props/Moba/Rock_Moba_04" },
		{ "Rock_Moba_05", "Prefabs/Things/Props/Moba/Rock_Moba_05" },
		{ "Rock_Moba_06", "Prefabs/Things/Props/Moba/Rock_Moba_06" },
		{ "Rock_Moba_07", "Prefabs/Things/Props/Moba/Rock_Moba_07" },
		{ "Rock_Moba_08", "Prefabs/Things/Props/Moba/Rock_Moba_08" },
		{ "Rock_Moba_09", "Prefabs/Things/Props/Moba/Rock_Moba_09" },
		{ "Rock_Moba_10", "Prefabs/Things/Props/Moba/Rock_Moba_10" },
		{ "Rock_Moba_11", "Prefabs/Things/Props/Moba/Rock_Moba_11" },
		{ "Rock_Moba_12", "Prefabs/Things/Props/Moba/Rock_Moba_12" },
		{ "Rock_Moba_13", "Prefabs/Things/Props/Moba/Rock_Moba_13" },
		{ "Rock_Moba_14A", "Prefabs/Things/Props/Moba/Rock_Moba_14A" },
		{ "Rock_Moba_14B", "Prefabs/Things/Props/Moba/Rock_Moba_14B" },
		{ "Rock_Moba_14C", "Prefabs/Things/Props/Moba/Rock_Moba_14C" },
		{ "Rock_Moba_15", "Prefabs/Things/Props/Moba/Rock_Moba_15" },
		{ "Rock_Moba_16", "Prefabs/Things/Props/Moba/Rock_Moba_16" },
		{ "Rock_Moba_17A", "Prefabs/Things/Props/Moba/Rock_Moba_17A" },
		{ "Rock_Moba_17B", "Prefabs/Things/Props/Moba/Rock_Moba_17B" },
		{ "Rock_Moba_17C", "Prefabs/Things/Props/Moba/Rock_Moba_17C" },
		{ "Rune_01", "Prefabs/Things/Props/Moba/Rune_01" },
		{ "Rune_02", "Prefabs/Things/Props/Moba/Rune_02" },
		{ "Rune_03", "Prefabs/Things/Props/Moba/Rune_03" },
		{ "Rune_04", "Prefabs/Things/Props/Moba/Rune_04" },
		{ "Rune_05", "Prefabs/Things/Props/Moba/Rune_05" },
		{ "Rune_06", "Prefabs/Things/Props/Moba/Rune_06" },
		{ "Stair_el1", "Prefabs/Things/Props/Moba/Stair_el1" },
		{ "Stair_el2", "Prefabs/Things/Props/Moba/Stair_el2" },
		{ "Stair_el3", "Prefabs/Things/Props/Moba/Stair_el3" },
		{ "Stair_el4", "Prefabs/Things/Props/Moba/Stair_el4" },
		{ "Stair_el5", "Prefabs/Things/Props/Moba/Stair_el5" },
		{ "Stair_el6", "Prefabs/Things/Props/Moba/Stair_el6" },
		{ "Stair_el7", "Prefabs/Things/Props/Moba/Stair_el7" },
		{ "Stair_el8", "Prefabs/Things/Props/Moba/Stair_el8" },
		{ "Stone_wall1", "Prefabs/Things/Props/Moba/Stone_wall1" },
		{ "Stone_wall1_pillar", "Prefabs/Things/Props/Moba/Stone_wall1_pillar" },
		{ "Tent1", "Prefabs/Things/Props/Moba/Tent1" },
		{ "Tent1_trunk", "Prefabs/Things/Props/Moba/Tent1_trunk" },
		{ "Tower_Base1_1", "Prefabs/Things/Props/Moba/Tower_Base1_1" },
		{ "Tower_Base1_2", "Prefabs/Things/Props/Moba/Tower_Base1_2" },
		{ "Tower_Base1_3", "Prefabs/Things/Props/Moba/Tower_Base1_3" },
		{ "Tower_Base2_1", "Prefabs/Things/Props/Moba/Tower_Base2_1" },
		{ "Tower_Base2_2", "Prefabs/Things/Props/Moba/Tower_Base2_2" },
		{ "Tower_Base2_3", "Prefabs/Things/Props/Moba/Tower_Base2_3" },
		{ "Tree_01", "Prefabs/Things/Props/Moba/Tree_01" },
		{ "Tree_02", "Prefabs/Things/Props/Moba/Tree_02" },
		{ "Tree_03", "Prefabs/Things/Props/Moba/Tree_03" },
		{ "Tree_04", "Prefabs/Things/Props/Moba/Tree_04" },
		{ "Tree_05", "Prefabs/Things/Props/Moba/Tree_05" },
		{ "Tree_06", "Prefabs/Things/Props/Moba/Tree_06" },
		{ "Tree_07", "Prefabs/Things/Props/Moba/Tree_07" },
		{ "Tree_08", "Prefabs/Things/Props/Moba/Tree_08" },
		{ "Tree_09", "Prefabs/Things/Props/Moba/Tree_09" },
		{ "Tree_Dead1", "Prefabs/Things/Props/Moba/Tree_Dead1" },
		{ "Tree_Dead2", "Prefabs/Things/Props/Moba/Tree_Dead2" },
		{ "Tree_Dead3", "Prefabs/Things/Props/Moba/Tree_Dead3" },
		{ "Tree_Fall1", "Prefabs/Things/Props/Moba/Tree_Fall1" },
		{ "Tree_Fall2", "Prefabs/Things/Props/Moba/Tree_Fall2" },
		{ "Tree_Fall3", "Prefabs/Things/Props/Moba/Tree_Fall3" },
		{ "Tree_Fall4", "Prefabs/Things/Props/Moba/Tree_Fall4" },
		{ "Tree_Fall5", "Prefabs/Things/Props/Moba/Tree_Fall5" },
		{ "Tree_Pine_1", "Prefabs/Things/Props/Moba/Tree_Pine_1" },
		{ "Tree_Pine_2", "Prefabs/Things/Props/Moba/Tree_Pine_2" },
		{ "Tree_Pine_3", "Prefabs/Things/Props/Moba/Tree_Pine_3" },
		{ "Tree_Pine_4", "Prefabs/Things/Props/Moba/Tree_Pine_4" },
		{ "Tree_Pine_5", "Prefabs/Things/Props/Moba/Tree_Pine_5" },
		{ "Tree_Small_01", "Prefabs/Things/Props/Moba/Tree_Small_01" },
		{ "Tree_Small_02", "Prefabs/Things/Props/Moba/Tree_Small_02" },
		{ "Tree_Small_03", "Prefabs/Things/Props/Moba/Tree_Small_03" },
		{ "Tree_Small_04", "Prefabs/Things/Props/Moba/Tree_Small_04" },
		{ "Tree_small_05", "Prefabs/Things/Props/Moba/Tree_small_05" },
		{ "Trunk_01", "Prefabs/Things/Props/Moba/Trunk_01" },
		{ "Trunk_02", "Prefabs/Things/Props/Moba/Trunk_02" },
		{ "Trunk_03", "Prefabs/Things/Props/Moba/Trunk_03" },
		{ "Wagon_beam1", "Prefabs/Things/Props/Moba/Wagon_beam1" },
		{ "Wagon_beam_stone", "Prefabs/Things/Props/Moba/Wagon_beam_stone" },
		{ "Wagon_gate1", "Prefabs/Things/Props/Moba/Wagon_gate1" },
		{ "Wagon_gate_stone", "Prefabs/Things/Props/Moba/Wagon_gate_stone" },
		{ "Wagon_pickaxe", "Prefabs/Things/Props/Moba/Wagon_pickaxe" },
		{ "Wagon_Tracks1", "Prefabs/Things/Props/Moba/Wagon_Tracks1" },
		{ "Wagon_tracks2", "Prefabs/Things/Props/Moba/Wagon_tracks2" },
		{ "Wagon_wagon", "Prefabs/Things/Props/Moba/Wagon_wagon" },
		{ "Wall_sf_el1", "Prefabs/Things/Props/Moba/Wall_sf_el1" },
		{ "Wall_sf_el2", "Prefabs/Things/Props/Moba/Wall_sf_el2" },
		{ "Wall_sf_grup2x", "Prefabs/Things/Props/Moba/Wall_sf_grup2x" },
		{ "Wall_sf_grup3x", "Prefabs/Things/Props/Moba/Wall_sf_grup3x" },
		{ "Wall_Stone_el1", "Prefabs/Things/Props/Moba/Wall_Stone_el1" },
		{ "Wall_Stone_el2", "Prefabs/Things/Props/Moba/Wall_Stone_el2" },
		{ "Wall_stone_grup2x", "Prefabs/Things/Props/Moba/Wall_stone_grup2x" },
		{ "Wall_stone_grup3x", "Prefabs/Things/Props/Moba/Wall_stone_grup3x" },
		{ "Wall_wood_el1", "Prefabs/Things/Props/Moba/Wall_wood_el1" },
		{ "Wall_wood_el2", "Prefabs/Things/Props/Moba/Wall_wood_el2" },
		{ "Wall_wood_el3_2tiles", "Prefabs/Things/Props/Moba/Wall_wood_el3_2tiles" },
		{ "Wall_wood_el3_1tile", "Prefabs/Things/Props/Moba/Wall_wood_el3_1tile" },
		{ "wall_wood_el3_long", "Prefabs/Things/Props/Moba/wall_wood_el3_long" },
		{ "Wall_wood_el3", "Prefabs/Things/Props/Moba/Wall_wood_el3" },
		{ "Wall_wood_grup2x", "Prefabs/Things/Props/Moba/Wall_wood_grup2x" },
		{ "Wall_wood_grup3x", "Prefabs/Things/Props/Moba/Wall_wood_grup3x" },
		{ "Wall_Wood_Fence", "Prefabs/Things/Props/Moba/Wall_Wood_Fence" },

	};

	/*TAGS*/
	public const string ENEMY_TAG = "Enemy";
	/// <summary>
	/// GetObjectsFullBounds leaves out renderers whose GameObject carries this tag, except the
	/// first MeshRenderer it finds, which it always uses as the starting box.
	/// </summary>
	public const string PROP_TAG = "Prop";
	public const string TILE_TAG = "Tile";

	/*LAYERS*/
	public const string LAYER_UNITS = "Units";
	/// <summary>
	/// These are layer names. GetLayerMask takes a layer index instead, so a name has to be turned
	/// into its index before it can build a mask.
	/// </summary>
	public const string LAYER_TERRAIN = "Terrain";
	public const string LAYER_OBSTACLES = "Obstacles";

	/** CONSTANTS **/
	// Starting value for each level is how many times multiplied by the base coins per star
	public static float COINS_INCREASE_AMOUNT = 0.021f;
	public static float BASE_COINS_PER_STAR = 100f; // Amount of coins given for each star earned against a level

	public const float COINS_OFFSET = 1000f; // Amount to offset by (for the end division)

	/// <summary>
	/// A whole-number percent (70, not 0.7). For a turret that cost 40, the matching share is 40 *
	/// 70 / 100 = 28.
	/// </summary>
	public const int TURRET_REFUND_PERCENT = 70;
	/// <summary>
	/// RoundHundred multiplies by this value instead of a literal 100, so changing it changes the
	/// step RoundHundred rounds to.
	/// </summary>
	public const float EARNED_MONEY_MULTIPLIER = 100F;
	public const float REQUIRED_STARS_PERCENTAGE = 0.8f; // Minimum num of stars/attempts
	public const float GROUND_HEIGHT = 0.5f; // Height of ground units a.k.a thier Y position
	public const float CAMERA_HEIGHT = 8.2f;

	public const float FLY_HEIGHT = 2f;

	// Multiplied by itself for each wave (positive = Increasing speed/health per wave)
	public const float WAVE_BUFF_INCREASE_AMOUNT = 0.2f;
	public const float WAVE_RATE_INCREASE_AMOUNT = 0.05f; // Multiplied by itself for each wave (positive = Increasing the speed of the units release rate exponentially)



	/* DEBUGGING OPTIONS */
	public static bool TEST_MODE = false;

	/// <summary>
	/// Returns the Purchaser on the object named Utility. The getters below follow the same steps:
	/// return the cached component while Unity still treats it as alive, otherwise GameObject.Find
	/// the object by exact name (active objects only) and return null if none exists. If the object
	/// exists but lacks the component, GetComponent gives null, the cache stays empty, and the next
	/// call searches again.
	/// </summary>
	public static Purchaser GetPurchaser() {
		if(purchaser != null) return purchaser;
		GameObject utilityObj = GameObject.Find("Utility");
		if(utilityObj == null) return null;
		purchaser = utilityObj.GetComponent<Purchaser>();
		return purchaser;
	}

	/// <summary>
	/// Found through the object name "Main Camera", not through Camera.main, so it depends on that
	/// name rather than on the camera's tag.
	/// </summary>
	public static Camera GetMainCamera() {
		if(mainCamera != null) return mainCamera;
		GameObject mainCameraObj = GameObject.Find("Main Camera");
		if(mainCameraObj == null) return null;
		mainCamera = mainCameraObj.GetComponent<Camera>();
		return mainCamera;
	}

	/// <summary>
	/// Reads CanvasController from the object named Canvas. GetWorldSpaceCanvas reads a different
	/// object, so the two cached fields never point at the same canvas.
	/// </summary>
	public static CanvasController GetCanvasController() {
		if(canvasController != null) return canvasController;
		GameObject canvasObj = GameObject.Find("Canvas");
		if(canvasObj == null) return null;
		canvasController = canvasObj.GetComponent<CanvasController>();
		return canvasController;
	}

	/// <summary>
	/// LevelLoader, BuildingComponent and GameManager all sit on the object named GameManager. Each
	/// getter runs its own Find on the first call and caches only its own component.
	/// </summary>
	public static LevelLoader GetLevelLoader() {
		if (levelLoader != null) return levelLoader;
		GameObject gameManagerObj = GameObject.Find("GameManager");
		if (gameManagerObj == null) return null;
		levelLoader = gameManagerObj.GetComponent<LevelLoader>();
		return levelLoader;
	}

	/// <summary>
	/// The path component lives on the object named LinePath. Code that needs the route calls this
	/// and gets null while that object is absent or inactive.
	/// </summary>
	public static LinePathComponent GetPathManager() {
		if (path != null) return path;
		GameObject pathObj = GameObject.Find("LinePath");
		if (pathObj == null) return null;
		path = pathObj.GetComponent<LinePathComponent>();
		return path;
	}

	/// <summary>
	/// Returns the Canvas on the object named WorldSpaceCanvas and caches it in the field canvas,
	/// separate from the CanvasController lookup.
	/// </summary>
	public static Canvas GetWorldSpaceCanvas() {
		if (canvas != null) return canvas;
		GameObject canvasObj = GameObject.Find("WorldSpaceCanvas");
		if (canvasObj == null) return null;
		canvas = canvasObj.GetComponent<Canvas>();
		return canvas;
	}

	/// <summary>
	/// Utility also carries Purchaser, AudioManager and RealTime. Each of these getters finds
	/// Utility separately, and the FPS display is cached in its own field.
	/// </summary>
	public static FPSDisplay GetFPSDisplay() {
		if (fps != null) return fps;
		GameObject obj = GameObject.Find("Utility");
		if (obj == null) return null;
		fps = obj.GetComponent<FPSDisplay>();
		return fps;
	}

	/// <summary>
	/// Looks up the InfoPanel by the object name InfoPanel. The cached panel is reused until Unity
	/// destroys it.
	/// </summary>
	public static InfoPanel GetInfoPanel() {
		if (infoPanel != null) return infoPanel;
		GameObject infoPanelObj = GameObject.Find("InfoPanel");
		if (infoPanelObj == null) return null;
		infoPanel = infoPanelObj.GetComponent<InfoPanel>();
		return infoPanel;
	}

	/// <summary>
	/// Same GameManager object as GetLevelLoader and GetGameManager. Only the BuildingComponent
	/// found here is stored in buildingComponent.
	/// </summary>
	public static BuildingComponent GetBuildingComponent() {
		if(buildingComponent != null) return buildingComponent;
		GameObject gameManagerObj = GameObject.Find("GameManager");
		if(gameManagerObj == null) return null;
		buildingComponent = gameManagerObj.GetComponent<BuildingComponent>();
		return buildingComponent;
	}

	/// <summary>
	/// Searches for the object named Map. The found component is cached in the static map field
	/// shared with nothing else.
	/// </summary>
	public static Map GetMap() {
		if(map != null) return map;
		GameObject mapObj = GameObject.Find("Map");
		if(mapObj == null) return null;
		map = mapObj.GetComponent<Map>();
		return map;
	}

	/// <summary>
	/// Returns the GameManager component of the object with the same name. It returns null before
	/// that object exists, for example in a scene without it.
	/// </summary>
	public static GameManager GetGameManager() {
		if(gameManager != null) return gameManager;
		GameObject gameManagerObj = GameObject.Find("GameManager");
		if(gameManagerObj == null) return null;
		gameManager = gameManagerObj.GetComponent<GameManager>();
		return gameManager;
	}

	/// <summary>
	/// PlaySound and StopSound call this and use the result straight away. Without an active
	/// Utility object that has an AudioManager, they fail with a NullReferenceException.
	/// </summary>
	public static AudioManager GetAudioManager() {
		if(audioManager != null) return audioManager;
		GameObject obj = GameObject.Find("Utility");
		if(obj == null) return null;
		audioManager = obj.GetComponent<AudioManager>();
		return audioManager;
	}

	/// <summary>
	/// The alert component is taken from the object named AlertContainer, not from an object named
	/// Alert.
	/// </summary>
	public static Alert GetAlert() {
		if(alert != null) return alert;
		GameObject alertObj = GameObject.Find("AlertContainer");
		if(alertObj == null) return null;
		alert = alertObj.GetComponent<Alert>();
		return alert;
	}

	/// <summary>
	/// RealTime is read from Utility like the FPS display and audio manager. A null result means
	/// Utility is missing or lacks the component.
	/// </summary>
	public static RealTime GetTime() {
		if(time != null) return time;
		GameObject timeObj = GameObject.Find("Utility");
		if(timeObj == null) return null;
		time = timeObj.GetComponent<RealTime>();
		return time;
	}

	/// <summary>
	/// Returns the clip for a Resources path, loading it once and serving later calls from
	/// audioClipCache. A path that does not resolve caches null. A null path throws
	/// ArgumentNullException from ContainsKey.
	/// </summary>
	public static AudioClip GetAudioClip(string audioClipPath) {
		AudioClip clip;
		if(audioClipCache.ContainsKey(audioClipPath)) {
			clip = audioClipCache[audioClipPath];
		} else {
			// The load asks for the AudioClip type, so an asset of another type at that path is
			// not returned. The cast passes null through unchanged.
			clip = (AudioClip)Resources.Load(audioClipPath, typeof(AudioClip));
			audioClipCache.Add(audioClipPath, clip);
		}
		return clip;
	}

	/// <summary>
	/// Loads with the GameObject type, so a path that holds only a texture or clip yields null. The
	/// result is returned as Object, and callers cast or instantiate it themselves.
	/// </summary>
	public static Object GetObject(string gameObjectPath) {
		Object returnObj;
		if(gameObjectCache.ContainsKey(gameObjectPath)) {
			returnObj = gameObjectCache[gameObjectPath];
		} else {
			returnObj = Resources.Load(gameObjectPath, typeof(GameObject));
			gameObjectCache.Add(gameObjectPath, returnObj);
		}
		return returnObj;
	}

	/// <summary>
	/// Same lookup-then-load steps as GetAudioClip, over textAssetCache. LoadLevels reads its XML
	/// through this, so the level file is parsed from a cached asset after the first load.
	/// </summary>
	public static TextAsset GetTextAsset(string TextAssetPath) {
		TextAsset returnObj;
		if(textAssetCache.ContainsKey(TextAssetPath)) {
			returnObj = textAssetCache[TextAssetPath];
		} else {
			returnObj = (TextAsset)Resources.Load(TextAssetPath, typeof(TextAsset));
			textAssetCache.Add(TextAssetPath, returnObj);
		}
		return returnObj;
	}

	/// <summary>
	/// Sprites go in spriteCache. A path whose asset is not loadable as a Sprite caches and returns
	/// null.
	/// </summary>
	public static Sprite GetSprite(string spritePath) {
		Sprite returnObj;
		if(spriteCache.ContainsKey(spritePath)) {
			returnObj = spriteCache[spritePath];
		} else {
			returnObj = (Sprite)Resources.Load(spritePath, typeof(Sprite));
			spriteCache.Add(spritePath, returnObj);
		}
		return returnObj;
	}

	/// <summary>
	/// Loads the path as a Texture2D and caches it in textureCache under the same path string.
	/// </summary>
	public static Texture2D GetTexture(string texturePath) {
		Texture2D returnObj;
		if(textureCache.ContainsKey(texturePath)) {
			returnObj = textureCache[texturePath];
		} else {
			returnObj = (Texture2D)Resources.Load(texturePath, typeof(Texture2D));
			textureCache.Add(texturePath, returnObj);
		}
		return returnObj;
	}

	/// <summary>
	/// Turns a layer index into a one-bit mask: layer 8 gives 1 &lt;&lt; 8 = 256. Valid indexes are
	/// 0 to 31. C# uses only the low five bits of an int shift count, so 32 gives 1, the same mask
	/// as layer 0.
	/// </summary>
	public static int GetLayerMask(int layerNumber) {
		return 1 << layerNumber;
	}

	/// <summary>
	/// Sums the coins per star of every level in every loaded world. It needs levels to be
	/// assigned, because iterating a null GetWorlds result throws.
	/// </summary>
	public static float DebugTotalEarnableCoins() {
		float total = 0f;
		foreach(KeyValuePair<int, World> world in GetWorlds()) {
			foreach(Level level in world.Value.GetLevels()) {
				total += GetCoinsPerStar(level);
			}
		}
		// Each level is counted as three stars' worth of coins.
		return total * 3;
	}

	/// <summary>
	/// Adds the unlockCost of every base turret and of every upgrade. If unset unlockCost fields
	/// stay zero, the values written in TURRET_PROPERTIES sum to 3,100 for base entries plus 10,100
	/// for upgrades, a total of 13,200.
	/// </summary>
	public static float DebugTotalCoinsNeeded() {
		float total = 0f;
		foreach(KeyValuePair<int, Turret> turret  in TURRET_PROPERTIES) {
			total += turret.Value.unlockCost;
			foreach(KeyValuePair<int, Turret> upgrade in turret.Value.upgrades) {
				total += upgrade.Value.unlockCost;
			}
		}
		return total;
	}

	/// <summary>
	/// Reward per star for a level, growing with the level's overall position across worlds. For
	/// example, take level 3 of world 2 when world 1 has 10 levels: position 13 gives 13 * 0.021 *
	/// 100 + 100 = 127.3, which RoundFloat turns into 127.
	/// </summary>
	public static float GetCoinsPerStar(Level level) {
		int levelsInEarlierWorlds = 0;
		// Counts the levels of worlds 1 up to the one before this level's world. Worlds must be
		// numbered from 1 with no gaps, since GetWorld throws KeyNotFoundException for a missing
		// number.
		if(level.worldNumber > 1) {
			for(int i = 1; i < level.worldNumber; i++) {
				levelsInEarlierWorlds += GetWorld(i).GetLevels().Count;
			}
		}
		int position = level.number + levelsInEarlierWorlds;
		// A linear step of COINS_INCREASE_AMOUNT * BASE_COINS_PER_STAR (2.1 with the current
		// values) per position, on top of the base of 100.
		return RoundFloat((((position * COINS_INCREASE_AMOUNT) * BASE_COINS_PER_STAR) + BASE_COINS_PER_STAR));
	}

	/// <summary>
	/// Spreads the total unlock cost, less COINS_OFFSET, evenly over three stars per level. With
	/// the 13,200 total and 20 levels: (13,200 - 1,000) / 60 = 203.33, rounded down to 200.
	/// </summary>
	public static float CalculateCoinsPerStar() {
		float total = 0f;
		int totalLevels = 0;
		foreach(KeyValuePair<int, Turret> turret in TURRET_PROPERTIES) {
			total += turret.Value.unlockCost;
			foreach(KeyValuePair<int, Turret> upgrade in turret.Value.upgrades) {
				total += upgrade.Value.unlockCost;
			}
		}
		// COINS_OFFSET is also the coin count of shop item 2, so changing it shifts both this
		// per-star estimate and that reward.
		total -= COINS_OFFSET;
		foreach(KeyValuePair<int, World> world in GetWorlds()) {
			totalLevels += world.Value.GetLevels().Count;
		}
		// The divisor is an int product, but the division is done in float. With no levels it is
		// zero, so the result becomes infinity, or NaN when total is also zero.
		return RoundTen(total / (totalLevels * 3));
	}

	/* HELPERS */
	public const int SOUND_BUTTON = 1;
	public const int SOUND_BUTTON_1 = 2;
	public const int SOUND_STAR = 3;
	public const int SOUND_THUD_1 = 4;
	public const int SOUND_DROP = 8;
	public const int SOUND_MACHINE_GUN = 5;
	public const int SOUND_TESLA = 6;
	public const int SOUND_MISSILE = 7;
	public const int SOUND_TURRET_PLACED = 15;
	public const int SOUND_UPGRADE = 16;
	public const int SOUND_ERROR = 25;
	public const int SOUND_COIN_1 = 40;
	public const int SOUND_YAY = 41;
	public const int SOUND_TA_DA_TA = 42;

	public const int SOUND_ROAR = 100;
	public const int SOUND_LAZER = 101;
	public const int SOUND_SHOOT_EM_UP = 102;
	public const int SOUND_SHOOT_EM_UP2 = 103;
	public const int SOUND_MORTAR = 104;
	public const int SOUND_MISSILE1 = 105;
	public const int SOUND_BOW = 106;
	public const int SOUND_BLESSING = 107;
	public const int SOUND_LOSE_LIFE = 108;

	public const int SOUND_WIN_WISTLE = 109;
	public const int SOUND_VICTORIOUS = 110;
	public const int SOUND_LOSE_GAME = 111;
	public const int SOUND_SHOOT_QUIET = 112;
	public const int SOUND_COINS_FALLING = 113;
	public const int SOUND_VICTORY_SHORT = 114;

	/// <summary>
	/// Holds sound ids under UI-oriented names. Despite the class name, the values are ints that go
	/// through sounds to reach a path.
	/// </summary>
	public static class SoundPath {
		public const int CLICK = SOUND_BUTTON;
		public const int BUILD_TURRET = SOUND_TURRET_PLACED;
		public const int UPGRADE = SOUND_UPGRADE;
		public const int INSUFFICIENT_FUNDS = SOUND_ERROR;
	}

	/// <summary>
	/// Maps each sound id above to its Resources path. The ids are not contiguous (1 to 8, 15, 16,
	/// 25, 40 to 42, 100 to 114), so look up a free value before adding one. Init preloads every
	/// clip listed here.
	/// </summary>
	public static Dictionary<int, string> sounds = new Dictionary<int, string> {
		{ SOUND_BUTTON, "Audio/Casual/DM-CGS-22" },
		{ SOUND_BUTTON_1, "Audio/Casual/DM-CGS-21" },
		{ SOUND_STAR, "Audio/Casual/DM-CGS-45" },
		{ SOUND_TA_DA_TA, "Audio/Casual/DM-CGS-18" },
		{ SOUND_THUD_1, "Audio/Casual/DM-CGS-48" },
		{ SOUND_MACHINE_GUN, "Audio/Other/MachineGun" },
		{ SOUND_TESLA, "Audio/Other/zap" },
		{ SOUND_MISSILE, "Audio/Other/missile" },
		{ SOUND_TURRET_PLACED, "Audio/Other/BuildTurret" },
		{ SOUND_UPGRADE, "Audio/Other/upgrade" },
		{ SOUND_ERROR, "Audio/Other/error" },
		{ SOUND_COIN_1, "Audio/Bits/coin_1" },
		{ SOUND_YAY, "Audio/Casual/DM-CGS-12" },
		{ SOUND_DROP, "Audio/Casual/DM-CGS-32" },
		{ SOUND_ROAR, "Audio/Casual/DM-CGS-09" },
		{ SOUND_LAZER, "Audio/Bits/laser_2_a" },
		{ SOUND_SHOOT_EM_UP, "Audio/guns/shoot em up 1" },
		{ SOUND_SHOOT_EM_UP2, "Audio/guns/SFX GunAction 3" },
		{ SOUND_MORTAR, "Audio/guns/Kick GunAction 2" },
		{ SOUND_MISSILE1, "Audio/guns/reverb gun1" },
		{ SOUND_BOW, "Audio/guns/bow" },
		{ SOUND_BLESSING, "Audio/spells/blessing_short" },
		{ SOUND_LOSE_LIFE, "Audio/Diverse/gameOver" },
		{ SOUND_WIN_WISTLE, "Audio/Free/Win-17" },
		{ SOUND_VICTORIOUS, "Audio/Free/Fantasy victory" },
		{ SOUND_LOSE_GAME, "Audio/Fantasy/desert_solo_loop" },
		{ SOUND_SHOOT_QUIET, "Audio/spells/shot_short" },
		{ SOUND_COINS_FALLING, "Audio/Coins_Several_18" },
		{ SOUND_VICTORY_SHORT, "Audio/Free/victory_short" }
	};

	/// <summary>
	/// Resolves the id to a path, gets the cached clip, and hands it to the AudioManager at the
	/// given volume. An id with no entry in sounds throws KeyNotFoundException before anything
	/// plays.
	/// </summary>
	public static void PlaySound(int sound, float volume) {
		GetAudioManager().Play(GetAudioClip(sounds[sound]), volume);
	}
	/// <summary>
	/// The same as the two-argument overload with full volume 1.
	/// </summary>
	public static void PlaySound(int sound) {
		GetAudioManager().Play(GetAudioClip(sounds[sound]), 1f);
	}

	/// <summary>
	/// GetAudioClip returns the cached instance, so the clip passed to Stop is the same object that
	/// Play received for that id, as long as the cache was not cleared in between.
	/// </summary>
	public static void StopSound(int sound) {
		GetAudioManager().Stop(GetAudioClip(sounds[sound]));
	}

	/// <summary>
	/// Post-increment returns the current value and then adds one, so the first call gives 0, then
	/// 1, and so on. The counter is static and is not reset between scenes. In the default
	/// unchecked context it wraps from int.MaxValue to int.MinValue.
	/// </summary>
	public static int GetUniqueNumber() {
		return UNIQUE_INSTANCE_COUNTER++;
	}

	/// <summary>
	/// Backing counter for GetUniqueNumber. A static int starts at 0 even though it is declared
	/// below the method that uses it.
	/// </summary>
	private static int UNIQUE_INSTANCE_COUNTER = 0;

	/// <summary>
	/// Rounds down to a multiple of 100 through EARNED_MONEY_MULTIPLIER. 250 gives floor(2.5) * 100
	/// = 200. Floor moves negatives away from zero, so -50 gives -100.
	/// </summary>
	public static float RoundHundred(float f) {
		return ((float)System.Math.Floor(f / 100d)) * EARNED_MONEY_MULTIPLIER;
	}

	/// <summary>
	/// Rounds down to a multiple of 50: 149 gives floor(2.98) * 50 = 100, and 150 stays 150.
	/// </summary>
	public static float RoundFifty(float f) {
		return ((float)System.Math.Floor(f / 50d)) * 50;
	}

	/// <summary>
	/// Rounds down to a multiple of ten, as used by CalculateCoinsPerStar: 203.33 gives 200.
	/// </summary>
	public static float RoundTen(float f) {
		return ((float)System.Math.Floor(f / 10d)) * 10;
	}

	/// <summary>
	/// Rounds to a whole number with halves going away from zero: 2.5 gives 3 and -2.5 gives -3.
	/// Math.Round's default banker's rounding would give 2 and -2.
	/// </summary>
	public static float RoundFloat(float f) {
		return (float)System.Math.Round(System.Convert.ToDecimal(f), 0, System.MidpointRounding.AwayFromZero);
	}

	/// <summary>
	/// Converting to decimal first keeps about seven significant digits of the float. So 1.005f
	/// becomes 1.005m and rounds to 1.01 at two places, rather than being judged by its slightly
	/// smaller binary value.
	/// </summary>
	public static float RoundFloat(float f, int decimalPlaces) {
		return (float)System.Math.Round(System.Convert.ToDecimal(f), decimalPlaces, System.MidpointRounding.AwayFromZero);
	}

	/// <summary>
	/// Switches only Renderer.enabled, so colliders and scripts keep running while hidden.
	/// GetComponentsInChildren without arguments skips inactive children, so their renderers keep
	/// their old state.
	/// </summary>
	public static void ToggleVisible(GameObject obj, bool visible) {
		foreach (Renderer r in obj.GetComponentsInChildren<Renderer>()) {
			r.enabled = visible;
		}
	}

	/// <summary>
	/// Object.Destroy takes effect at the end of the frame, so enumerating the transform while
	/// destroying its children is fine. The children still count in childCount until then.
	/// </summary>
	public static void DeleteChildren(Transform transform) {
		foreach (Transform child in transform) {
			Object.Destroy(child.gameObject);
		}
	}

	/// <summary>
	/// World-space box around an object and its renderers, skipping line renderers and Prop-tagged
	/// parts. It starts from the first MeshRenderer's bounds, so other renderer types only widen
	/// the box and never start it.
	/// </summary>
	public static Bounds GetObjectsFullBounds(GameObject gameObject) {
		Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
		// With no renderer at all, it returns a zero-size box at the object's position instead of
		// throwing.
		if (renderers.Length == 0) {
			return new Bounds(gameObject.transform.position, Vector3.zero);
		}
		MeshRenderer[] meshes = gameObject.GetComponentsInChildren<MeshRenderer>();
		// Renderers exist but none is a MeshRenderer, for example only sprites or particles. This
		// also gives the zero-size box.
		if (meshes.Length == 0) {
			return new Bounds(gameObject.transform.position, Vector3.zero);
		}
		// The first MeshRenderer is always included, even when it is tagged Prop, because the tag
		// check below skips only the other renderers.
		MeshRenderer baseObj = meshes[0];
		Bounds result = baseObj.bounds;
		foreach (Renderer r in renderers) {
			// An exact type comparison, so only a plain LineRenderer is skipped.
			if (r.GetType() == typeof(LineRenderer)) continue;
			// The base renderer is skipped here because its bounds already seeded result.
			if (r != baseObj && r.gameObject.tag != PROP_TAG) {
				result.Encapsulate(r.bounds);
			}
		}
		return result;
	}

	/// <summary>
	/// Combines Mesh.bounds of every MeshFilter. These boxes are in each mesh's own local space,
	/// with no transform applied. It needs at least one MeshFilter, each with a sharedMesh. With
	/// none, filters[0] throws IndexOutOfRangeException.
	/// </summary>
	public static Bounds GetObjectsMeshBounds(GameObject gameObject) {
		MeshFilter[] filters = gameObject.GetComponentsInChildren<MeshFilter>();
		MeshFilter baseObj = filters[0];
		// The first filter is encapsulated again inside the loop, which leaves the box unchanged.
		Bounds result = baseObj.sharedMesh.bounds;
		foreach (MeshFilter f in filters) {
			result.Encapsulate(f.sharedMesh.bounds);
		}
		return result;
	}

	/// <summary>
	/// Asks the progress object, created on first use, to make sure its level-star entries exist.
	/// </summary>
	public static void UpdatePlayerProgress() {
		GetProgress().EnsureLevelStarsEntry();
	}

	public static PlayersProgress playersProgress;

	/// <summary>
	/// Creates an empty PlayersProgress the first time it is needed. playersProgress is public, so
	/// a loader can assign a saved instance before this runs, and any earlier call would have built
	/// an empty one instead.
	/// </summary>
	public static PlayersProgress GetProgress() {
		if(playersProgress == null) {
			playersProgress = new PlayersProgress();
		}
		return playersProgress;
	}

	/// <summary>
	/// World data keyed by world number. LoadLevels returns a new dictionary without storing it
	/// here, so this stays null until something assigns it.
	/// </summary>
	public static Dictionary<int, World> levels;
	public static bool ensuredLevels = false;

	/// <summary>
	/// Returns the live dictionary, not a copy. It returns null until levels is assigned.
	/// </summary>
	public static Dictionary<int, World> GetWorlds() {
		return levels;
	}

	/// <summary>
	/// A world number that is not a key throws KeyNotFoundException. The level lookup inside the
	/// world is left to World.GetLevel.
	/// </summary>
	public static Level GetLevel(int worldNumber, int levelNumber) {
		return levels[worldNumber].GetLevel(levelNumber);
	}

	public static World GetWorld(int worldNumber) {
		return levels[worldNumber];
	}

	/// <summary>
	/// Parses Levels/Levels as XML. Every World element, found at any depth, needs Number and Name
	/// children and a Levels child whose child nodes are all elements with a Number. Map is
	/// optional and becomes null when absent. A malformed number throws FormatException. A comment
	/// node inside Levels fails the cast to XmlElement.
	/// </summary>
	public static Dictionary<int, World> LoadLevels() {
		TextAsset xmlFile = GetTextAsset("Levels/Levels");
		System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument ();
		// With no resolver, the parser does not fetch DTDs or external entities that the file
		// references.
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml (xmlFile.text);
		System.Xml.XmlNodeList list = xmlDoc.GetElementsByTagName("World");
		Dictionary<int, World> worlds = new Dictionary<int, World>();
		foreach (System.Xml.XmlElement node in list) {
			List<Level> worldLevels = new List<Level>();
			System.Xml.XmlNodeList levelNodes = node ["Levels"].ChildNodes;
			foreach(System.Xml.XmlElement levelNode in levelNodes) {
				// Level takes the level number first and the world number second.
				worldLevels.Add(new Level(int.Parse(levelNode["Number"].InnerText), int.Parse(node["Number"].InnerText)));
			}
			// Dictionary.Add throws ArgumentException if two World elements share a Number, so
			// world numbers in the file must be unique.
			worlds.Add(
				int.Parse(node["Number"].InnerText),
				new World(int.Parse(node["Number"].InnerText), node["Name"].InnerText, worldLevels, node["Map"] != null ? node["Map"].InnerText : null)
			);
		}
		return worlds;
	}

	/// <summary>
	/// Stores the slot map in progress and saves at once, so every call writes the save.
	/// </summary>
	public static void SaveSelectedTurrets(Dictionary<int, int> slotsOccupied) {
		GetProgress().SetCachedSelectedTurrets(slotsOccupied);
		SaveLoad.Save();
	}

	/// <summary>
	/// Adds to the static money field, copies the sum into progress and saves. money must already
	/// hold the player's balance; otherwise the saved value is replaced by a total that started
	/// from 0.
	/// </summary>
	public static void AddMoney(float moneyToAdd) {
		money += moneyToAdd;
		GetProgress().SetMoney(money);
		SaveLoad.Save();
	}

	/// <summary>
	/// Subtracts without checking the balance, so the result can go below zero unless the caller
	/// checks first. Progress and save are updated the same way as AddMoney.
	/// </summary>
	public static void RemoveMoney(float moneyToRemove) {
		money -= moneyToRemove;
		GetProgress().SetMoney(money);
		SaveLoad.Save();
	}

	/// <summary>
	/// Records the unlock for the turret id and level in progress, then saves immediately.
	/// </summary>
	public static void UnlockTurret(int turretID, int level) {
		GetProgress().UnlockTurret(turretID, level);
		SaveLoad.Save();
	}

	/// <summary>
	/// Unlocks one slot in progress and saves. UNLOCK_SLOT_COST is not deducted here.
	/// </summary>
	public static void UnlockSlot() {
		GetProgress().UnlockSlot();
		SaveLoad.Save();
	}
	/// <summary>
	/// Current balance, mirrored into progress by AddMoney and RemoveMoney. world and level start
	/// at 1, matching the numbering GetCoinsPerStar expects.
	/// </summary>
	public static float money = 0f;
	public static int world = 1;
	public static int level = 1;

	/// <summary>
	/// Null until a level result is stored, so readers must handle null after a fresh start.
	/// </summary>
	public static LevelResults lastLevelResult = null;

	/// <summary>
	/// Event name strings. The values must match exactly wherever they are sent and received.
	/// </summary>
	public const string EVENT_START_LEVEL = "event_start_level";
	public const string EVENT_UNLOCK_TURRET = "event_unlock_turret";
	public const string EVENT_GAME_OVER = "event_game_over";

	public const string EVENT_CHANGE_SCENE = "event_change_scene";
	/// <summary>
	/// Scene name that defaults to RunLevel until it is reassigned.
	/// </summary>
	public static string SceneToLoad = "RunLevel";

	//COINS
	public static string SHOP_COINS_1 = "tdf_coins_01";
	public static string SHOP_COINS_2 = "tdf_coins_02";
	public static string SHOP_COINS_3 = "tdf_coins_03";
	/// <summary>
	/// Coins granted per shop item. Keys 1 to 3 must match shopableItems and shopableIcons. Item 2
	/// uses COINS_OFFSET, so it grants 1,000 coins.
	/// </summary>
	public static Dictionary<int, float> coinsPerItem = new Dictionary<int, float>() {
		{ 1, 500F },
		{ 2, COINS_OFFSET },
		{ 3, 5000F }
	};

	/// <summary>
	/// Store product ids for the three coin packs, under the same keys as coinsPerItem.
	/// </summary>
	public static Dictionary<int, string> shopableItems = new Dictionary<int, string>() {
		{ 1, SHOP_COINS_1 },
		{ 2, SHOP_COINS_2 },
		{ 3, SHOP_COINS_3 }
	};

	/// <summary>
	/// Icon prefab path per shop item, under the same keys 1 to 3.
	/// </summary>
	public static Dictionary<int, string> shopableIcons = new Dictionary<int, string>() {
		{ 1, "Prefabs/UI/chest1" },
		{ 2, "Prefabs/UI/chest2" },
		{ 3, "Prefabs/UI/chest3" }
	};

	/// <summary>
	/// Fills the caches ahead of play: every tile, unit and turret prefab and every listed sound
	/// clip, so their first use does not call Resources.Load. Sprites, props, upgrade meshes and
	/// consumables are not preloaded. Paths that fail to load are cached as null here too.
	/// </summary>
	public static void Init() {
		foreach(KeyValuePair<char, string> entry in TILE_TYPES) {
			GetObject(entry.Value);
		}
		foreach(KeyValuePair<int, Unit> entry in UNIT_PROPERTIES) {
			GetObject(entry.Value.prefabPath);
		}
		foreach(KeyValuePair<int, Turret> entry in TURRET_PROPERTIES) {
			GetObject(entry.Value.prefabPath);
		}
		foreach(KeyValuePair<int, string> entry in sounds) {
			GetAudioClip(entry.Value);
		}
	}

}
