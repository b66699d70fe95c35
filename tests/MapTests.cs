using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Maps of other sizes than the shipped levels, written as level 9-1 under the test's own data
/// folder and loaded into the main menu's map.
/// </summary>
public class MapTests : GameTest
{
    // The file's size is sizeX x sizeZ; its tiles fill the first tilesX columns.
    Map Load(int sizeX, int sizeZ, int tilesX)
    {
        MapFile file = new MapFile();
        file.mapSizeX = sizeX;
        file.mapSizeZ = sizeZ;
        Transform spot = new GameObject().transform;
        for (int x = 0; x < tilesX; x++)
        {
            for (int z = 0; z < sizeZ; z++)
            {
                spot.position = new Vector3(x * Map.tileSizeX, 0f, z * Map.tileSizeZ);
                file.AddTile(Constant.ROCKY_GRASS_4, spot, false);
            }
        }
        string assets = Application.dataPath;
        Application.dataPath = Path.Combine(dataDir, "Assets");
        try
        {
            file.Save(9, 1, true);
            Constant.GetMap().LoadMap(9, 1);
        }
        finally
        {
            Application.dataPath = assets;
        }
        return Constant.GetMap();
    }

    [Fact]
    public void GridTakesTheFileSizeAndBlocksReachTheLastColumn()
    {
        foreach (int size in new[] { 99, 120 })
        {
            Map map = Load(size, 2, size);
            Tile last = map.GetTileAtLocalPosition(size - 1, 1);
            Assert.Equal((size - 1) * Map.tileSizeX, last.GetWorldPositionX());
            Assert.Contains(last, map.GetBlock(last.GetWorldPosition()).tiles);
        }

        Map small = Load(6, 4, 6);
        Assert.Same(small.GetTileAtLocalPosition(5, 2), small.GetClosestTileAtVector(new Vector3(10f, 0f, 1f)));
    }

    [Fact]
    public void MovingTheMapShiftsOutOfBoundsTilesWithTheRest()
    {
        Map map = Load(6, 4, 5);
        Tile edge = map.GetTileAtLocalPosition(0, 1);
        map.SetTileInBounds(edge.GetWorldPosition(), false);
        map.MoveEverything(1, 0);
        Assert.Same(edge, map.GetTileAtLocalPosition(1, 1));
        Assert.Equal(Map.tileSizeX, edge.GetWorldPositionX());
        Assert.Null(map.GetTileAtLocalPosition(0, 1));
    }
}
