namespace SettlersEngine
{
    /// <summary>
    /// Anything passed to our Pathfinder must implement this interface.
    /// </summary>
    /// <typeparam name="TUserContext">A context object to allow implementers to pass through context info to the Pathfinder.</typeparam>
    public interface IPathNode<TUserContext>
    {
        /// <summary>
        /// This is called when implementers are calculating valid moves from their current location.
        /// This is generally where specific terrain costs should be implemented.
        /// </summary>
        /// <param name="inContext">A context object to allow implementers to pass through context to the Pathfinder.</param>
        /// <returns></returns>
        bool IsWalkable(TUserContext inContext);
    }
}
