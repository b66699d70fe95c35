/*
 * Chain lightning. On its first update the bullet damages the target, then hops from unit to the
 * nearest unused unit, up to the turret's maxChains. _CalculatePoints builds the jagged path for
 * all hops in allPoints, and _RenderPoints draws it. Damages are collected first and applied
 * together after rendering. The line stays up for 0.1 s, then the bullet despawns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BulletLightning : Bullet
{
    LineRenderer lineRend;
    float zapTimer;
    bool timerStarted = false;

    private float arcLength = 0.5f;
    private float arcVariation = 1f;
    private float inaccuracy = 1f;

    private float timeOfZap = 0.1f;

    int maxUnitZaps;

    List<Vector3> allPoints;

    public void Awake()
    {
        this.lineRend = this.gameObject.GetComponent<LineRenderer>();
    }

    public override void SeekStart()
    {
        base.SeekStart();
        this.lineRend.positionCount = 1;
        this.zapTimer = 0f;
        this.allPoints = new List<Vector3>();
        this.timerStarted = false;
        this.maxUnitZaps = GetTurret().stats.maxChains;
    }

    public override void BulletUpdate()
    {
        base.BulletUpdate();

        // The zap happens once per shot; SeekStart resets timerStarted.
        if (!this.timerStarted)
        {
            this.zapTimer = this.timeOfZap;
            this.Zap();
            this.timerStarted = true;
        }

        this.zapTimer = this.zapTimer - Time.deltaTime;

        if (this.timerStarted && this.zapTimer <= 0)
        {
            SimplePool.Despawn(this.gameObject);
            return;
        }

    }

    public void Zap()
    {

        // Uses the stored target rather than GetTarget, so the chain starts even if the target is
        // already dead; _Damage then skips that unit.
        this.allPoints = new List<Vector3>();

        if (this.target == null)
        {
            SimplePool.Despawn(this.gameObject);
            return;
        }

        this._CalculatePoints(this.transform.position, this.GetTargetPosition());

        int currentZap = 0;

        GameObject currentUnit = this.GetTargetObject();
        GameObject lastUnit = null;

        List<int> alreadyUsedCreeps = new List<int>();
        Dictionary<GameObject, float> damages = new Dictionary<GameObject, float>();

        // Instance IDs of every unit hit so far. No unit is chained twice, which keeps the
        // dictionary keys unique.
        alreadyUsedCreeps.Add(currentUnit.GetInstanceID());
        damages.Add(currentUnit, GetTurret().GetDamage());

        while (currentZap < this.maxUnitZaps)
        {

            lastUnit = currentUnit;
            // Each hop searches from the previous unit, not from the turret.
            currentUnit = this._GetClosestEnemy(lastUnit.transform.position, alreadyUsedCreeps);

            if (currentUnit == null)
            {
                break;
            }

            alreadyUsedCreeps.Add(currentUnit.GetInstanceID());

            Vector3 lastUnitPosition = lastUnit.transform.position;
            Vector3 currentUnitPosition = currentUnit.transform.position;

            lastUnitPosition.y = 1;
            currentUnitPosition.y = 1;

            this._CalculatePoints(lastUnitPosition, currentUnitPosition);

            currentZap = currentZap + 1;

            // The first chained unit takes half the damage, the second a third, and so on. At 30
            // damage the target takes 30, then 15, 10 and 7.5.
            damages.Add(currentUnit, GetTurret().GetDamage() / (currentZap + 1));

        }

        this._RenderPoints();
        this._ApplyDamage(damages);

    }

    private GameObject _GetClosestEnemy(Vector3 location, List<int> ignore)
    {

        float distance = Mathf.Infinity;
        float currentDistance = Mathf.Infinity;
        GameObject closestEnemy = null;



        Constant.GetLevelLoader().ForeachUnit(u =>
        {
            if (ignore.Contains(u.gameObject.GetInstanceID()))
            {
                return;
            }

            currentDistance = Vector3.Distance(u.transform.position, location);

            if (currentDistance < distance)
            {
                distance = currentDistance;
                closestEnemy = u.gameObject;
            }
        });

        // This also covers the case of no candidates: distance stays infinite and the chain ends.
        if (distance > GetTurret().GetRange())
        {
            return null;
        }

        return closestEnemy;

    }

    private void _CalculatePoints(Vector3 start, Vector3 end)
    {

        Vector3 currentPosition = start;

        this.allPoints.Add(start);

        // Takes steps of arcLength (0.5, since arcVariation is 1 and the random range collapses)
        // in a randomized direction until within 0.1 of the end. The exact end point is then
        // appended.
        while (Vector3.Distance(end, currentPosition) > 0.1f)
        {
            Vector3 newPosition = end - currentPosition;
            newPosition.Normalize();
            newPosition = this._Randomize(newPosition, this.inaccuracy);
            newPosition *= UnityEngine.Random.Range(this.arcLength * this.arcVariation, this.arcLength);
            newPosition += currentPosition;

            this.allPoints.Add(newPosition);

            currentPosition = newPosition;
        }

        allPoints.Add(end);

    }

    private void _RenderPoints()
    {

        lineRend.positionCount = this.allPoints.Count;

        int indx = 0;
        foreach (Vector3 point in this.allPoints)
        {
            lineRend.SetPosition(indx, point);
            indx++;
        }

    }

    private Vector3 _Randomize(Vector3 newVector, float devation)
    {
        // Adds up to ±1 per axis, scaled by the deviation, then renormalizes, so each step bends
        // away from the straight line.
        newVector += new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)) * devation;
        newVector.Normalize();

        return newVector;
    }

    private void _ApplyDamage(Dictionary<GameObject, float> damages)
    {
        foreach (KeyValuePair<GameObject, float> damage in damages)
        {
            this.Damage(damage.Key, damage.Value);

        }
    }

}
