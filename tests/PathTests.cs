/*
 * Checks path finding on level 1-1: the path line drawn by the path manager, rerouting of walking
 * units, and diagonal steps past unwalkable tiles. It also covers flying units, block searches at
 * the map's edge and around deleted tiles, and the failure when the end is walled off. The
 * constructor enters the level and keeps the map, path finder and gateway tiles for every test.
 * DrawnPath reads the LineRenderer's points back as tiles and is also used by LevelTests.
 */
using System.Collections.Generic;
using System.Linq;
using SettlersEngine;
using UnityEngine;
using Xunit;

public class PathTests : GameTest
{
    readonly Map map;
    readonly PathFind finder;
    readonly Tile start, end;

    // Level 1-1: a 38x20 field, gateways at tiles (0, 14) and (37, 14), a tree on tile (4, 2).
    public PathTests()
    {
        LevelTests.EnterLevel();
        map = Constant.GetMap();
        finder = Constant.GetPathManager().GetPathFinder();
        start = map.GetClosestTileAtVector(map.gatewayStartingPoints[0].transform.position);
        end = map.GetClosestTileAtVector(map.gatewayEndingPoints[0].transform.position);
    }

    Tile At(int x, int z)
    {
        return map.GetTileAtLocalPosition(x, z);
    }

    internal static List<Tile> DrawnPath()
    {
        Map map = Constant.GetMap();
        LineRenderer line = Constant.GetPathManager().GetComponent<LineRenderer>();
        // Each drawn point is mapped back to its nearest tile.
        return Enumerable.Range(0, line.positionCount).Select(i => map.GetClosestTileAtVector(line.GetPosition(i))).ToList();
    }

    static List<Tile> Tiles(LinkedList<MyPathNode> path)
    {
        return path.Select(n => n.tile).ToList();
    }

    static void AssertNoCornerCut(List<Tile> path)
    {
        Map map = Constant.GetMap();
        for (int i = 1; i < path.Count; i++)
        {
            int x = path[i - 1].GetLocalPositionX(), z = path[i - 1].GetLocalPositionZ();
            int nx = path[i].GetLocalPositionX(), nz = path[i].GetLocalPositionZ();
            Assert.True(path[i].IsWalkable());
            if (x != nx && z != nz)
            {
                // A diagonal step needs both tiles it passes between to be walkable; for (3, 2) ->
                // (4, 3) those are (4, 2) and (3, 3).
                Assert.True(map.GetTileAtLocalPosition(nx, z).IsWalkable() && map.GetTileAtLocalPosition(x, nz).IsWalkable());
            }
        }
    }

    [Fact]
    public void DrawnPathGoesRoundABuiltTurretAndBackAfterItsSale()
    {
        List<Tile> straight = DrawnPath();
        // With nothing built the line runs straight, one tile per column of the 38-wide field.
        Assert.Equal(38, straight.Count);
        Assert.Same(start, straight.First());
        Assert.Same(end, straight.Last());

        TurretComponent turret = LevelTests.Build(9.25f, 7.25f);
        List<Tile> round = DrawnPath();
        Assert.Same(end, round.Last());
        // The turret stands on the straight line, and the new path avoids its tiles.
        Assert.NotEmpty(straight.Intersect(turret.getTilesOccupied()));
        Assert.Empty(round.Intersect(turret.getTilesOccupied()));
        AssertNoCornerCut(round);

        LevelTests.Do("tap 9.25 7.25");
        LevelTests.Do("click SellButton");
        // After the sale the path is exactly the original again.
        Assert.Equal(straight, DrawnPath());
    }

    [Fact]
    public void UnitAlreadyWalkingGoesRoundATurretBuiltInItsWay()
    {
        LevelTests.Do("click PlayButton");
        Assert.True(LevelTests.WaitUntil(() => LevelTests.Units().Length > 0, 4f));
        UnitComponent unit = LevelTests.Units()[0];
        List<Tile> occupied = LevelTests.Build(9.25f, 7.25f).getTilesOccupied();
        bool stepped = false;
        Assert.True(LevelTests.WaitUntil(() =>
        {
            // Every poll records whether the unit stands on a turret tile, so a single step onto
            // one anywhere along the walk fails the test.
            stepped |= occupied.Contains(map.GetClosestTileAtVector(unit.transform.position));
            return unit.transform.position.x > 11f;
        }, 8f));
        Assert.False(stepped);
        Assert.True(unit.IsAlive());
    }

    [Fact]
    public void DiagonalNeverCutsTheCornerOfAnUnwalkableTile()
    {
        Assert.False(At(4, 2).IsWalkable());
        // The tree is the first corner of (3, 2) -> (4, 3), the second of (4, 1) -> (3, 2).
        Assert.Equal(new[] { At(3, 2), At(3, 3), At(4, 3) }, Tiles(finder.GetPath(At(3, 2), At(4, 3), null)));
        Assert.Equal(new[] { At(4, 1), At(3, 1), At(3, 2) }, Tiles(finder.GetPath(At(4, 1), At(3, 2), null)));
    }

    [Fact]
    public void FlyingUnitsPathCrossesUnwalkableTiles()
    {
        // A Devil made as the level's spawn code makes it.
        GameObject devil = SimplePool.Spawn(Constant.GetObject(Constant.UNIT_PROPERTIES[Constant.UNIT_DEVIL].prefabPath), Vector3.zero, Quaternion.identity);
        MovementComponent flyer = devil.GetComponent<MovementComponent>();
        // A flyer crosses the tree at (4, 2) and takes the diagonal past it, which a walker may
        // not.
        Assert.Equal(new[] { At(3, 2), At(4, 2), At(5, 2) }, Tiles(finder.GetPath(At(3, 2), At(5, 2), flyer)));
        Assert.Equal(new[] { At(3, 2), At(4, 3) }, Tiles(finder.GetPath(At(3, 2), At(4, 3), flyer)));
        Assert.DoesNotContain(At(4, 2), Tiles(finder.GetPath(At(3, 2), At(5, 2), null)));
        // Flying units get no cached path from the gateway.
        Assert.Null(Constant.GetPathManager().GetCachedPath(map.gatewayStartingPoints[0], flyer));
    }

    [Fact]
    public void BlockSearchStaysOnTheMapAndSkipsMissingTiles()
    {
        // A 2x2 block at column 37 would reach past the last column, so it is not open.
        Assert.False(map.IsBlockOpen(At(37, 5), false, 2, 2, false));

        map.DeleteTile(At(10, 5));
        // The block from (9, 4) includes the deleted (10, 5).
        Assert.False(map.IsBlockOpen(At(9, 4), false, 2, 2, false));
        Assert.DoesNotContain(null, map.GetRandomBlockPosition(false, false, 2, 2));
    }

    [Fact]
    public void NoPathWhenTheEndIsWalledOff()
    {
        TurretComponent turret = LevelTests.Build(18.25f, 6.25f);
        LevelTests.Build(18.25f, 8.25f);
        List<Tile> gap = map.GetBlock(new Vector3(17.75f, 0.5f, 7.25f)).tiles;
        Assert.NotNull(finder.GetPath(start, end, null));
        // Passing the gap as extra blocked tiles makes the search fail, so placement there is
        // refused.
        Assert.Null(finder.GetPath(start, end, null, gap));
        Assert.False(Constant.GetPathManager().IsValidTurretPlacement(gap));

        foreach (Tile tile in gap)
        {
            tile.Occupy(turret.gameObject);
        }
        // Actually occupying the gap blocks the path in both directions.
        Assert.Null(finder.GetPath(start, end, null));
        Assert.Null(finder.GetPath(end, start, null));
    }
}
