using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Collections;
using ViewModels.Infos;
namespace ViewModels
{
    /// <summary>
    /// Interface for the CollectionViewModel class.
    /// </summary>
    /// <typeparam name="T">The type of the items stored in this class.</typeparam>
    public interface ICollectionViewModel<T> : IEnumerable<T>, IComparable<T>, IComparable
    {
        /// <summary>
        /// Grabs a copy of the items stored in this collection.
        /// </summary>
        IReadOnlyCollection<T> Items { get; }
        /// <summary>
        /// Returns true when the collection is in the process of loading the data.
        /// </summary>
        bool IsLoading { get; }
        /// <summary>
        /// Returns true when searching the collection for an object's index.
        /// </summary>
        bool IsIndexing { get; }
        /// <summary>
        /// Returns true when searching for an item in the collection.
        /// </summary>
        bool IsFinding { get; }
        /// <summary>
        /// Returns true when it is checking if the collection contains an item.
        /// </summary>
        bool IsCheckingContains { get; }
        /// <summary>
        /// Returns true when it is inserting an item in the collection.
        /// </summary>
        bool IsInserting { get; }
        /// <summary>
        /// Returns true when it is adding an item to the collection.
        /// </summary>
        bool IsAdding { get; }
        /// <summary>
        /// Returns true when it is removing an item from the collection.
        /// </summary>
        bool IsRemoving { get; }
        /// <summary>
        /// Returns true when it is clearing all items from the collection.
        /// </summary>
        bool IsClearing { get; }
        /// <summary>
        /// Returns true when it is searching through the collection.
        /// </summary>
        bool IsSearching { get; }
        /// <summary>
        /// Returns the index of the specified item in the collection.
        /// </summary>
        /// <param name="itemToFind">The item to search for.</param>
        /// <returns>The index of the item.</returns>
        int IndexOf(T itemToFind);
        /// <summary>
        /// Returns the index of the specified item in the collection asynchronously.
        /// </summary>
        /// <param name="itemToFind">The item to search for.</param>
        /// <returns>The task of searching for the index of the item.</returns>
        Task<int> IndexOfAsync(T itemToFind);
        /// <summary>
        /// Returns true if the item is contained by this collection.
        /// </summary>
        /// <param name="itemToFind">The item to check is contained.</param>
        /// <returns>True if the item is contained.</returns>
        bool Contains(T itemToFind);
        /// <summary>
        /// Returns true if the item is contained by this collection asynchronously.
        /// </summary>
        /// <param name="itemToFind">The item to check is contained.</param>
        /// <returns>The task of checking if this collection contains the item.</returns>
        Task<bool> ContainsAsync(T itemToFind);
        /// <summary>
        /// Finds an item in the collection.
        /// </summary>
        /// <param name="predicate">It will check if the object is wanted.</param>
        /// <returns>The item found from the search.</returns>
        T Find(Func<T, bool> predicate = null);
        /// <summary>
        /// Finds an item in the collection asynchronously.
        /// </summary>
        /// <param name="predicate">It will check if the object is wanted.</param>
        /// <returns>The task of searching for the item in the collection.</returns>
        Task<T> FindAsync(Func<T, bool> predicate = null);
        /// <summary>
        /// Insert an item to this collection.
        /// </summary>
        /// <param name="index">The location to insert the item at.</param>
        /// <param name="itemToAdd">The item to insert.</param>
		void Insert(int index, T itemToAdd);
        /// <summary>
        /// Insert an item to this collection asynchronously.
        /// </summary>
        /// <param name="index">The location to insert the item at.</param>
        /// <param name="itemToAdd">The item to insert.</param>
        /// <returns>The task of inserting an item in the collection.</returns>
		Task InsertAsync(int index, T itemToAdd);
        /// <summary>
        /// Insert a group of items to this collection.
        /// </summary>
        /// <param name="index">The location to insert the item at.</param>
        /// <param name="itemsToAdd">The items to insert.</param>
        void Insert(int index, IEnumerable<T> itemsToAdd);
        /// <summary>
        /// Insert a group of items to this collection asynchronously.
        /// </summary>
        /// <param name="index">The location to insert the item at.</param>
        /// <param name="itemsToAdd">The items to insert.</param>
        /// <returns>The task of inserting a group of items in the collection.</returns>
		Task InsertAsync(int index, IEnumerable<T> itemsToAdd);
        /// <summary>
        /// Adds an item to this collection.
        /// </summary>
        /// <param name="itemToAdd">The item to insert.</param>
		void Add(T itemToAdd);
        /// <summary>
        /// Adds an item to this collection asynchronously.
        /// </summary>
        /// <param name="itemToAdd">The item to insert.</param>
        /// <returns>The task of adding an item in the collection.</returns>
		Task AddAsync(T itemToAdd);
        /// <summary>
        /// Adds a group of items to this collection.
        /// </summary>
        /// <param name="itemsToAdd">The items to insert.</param>
        void Add(IEnumerable<T> itemsToAdd);
        /// <summary>
        /// Adds a group of items to this collection asynchronously.
        /// </summary>
        /// <param name="itemsToAdd">The items to insert.</param>
        /// <returns>The task of adding a group of items in the collection.</returns>
		Task AddAsync(IEnumerable<T> itemsToAdd);
        /// <summary>
        /// Remove an item from this collection.
        /// </summary>
        /// <param name="itemToRemove">The item to remove.</param>
		void Remove(T itemToRemove);
        /// <summary>
        /// Asynchronously remove an item from this collection.
        /// </summary>
        /// <param name="itemToRemove">The item to remove.</param>
        /// <returns>The task of removing an item from the collection.</returns>
        Task RemoveAsync(T itemToRemove);
        /// <summary>
        /// Remove a group of items from this collection.
        /// </summary>
        /// <param name="itemsToRemove">The items to remove.</param>
		void Remove(IEnumerable<T> itemsToRemove);
        /// <summary>
        /// Asynchronously remove a group of items from this collection.
        /// </summary>
        /// <param name="itemsToRemove">The items to remove.</param>
        /// <returns>The task of removing a group of items from the collection.</returns>
        Task RemoveAsync(IEnumerable<T> itemsToRemove);
        /// <summary>
        /// Clears all items from the collection.
        /// </summary>
        void Clear();
        /// <summary>
        /// Clears all items from the collection asynchronously.
        /// </summary>
        /// <returns>Task of clearing all items from the collection.</returns>
        Task ClearAsync();
        /// <summary>
        /// Clears all items from the collection and fills it with the given items.
        /// </summary>
        void Reset(IEnumerable<T> items = null);
        /// <summary>
        /// Clears all items from the collection and fills it with the given items asynchronously.
        /// </summary>
        /// <returns>Task of resetting the collection.</returns>
        Task ResetAsync(IEnumerable<T> items = null);
        /// <summary>
        /// Does a search, checking the search operation for each object.
        /// </summary>
        /// <param name="searchText">What to search for.</param>
        /// <param name="searchOperation">What to do for each piece to search for.</param>
        /// <returns>The task of searching for objects.</returns>
        Task<IEnumerable<T>> Search(string searchText, Func<string, T, bool> searchOperation);
        /// <summary>
        /// Does a search, checking the search operation for each object.
        /// </summary>
        /// <param name="searchText">What to search for.</param>
        /// <param name="searchOperation">What to do for each piece to search for.</param>
        /// <returns>The task of searching for objects.</returns>
        Task<IEnumerable<T>> Search(IEnumerable<string> searchText, Func<IEnumerable<string>, T, bool> searchOperation);
    }

    /// <summary>
    /// Interface for the CollectionViewModel class of a specific Info type.
    /// </summary>
    public interface ICollectionViewModel<T, TInfo> : ICollectionViewModel<T>, IViewModel<TInfo> where TInfo : ICollectionInfo<T>
    {
    }
}
