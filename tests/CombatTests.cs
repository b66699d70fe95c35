/*
 * Runs level 1-2 with scripted builds and spawns, advances time with Engine.Wait or Engine.Step,
 * and compares the health each unit lost with turret counters such as damageTracker and
 * unitsKilled. StartLevel comes first in every test because Build and Spawn go through the level's
 * building component and level loader. Most turrets stand at x 9.25, z 6.25, so a unit at z 5.5 is
 * 0.75 away. Several tests rely on the pool handing back a dead unit's object to check stale shots
 * and effects.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Level 1-2 (1-1's tutorial pauses the game); its path runs along z 5 from x 0 to 18.5. Turrets are
/// built through the build panel; units are spawned as LevelLoader spawns them, standing still
/// unless told to walk.
/// </summary>
public class CombatTests : GameTest
{
    /// <summary>
    /// Numbers the loadout slots 1, 2, 3 and so on in TURRET_PROPERTIES key order, so any turret
    /// can be built by name. It then loads world 1, level 2 and adds 1000 money for the builds.
    /// </summary>
    static void StartLevel()
    {
        var loadout = new Dictionary<int, int>();
        foreach (int code in Constant.TURRET_PROPERTIES.Keys)
        {
            loadout.Add(loadout.Count + 1, code);
        }
        Constant.GetProgress().SetCachedSelectedTurrets(loadout);
        Constant.world = 1;
        Constant.level = 2;
        Run("scene RunLevel");
        Constant.GetGameManager().AddMoney(1000f);
    }

    /// <summary>
    /// Taps (x, z) and clicks the turret's button. The StartsWith check makes a refused click fail
    /// here. The turret returned is whatever the building component has selected afterwards.
    /// </summary>
    static TurretComponent Build(float x, float z, int code)
    {
        Run("tap " + x + " " + z);
        Assert.StartsWith("clicked", Run("click " + Constant.TURRET_PROPERTIES[code].name));
        return Constant.GetBuildingComponent().GetSelectedTurret();
    }

    /// <summary>
    /// Ground units stand at y 0.5 and flying ones at y 2. Without walk no destination is set, so
    /// the unit stays put. Registering the unit makes ForeachUnit include it.
    /// </summary>
    static UnitComponent Spawn(int code, float x, float z, bool walk = false)
    {
        var position = new Vector3(x, Constant.UNIT_PROPERTIES[code].flying ? 2f : 0.5f, z);
        var prefab = Constant.GetObject(Constant.UNIT_PROPERTIES[code].prefabPath);
        var unit = SimplePool.Spawn(prefab, position, Quaternion.identity).GetComponent<UnitComponent>();
        unit.OnStartUp();
        unit.SetAlive(true);
        if (walk)
        {
            unit.GetMovementComponent().RecalculateDestination();
        }
        Constant.GetLevelLoader().RegisterDynamicallySpawnedUnit(unit);
        return unit;
    }

    /// <summary>
    /// Max health minus current health, e.g. 100 and 65 give 35.
    /// </summary>
    static float Lost(UnitComponent unit)
    {
        return unit.GetHealth() - unit.GetCurrentHealth();
    }

    [Theory]
    [InlineData(Constant.TURRET_BASIC)]
    [InlineData(Constant.TURRET_GATLING)]
    public void SingleTargetTurretsDamageOnlyTheirTarget(int code)
    {
        StartLevel();
        var turret = Build(9.25f, 6.25f, code);
        var target = Spawn(Constant.UNIT_ZOMBIE, 9.25f, 5.5f);
        var near = Spawn(Constant.UNIT_ZOMBIE, 9.35f, 5.5f);
        Engine.Wait(2f);
        Assert.True(Lost(target) > 0f);
        // The second zombie is only 0.1 from the target, so any splash would reach it. The tracker
        // must match the target's loss to 3 decimals.
        Assert.Equal(0f, Lost(near));
        Assert.Equal(Lost(target), turret.damageTracker, 3);
    }

    [Fact]
    public void GroundOnlyTurretLetsAFlyingUnitPass()
    {
        StartLevel();
        var turret = Build(9.25f, 6.25f, Constant.TURRET_TESLA);
        var devil = Spawn(Constant.UNIT_DEVIL, 9.25f, 5.5f);
        // The devil is in range, so a lack of damage can only come from the turret skipping flying
        // units.
        Assert.True(turret.IsInRange(devil.gameObject));
        Engine.Wait(2f);
        Assert.Equal(0f, Lost(devil));
    }

    [Fact]
    public void CrossbowBoltKeepsBurningItsTargetOutOfRange()
    {
        StartLevel();
        var turret = Build(9.25f, 6.25f, Constant.TURRET_CROSSBOW);
        var unit = Spawn(Constant.UNIT_ZOMBIE, 9.25f, 5.5f);
        for (int i = 0; i < 200 && Lost(unit) == 0f; i++)
        {
            Engine.Step();
        }
        // Moves the unit to x 2, out of reach. The total must be three times the damage, including
        // the hit that ended the loop.
        unit.transform.position = new Vector3(2f, 0.5f, 5f);
        Engine.Wait(2.5f);
        Assert.Equal(3 * turret.stats.damage, Lost(unit));
    }

    [Fact]
    public void MortarShellDamagesUnitsAroundItsTargetOnly()
    {
        StartLevel();
        Build(9.25f, 6.25f, Constant.TURRET_MORTAR);
        var target = Spawn(Constant.UNIT_ZOMBIE, 9.25f, 5.5f);
        var near = Spawn(Constant.UNIT_ZOMBIE, 9.35f, 5.5f);
        var far = Spawn(Constant.UNIT_ZOMBIE, 10.75f, 5.5f);
        Engine.Wait(1.5f);
        Assert.True(Lost(target) > 0f);
        // The zombie 0.1 away loses as much as the target; the one 1.5 away loses nothing.
        Assert.Equal(Lost(target), Lost(near));
        Assert.Equal(0f, Lost(far));
    }

    [Fact]
    public void FlameBurnsUnitsInTheStreamBeyondItsRange()
    {
        StartLevel();
        var turret = Build(9.25f, 6.25f, Constant.TURRET_FLAME_THORWER);
        var target = Spawn(Constant.UNIT_ZOMBIE, 9.25f, 5.5f);
        var behind = Spawn(Constant.UNIT_ZOMBIE, 9.25f, 5f);
        // This zombie is 1.25 from the turret against the target's 0.75, so only the stream can
        // burn it.
        Assert.False(turret.IsInRange(behind.gameObject));
        Engine.Wait(1.5f);
        Assert.True(Lost(target) > 0f);
        Assert.Equal(Lost(target), Lost(behind));
    }

    [Fact]
    public void TeslaChainsToNearbyUnitsWithFallingDamage()
    {
        StartLevel();
        Build(9.25f, 6.25f, Constant.TURRET_TESLA);
        var first = Spawn(Constant.UNIT_ZOMBIE, 9.25f, 5.5f);
        var second = Spawn(Constant.UNIT_ZOMBIE, 9.25f, 5f);
        var third = Spawn(Constant.UNIT_ZOMBIE, 9.25f, 4.5f);
        Engine.Wait(1.5f);
        Assert.True(Lost(third) > 0f);
        // The nth link loses the first link's damage divided by n, e.g. 30, 15 and 10.
        Assert.Equal(Lost(first), 2 * Lost(second), 3);
        Assert.Equal(Lost(first), 3 * Lost(third), 3);
    }

    [Fact]
    public void ShotWhoseTargetIsReusedAsAnotherUnitHitsNothing()
    {
        StartLevel();
        var turret = Build(9.25f, 6.25f, Constant.TURRET_BASIC);
        var target = Spawn(Constant.UNIT_ZOMBIE, 9.25f, 5.5f);
        // Steps until a bullet is in flight, then kills the target. Assert.Same checks that the
        // respawn at x 2 reuses its object.
        while (!Object.FindObjectsOfType<BulletMachineGun>().Any(b => b.IsSeeking()))
        {
            Engine.Step();
        }
        float damage = turret.damageTracker;
        target.TakeDamage(target.GetCurrentHealth());
        var reused = Spawn(Constant.UNIT_ZOMBIE, 2f, 5f);
        Assert.Same(target, reused);
        Engine.Wait(0.5f);
        // The bullet aimed at the dead unit must neither hurt the reused one nor add to
        // damageTracker.
        Assert.Equal(0f, Lost(reused));
        Assert.Equal(damage, turret.damageTracker);
    }

    [Fact]
    public void BeamThroughADyingBodyCreditsNoKillOrDamage()
    {
        StartLevel();
        var turret = Build(9.25f, 6.25f, Constant.TURRET_LAZER);
        var body = Spawn(Constant.UNIT_ZOMBIE, 9.25f, 5.5f);
        // The death animation keeps the killed unit dying in the beam's line to the target at z
        // 4.75.
        body.hasDeathAnimation = true;
        body.TakeDamage(body.GetCurrentHealth());
        var target = Spawn(Constant.UNIT_ZOMBIE, 9.25f, 4.75f);
        Engine.Wait(1f);
        Assert.True(Lost(target) > 0f);
        Assert.Equal(0, turret.unitsKilled);
        Assert.Equal(Lost(target), turret.damageTracker, 3);
    }

    [Fact]
    public void FlameParticlesBurnTheUnitTheyHitOnceAnInterval()
    {
        StartLevel();
        var turret = Build(9.25f, 6.25f, Constant.TURRET_FLAME_THORWER);
        var target = Spawn(Constant.UNIT_ZOMBIE, 9.25f, 5.5f);
        var burned = Spawn(Constant.UNIT_ZOMBIE, 10.25f, 6f);
        for (int i = 0; i < 200 && Lost(target) == 0f; i++)
        {
            Engine.Step();
        }
        // Single fails unless exactly one flame is seeking. The already burned target gains
        // nothing from a second contact within the interval, while the fresh zombie loses one
        // damage.
        var flame = Object.FindObjectsOfType<BulletParticle>().Single(b => b.IsSeeking());
        flame.OnParticleCollision(burned.gameObject);
        flame.OnParticleCollision(target.gameObject);
        Assert.Equal(turret.stats.damage, Lost(target));
        Assert.Equal(turret.stats.damage, Lost(burned));
    }

    [Fact]
    public void SpentMortarShellDoesNotExplodeAgain()
    {
        StartLevel();
        Build(9.25f, 6.25f, Constant.TURRET_MORTAR);
        var target = Spawn(Constant.UNIT_ZOMBIE, 9.25f, 5.5f);
        var passer = Spawn(Constant.UNIT_ZOMBIE, 2f, 5f);
        for (int i = 0; i < 200 && Lost(target) == 0f; i++)
        {
            Engine.Step();
        }
        float lost = Lost(target);
        // The zombie from x 2 is placed where the spent shell lies; the target's loss must not
        // change.
        var shell = Object.FindObjectsOfType<BulletArc2>().Single(b => b.IsDone());
        passer.transform.position = shell.transform.position;
        Engine.Wait(0.2f);
        Assert.Equal(lost, Lost(target));
    }

    [Fact]
    public void EffectTurretsSlowUnitsAndBoostNearbyTurrets()
    {
        StartLevel();
        var ice = Build(9.25f, 5.75f, Constant.TURRET_ICE);
        var gun = (TurretShooting)Build(13.25f, 6.25f, Constant.TURRET_BASIC);
        var damage = Build(14.25f, 6.25f, Constant.TURRET_DAMAGE_BOOST);
        var range = Build(13.25f, 7.25f, Constant.TURRET_RANGE_BOOST);
        // The gun is 1 unit from each booster, while the far gun is about 2.2 and 3 away and keeps
        // its defaults.
        var farGun = (TurretShooting)Build(16.25f, 7.25f, Constant.TURRET_BASIC);
        var move = Spawn(Constant.UNIT_SOLDIER, 6f, 5f, true).GetMovementComponent();
        float speed = move.GetUnmodifiedSpeed();
        Engine.Wait(0.5f);
        Assert.Equal(speed, move.GetSpeed());
        // Steps until the soldier reaches the ice turret's x. Its speed must be cut by
        // effectPercent (2 with 0.3 gives 1.4) and restored 1.5 s later.
        for (int i = 0; i < 300 && move.transform.position.x < 9.25f; i++)
        {
            Engine.Step();
        }
        Assert.Equal(speed * (1f - ice.stats.effectPercent), move.GetSpeed(), 4);
        Engine.Wait(1.5f);
        Assert.Equal(speed, move.GetSpeed());
        Assert.Equal(gun.GetDefaultDamage() * (1f + damage.stats.effectPercent), gun.GetDamage(), 4);
        Assert.Equal(gun.GetDefaultRange() * (1f + range.stats.effectPercent), gun.GetRange(), 4);
        Assert.Equal(farGun.GetDefaultDamage(), farGun.GetDamage());
        Assert.Equal(farGun.GetDefaultRange(), farGun.GetRange());
    }

    [Fact]
    public void HealerHealsHurtUnitsWithinItsRange()
    {
        StartLevel();
        Spawn(Constant.UNIT_HEALER, 5f, 8f);
        var near = Spawn(Constant.UNIT_SOLDIER, 6f, 8f);
        var far = Spawn(Constant.UNIT_SOLDIER, 7f, 8f);
        near.TakeDamage(70f);
        far.TakeDamage(70f);
        // Steps of a tenth of the missing 70 until 30% of 100 is reached: 5 steps of 7.
        Engine.Wait(5f);
        Assert.Equal(65f, near.GetCurrentHealth());
        // The soldier 2 units from the healer gets no heal.
        Assert.Equal(30f, far.GetCurrentHealth());
    }

    [Fact]
    public void HealEndsOnAFullHealthUnitAndShowsItsEffectOnAReusedUnit()
    {
        StartLevel();
        var healer = Spawn(Constant.UNIT_HEALER, 5f, 8f);
        var unit = Spawn(Constant.UNIT_SOLDIER, 6f, 8f);
        unit.Heal(healer.gameObject, 0.3f);
        // Lets the heal started on a full-health unit end before the unit is hurt and healed
        // again.
        Engine.Wait(1.5f);
        unit.TakeDamage(70f);
        unit.Heal(healer.gameObject, 0.3f);
        Engine.Wait(1f);
        Assert.True(unit.GetCurrentHealth() > 30f);
        Assert.NotNull(HealEffect(unit));
        unit.TakeDamage(1000f);
        // The same pooled object comes back. Once it is hurt, the nearby healer's effect must
        // reappear without an explicit Heal call.
        var reused = Spawn(Constant.UNIT_SOLDIER, 6f, 8f);
        Assert.Same(unit, reused);
        reused.TakeDamage(70f);
        Engine.Wait(1f);
        Assert.NotNull(HealEffect(reused));
    }

    static Transform HealEffect(UnitComponent unit)
    {
        // The unit's own transform is searched too; gives null when no name matches.
        return unit.GetComponentsInChildren<Transform>().FirstOrDefault(t => t.name.StartsWith("HealEffect"));
    }

    [Fact]
    public void TransporterDropsSkeletonsThatJoinTheWaveAndWalkOn()
    {
        StartLevel();
        var transporter = Spawn(Constant.UNIT_TRANSPORTER, 3f, 5f, true);
        transporter.waveNumber = 4;
        transporter.Buff(1.5f);
        Engine.Wait(4.1f);
        // Single fails unless exactly one soldier exists after 4.1 s.
        var skeleton = Object.FindObjectsOfType<UnitComponent>().Single(u => u.GetUnitCode() == Constant.UNIT_SOLDIER);
        Assert.Equal(4, skeleton.GetWaveNumber());
        // A soldier's 100 health, as in the healer test, times the 1.5 buff.
        Assert.Equal(150f, skeleton.GetHealth());
        float x = skeleton.transform.position.x;
        Engine.Wait(2f);
        // Two seconds later the skeleton is on the ground and has walked more than 1 along x.
        Assert.Equal(0.5f, skeleton.transform.position.y, 3);
        Assert.True(skeleton.transform.position.x > x + 1f);
        var units = new List<UnitComponent>();
        Constant.GetLevelLoader().ForeachUnit(units.Add);
        Assert.Contains(skeleton, units);
    }

    [Fact]
    public void RinoStunsTurretsNearItAndTheyStopShooting()
    {
        StartLevel();
        var gun = Build(9.25f, 6.25f, Constant.TURRET_BASIC);
        var farGun = Build(12.25f, 6.25f, Constant.TURRET_BASIC);
        var rino = Spawn(Constant.UNIT_RINO, 9.25f, 5.5f);
        Engine.Wait(4.5f);
        Assert.False(gun.IsStunned());
        Assert.True(Lost(rino) > 0f);
        // The skill fires 5 s after spawning; the stun lasts 3 s.
        Engine.Wait(0.8f);
        // At 5.3 s the near gun is stunned; the far gun, 3 units away, is not.
        Assert.True(gun.IsStunned());
        Assert.False(farGun.IsStunned());
        float health = rino.GetCurrentHealth();
        // At 7.7 s the stun still holds and the rino has lost nothing. At 8.7 s the stun has ended
        // and the damage resumes.
        Engine.Wait(2.4f);
        Assert.True(gun.IsStunned());
        Assert.Equal(health, rino.GetCurrentHealth());
        Engine.Wait(1f);
        Assert.False(gun.IsStunned());
        Assert.True(rino.GetCurrentHealth() < health);
    }
}
