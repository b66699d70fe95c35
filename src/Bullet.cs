/*
 * Base for turret projectiles. Seek binds a bullet to the firing turret and a target unit, and
 * each Update then refreshes the target's last known position and hands control to the subclass's
 * BulletUpdate. A target is tracked by its transform plus the unit's unique instance ID, so a
 * transform reused for another unit stops counting as this bullet's target. Subclasses call Done
 * once they have hit, which stops Update. All damage goes through _Damage, which reports hits and
 * kills back to the turret.
 */
using UnityEngine;

public abstract class Bullet : MonoBehaviour
{

    protected TurretShooting turret;
    protected Transform target;
    private Vector3 lastKnownPosition;

    [Header("Events Affects and Sounds")]
    public GameObject onDamageEffect;
    private bool isSeeking = false;
    /// <summary>
    /// Captured at Seek; a later mismatch with the unit's current ID means the transform now
    /// belongs to another unit.
    /// </summary>
    private int targetInstanceID;
    private UnitComponent targetUnitComponent;
    private bool isDone;
    protected float targetHeight = 0.5f;

    public virtual void Seek(TurretShooting currentTurret, Transform currentTarget)
    {
        // Reset first because a reused bullet may still carry isDone from an earlier shot.
        this.isDone = false;
        this.turret = currentTurret;
        this.target = currentTarget;

        if (this.target == null || this.turret == null)
        {
            Debug.Log("target or turret is null");
            SimplePool.Despawn(this.gameObject);
            return;
        }

        this.targetUnitComponent = this.target.GetComponent<UnitComponent>();
        this.targetInstanceID = this.targetUnitComponent.GetUniqueInstanceID();
        this.targetHeight = this.targetUnitComponent.GetComponent<BoxCollider>().size.y;

        if (!this.targetUnitComponent.IsAlive())
        {
            Debug.Log("target unit is not alive");
            SimplePool.Despawn(this.gameObject);
            return;
        }

        // SeekStart runs after lastKnownPosition is set and before isSeeking. Subclasses can
        // therefore aim at GetTargetPosition during setup while Update still ignores the bullet.
        this.lastKnownPosition = this.target.position;
        this.SeekStart();
        this.isSeeking = true;
        this.GetTurret().PlayShootSound();
    }

    public bool IsDone()
    {
        return this.isDone;
    }

    public void Done()
    {
        this.isDone = true;
    }

    public virtual void SeekStart()
    {

    }

    public void Update()
    {
        if (!this.isSeeking || this.IsDone())
        {
            return;
        }

        if (this.GetTurret() == null)
        {
            Debug.Log("GetTurret() is null");
            SimplePool.Despawn(this.gameObject);
            return;
        }

        // Only a living target with the same identity moves this point. After the target dies, the
        // bullet keeps heading for where it was last seen.
        if (this.GetTarget() != null)
        {
            this.lastKnownPosition = this.GetTarget().position;
        }

        this.BulletUpdate();
    }

    public virtual void BulletUpdate()
    {

    }

    public bool IsSeeking()
    {
        return this.isSeeking;
    }

    public TurretShooting GetTurret()
    {
        return this.turret;
    }

    public Vector3 GetTargetPosition()
    {
        return this.lastKnownPosition;
    }

    /// <summary>
    /// Unlike GetTarget, this still returns the target after it dies, as long as its unique ID
    /// matches.
    /// </summary>
    public Transform GetTargetAliveOrDead()
    {

        if (this.target == null)
        {
            return null;
        }

        if (this.targetUnitComponent.GetUniqueInstanceID() != this.targetInstanceID)
        {
            return null;
        }

        return this.target;
    }

    public Transform GetTarget()
    {
        if (this.target == null)
        {
            return null;
        }

        if (this.targetUnitComponent.GetUniqueInstanceID() != this.targetInstanceID)
        {
            return null;
        }

        if (!this.targetUnitComponent.IsAlive())
        {
            return null;
        }
        return this.target;
    }

    public GameObject GetTargetObject()
    {
        return this.target.gameObject;
    }

    public float GetDamage()
    {
        return this.turret.GetDamage();
    }

    /// <summary>
    /// Null, componentless or dead objects are ignored, so they produce no effect, no damage and no
    /// turret stats.
    /// </summary>
    private void _Damage(GameObject unitToDamage, float damage)
    {

        if (unitToDamage == null)
        {
            return;
        }

        UnitComponent unitComponent = unitToDamage.GetComponent<UnitComponent>();

        if (unitComponent == null || !unitComponent.IsAlive())
        {
            return;
        }

        if (this.onDamageEffect != null)
        {
            // The hit effect spawns at the bullet, not at the unit, and is destroyed after one
            // second.
            GameObject effect = (GameObject)Instantiate(this.onDamageEffect, this.transform.position, this.transform.rotation);
            Destroy(effect, 1f);
        }

        unitComponent.TakeDamage(damage);

        // Checked after TakeDamage so the killing hit counts as a kill; the damage itself is
        // reported on every hit of a living unit.
        if (unitComponent == null || !unitComponent.IsAlive())
        {
            this.turret.UnitKilled();
        }
        
        this.turret.UnitDamaged(damage);
    }

    /// <summary>
    /// Does nothing once the target transform has been destroyed or reused as another unit.
    /// </summary>
    public virtual void Damage()
    {
        if (this.GetTargetAliveOrDead() == null)
        {
            return;
        }

        this._Damage(this.target.gameObject, this.GetDamage());
    }

    public virtual void Damage(GameObject unitToDamage)
    {
        this._Damage(unitToDamage, this.GetDamage());
    }

    public virtual void Damage(GameObject unitToDamage, float damage)
    {
        this._Damage(unitToDamage, damage);
    }

}
