/*
 * Page info carrying a read-only collection of linked items, assignable only from inside this
 * assembly.
 */
using System.Collections.Generic;
using Pelravel.Localization.Interfaces;

namespace ViewModels.Infos
{
    public class CollectionPageInfo<T> : PageInfo, ICollectionPageInfo<T>
    {
        public CollectionPageInfo() : this(null)
        {
        }

        public CollectionPageInfo(IViewModelLocalization localization) : base(localization)
        {
        }

        public IReadOnlyCollection<T> LinkedItems { get; internal set; }
    }
}
