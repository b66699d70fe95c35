/*
 * Moves a unit along a tile path toward an ending gateway and answers queries about its upcoming
 * positions. SetDestination takes a cached path from the path manager or searches for the shortest
 * path to any ending gateway. FixedUpdate steps the rigidbody toward pathToTake[curretPathIndex],
 * advancing the index on arrival. It recomputes the path when a ground tile turns unwalkable and
 * calls unit.Finished at the last tile. Turret effects in speedEffects slow the unit, down to a
 * floor of 0.5. Nothing moves until SetDestination, RecalculateDestination or CopyPathFrom sets
 * readyToGo.
 */
using UnityEngine;
using System.Collections.Generic;
using SettlersEngine;
using System;

public class MovementComponent : MonoBehaviour {
    private float moveSpeed;
    private bool flyer;
    private HashSet<TurretEffect> speedEffects;
    private bool hasTarget = false;
    private PathFind pathFind;
    private Rigidbody rigidbodyComponent;
    private float movementHeight;
    private UnitComponent unit;
    private UnitAnimationManager anim;
    private Tile[] pathToTake;
    public bool paused;
    public bool readyToGo;
    public int failStuckCount;
    private int curretPathIndex;

    public void Awake() {
        unit = GetComponent<UnitComponent>();
        moveSpeed = Constant.UNIT_PROPERTIES[unit.GetUnitCode()].speed;
        flyer = Constant.UNIT_PROPERTIES[unit.GetUnitCode()].flying;
        // Flyers travel at FLY_HEIGHT and others at GROUND_HEIGHT; this height sets the y of every
        // waypoint target.
        movementHeight = flyer ? Constant.FLY_HEIGHT : Constant.GROUND_HEIGHT;
    }

    public void Start() {
        rigidbodyComponent = GetComponent<Rigidbody>();
        anim = new UnitAnimationManager(unit);
        speedEffects = new HashSet<TurretEffect>();
    }

    public void OnDespawn() {
        // Despawning drops all slow effects, so none carry past the despawn.
        speedEffects = new HashSet<TurretEffect>();
    }

    public bool Flying() {
        return flyer;
    }

    public bool IsPaused() {
        return paused;
    }

    public void Pause(bool toggle) {
        paused = toggle;
    }

    private void _SetPath(LinkedList<SettlersEngine.MyPathNode> nodes) {
        pathToTake = new Tile[nodes.Count];
        int index = 0;

        foreach (SettlersEngine.MyPathNode node in nodes) {
            pathToTake[index] = node.tile;
            index++;
        }
    }

    public Tile[] GetCurrentPath() {
        return pathToTake;
    } 

    public int GetCurrentPathIndex() {
        return curretPathIndex;
    }

    public void CopyPathFrom(MovementComponent copyMove) {
        // Takes the other unit's path array reference and resumes at the same index.
        pathToTake = copyMove.GetCurrentPath();
        curretPathIndex = copyMove.GetCurrentPathIndex();
        readyToGo = true;
        hasTarget = true;
    }

    public void SetDestination(GameObject portal) {
        LinkedList<MyPathNode> nodes = Constant.GetPathManager().GetCachedPath(portal, this);
        
        // Falls back to a fresh search when nothing is cached for this portal.
        if (nodes == null) {
            nodes = _GetShortestPathToEndGateway();
        }

        if (nodes != null) {
            hasTarget = true;
            _SetPath(nodes);
        }

        // readyToGo is set even when no path was found. FixedUpdate then sees IsMoving return
        // false and keeps retrying RecalculateDestination.
        readyToGo = true;
        // Begins at the second tile of the path, whereas RecalculateDestination starts at index 0.
        curretPathIndex = 1;
    }

    public void RecalculateDestination() {
        LinkedList<SettlersEngine.MyPathNode> nodes = _GetShortestPathToEndGateway();

        if (nodes != null) {
            hasTarget = true;
            _SetPath(nodes);
            // A recomputed path starts from the tile closest to the current position, so the index
            // restarts at 0.
            curretPathIndex = 0;
        }

        readyToGo = true;
    }

    private LinkedList<SettlersEngine.MyPathNode> _GetShortestPathToEndGateway() {
        LinkedList<SettlersEngine.MyPathNode> closestPath = null;
        LinkedList<SettlersEngine.MyPathNode> testPath = null;

        if (Constant.GetMap() == null) {
            return closestPath;
        }

        foreach (GameObject gateway in Constant.GetMap().gatewayEndingPoints) {
            testPath = Constant.GetPathManager().GetPathFinder().GetPath(Constant.GetMap().GetClosestTileAtVector(transform.position), Constant.GetMap().GetClosestTileAtVector(gateway.transform.position), this);

            if (testPath == null) {
                continue;
            }

            // Shortest means fewest nodes, and ties keep the earlier gateway. Gateways without a
            // path are skipped; the result is null when none has one.
            if (closestPath == null || testPath.Count < closestPath.Count) {
                closestPath = testPath;
            }
        }

        return closestPath;
    }

	public void FixedUpdate () {
        if (!readyToGo || !unit.IsAlive() || paused) {
            return;
        }

        // IsMoving clears the path when there is none, so an idle unit retries a path search on
        // every physics step.
        if (!IsMoving()) {
            RecalculateDestination();
            anim.Animate(UnitAnimationManager.AnimationAction.Idle);
			return;
		}

        anim.Animate(UnitAnimationManager.AnimationAction.Run);

        // Clamps an index that ran past the end back to the last tile.
        if (curretPathIndex >= pathToTake.Length) {
            curretPathIndex--;
        }

        Tile nextTile = pathToTake[curretPathIndex];

        // A blocked next tile triggers up to three path recalculations in a row for ground units.
        // After that, or for flyers, the unit moves on regardless and the counter resets.
        if (!nextTile.IsWalkable() && !flyer && failStuckCount < 3) {
            failStuckCount++;
            RecalculateDestination();
            return;
        }

        failStuckCount = 0;

        Vector3 position = new Vector3(nextTile.GetWorldPositionX(), movementHeight, nextTile.GetWorldPositionZ());
        transform.LookAt(position);

        // Moves at most speed × delta time per step, so the unit never overshoots the waypoint.
        Vector3 nextPosition = Vector3.MoveTowards(transform.position, position, Time.deltaTime*GetSpeed());

        rigidbodyComponent.MovePosition(nextPosition);

        // Within 0.2 of the waypoint the index advances, unless the waypoint is the second-to-last
        // tile. That tile must be matched exactly in x and z; the index then reaches the last tile
        // and the unit finishes.
        if (Vector3.Distance(transform.position, position) < 0.2f && !_ReachedDestination(curretPathIndex + 1)) {
            curretPathIndex++;
        } else if (transform.position.x == position.x) {
            if (transform.position.z == position.z) {
                curretPathIndex++;
            }
        }

        if (_ReachedDestination(curretPathIndex)) {
            unit.Finished();
            return;
        }
	}

    /// <summary>
    /// Sweeps the rigidbody along direction for its length and returns false only when the hit
    /// object has a UnitComponent.
    /// </summary>
    private bool CanMove(Vector3 direction)
    {
        RaycastHit hit;
        if(rigidbodyComponent.SweepTest(direction, out hit, direction.magnitude) &&
           hit.transform.gameObject.GetComponent<UnitComponent>() != null)
        {
            return false;
        }
        return true;
    }

    public Vector3 GetUnitsMovementDirection(float time) {
        if (!unit.IsAlive() || paused) {
            return transform.position;
        }

        if (!IsMoving()) {
            return transform.position;
        }

        if (pathToTake.Length == 0) {
            return transform.position;
        }

        // Converts the distance travelled in the given time into tiles, using the mean of tile
        // width and depth; for example, speed 2 over 3 s with 1×1 tiles gives 6 tiles.
        double tilesPassed = time * GetSpeed() / ((Map.tileSizeX + Map.tileSizeZ)/2f);
        int tilesPassedFlooredInt = (int) Math.Floor(tilesPassed);

        Vector3 positionTiles = new Vector3();

        // Sums the world x and z of the whole tiles passed, counted from the path's start, and
        // returns that sum normalised.
        for (int i = 0; i < tilesPassedFlooredInt && i < pathToTake.Length; i++) {
            Tile tile = pathToTake[i];

            positionTiles.x += tile.GetWorldPositionX();
            positionTiles.z += tile.GetWorldPositionZ();
        }

        Debug.Log(positionTiles.normalized);
        return positionTiles.normalized;
    }

    public Vector3 GetUnitsNextDestination(float numTiles) {
        if (!unit.IsAlive() || paused ) {
            return transform.position;
        }

        if (!IsMoving()) {
            return transform.position;
        }

        // Looks numTiles whole tiles ahead of the current index; for example, 2.7 tiles at index 4
        // targets index 6. Past the path's end it returns Vector3.zero, not the unit's position.
        int targetTileIndex = (int) System.Math.Floor(numTiles) + curretPathIndex;

        if (pathToTake.Length == 0 || targetTileIndex >= pathToTake.Length) {
            return Vector3.zero;
        }

        Tile tile = pathToTake[targetTileIndex];
        Vector3 position = tile.GetWorldPosition();
        // The returned height is fixed at 0.8, whatever the tile's own y.
        position.y = 0.8f;

        return position;
    }

    public float GetUnmodifiedSpeed() {
        return moveSpeed;
    }

    public float GetSpeed() {
        float newSpeed = GetUnmodifiedSpeed();
        
        foreach (TurretEffect speedModifier in speedEffects) {
            // Each effect cuts the already reduced speed, so slows compound: two 50% effects on
            // speed 4 give 4 → 2 → 1. The result is then floored at 0.5.
            newSpeed = newSpeed - (speedModifier.GetEffectPercent() * newSpeed);
        }

        if (newSpeed < 0.5f) {
            newSpeed = 0.5f;
        }

        return newSpeed;
    }

    public void SetSpeedEffect(TurretEffect cause, bool inRange) {
        // The set holds each cause at most once, so repeated in-range reports from one effect do
        // not stack.
        if (inRange && !speedEffects.Contains(cause)) {
            speedEffects.Add(cause);
        } else if (!inRange && speedEffects.Contains(cause)) {
            speedEffects.Remove(cause);
        }
    }

    private bool _ReachedDestination(int index) {
        // True only at the last index of the path.
        return index == pathToTake.Length - 1;
    }

    public bool IsMoving()
    {
        if (!hasTarget || pathToTake == null || pathToTake.Length < 1)
        {
            Reset();
            return false;
        }

        return true;
    }

    public void Reset()
    {
        hasTarget = false;
        pathToTake = null;
    }
}
