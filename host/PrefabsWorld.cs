// Map prefabs: the tiles of Constant.TILE_TYPES with their highlight overlay, the obstacles of
// Constant.OBSTACLE_TYPES (gateways among them), and the consumables.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static partial class Prefabs
    {
        const string GATEWAY_START_KEY = "graveyardentrance";
        const string GATEWAY_END_KEY = "Graveyard_End";

        static void _RegisterTiles()
        {
            foreach (KeyValuePair<char, string> entry in Constant.TILE_TYPES)
            {
                GameObject tile = NewPrefab(entry.Value);
                tile.tag = Constant.TILE_TAG;
                Box(tile, Vector3.zero, new Vector3(Map.tileSizeX, 0.1f, Map.tileSizeZ));
                TileComponent component = tile.AddComponent<TileComponent>();
                component.isWalkable = entry.Key != Constant.OUT_OF_BOUNDS;
                component.isBuildable = entry.Key != Constant.OUT_OF_BOUNDS;
            }

            GameObject highlight = NewPrefab("Prefabs/Tiles/HighlightState");
            foreach (string state in new[] { "Avalible", "Occupied", "OutOfBounds" })
            {
                Mesh(Child(highlight, state));
            }
        }

        static void _RegisterConsumables()
        {
            foreach (KeyValuePair<int, ConsumableTemplate> entry in Constant.CONSUMABLE_PROPERTIES)
            {
                GameObject consumable = NewPrefab(entry.Value.prefabPath);
                switch (entry.Key)
                {
                    case Constant.CONSUME_CLEAR:
                        consumable.AddComponent<ConsumableClearEnemies>();
                        break;
                    case Constant.CONSUME_LIFE:
                        consumable.AddComponent<ConsumableGainLife>();
                        break;
                    case Constant.CONSUME_MONEY:
                        consumable.AddComponent<ConsumableMoney>();
                        break;
                }
            }
        }

        /// <summary>
        /// Every obstacle path not already registered (a turret may stand in for an obstacle). The
        /// box covers the tiles around the obstacle's position: its own tile when it stands on a
        /// tile, the four around it when it stands between tiles.
        /// </summary>
        static void _RegisterObstacles()
        {
            foreach (KeyValuePair<string, string> entry in Constant.OBSTACLE_TYPES)
            {
                if (entry.Value == null || paths.Contains(entry.Value))
                {
                    continue;
                }
                GameObject prefab = NewPrefab(entry.Value);
                Box(prefab, new Vector3(0f, 0.5f, 0f), new Vector3(Map.tileSizeX, 2f, Map.tileSizeZ));
                Obstacle obstacle = prefab.AddComponent<Obstacle>();
                obstacle.obstacleCode = entry.Key;
                obstacle.type = entry.Key == GATEWAY_START_KEY ? Obstacle.ObstacleType.GATEWAY_START
                    : entry.Key == GATEWAY_END_KEY ? Obstacle.ObstacleType.GATEWAY_END
                    : Obstacle.ObstacleType.OBSTACLE;
                obstacle.isWalkable = obstacle.type != Obstacle.ObstacleType.OBSTACLE;
            }
        }
    }
}
