/*
 * Adds bulk add, remove and replace to ObservableCollection. Each bulk method edits the inner
 * Items list directly, which raises no per-item events. It then raises a single Reset
 * notification, so bound views reload once instead of once per item. CheckReentrancy runs first
 * and throws if a CollectionChanged handler tries to change the collection while being notified.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace ViewModels
{
	public class ObservableRangeCollection<T> : ObservableCollection<T>
	{

		public ObservableRangeCollection() : base()
		{
		}

		public ObservableRangeCollection(IEnumerable<T> collection) : base(collection)
		{
		}

		public void AddRange(IEnumerable<T> collection)
		{
            // Appends at the current end. With 3 items, the new items are inserted starting at
            // index 3.
            var count = this.Items?.Count ?? 0;
			InsertItems(count, collection);
		}

		protected virtual void InsertItems(int index, IEnumerable<T> collection)
		{
			if (collection == null) throw new ArgumentNullException("collection");

			CheckReentrancy();

			foreach (var obj in collection)
			{
				// The post-increment keeps input order: adding [a, b] to 3 items puts a at 3 and b
				// at 4.
				this.Items.Insert(index++, obj);
			}

			// Raised even when the input was empty.
			NotifyChange(NotifyCollectionChangedAction.Reset);
		}

		public void RemoveRange(IEnumerable<T> collection)
		{
			RemoveItems(collection);
		}

		protected virtual void RemoveItems(IEnumerable<T> collection)
		{
			if (collection == null) throw new ArgumentNullException("collection");

			CheckReentrancy();

			foreach (var obj in collection)
			{
				// Removes only the first matching element per input entry; entries not in the list
				// are ignored.
				this.Items.Remove(obj);
			}

			NotifyChange(NotifyCollectionChangedAction.Reset);
		}

		public void Reset(IEnumerable<T> collection)
		{
			ResetItems(collection);
		}

		protected virtual void ResetItems(IEnumerable<T> collection)
		{
			if (collection == null) throw new ArgumentNullException("collection");

			CheckReentrancy();

			this.Items.Clear();

			int counter = 0;
			foreach (var obj in collection)
			{
				this.Items.Insert(counter++, obj);
			}

			NotifyChange(NotifyCollectionChangedAction.Reset);
		}

		public void NotifyChange(NotifyCollectionChangedAction action = NotifyCollectionChangedAction.Reset)
		{
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(action));
		}
	}
}
