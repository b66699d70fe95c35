/*
 * Gives a unit a periodic area stun against turrets. Update counts sleepTime down while the unit
 * is alive, and at zero _Stun resets it and collects the turrets within stunRange. If at least one
 * of them is not yet stunned, it starts StunAnimation. That coroutine waits for the Skill state,
 * pauses movement, stuns every turret in the list for stunEffectTime and shows a pooled particle
 * effect sized by stunRange. When the unit leaves the Skill state, it removes the effect, resumes
 * movement and resets the countdown again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UnitAttackerComponent: UnitComponent {

    public GameObject onSkillEffect = null;

    private float sleepTime;
    public float stunSleepTime = 5.0f;
    public float stunRange = 1.3f;
    public float stunEffectTime = 3.0f;

    public override void OnStartUp() {
        base.OnStartUp();

        sleepTime = stunSleepTime;

    }

    public override void Update() {
        base.Update();
        if (!IsAlive()) {
            return;
        }
        sleepTime = sleepTime - Time.deltaTime;
        if (sleepTime <= 0) {
            _Stun();
        }
    }

    private void _Stun() {
        sleepTime = stunSleepTime;
        // See which turrets are in range
        List<TurretComponent> turretsToStun = _GetTurretsInStunRange();
        if (ShouldStun(turretsToStun)) {
            StartCoroutine(StunAnimation(turretsToStun));
        }
    }

    /// <summary>
    /// An empty list gives false, so no animation plays when no turret is near, and a single
    /// unstunned turret is enough to stun all turrets in range.
    /// </summary>
    private bool ShouldStun(List<TurretComponent> turretsToStun) {
        foreach (TurretComponent t in turretsToStun) {
            if (!t.IsStunned()) {
                return true;
            }
        }
        return false;
    }

    private List<TurretComponent> _GetTurretsInStunRange() {
        List<TurretComponent> turretsInRange = new List<TurretComponent>();
        foreach (TurretComponent t in Constant.GetBuildingComponent().allTurrets) {
            if (Vector3.Distance(transform.position, t.transform.position) <= stunRange) {
                turretsInRange.Add(t);
            }
        }
        return turretsInRange;
    }

    private void _ApplyStun(List<TurretComponent> turretsToStun) {
        foreach (TurretComponent t in turretsToStun) {
            t.Stun(stunEffectTime);
        }
    }

    private IEnumerator StunAnimation(List<TurretComponent> turretsToStun) {
        UnitAnimationManager animations = GetAnimationManager();
        animations.Animate(UnitAnimationManager.AnimationAction.Skill);
        // Waits frame by frame until the Animator reports the Skill state, so the stun lands in
        // step with the animation.
        while (!animations.IsPlaying(UnitAnimationManager.AnimationAction.Skill)) {
            yield return 0;
        }
        movementComponent.Pause(true);
        Constant.PlaySound(Constant.SOUND_ROAR);
        _ApplyStun(turretsToStun);

        GameObject effect = SimplePool.Spawn(onSkillEffect, Vector3.zero, transform.rotation);
        // Parenting without keeping world position makes the following local offset place the
        // effect one unit above the unit's origin.
        effect.transform.SetParent(transform, false);
        effect.transform.localPosition = new Vector3(0, 1, 0);
        ParticleSystem ps = effect.GetComponent<ParticleSystem>();
        ParticleSystem.SizeOverLifetimeModule sol = ps.sizeOverLifetime;
        sol.enabled = true;
        sol.size = new ParticleSystem.MinMaxCurve(0.0f, stunRange);
        ps.Play();

        while (animations.IsPlaying(UnitAnimationManager.AnimationAction.Skill)) {
            yield return 0;
        }
        SimplePool.Despawn(effect);
        movementComponent.Pause(false);
        sleepTime = stunSleepTime;
    }
}
