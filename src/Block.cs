using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A 2x2 square of buildable tiles a turret can stand on. Map fills neighbors with the blocks
/// overlapping it and deactivates them while a turret stands there.
/// </summary>
public class Block
{
    public List<Tile> tiles;
    public Vector3 center;
    public List<Block> neighbors = new List<Block>();
    public bool active = true;

    public Block(List<Tile> tiles)
    {
        this.tiles = tiles;
        this.center = Constant.GetMap().GetBlockCenter(tiles);
    }

    public void Activate()
    {
        this.active = true;
    }

    public void Deactivate()
    {
        this.active = false;
    }
}
