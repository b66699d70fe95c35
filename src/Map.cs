/*
 * Builds and queries the tile grid of a loaded level, for a Unity scene. LoadMap reads a MapFile,
 * creates one Tile per stored entry, indexes each tile both in a flat list and in a 2D array keyed
 * by rounded world position, then spawns obstacles, marks the tiles they cover and records gateway
 * start and end points. It then derives the map rectangle, the 2x2 building blocks and the block
 * neighbor lists, in that order. Later queries, editing calls (add, delete, replace, shift) and
 * random-position helpers all read or rewrite the same list and array, so these two must be kept
 * in step.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SettlersEngine;
using System.Xml.Serialization;
using System;

public class Map : MonoBehaviour {
	/// <summary>
	/// Static and shared by every Map; LoadMap and RecalculateTilePositions overwrite them, while
	/// _IsOutOfBounds reads the map file's sizes instead.
	/// </summary>
	public static int mapSizeX = 100; // Real map size will be loaded
	public static int mapSizeZ = 100;
	public static float tileSizeX = 0.5f;
	public static float tileSizeZ = 0.5f;
	public List<GameObject> gatewayStartingPoints = new List<GameObject>();
	public List<GameObject> gatewayEndingPoints = new List<GameObject>();
	private List<Tile> tiles;
	/// <summary>
	/// Indexed by local grid position, i.e. world position divided by tile size and rounded; empty
	/// cells stay null.
	/// </summary>
	private Tile[,] tilesPosition;
	private LinePathComponent linePathComponent;
	private List<Block> blocks = new List<Block>();
	private Rect mapRect;
	private MapFile mapFile;

	public void Awake()
	{
	}

	private void _SetMapRect()
    {
		// Returns early on an empty list, because First() below would throw.
		if (tiles.Count < 1) return;
		Tile largestX = tiles.First();
		Tile largestZ = tiles.First();
		Tile smallestX = tiles.First();
		Tile smallestZ = tiles.First();
		// Only in-bounds tiles are visited, but each extreme is seeded with the first listed tile
		// whatever its bounds flag.
		Constant.GetMap().ForeachTile((t) => {
			smallestX = t.GetWorldPositionX() < smallestX.GetWorldPositionX() ? t : smallestX;
			largestX = t.GetWorldPositionX() > largestX.GetWorldPositionX() ? t : largestX;
			smallestZ = t.GetWorldPositionZ() < smallestZ.GetWorldPositionZ() ? t : smallestZ;
			largestZ = t.GetWorldPositionZ() > largestZ.GetWorldPositionZ() ? t : largestZ;
		});
		mapRect = Rect.MinMaxRect(smallestX.GetWorldPositionX(), smallestZ.GetWorldPositionZ(), largestX.GetWorldPositionX(), largestZ.GetWorldPositionZ());
	}

	public Rect GetMapRect()
    {
		return mapRect;
    }

	public MapFile GetLoadedMapFile()
    {
		return mapFile;
    }

	/// <summary>
	/// If no map file is found it returns before touching any state, so the previous map stays in
	/// place.
	/// </summary>
	public void LoadMap(int worldNumber, int levelNumber)
	{

		mapFile = MapFile.GetMapFile(worldNumber, levelNumber);

		if (mapFile == null)
        {
			return;
		}

		mapSizeX = mapFile.mapSizeX;
		mapSizeZ = mapFile.mapSizeZ;

		tilesPosition = new Tile[mapSizeX, mapSizeZ];

		tiles = new List<Tile>();

		/* reset */ 
		for (int x = 0; x < mapSizeX; x++)
		{
			for (int z = 0; z < mapSizeZ; z++)
			{
				tilesPosition[x, z] = null;
			}
		}

		foreach (var t in mapFile.GetTilesList())
		{
			var tState = t.Value;
			Vector3 posv = tState.GetPosition();
			// Math.Round uses round-half-to-even, so with 0.5 tiles x = 1.3 gives 2.6, which
			// rounds to index 3, and x = 1.25 gives 2.5, which rounds to 2.
			int posX = (int)System.Math.Round(posv.x / tileSizeX, 0);
			int posZ = (int)System.Math.Round(posv.z / tileSizeZ, 0);

			Tile t2 = new Tile(t.Key, posX, posZ, posv.x, posv.z);
			// Passing false keeps the tile's own position values as local coordinates under the
			// Tiles child.
			t2.GetGameObject().transform.SetParent(transform.Find("Tiles"), false);
			t2.SetInBounds(!tState.isOutOfBounds);
			tilesPosition[posX, posZ] = t2;
			tiles.Add(t2);
		}

        gatewayStartingPoints = new List<GameObject>();
		gatewayEndingPoints = new List<GameObject>();

		List<KeyValuePair<string, ObjectState>> unusedObjects = new List<KeyValuePair<string, ObjectState>>();

		foreach (var go in mapFile.GetGameObjectsList())
		{
			string name = go.Key;
			// Instanced objects are saved with a "(Clone)" suffix, which must be removed before
			// the lookup in OBSTACLE_TYPES.
			name = name.Replace("(Clone)", string.Empty);

			var state = go.Value;

			if (!Constant.OBSTACLE_TYPES.ContainsKey(name))
			{
				Debug.Log("Cant find matching obstace for: " + name);
				unusedObjects.Add(go);
				continue;
			}

			UnityEngine.Object obj = Constant.GetObject(Constant.OBSTACLE_TYPES[name]);

			if (obj == null)
			{
				Debug.Log("obj is null: " + name);
				continue;
			}

			GameObject g = (GameObject)Instantiate(obj, state.GetPosition(), state.GetQuaternion());
			// As with tiles, false keeps the stored position as a local offset under the Obstacles
			// child.
			g.transform.SetParent(transform.Find("Obstacles"), false);
			g.transform.localScale = state.GetScale();

			var o = g.GetComponent<Obstacle>();

            // The occupancy test reads the obstacle's BoxCollider bounds, so it runs after the
            // object has been placed and scaled.
            var tilesOccupied = GetTilesOccupiedByObstacle(o);

			foreach(var tile in tilesOccupied)
            {
				if (tile != null)
					tile.Occupy(g);
            }
			o.setTilesOccupied(tilesOccupied);

			if (o.GetObstacleType() == Obstacle.ObstacleType.GATEWAY_START)
			{
				gatewayStartingPoints.Add(g);
			}
			else if (o.GetObstacleType() == Obstacle.ObstacleType.GATEWAY_END)
			{
				gatewayEndingPoints.Add(g);
			}
		}

		var pathManager = Constant.GetPathManager();
		// The path manager is optional here; when present it receives the freshly rebuilt start
		// list.
		if (pathManager != null)
			pathManager.SetStartingPoints(gatewayStartingPoints);

		// Block neighbors depend on the block list, so _GenerateBlocks must run before
		// _SetBlockNeighbors.
		_SetMapRect();
		_GenerateBlocks();
		_SetBlockNeighbors();
		mapFile.SetCameraPosition();
		mapFile.SetLightPosition();
	}

	/// <summary>
	/// Carries the occupant and the in-bounds flag over to the new tile, then swaps it into both
	/// indexes at the old tile's grid cell, so the new tile's own coordinates are not used for
	/// placement.
	/// </summary>
	public void ReplaceTile(Tile oldTile, Tile newTile)
    {
		if (oldTile.IsOccupied())
			newTile.Occupy(oldTile.GetOccupance());
		newTile.SetInBounds(!oldTile.IsOutOfBounds());
		tilesPosition[oldTile.GetLocalPositionX(), oldTile.GetLocalPositionZ()] = newTile;
		tiles.Remove(oldTile);
		tiles.Add(newTile);
		Destroy(oldTile.GetGameObject());
	}

	/// <summary>
	/// Each block's neighbor list contains the block itself, so it is deactivated twice; inactive
	/// blocks are skipped by GetBlock.
	/// </summary>
	public void RemoveBlock(Block blockToRemove)
    {
		blockToRemove.Deactivate();
		foreach (var _block in blockToRemove.neighbors)
		{
			_block.Deactivate();
		}
	}


	public void RestoreBlock(Block blockToAdd)
    {
		blockToAdd.Activate();
		foreach (var _block in blockToAdd.neighbors)
		{
			_block.Activate();
		}
	}

	private void _SetBlockNeighbors()
    {
		foreach (var block in blocks)
		{
			foreach (var neighbor in blocks)
			{
				// This pairwise check costs O(n²) and adds the block itself, since its distance
				// from itself is zero. With 0.5 tiles, centers one step apart (0.5) or one
				// diagonal step apart (about 0.71) qualify, while two steps apart (1.0) do not.
				if (Vector3.Distance(block.center, neighbor.center) <= 0.8f)
					block.neighbors.Add(neighbor);
			}
		}
    }

	/// <summary>
	/// For each tile it tries a 2x2 square that grows toward +x/+z, turning back toward -x or -z on
	/// the last column or row. On a 10x10 map, the tile (9,3) pairs with (8,3), (8,4) and (9,4). A
	/// block is added only when all four tiles exist and are buildable, so squares overlap and most
	/// tiles belong to up to four blocks.
	/// </summary>
	private void _GenerateBlocks()
    {
		Tile n0 = null, n1 = null, n2 = null, n3 = null;
		blocks = new List<Block>();
		int MapMaxX = mapFile.mapSizeX - 1;
		int MapMaxZ = mapFile.mapSizeZ - 1;
		for (int x = 0; x < mapFile.mapSizeX; x++)
		{
			for (int z = 0; z < mapFile.mapSizeZ; z++)
			{
				n0 = tilesPosition[x, z];
				if (n0 == null)
					continue;
				if (x >= MapMaxX && z >= MapMaxZ)
				{
					n1 = _GetTileNeighbor(n0, x - 1, z);
					n2 = _GetTileNeighbor(n0, x - 1, z - 1);
					n3 = _GetTileNeighbor(n0, x, z - 1);
				}
				else if (x < MapMaxX && z >= MapMaxZ)
				{
					n1 = _GetTileNeighbor(n0, x + 1, z);
					n2 = _GetTileNeighbor(n0, x + 1, z - 1);
					n3 = _GetTileNeighbor(n0, x, z - 1);
				}
				else if (x >= MapMaxX && z < MapMaxZ)
				{
					n1 = _GetTileNeighbor(n0, x - 1, z);
					n2 = _GetTileNeighbor(n0, x - 1, z + 1);
					n3 = _GetTileNeighbor(n0, x, z + 1);
				}
				else
				{
					n1 = _GetTileNeighbor(n0, x + 1, z);
					n2 = _GetTileNeighbor(n0, x + 1, z + 1);
					n3 = _GetTileNeighbor(n0, x, z + 1);
				}

				if (n1 == null || !n1.IsBuildable() ||
					n2 == null || !n2.IsBuildable() ||
					n3 == null || !n3.IsBuildable() ||
					!n0.IsBuildable())
				{ 
					continue;
				}

				List<Tile> b = new List<Tile>();
				b.Add(n0); b.Add(n1); b.Add(n2); b.Add(n3);
				blocks.Add(new Block(b));
			}
		}
    }

	private Tile _GetTileNeighbor(Tile tile, int x, int z)
    {
		if (_IsOutOfBounds(x, z))
			return null;
		return tilesPosition[x, z];
    }

	/// <summary>
	/// SqrDistance is zero inside the box, so a tile counts when its center lies in the collider or
	/// within 0.1 units of it (0.1² = 0.01). Only in-bounds tiles are tested.
	/// </summary>
	public List<Tile> GetTilesOccupiedByObstacle(Obstacle obstacle)
    {
		List<Tile> tilesOccupied = new List<Tile>();
		var bounds = obstacle.GetComponent<BoxCollider>().bounds;
		float maxDistance = 0.01f;
		ForeachTile((t) => {
			if (bounds.SqrDistance(t.GetWorldPosition()) <= maxDistance)
				tilesOccupied.Add(t);
		});
		return tilesOccupied;
	}

	public GameObject GetUnitInitPosition(int unitCode)
	{
		// The int overload of Random.Range excludes the upper bound; with no start gateways, index
		// 0 is out of range and throws.
		return gatewayStartingPoints[UnityEngine.Random.Range(0, gatewayStartingPoints.Count)];
	}

	/// <summary>
	/// Takes the tile extremes of the block near the position and widens them by half of tileSizeX
	/// on both axes, so the random point can fall anywhere on the block's outer tile area. The y
	/// value is kept from the input.
	/// </summary>
	public Vector3 GetRandomPositionWithinBlock(Vector3 position, Obstacle obstacle)
    {
		List<Tile> b = GetClosestBlock(position, obstacle.tileSizeX, obstacle.tileSizeZ);
		Vector3 tileSizeHalf = new Vector3(tileSizeX/2, 0, tileSizeX/2);
		Vector3 t1 = b.First().GetWorldPosition();
		Vector3 t2 = b.First().GetWorldPosition();
		Vector3 t3 = b.First().GetWorldPosition();
		Vector3 t4 = b.First().GetWorldPosition();
		foreach(var _tile in b)
        {
			t1 = _tile.GetWorldPositionX() < t1.x ? _tile.GetWorldPosition() : t1;
			t2 = _tile.GetWorldPositionX() > t2.x ? _tile.GetWorldPosition() : t2;
			t3 = _tile.GetWorldPositionZ() < t3.z ? _tile.GetWorldPosition() : t3;
			t4 = _tile.GetWorldPositionZ() > t4.z ? _tile.GetWorldPosition() : t4;
		}
		t1 -= tileSizeHalf;
		t2 += tileSizeHalf;
		t3 -= tileSizeHalf; 
		t4 += tileSizeHalf;
		return new Vector3(UnityEngine.Random.Range(t1.x, t2.x), position.y, UnityEngine.Random.Range(t3.z, t4.z));
    }

	public Vector3 GetRandomPositionWithinTile(Vector3 position)
	{
		Tile tile = GetClosestTileAtVector(position);
		Vector3 randPos = new Vector3(UnityEngine.Random.Range(tile.GetWorldPositionX() - tileSizeX / 2, tile.GetWorldPositionX() + tileSizeX / 2), position.y, UnityEngine.Random.Range(tile.GetWorldPositionZ() - tileSizeZ / 2, tile.GetWorldPositionZ() + tileSizeZ / 2));
		return randPos;
	}

	public void ForeachBlock(Action<Block> callback)
    {
		foreach (var _block in blocks)
		{
			if (_block != null)
				callback(_block);
		}
	}

	public void ForeachTileAll(Action<Tile> callback)
    {
		foreach (var t in tiles)
		{
			if (t != null)
				callback(t);
		}
	}

	public void ForeachTile(Action<Tile> callback)
    {
		foreach (var t in tiles)
		{
			if (t != null && !t.IsOutOfBounds())
				callback(t);
		}
	}

	/// <summary>
	/// Rounds to a grid index like LoadMap, then clamps into the static map size, so far-off
	/// positions snap to an edge cell. The cell may still be null.
	/// </summary>
	public Tile GetClosestTileAtVector(Vector3 pos)
	{
		int posX = (int)System.Math.Round(pos.x / tileSizeX, 0);
		int posZ = (int)System.Math.Round(pos.z / tileSizeZ, 0);
		// out of bounds fix
		if (posX < 0)
		{
			posX = 0;
		}
		if (posZ < 0)
		{
			posZ = 0;
		}
		if (posX > (mapSizeX - 1))
		{
			posX = (mapSizeX - 1);
		}
		if (posZ > (mapSizeZ - 1))
		{
			posZ = (mapSizeZ - 1);
		}

		return tilesPosition[posX, posZ];
	}

	public Tile GetRandomCloseOpenTile(Tile fromTile, int maxDistance)
	{
		ArrayList openTiles = new ArrayList();

		// The offsets run from -1 to maxDistance - 1, so maxDistance 2 scans a 3x3 window around
		// the tile and maxDistance 1 scans only the -1 and 0 offsets.
		for (int x = -1; x < maxDistance; x++)
		{
			for (int z = -1; z < maxDistance; z++)
			{
				int wantedPosX = fromTile.GetLocalPositionX() + x;
				int wantedPosZ = fromTile.GetLocalPositionZ() + z;

				if (wantedPosX < 0 || wantedPosX > (mapSizeX - 1) || wantedPosZ < 0 || wantedPosZ > (mapSizeZ - 1))
					continue;

				Tile t = tilesPosition[wantedPosX, wantedPosZ];

				if (t == null || !t.IsWalkable())
					continue;

				openTiles.Add(t);
			}
		}

		// With no walkable candidate, the starting tile itself is returned even if it is not
		// walkable.
		if (openTiles.Count == 0)
			return fromTile;

		int randomIndex = UnityEngine.Random.Range(0, openTiles.Count);
		return (Tile)openTiles[randomIndex];
	}

	public Tile GetRandomCloseOpenTile(Vector3 pos, int maxDistance)
	{
		return GetRandomCloseOpenTile(GetClosestTileAtVector(pos), maxDistance);
	}

	/// <summary>
	/// Scans the 3x3 neighborhood x-major from (-1,-1) and returns the first walkable tile found,
	/// which may be t itself. It returns null when none is walkable.
	/// </summary>
	public Tile GetClosestOpenTile(Tile t)
	{
		for (int x = -1; x <= 1; x++)
		{
			for (int z = -1; z <= 1; z++)
			{
				int posX = t.GetLocalPositionX() + x;
				int posZ = t.GetLocalPositionZ() + z;
				if (_IsOutOfBounds(posX, posZ))
					continue;
				Tile tile = tilesPosition[posX, posZ];
				if (tile == null || !tile.IsWalkable())
					continue;
				return tile;
			}
		}
		return null;
	}

	private bool _IsOutOfBounds(int x, int z)
    {
		// Bounds come from the loaded map file, not from the static sizes.
		return x < 0 || z < 0 || x >= mapFile.mapSizeX || z >= mapFile.mapSizeZ;
	}

	public Tile GetTileAtLocalPosition(int PosX, int PosZ)
    {
		if (_IsOutOfBounds(PosX, PosZ))
			return null;
		return tilesPosition[PosX, PosZ];
    }

	/// <summary>
	/// Sums the turret cost of every node and keeps the first path with the strictly lowest total.
	/// An empty input yields a new empty list.
	/// </summary>
	public LinkedList<MyPathNode> GetCheapestPath(List<LinkedList<MyPathNode>> paths)
	{
		float bestCost = Mathf.Infinity;
		LinkedList<MyPathNode> path = new LinkedList<MyPathNode>();

		foreach (var _path in paths)
		{
			float localCost = 0;
			foreach (var node in _path)
			{
				localCost += _GetTileCost(node.tile);
			}

			if (localCost < bestCost)
			{
				path = _path;
				bestCost = localCost;
			}
		}

		return path;
	}

	/// <summary>
	/// A tile's cost is the total sell refund of all turrets whose range covers the tile's
	/// GameObject.
	/// </summary>
	private float _GetTileCost(Tile t)
	{
		float localCost = 0;
		foreach (var turret in Constant.GetBuildingComponent().allTurrets)
		{
			if (turret.IsInRange(t.GetGameObject()))
			{
				localCost += turret.GetSellRefundAmount();
			}
		}
		return localCost;
	}

	public bool IsLocalPositionInRange(int x, int z)
	{
		return x >= 0 && z >= 0 && x < mapSizeX && z < mapSizeZ;
	}

	/// <summary>
	/// Averages the world X and Z of the tiles, with a fixed height of 0.5.
	/// </summary>
	public Vector3 GetBlockCenter(List<Tile> block)
	{
		float sumx = 0;
		float sumz = 0;
		foreach (Tile e in block)
		{
			if (e == null)
			{
				continue;
			}

			sumx += e.GetWorldPositionX();
			sumz += e.GetWorldPositionZ();
		}

		return new Vector3(sumx / block.Count, 0.5f, sumz / block.Count);
	}

	/// <summary>
	/// Returns the nearest active block whose center is closer than 100 units, or null.
	/// </summary>
	public Block GetBlock(Vector3 position)
	{
		float _minDistance = 100f;
		float _localDistance;
		Block _returnBlock = null;
		foreach (var block in blocks)
		{
			if (!block.active)
				continue;
			_localDistance = Vector3.Distance(position, block.center);
			if (_localDistance < _minDistance)
            {
				_minDistance = _localDistance;
				_returnBlock = block;
            }
		}
		return _returnBlock;
	}

	public List<Tile> GetClosestBlock(Vector3 position, int blockWidth, int blockHeight)
	{
		List<Tile> block = new List<Tile>();
		Tile t = GetClosestTileAtVector(position);
		if (t == null)
			return block;

		// Steps toward the side of the nearest tile's center that the position lies on, then
		// forces the direction inward at the first or last grid row and column.
		int factorX = position.x - t.GetWorldPositionX() > 0 ? 1 : -1;
		int factorZ = position.z - t.GetWorldPositionZ() > 0 ? 1 : -1;

		if ((t.GetLocalPositionX() + 1) >= mapSizeX)
			factorX = -1;
		else if ((t.GetLocalPositionX() - 1) < 0)
			factorX = 1;
		if ((t.GetLocalPositionZ() + 1) >= mapSizeZ)
			factorZ = -1;
		else if ((t.GetLocalPositionZ() - 1) < 0)
			factorZ = 1;

		for (int x = 0; x < blockWidth; x++)
		{
			for (int z = 0; z < blockHeight; z++)
			{
				Vector3 npos = position; // new pos
				// With a factor of +1 the offsets are -0.1, 0.4, 0.9 and so on. From x = 1.1 with
				// 0.5 tiles, the samples 1.0 and 1.5 resolve to columns 2 and 3. The z step also
				// uses tileSizeX.
				npos.x += factorX * (x * tileSizeX - 0.1f);
				npos.z += factorZ * (z * tileSizeX - 0.1f);

				block.Add(GetClosestTileAtVector(npos));
			}
		}
		return block;
	}

	public Vector3 GetCenterVector()
	{
		// Truncates to whole units: a 100-tile map with 0.5 tiles gives 25.
		return new Vector3((int)(mapSizeX * tileSizeX / 2), 0, (int)(mapSizeZ * tileSizeZ / 2));
	}

	public Tile GetCenterTile()
	{
		return tilesPosition[mapSizeX / 2, mapSizeZ / 2];
	}

	public int GetMapSizeX()
	{
		return mapSizeX;
	}

	public int GetMapSizeZ()
	{
		return mapSizeZ;
	}

	public List<Tile> GetTiles()
	{
		return tiles;
	}

	public void SetTileInBounds(Vector3 position, bool inBounds)
    {
		// The index is not clamped; the position must round into the grid or the array access
		// throws.
		int posX = (int)System.Math.Round(position.x / tileSizeX, 0);
		int posZ = (int)System.Math.Round(position.z / tileSizeZ, 0);
		if (tilesPosition[posX, posZ] != null)
			tilesPosition[posX, posZ].SetInBounds(inBounds);
    }

	public Tile AddTile(char tileType, Vector3 position)
	{
		int posX = (int)System.Math.Round(position.x / tileSizeX, 0);
		int posZ = (int)System.Math.Round(position.z / tileSizeZ, 0);

		Tile t = new Tile(tileType, posX, posZ, position.x, position.z);
		if (tilesPosition[posX, posZ] != null)
			ReplaceTile(tilesPosition[posX, posZ], t);
		else
        {
			tiles.Add(t);
			tilesPosition[posX, posZ] = t;
		}
		return t;
	}

	public void DeleteTile(Vector3 position)
	{
		int posX = (int)System.Math.Round(position.x / tileSizeX, 0);
		int posZ = (int)System.Math.Round(position.z / tileSizeZ, 0);
		if (tilesPosition[posX, posZ] != null)
			DeleteTile(tilesPosition[posX, posZ]);
	}

	public void DeleteTile(Tile t)
	{
		if (t == null)
			return;

		tilesPosition[t.GetLocalPositionX(), t.GetLocalPositionZ()] = null;
		tiles.Remove(t);

		Destroy(t.GetGameObject());
	}

	public Tile GetRandomTile()
	{
		return tiles.ElementAt(UnityEngine.Random.Range(0, tiles.Count));
	}

	/// <summary>
	/// Each tile is a candidate top-left corner whose width×height rectangle extends toward +x/+z.
	/// It returns null when no candidate passes IsBlockOpen.
	/// </summary>
	public List<Tile> GetRandomBlockPosition(bool outOfBounds, bool allowOccupied, int width, int height)
	{
		ArrayList openTiles = new ArrayList();
		foreach (var t in tiles)
		{
			if (IsBlockOpen(t, allowOccupied, width, height, outOfBounds))
				openTiles.Add(t);
		}

		if (openTiles.Count > 0)
		{
			Tile openTile = (Tile)openTiles[UnityEngine.Random.Range(0, openTiles.Count)];
			return GetBlockFromDimentions(openTile, width, height);
		}
		return null;
	}

	/// <summary>
	/// No bounds check; callers must pass a corner already checked, e.g. by IsBlockOpen.
	/// </summary>
	public List<Tile> GetBlockFromDimentions(Tile t, int width, int height)
	{
		List<Tile> block = new List<Tile>();

		for (int bx = 0; bx < width; bx++)
		{
			for (int bz = 0; bz < height; bz++)
			{
				int wantedPosX = t.GetLocalPositionX() + bx;
				int wantedPosZ = t.GetLocalPositionZ() + bz;

				block.Add(tilesPosition[wantedPosX, wantedPosZ]);
			}
		}
		return block;
	}

	public bool IsBlockOpen(Tile t, bool allowOccupied, int width, int height, bool outOfBounds)
	{
		for (int bx = 0; bx < width; bx++)
		{
			for (int bz = 0; bz < height; bz++)
			{
				int wantedPosX = t.GetLocalPositionX() + bx;
				int wantedPosZ = t.GetLocalPositionZ() + bz;

				if (_IsOutOfBounds(wantedPosX, wantedPosZ))
				{
					return false;
				}

				Tile t2 = tilesPosition[wantedPosX, wantedPosZ];

				if (t2 == null || (t2.IsOccupied() && !allowOccupied))
					return false;

				// The outOfBounds flag is a strict match: every tile in the rectangle must have
				// exactly that bounds state.
				if ((t2.IsOutOfBounds() && !outOfBounds) || (!t2.IsOutOfBounds() && outOfBounds))
					return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Shifts every tile by whole grid steps and moves each occupying obstacle to the center of its
	/// recorded tiles. The array is then rebuilt at the same static size, so every shifted local
	/// position must stay within 0 to size - 1 or the write throws.
	/// </summary>
	public void MoveEverything(int x, int z)
	{
		ForeachTileAll((t) =>
		{
			t.SetLocalPosition(t.GetLocalPositionX() + x, t.GetLocalPositionZ() + z);
			t.SetWorldPosition(t.GetWorldPositionX() + (x * tileSizeX), t.GetWorldPositionZ() + (z * tileSizeZ));
			var go = t.GetOccupance();
			if (go != null && go.GetComponent<Obstacle>() != null)
			{
				var tiles = go.GetComponent<Obstacle>().getTilesOccupied();
				var center = GetBlockCenter(tiles);
				go.transform.position = center;
			}
		});

		// The grid is rebuilt from the shifted positions.
		tilesPosition = new Tile[mapSizeX, mapSizeZ];
		Constant.GetMap().ForeachTileAll((t) =>
		{
			tilesPosition[t.GetLocalPositionX(), t.GetLocalPositionZ()] = t;
		});
	}

	/// <summary>
	/// Shifts in-bounds tiles so the smallest world X and Z become 0, then recomputes their grid
	/// indices. With a smallest x of -1.0, a tile at 3.0 moves to 4.0, which is index 8 at 0.5
	/// tiles. First() throws on an empty list.
	/// </summary>
	public void RecalculateTilePositions()
	{
		Tile largestX = tiles.First();
		Tile largestZ = tiles.First();
		Tile smallestX = tiles.First();
		Tile smallestZ = tiles.First();
		Constant.GetMap().ForeachTile((t) => {
			smallestX = t.GetWorldPositionX() < smallestX.GetWorldPositionX() ? t : smallestX;
			largestX = t.GetWorldPositionX() > largestX.GetWorldPositionX() ? t : largestX;
			smallestZ = t.GetWorldPositionZ() < smallestZ.GetWorldPositionZ() ? t : smallestZ;
			largestZ = t.GetWorldPositionZ() > largestZ.GetWorldPositionZ() ? t : largestZ;
		});

		Vector3 offsetFix = Vector3.zero;
		if (smallestX.GetWorldPositionX() != 0)
		{
			offsetFix.x = -smallestX.GetWorldPositionX();
		}
		if (smallestZ.GetWorldPositionZ() != 0)
		{
			offsetFix.z = -smallestZ.GetWorldPositionZ();
		}

		Constant.GetMap().ForeachTile((t) => {
			t.SetWorldPosition(t.GetWorldPositionX() + offsetFix.x, t.GetWorldPositionZ() + offsetFix.z);
			t.SetLocalPosition((int)System.Math.Round(t.GetWorldPositionX() / tileSizeX, 0), (int)System.Math.Round(t.GetWorldPositionZ() / tileSizeZ, 0));
		});

		// The size comes from the extreme tiles after they were shifted; only in-bounds tiles are
		// placed back in the new array.
		mapSizeX = largestX.GetLocalPositionX() + 1;
		mapSizeZ = largestZ.GetLocalPositionZ() + 1;
		tilesPosition = new Tile[mapSizeX, mapSizeZ];
		Constant.GetMap().ForeachTile((t) => {
			tilesPosition[t.GetLocalPositionX(), t.GetLocalPositionZ()] = t;
		});
	}
}
