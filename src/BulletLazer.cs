/*
 * Bolt that travels straight along the horizontal direction to the target for 0.8 s, damaging
 * every unit it passes through.
 */
using UnityEngine;

public class BulletLazer : Bullet
{
    Vector3 direction;
    float lifeTime;
    TrailRenderer trail;
    private float totalLifeTime = 0.8f;

    public void Awake()
    {
        this.trail = this.GetComponent<TrailRenderer>();
        // The trail lasts half the bolt's life, 0.4 s.
        this.trail.time = this.totalLifeTime / 2;
    }

    public override void SeekStart()
    {
        base.SeekStart();
        this.lifeTime = this.totalLifeTime;
        this._SetDirection();
    }

    private void _SetDirection()
    {
        this.direction = this.GetTargetPosition() - this.transform.position;
        // The direction is flattened and fixed at launch, so the bolt neither homes nor climbs.
        this.direction.y = 0;

        this.transform.LookAt(this.GetTarget());
    }

    public override void BulletUpdate()
    {

        base.BulletUpdate();

        float distThisFrame = this.GetTurret().GetBulletSpeed() * Time.deltaTime;

        this.transform.Translate(this.direction.normalized * distThisFrame, Space.World);

        this.lifeTime -= Time.deltaTime;
        if (this.lifeTime <= 0f)
        {
            SimplePool.Despawn(this.gameObject);
            return;
        }

    }

    public void OnTriggerEnter(Collider collider)
    {

        UnitComponent u = collider.gameObject.GetComponent<UnitComponent>();

        if (u == null)
        {
            return;
        }

        // Nothing here calls Done or despawns, so the bolt pierces through units; _Damage skips
        // dead ones.
        this.Damage(collider.gameObject);

    }

}
