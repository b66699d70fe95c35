// Unit prefabs, one per Constant.UNIT_PROPERTIES entry, and the addons the unit scripts load.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Prefabs
    {
        /// <summary>
        /// Seconds the Rino stays in its "Skill" state after the "UseSkill" trigger.
        /// </summary>
        const float RINO_SKILL_SECONDS = 1.5f;

        static void _RegisterUnits()
        {
            GameObject stunEffect = Engine.NewPrefab("StunEffect");
            Add<ParticleSystem>(stunEffect);

            foreach (KeyValuePair<int, Unit> entry in Constant.UNIT_PROPERTIES)
            {
                GameObject unit = NewPrefab(entry.Value.prefabPath);
                unit.tag = Constant.ENEMY_TAG;
                Box(unit, Vector3.zero, new Vector3(0.4f, 1f, 0.4f));
                Kinematic(unit);
                Mesh(unit);
                Animator animator = Add<Animator>(unit);

                UnitComponent unitComponent;
                switch (entry.Key)
                {
                    case Constant.UNIT_RINO:
                        UnitAttackerComponent attacker = unit.AddComponent<UnitAttackerComponent>();
                        attacker.onSkillEffect = stunEffect;
                        animator.AddTransition("UseSkill", "Skill", RINO_SKILL_SECONDS);
                        unitComponent = attacker;
                        break;
                    case Constant.UNIT_HEALER:
                        unitComponent = unit.AddComponent<UnitHealerComponent>();
                        break;
                    case Constant.UNIT_TRANSPORTER:
                        unitComponent = unit.AddComponent<UnitTransporterComponent>();
                        break;
                    default:
                        unitComponent = entry.Value.flying ? unit.AddComponent<FlyingUnitComponent>() : unit.AddComponent<UnitComponent>();
                        break;
                }
                unitComponent.unitCode = entry.Value.unitCode;
                Add<MovementComponent>(unit);
                Add<UnitHealthComponent>(unit);
            }

            GameObject healthIndicator = NewPrefab("Prefabs/Units/Addons/HealthIndicator");
            Add<CanvasGroup>(healthIndicator);
            ImageChild(healthIndicator, "HealthBar");

            Add<ParticleSystem>(NewPrefab(Constant.HEAL_EFFECT_PATH));
        }
    }
}
