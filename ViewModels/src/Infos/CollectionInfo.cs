/*
 * Info for views backed by a collection, holding linked items that only this assembly can assign.
 */
using System.Collections.Generic;
using Pelravel.Localization.Interfaces;

namespace ViewModels.Infos
{
    public class CollectionInfo<T> : ViewInfo, ICollectionInfo<T>
    {
        public CollectionInfo() : this(null)
        {
        }

        public CollectionInfo(IViewModelLocalization localization) : base(localization)
        {
        }

        public IReadOnlyCollection<T> LinkedItems { get; internal set; }

        /// <summary>
        /// Lists the linked items comma-separated inside brackets.
        /// </summary>
        protected override string CollectAllInfoAction(string caller = "")
        {
            return $"LinkedItems: [{string.Join(", ", LinkedItems)}]";
        }

        /// <summary>
        /// Drops the item reference before the base release runs.
        /// </summary>
        protected override void ReleaseManagedResources()
        {
            LinkedItems = null;
            base.ReleaseManagedResources();
        }
    }
}
