using System.Collections.Generic;

namespace ViewModels.Infos
{
    /// <summary>
    /// Infos that expose linked items as a read-only collection.
    /// </summary>
    public interface ICollectionInfo<T> : IViewInfo
    {
        /// <summary>
        /// Gets a copy of the items linked to this collection.
        /// </summary>
        IReadOnlyCollection<T> LinkedItems { get; }
    }
}
