/*
 * Lobbed shell that flies from its launch point toward the target's last known position. Its path
 * is a straight line plus a sine-shaped bulge, and the flight is timed by the straight-line
 * distance. The explosion comes only from OnTriggerEnter, because this BulletUpdate replaces
 * BulletExplode's arrival check.
 */
using UnityEngine;

public class BulletArc2 : BulletExplode
{
    private float duration;
    private float currentDuration;
    private Vector3 startPosition;
    private Vector3 controlPoint;
    private float totalTimeToHit;
    private float currentTime;
    private float fYFactor = 0.5f;
    private float fZFactor = 1f;

    public override void Awake()
    {
        base.Awake();
    }

    public override void SeekStart()
    {
        base.SeekStart();
        // Flight time assumes 5 units per second, and the bulge on y and z is that time divided by
        // 5. A 10 unit shot takes 2 s and rises 0.4 above the line halfway.
        this.totalTimeToHit = Vector3.Distance(this.transform.position, this.GetTargetPosition()) / 5f;
        this.fYFactor = this.totalTimeToHit / 5f;
        this.fZFactor = this.totalTimeToHit / 5f;
        this.currentTime = 0;
        this.startPosition = this.transform.position;
    }

    public override void BulletUpdate()
    {
        this.currentTime += Time.deltaTime;
        float fFraction = this.currentTime / this.totalTimeToHit;
        this.MoveObject(fFraction);
    }

    void MoveObject(float fFraction)
    {
        // AtoB is measured from where the shot started, so the sine bulge is added once, not
        // every frame.
        Vector3 AtoB = this.GetTargetPosition() - this.startPosition;

        Vector3 vector3ToGo = this.startPosition;
        vector3ToGo.x += AtoB.x * fFraction;
        // sin(fraction·π) is zero at fractions 0 and 1, so the bulge vanishes at both ends. The
        // end point follows the target's last known position each frame.
        vector3ToGo.y += AtoB.y * fFraction + Mathf.Sin(fFraction * Mathf.PI) * fYFactor;
        vector3ToGo.z += AtoB.z * fFraction + Mathf.Sin(fFraction * Mathf.PI) * fZFactor;

        this.transform.position = vector3ToGo;
    }

    private Vector3 CalculateBezierPoint(float t, Vector3 startPosition, Vector3 endPosition, Vector3 controlPoint)
    {
        float u = 1 - t;
        float uu = u * u;
        Vector3 p = uu * startPosition;
        p += 2 * u * t * controlPoint;
        p += t * t * endPosition;
        return p;
    }

    public void OnTriggerEnter(Collider collider)
    {
        // Contact with an enemy or a tile detonates the shell; _Explode ignores any repeat.
        if (collider.gameObject.tag == Constant.ENEMY_TAG || collider.gameObject.tag == Constant.TILE_TAG)
        {
            this._Explode();
        }
    }

}
