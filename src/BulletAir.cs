/*
 * Missile that launches in a random direction and curves onto the target. It explodes on contact
 * with any unit or when its 0.8 second life runs out.
 */
using UnityEngine;

public class BulletAir : BulletExplode
{
    private float lifeTime;
    private float homingSensitivity = 0.01f;
    private static float startLifeTime = 0.8f;

    public override void SeekStart()
    {
        base.SeekStart();
        this.transform.rotation = Quaternion.Euler(Random.Range(-180f, 180f), Random.Range(-180f, 180f), 0f);

        this.homingSensitivity = 0.01f;
        this.lifeTime = BulletAir.startLifeTime;
    }

    public override void BulletUpdate()
    {

        this.lifeTime -= Time.deltaTime;
        // The turn rate starts at 0.01 and grows by 0.5 per second. The Slerp fraction is
        // therefore about 0.21 after 0.4 s and about 0.41 at the end of life, so the missile flies
        // wide at first and homes harder later.
        homingSensitivity += Time.deltaTime / 2f;

        if (lifeTime <= 0f)
        {
            this._Explode();
            return;
        }

        Vector3 dir = this.GetTargetPosition() - this.transform.position;
        Quaternion lookRotation = Quaternion.LookRotation(dir);
        this.transform.rotation = Quaternion.Slerp(this.transform.rotation, lookRotation, homingSensitivity);

        // Flies at a constant 10 units per second along its own forward axis, not at the turret's
        // bullet speed.
        this.transform.Translate(0f, 0f, 10f * Time.deltaTime, Space.Self);
    }

    public void OnTriggerEnter(Collider collider)
    {
        if (this.IsDone())
        {
            return;
        }

        UnitComponent u = collider.gameObject.GetComponent<UnitComponent>();

        if (u == null)
        {
            return;
        }

        this._Explode();
    }
}
