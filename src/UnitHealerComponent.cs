/*
 * Counts sleepTime down by the frame time in each Update while alive. When it reaches zero, the
 * timer resets and every other unit in range below full health is healed by healPercentage. With
 * the defaults, the first heal comes three seconds after OnStartUp.
 */
using UnityEngine;

/// <summary>
/// The Healer: every healSleepTime seconds it heals the hurt units within healRange of it.
/// </summary>
public class UnitHealerComponent: UnitComponent {

    private float sleepTime;
    public float healSleepTime = 3.0f;
    public float healRange = 1.5f;
    public float healPercentage = 0.3f;

    public override void OnStartUp() {
        base.OnStartUp();

        sleepTime = healSleepTime;
    }

    public override void Update() {
        base.Update();
        if (!IsAlive()) {
            return;
        }
        sleepTime = sleepTime - Time.deltaTime;
        if (sleepTime <= 0) {
            // Any overshoot past zero is dropped, so heals come slightly more than healSleepTime
            // apart.
            sleepTime = healSleepTime;
            _Heal();
        }
    }

    private void _Heal() {
        Constant.GetLevelLoader().ForeachUnit(u => {
            // Only hurt units.
            if (u != this && u.GetCurrentHealth() < u.GetHealth() && Vector3.Distance(transform.position, u.transform.position) <= healRange) {
                u.Heal(gameObject, healPercentage);
            }
        });
    }
}
