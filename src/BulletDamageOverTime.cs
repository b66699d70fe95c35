/*
 * On hit, the bullet attaches to the target and deals the turret's damage once per second until
 * the target is destroyed or reused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletDamageOverTime : BulletStandard
{
    public GameObject damageOverTimeEffect;
    private ParticleSystem overTimeEffect;

    public void Awake()
    {
        this.overTimeEffect = this.damageOverTimeEffect.GetComponent<ParticleSystem>();
    }

    public override void SeekStart()
    {
        base.SeekStart();
    }

    public override void OnHit()
    {
        // Done stops Bullet.Update, which leaves the coroutine to move and despawn the bullet.
        this.Done();
        StartCoroutine(this._HitEffect());
    }

    private IEnumerator _HitEffect()
    {

        overTimeEffect.Play();
        float damageInterval = 1f;
        // Starting at zero makes the first tick land on the hit frame.
        float timer = 0f;
        float damagePerInterval = this.GetTurret().GetDamage();

        // The loop keeps following a dead target whose ID still matches, but the GetTarget check
        // below limits damage to living targets.
        while (this.GetTargetAliveOrDead() != null)
        {
            this.transform.position = Constant.GetObjectsFullBounds(this.GetTargetObject()).center;

            timer -= Time.deltaTime;
            if (timer <= 0f && this.GetTarget() != null)
            {
                timer = damageInterval;
                this.Damage(this.GetTargetObject(), damagePerInterval);
            }
            yield return 0;
        }

        SimplePool.Despawn(this.gameObject);
    }

}
