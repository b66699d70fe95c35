/*
 * Area-damage projectile that flies straight to the target's last known position. There it damages
 * every valid unit within the turret's explosion range and plays an optional effect before
 * despawning. Subclasses reuse _Explode with their own movement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletExplode : Bullet
{
    protected float explosionRadius;
    public GameObject onExplodeEffect;
    private ParticleSystem psExplode;

    public virtual void Awake()
    {
        if (this.onExplodeEffect != null)
            this.psExplode = this.onExplodeEffect.GetComponent<ParticleSystem>();
    }

    public override void SeekStart()
    {
        base.SeekStart();
        Constant.ToggleVisible(this.gameObject, true);
        // The radius comes from the turret property table, keyed by the firing turret's code, and
        // is read on every shot.
        this.explosionRadius = Constant.TURRET_PROPERTIES[this.turret.GetCode()].explosionRange;
    }


    public override void BulletUpdate()
    {

        base.BulletUpdate();

        Vector3 dir = this.GetTargetPosition() - transform.position;

        float distThisFrame = this.GetTurret().GetBulletSpeed() * Time.deltaTime;

        // Exploding when the gap is within one frame's step avoids overshooting. At bullet speed
        // 20 and 0.02 s frames, the step is 0.4.
        if (dir.magnitude <= distThisFrame)
        {
            this._Explode();
            return;
        }

        transform.Translate(dir.normalized * distThisFrame, Space.World);

        if (this.GetTarget() != null)
        {
            transform.LookAt(this.GetTarget());
        }

        transform.rotation = Quaternion.LookRotation(dir);

    }

    protected void _Explode()
    {
        // A spent shot explodes once; its trigger still fires while the effect plays.
        if (this.IsDone())
        {
            return;
        }
        this.Done();
        this._DealExplosiveDamage();

        if (this.onExplodeEffect != null)
        {
            StartCoroutine(this._ExplodeEffect());
        }
        else
        {
            // Without an effect, the bullet despawns at once.
            SimplePool.Despawn(this.gameObject);
        }
    }

    private void _DealExplosiveDamage()
    {

        // Distance is measured from the bullet's position. Every valid unit in range takes the
        // full turret damage, with no falloff.
        Constant.GetLevelLoader().ForeachUnit(u =>
        {
            if (u == null || this.gameObject == null || !this.GetTurret().IsValidTarget(u.gameObject))
            {
                return;
            }

            if (Vector3.Distance(u.transform.position, this.transform.position) <= this.explosionRadius)
            {
                this.Damage(u.gameObject);
            }
        });
    }

    private IEnumerator _ExplodeEffect()
    {
        // Only the child named GFX is hidden, so the particle effect stays visible during the one
        // second wait.
        Transform gfx = this.transform.Find("GFX");

        if (gfx != null)
        {
            gfx.gameObject.GetComponent<Renderer>().enabled = false;
        }

        psExplode.Play();
        yield return new WaitForSeconds(1f);

        SimplePool.Despawn(this.gameObject);
    }

}
