namespace SettlersEngine
{
    /// <summary>
    /// A path node over one map tile: walkable where the tile is, or anywhere in bounds for a flying unit.
    /// </summary>
    public class MyPathNode : IPathNode<MovementComponent>
    {
        public Tile tile;

        public MyPathNode(Tile tile)
        {
            this.tile = tile;
        }

        public bool IsWalkable(MovementComponent inContext)
        {
            return inContext != null && inContext.Flying() ? !tile.IsOutOfBounds() : tile.IsWalkable();
        }
    }
}
