/*
 * Component on placed map objects (obstacles, start and end gateways, turrets). It records which
 * grid tiles or block the object covers and whether those tiles stay walkable and buildable. Tile
 * reads isWalkable, isBuildable and type from this component while it occupies a tile, and
 * CalculateTileSize derives the footprint from the rendered size.
 */
using UnityEngine;
using System.Collections.Generic;

public class Obstacle : MonoBehaviour
{
    [SerializeField] public ObstacleType type;
    [SerializeField] public string obstacleCode;
    [SerializeField] public bool isWalkable;
    [SerializeField] public bool isBuildable;
    [SerializeField] public int tileSizeX = 2;
    [SerializeField] public int tileSizeZ = 2;
    private List<GameObject> tilesOccupiedView = new List<GameObject>();
    private List<Tile> tilesOccupied = new List<Tile>();
    private Block occupiedBlock;

    public virtual void Awake()
    {
        // Instantiate appends "(Clone)" to the name, so "Rock(Clone)" becomes "Rock", and that
        // name serves as the code when obstacleCode is unset.
        this.gameObject.name = this.gameObject.name.Replace("(Clone)", string.Empty);

        if(obstacleCode == null || obstacleCode == string.Empty)
        {
            this.obstacleCode = this.gameObject.name;
        }
    }

    public ObstacleType GetObstacleType()
    {
        return type;
    }

    public virtual void Start()
    {

    }

    public List<Tile> getTilesOccupied()
    {
        return tilesOccupied;
    }

    /// <summary>
    /// Takes the list by reference and appends each non-null tile's GameObject to the view list.
    /// </summary>
    public void setTilesOccupied(List<Tile> tiles)
    {
        this.tilesOccupied = tiles;

        foreach (Tile tile in this.tilesOccupied)
        {
            if(tile != null)
            {
                tilesOccupiedView.Add(tile.GetGameObject());
            }
        }
    }

    public Block GetOccupiedBlock()
    {
        return occupiedBlock;
    }

    public void SetOccupiedBlock(Block block)
    {
        this.occupiedBlock = block;
        this.tilesOccupied = block.tiles;

        foreach (Tile tile in this.tilesOccupied)
        {
            if (tile != null)
            {
                tilesOccupiedView.Add(tile.GetGameObject());
            }
        }
    }

    /// <summary>
    /// Requires at least one Renderer among the children, and only the first one's bounds are
    /// measured. Sizes round up, so a bound 2.5 wide with a tile width of 1 gives 3.
    /// </summary>
    public void CalculateTileSize()
    {
        Renderer[] r = GetComponentsInChildren<Renderer>();
        Bounds b = r[0].bounds;
        tileSizeX = (int)System.Math.Ceiling(b.size.x / Map.tileSizeX);
        tileSizeZ = (int)System.Math.Ceiling(b.size.z / Map.tileSizeZ);
    }

    [SerializeField]
    public enum ObstacleType
    {
        OBSTACLE,
        GATEWAY_START,
        GATEWAY_END,
        TURRET
    }
}
