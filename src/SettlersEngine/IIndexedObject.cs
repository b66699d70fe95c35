using System;

namespace SettlersEngine
{
    /// <summary>
    /// Anything stored in a searchable grid must provide a getter and setter for its Index property.
    /// </summary>
    public interface IIndexedObject
    {
        /// <summary>
        /// The grid uses this value to find the object, so it must stay unique while the object is
        /// stored.
        /// </summary>
        int Index { get; set; }
    }
}
