/*
 * Keeps, for each start gateway, the path to an end gateway that ground units follow; flying units
 * get no path. SetStartingPoints and CalculatePath search with no tiles blocked and redraw. A
 * turret placement is checked in two steps: IsValidTurretPlacement searches with the turret's
 * tiles blocked and keeps the result as pending, then ActivatePendingPath makes that result
 * current. ActivatePendingPath should follow a check for the same tiles, since it takes whatever
 * the last check left.
 */
using UnityEngine;
using System.Collections.Generic;
using SettlersEngine;

/// <summary>
/// Keeps each start gateway's path to an end gateway for ground units, checks that a turret would
/// leave every gateway a path, and draws the cached paths with the LineRenderer on this object.
/// </summary>
public class LinePathComponent : MonoBehaviour {
	private PathFind pathFind = new PathFind();
	private List<GameObject> startingPoints = new List<GameObject>();
	private Dictionary<GameObject, LinkedList<MyPathNode>> cachedPaths = new Dictionary<GameObject, LinkedList<MyPathNode>>();
	private Dictionary<GameObject, LinkedList<MyPathNode>> pendingPaths = new Dictionary<GameObject, LinkedList<MyPathNode>>();

	public void SetStartingPoints(List<GameObject> gateways)
	{
		startingPoints = gateways;
		CalculatePath();
	}

	public void CalculatePath()
	{
		cachedPaths = _FindPaths(null);
		_Draw();
	}

	public LinkedList<MyPathNode> GetCachedPath(GameObject portal, MovementComponent unit)
	{
		LinkedList<MyPathNode> path;
		// A portal that is not a start gateway, or that reaches no end, also gives null.
		if (unit.Flying() || !cachedPaths.TryGetValue(portal, out path))
			return null;
		return path;
	}

	public PathFind GetPathFinder()
	{
		return pathFind;
	}

	/// <summary>
	/// The paths found with the tiles blocked are kept as pending for ActivatePendingPath.
	/// </summary>
	public bool IsValidTurretPlacement(List<Tile> tiles)
	{
		pendingPaths = _FindPaths(tiles);
		// With three start gateways and one of them cut off from every end, only two paths are
		// found, so the placement is refused.
		return pendingPaths.Count == startingPoints.Count;
	}

	public void ActivatePendingPath()
	{
		cachedPaths = pendingPaths;
		_Draw();
	}

	public void ClearCache()
	{
		// The drawn line is not cleared here; it keeps its old points until the next draw.
		cachedPaths = new Dictionary<GameObject, LinkedList<MyPathNode>>();
	}

	private Dictionary<GameObject, LinkedList<MyPathNode>> _FindPaths(List<Tile> blocked)
	{
		Map map = Constant.GetMap();
		Dictionary<GameObject, LinkedList<MyPathNode>> paths = new Dictionary<GameObject, LinkedList<MyPathNode>>();
		foreach (GameObject start in startingPoints)
		{
			List<LinkedList<MyPathNode>> found = new List<LinkedList<MyPathNode>>();
			foreach (GameObject end in map.gatewayEndingPoints)
			{
				LinkedList<MyPathNode> path = pathFind.GetPath(map.GetClosestTileAtVector(start.transform.position), map.GetClosestTileAtVector(end.transform.position), null, blocked);
				if (path != null)
					found.Add(path);
			}
			// A start that reaches no end is left out of the result. With several reachable ends,
			// map.GetCheapestPath chooses among them.
			if (found.Count > 0)
				paths[start] = found.Count == 1 ? found[0] : map.GetCheapestPath(found);
		}
		return paths;
	}

	private void _Draw()
	{
		List<Vector3> points = new List<Vector3>();
		foreach (LinkedList<MyPathNode> path in cachedPaths.Values)
		{
			foreach (MyPathNode node in path)
				points.Add(node.tile.GetWorldPosition() + Vector3.up * 0.05f);
		}
		LineRenderer line = GetComponent<LineRenderer>();
		line.positionCount = points.Count;
		line.SetPositions(points.ToArray());
	}
}
