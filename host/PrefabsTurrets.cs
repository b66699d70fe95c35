// Turret prefabs, one per Constant.TURRET_PROPERTIES entry, their level bodies (upgradeMeshes)
// with a "FirePoint" child per fire point of that level, and the bullets the shooting turrets fire.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static partial class Prefabs
    {
        /// <summary>
        /// What each shooting turret fires and the sound it plays (-1: none), by turret code.
        /// </summary>
        static readonly Dictionary<int, (Func<GameObject> bullet, int sound)> TURRET_SHOTS = new Dictionary<int, (Func<GameObject>, int)>() {
            { Constant.TURRET_BASIC, (_Bullet<BulletMachineGun>, Constant.SOUND_MACHINE_GUN) },
            { Constant.TURRET_CROSSBOW, (_Bullet<BulletDamageOverTime>, Constant.SOUND_BOW) },
            { Constant.TURRET_FLAME_THORWER, (_Bullet<BulletParticle>, -1) },
            { Constant.TURRET_AIR_MISSILE, (_Bullet<BulletAir>, Constant.SOUND_MISSILE) },
            { Constant.TURRET_TESLA, (_Bullet<BulletLightning>, Constant.SOUND_TESLA) },
            { Constant.TURRET_LAZER, (_Bullet<BulletLazer>, Constant.SOUND_LAZER) },
            { Constant.TURRET_MORTAR, (_Bullet<BulletArc2>, Constant.SOUND_MORTAR) },
            { Constant.TURRET_GATLING, (_Bullet<BulletStandard>, Constant.SOUND_SHOOT_EM_UP) },
        };

        static readonly Dictionary<int, TurretEffect.Effect> TURRET_EFFECTS = new Dictionary<int, TurretEffect.Effect>() {
            { Constant.TURRET_ICE, TurretEffect.Effect.Ice },
            { Constant.TURRET_DAMAGE_BOOST, TurretEffect.Effect.DamageBoost },
            { Constant.TURRET_RANGE_BOOST, TurretEffect.Effect.RangeBoost },
        };

        static void _RegisterTurrets()
        {
            foreach (KeyValuePair<int, Turret> entry in Constant.TURRET_PROPERTIES)
            {
                int code = entry.Key;
                foreach (KeyValuePair<int, string> mesh in entry.Value.upgradeMeshes)
                {
                    _FillTurretBody(NewPrefab(mesh.Value), code, mesh.Key);
                }

                GameObject turret = NewPrefab(entry.Value.prefabPath);
                Box(turret, new Vector3(0f, 0.5f, 0f), Vector3.one);
                Kinematic(turret);
                string bodyPath = entry.Value.upgradeMeshes[1];
                _FillTurretBody(Child(turret, bodyPath.Substring(bodyPath.LastIndexOf('/') + 1)), code, 1);

                TurretComponent component;
                if (TURRET_EFFECTS.ContainsKey(code))
                {
                    TurretEffect effect = turret.AddComponent<TurretEffect>();
                    effect.effectType = TURRET_EFFECTS[code];
                    Add<Projector>(Child(turret, "Projector"));
                    GameObject area = Child(turret, "TurretAreaOfEffectCollider");
                    // TurretAreaOfEffectCollider sets the radius to twice the range, so at half
                    // scale the area reaches the range.
                    area.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                    Add<SphereCollider>(area).isTrigger = true;
                    Add<TurretAreaOfEffectCollider>(area).turret = effect;
                    component = effect;
                }
                else
                {
                    TurretShooting shooting = code == Constant.TURRET_FLAME_THORWER ? turret.AddComponent<TurretShootLocal>() : turret.AddComponent<TurretShooting>();
                    shooting.bulletPrefab = TURRET_SHOTS[code].bullet();
                    shooting.shootSound = TURRET_SHOTS[code].sound;
                    component = shooting;
                }
                component.turretCode = code;
                component.type = Obstacle.ObstacleType.TURRET;
                component.isWalkable = false;
                component.isBuildable = false;
            }
        }

        /// <summary>
        /// A turret body of one level: one "FirePoint" per fire point of that level, side by side in
        /// front of the turret.
        /// </summary>
        static void _FillTurretBody(GameObject body, int turretCode, int level)
        {
            int firePoints = new Turret(turretCode, level).firePoints;
            for (int i = 0; i < firePoints; i++)
            {
                Child(body, "FirePoint").transform.localPosition = new Vector3((i - (firePoints - 1) / 2f) * 0.2f, 0.4f, 0.4f);
            }
        }

        static GameObject _Bullet<T>() where T : Bullet
        {
            GameObject bullet = Engine.NewPrefab(typeof(T).Name);
            T component = bullet.AddComponent<T>();
            if (component is BulletDamageOverTime overTime)
            {
                overTime.damageOverTimeEffect = Child(bullet, "DamageOverTimeEffect");
                Add<ParticleSystem>(overTime.damageOverTimeEffect);
            }
            else if (component is BulletExplode explode)
            {
                Mesh(Child(bullet, "GFX"));
                explode.onExplodeEffect = Child(bullet, "ExplodeEffect");
                Add<ParticleSystem>(explode.onExplodeEffect);
                _TriggerSphere(bullet);
            }
            else if (component is BulletParticle)
            {
                Add<ParticleSystem>(bullet);
                // The flame in front of the fire point, below flying height.
                Box(bullet, new Vector3(0f, -0.2f, 0.6f), new Vector3(0.8f, 0.8f, 1.2f), true);
            }
            else if (component is BulletLazer)
            {
                Add<TrailRenderer>(bullet);
                // The beam covers the stretch it flew in the last frame, so a fast shot cannot skip a unit.
                Box(bullet, new Vector3(0f, 0f, -0.5f), new Vector3(0.2f, 0.2f, 1f), true);
                Kinematic(bullet);
            }
            else if (component is BulletLightning)
            {
                Add<LineRenderer>(bullet);
            }
            return bullet;
        }

        static void _TriggerSphere(GameObject bullet)
        {
            SphereCollider sphere = Add<SphereCollider>(bullet);
            sphere.radius = 0.1f;
            sphere.isTrigger = true;
            Kinematic(bullet);
        }
    }
}
