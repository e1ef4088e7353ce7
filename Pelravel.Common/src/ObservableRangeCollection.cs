using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Pelravel.Common
{
    /// <summary>
    /// Bulk operations change the underlying list directly and raise a single Reset notification
    /// instead of one event per item, so watchers must reload the whole list.
    /// </summary>
    public class ObservableRangeCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Initializes a new instance of the ObservableRangeCollection class.
        /// </summary>
        public ObservableRangeCollection()
        {
        }

        /// <summary>
        /// Initializes a new instance of the ObservableRangeCollection class that contains
        /// elements copied from the specified collection.
        /// </summary>
        /// <param name="collection">collection: The collection from which the elements are copied.</param>
        /// <exception cref="System.ArgumentNullException">The collection parameter cannot be null.</exception>
        public ObservableRangeCollection(System.Collections.Generic.IEnumerable<T> collection) : base(collection)
        {

        }

        #region Public Methods

        /// <summary>
        /// Adds the elements of the specified collection to the end of the ObservableCollection(Of T).
        /// </summary>
        public void AddRange(IEnumerable<T> collection)
        {
            // Appends by inserting at the current count; an empty collection still raises Reset.
            InsertItems(Items.Count, collection);
        }

        /// <summary>
        /// Inserts the elements of a collection into the ObservableCollection(Of T) at the specified index.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">Index must be within the bounds of the list</exception>
        protected void InsertItems(int index, System.Collections.Generic.IEnumerable<T> collection)
        {
            // Throws if a CollectionChanged handler is modifying the collection while it is being
            // notified.
            CheckReentrancy();
            // The index advances after each insert so the items keep their source order; a null
            // collection throws before any change.
            foreach (var i in collection)
                Items.Insert(index++, i);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Removes the first occurence of each item in the specified collection from ObservableCollection(Of T).
        /// </summary>
        public void RemoveRange(System.Collections.Generic.IEnumerable<T> collection)
        {
            // Items not found are skipped; duplicates in the argument each remove one more match.
            RemoveItems(collection);

        }

        /// <summary>
        /// Only one Reset is raised, after every removal, even when nothing was found.
        /// </summary>
        protected void RemoveItems(System.Collections.Generic.IEnumerable<T> collection)
        {
            CheckReentrancy();
            foreach (var i in collection)
                Items.Remove(i);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Clears the current collection and replaces it with the specified collection. 
        /// </summary>
        public void SetContentsTo(IEnumerable<T> collection)
        {
            // Clearing Items directly raises no event of its own; the Reset raised by AddRange
            // covers both steps.
            Items.Clear();
            AddRange(collection);
        }
        #endregion
    }
}
