/*
 * Grid cell that wraps a tile prefab instance and answers walkability and buildability questions.
 * The constructor creates the prefab for the tile's type code, links its TileComponent back to
 * this Tile and copies the base flags. Occupy and Release then attach or clear an Obstacle whose
 * own flags narrow those answers. Out-of-bounds tiles are neither walkable nor buildable.
 */
using UnityEngine;

public class Tile : ComponentWrapper
{
    public string code = "0";
    private int localPosX;
    private int localPosZ;
    private float worldPosX;
    private float worldPosZ;
    private char tileType;
    private bool isOutOfBounds = false;
    private bool isWalkable = true;
    public bool isBuildable = true;
    private GameObject occupiedBy;
    private Obstacle obstacleComponent;

    public Tile(char tileType, int localPosX, int localPosZ, float worldPosX, float worldPosZ)
    {

        this.localPosX = localPosX;
        this.localPosZ = localPosZ;
        this.worldPosX = worldPosX;
        this.worldPosZ = worldPosZ;
        this.tileType = tileType;

        // Only the local parameter is replaced, so an unknown code such as 'Q' gets the 'H' prefab
        // while GetTileType still returns 'Q'.
        if (!Constant.TILE_TYPES.ContainsKey(tileType))
        {
            tileType = 'H';
        }

        Setup(Constant.TILE_TYPES[tileType], "TileComponent", new Vector3(worldPosX, 0, worldPosZ));
        GetComponent<TileComponent>().SetTile(this);
        // Base flags come from the prefab's TileComponent; an occupying obstacle can only narrow
        // them further through IsWalkable and IsBuildable.
        isWalkable = GetComponent<TileComponent>().isWalkable;
        isBuildable = GetComponent<TileComponent>().isBuildable;
        GetComponent<TileComponent>().localPosX = localPosX;
        GetComponent<TileComponent>().localPosZ = localPosZ;
    }

    public void SetInBounds(bool inBounds)
    {
        this.isOutOfBounds = !inBounds;
    }

    public bool IsOutOfBounds()
    {
        return this.isOutOfBounds;
    }

    public void Highlight(bool enabled)
    {
        GetComponent<TileComponent>().Highlight(enabled);
    }

    public char GetTileType()
    {
        return this.tileType;
    }

    public int GetLocalPositionX()
    {
        return localPosX;
    }

    public int GetLocalPositionZ()
    {
        return localPosZ;
    }

    public float GetWorldPositionX()
    {
        return worldPosX;
    }

    public float GetWorldPositionZ()
    {
        return worldPosZ;
    }

    public Vector2 GetLocalPosition()
    {
        return new Vector2(localPosX, localPosZ);
    }

    public Vector3 GetWorldPosition()
    {
        // Returns a height of 0.5, although the tile GameObject itself is placed at y = 0.
        return new Vector3(worldPosX, 0.5f, worldPosZ);
    }

    public void SetWorldPosition(float x, float z)
    {
        this.worldPosX = x;
        this.worldPosZ = z;

        GetGameObject().transform.position = new Vector3(worldPosX, 0, worldPosZ);
    }

    public void SetLocalPosition(int x, int z)
    {
        this.localPosX = x;
        this.localPosZ = z;
    }

    public GameObject GetOccupance()
    {
        return this.occupiedBy;
    }

    public void Occupy(GameObject thing)
    {
        this.occupiedBy = thing;
        // Caches the Obstacle component; the walk, build and gateway checks read it whenever
        // occupiedBy is set.
        this.obstacleComponent = occupiedBy.GetComponent<Obstacle>();
    }

    public void Release()
    {
        this.occupiedBy = null;
        this.obstacleComponent = null;
    }

    public bool IsOccupied()
    {
        return this.occupiedBy != null;
    }

    public bool IsWalkable()
    {
        if (this.isOutOfBounds)
        {
            return false;
        }

        // A tile is walkable only if it is walkable itself and any occupying obstacle is walkable
        // too, so a tile holding a non-walkable turret returns false.
        return ((this.occupiedBy == null || this.obstacleComponent.isWalkable) && this.isWalkable);
    }

    public bool HasObstacleThatIsGateWay()
    {
        if (!IsOccupied()) return false;

        return (this.obstacleComponent.type == Obstacle.ObstacleType.GATEWAY_START || this.obstacleComponent.type == Obstacle.ObstacleType.GATEWAY_END);
    }

    public bool HasObstacleThatIsWalkable()
    {
        if (!IsOccupied()) return false;
        return obstacleComponent.isWalkable;
    }

    /// <summary>
    /// The checks run in order: base flag and bounds first, then an empty tile counts as buildable,
    /// and otherwise the obstacle decides.
    /// </summary>
    public bool IsBuildable()
    {
        //if its not normally buildable, we can exit as return false.
        if (!this.isBuildable || this.isOutOfBounds)
        {
            return false;
        }

        if (this.occupiedBy == null)
        {
            return true;
        }

        if (this.obstacleComponent == null)
        {
            Debug.LogError("Tiles Occupied by a gameObject, but the gameObject doesnt have a obstacle component?");
            return false;
        }

        return this.obstacleComponent.isBuildable;
    }

    public bool Equals(Tile obj)
    {
        // Equality uses local grid coordinates only, so two Tile objects at the same cell compare
        // equal.
        return obj != null && this.GetLocalPosition() == obj.GetLocalPosition();
    }

    public void SetMaterial(char materialCode)
    {

    }
}
