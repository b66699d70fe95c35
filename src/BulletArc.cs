using UnityEngine;

/// <summary>
/// Lobbed shot that leads a moving target by giving its Rigidbody a launch velocity.
/// </summary>
public class BulletArc : BulletExplode
{
    Rigidbody rigidbodyComponent;

    Vector3 gravity = new Vector3(0f, -9.81f, 0f);

    public override void Awake()
    {
        base.Awake();
        this.rigidbodyComponent = this.GetComponent<Rigidbody>();
    }

    public override void SeekStart()
    {
        base.SeekStart();

        // The target must have a MovementComponent.
        MovementComponent movementComponent = this.GetTarget().GetComponent<MovementComponent>();
        this.rigidbodyComponent.velocity = Vector3.zero;
        float distanceToHit = Vector3.Distance(this.transform.position, this.GetTargetPosition());

        float speed = movementComponent.GetSpeed();

        // This is the distance the target covers during the flight. For example, speed 2, distance
        // 10 and bullet speed 5 give a 2 s flight and a 4 unit lead.
        float distance = speed * (distanceToHit / this.GetTurret().GetBulletSpeed());

        // The lead is passed in tiles, so it is divided by the tile width.
        Vector3 nextLocation = movementComponent.GetUnitsNextDestination(distance / Map.tileSizeX);
        this.rigidbodyComponent.velocity = BulletArc.HitTargetAtTime(this.transform.position, nextLocation, this.gravity, distanceToHit / this.GetTurret().GetBulletSpeed());
    }

    public override void BulletUpdate()
    {
        // Each frame the position is also pulled straight toward the target at bullet speed, on
        // top of the Rigidbody motion.
        this.rigidbodyComponent.position = Vector3.MoveTowards(this.transform.position, this.GetTargetPosition(), this.GetTurret().GetBulletSpeed() * Time.deltaTime);
    }

    public void OnTriggerEnter(Collider collider)
    {
        // Touching either an enemy or a ground tile ends the shot.
        if (collider.gameObject.tag == Constant.ENEMY_TAG || collider.gameObject.tag == Constant.TILE_TAG)
        {
            this._Explode();
        }
    }

    //Step one : Projecting the gravity vector onto the horizontal plane
    public static Vector3 GetHorizontalVector(Vector3 AtoB, Vector3 gravityBase)
    {
        Vector3 X = Vector3.Cross(AtoB, gravityBase);
        X = Vector3.Cross(gravityBase, X);
        // X is AtoB with its gravity component removed, so projecting onto it keeps only the
        // horizontal part.
        return Vector3.Project(AtoB, X);
    }

    //Step one bis : Projecting the D vector onto the vertical plane 
    public static Vector3 GetVerticalVector(Vector3 AtoB, Vector3 gravityBase)
    {
        Vector3 vertical = Vector3.Project(AtoB, gravityBase);
        return vertical;
    }

    //Step two : Calculating both alpha and coef. 
    //Step three : using the projectile equation in order to calculate the initial speed.
    public static Vector3 HitTargetAtTime(Vector3 startPosition, Vector3 targetPosition, Vector3 gravityBase, float timeToTarget)
    {

        Vector3 AtoB = targetPosition - startPosition;

        Vector3 horizontal = GetHorizontalVector(AtoB, gravityBase);
        float hDist = horizontal.magnitude;

        Vector3 vertical = GetVerticalVector(AtoB, gravityBase);
        float vDist = vertical.magnitude * Mathf.Sign(Vector3.Dot(vertical, -gravityBase));
        //We use Sign and Dot in order to understand if the AtoB and G vector has the same orientation.

        float hSpeed = hDist / timeToTarget;
        // Solves vDist = v*t - g*t*t/2 for v. For example, vDist 0, t 2 and g 9.81 give vSpeed
        // 9.81.
        float vSpeed = (vDist + 0.5f * gravityBase.magnitude * timeToTarget * timeToTarget) / timeToTarget;
        //Note that speed is a dot product between elements that are oriented in the same way. 

        return horizontal.normalized * hSpeed - gravityBase.normalized * vSpeed;

    }

    //We use gravity as the base used for calculation. 
    public static Vector3 HitTargetByAngle(Vector3 startPosition, Vector3 targetPosition, Vector3 gravityBase, float limitAngle)
    {

        // A vertical angle has no horizontal component, so a zero vector is returned to mean no
        // solution.
        if (limitAngle == 90f || limitAngle == -90f)
        {
            return Vector3.zero;
        }


        Vector3 AtoB = targetPosition - startPosition;

        Vector3 horizontal = GetHorizontalVector(AtoB, gravityBase);
        float hDist = horizontal.magnitude;

        Vector3 vertical = GetVerticalVector(AtoB, gravityBase);
        float vDist = vertical.magnitude * Mathf.Sign(Vector3.Dot(vertical, -gravityBase));
        //We use Sign and Dot in order to understand if the AtoB and G vector has the same orientation.

        float cosAlpha = Mathf.Cos(limitAngle * Mathf.Deg2Rad);
        float sinAlpha = Mathf.Sin(limitAngle * Mathf.Deg2Rad);
        float G = gravityBase.magnitude;

        //The shot is too high for the given initial angle. 
        if (vDist / hDist > sinAlpha / cosAlpha)
        {
            return Vector3.zero;
        }

        float v0 = 1f / Mathf.Cos(limitAngle * Mathf.Deg2Rad) * Mathf.Sqrt(0.5f * G * hDist * hDist / (hDist * Mathf.Tan(limitAngle * Mathf.Deg2Rad) - vDist));
        // Cos and sin split v0 into a horizontal part and an upward part; up is the opposite of
        // gravity.
        Vector3 initialSpeed = (horizontal.normalized * cosAlpha - gravityBase.normalized * sinAlpha) * v0;

        return initialSpeed;

    }

    //Direct Shot without air resistance
    Vector3 _BallisticVel()
    {

        Vector3 dir = this.GetTargetPosition() - this.transform.position; // get target direction
        float h = dir.y;  // get height difference
        dir.y = 0;  // retain only the horizontal direction
        float dist = dir.magnitude;  // get horizontal distance
        dir.y = dist;  // set elevation angle to 45 degrees
        dist += h;  // correct for different heights
        // At 45 degrees the range is v*v/g, so v = sqrt(g*dist); adding h adjusts roughly for the
        // height difference.
        float vel = Mathf.Sqrt(dist * Physics.gravity.magnitude);
        return vel * dir.normalized;  // returns Vector3 velocity

    }

}
