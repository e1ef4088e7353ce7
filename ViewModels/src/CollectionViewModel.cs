/*
 * Wraps one observable list of items for a view model and offers list operations on it, each in a
 * synchronous and an asynchronous form: index lookup, contains, find, insert, add, remove, clear,
 * search and reset. Each public operation hands three things to OperationOccuredHandler or
 * OperationOccuredHandlerAsync: the result of its busy check, the Perform step that works on
 * Source, and the setter for its own flag. Each operation flag's change handler copies its value
 * into IsLoading, so all the flags share that one busy state. Perform steps that change Source
 * call SetLinkedItems afterwards so Info.LinkedItems wraps the list again, and items leaving the
 * list pass through the disposal helpers. Search works on a snapshot field that Clear drops and
 * that a Reset with no items falls back to, while teardown disposes the items first and then drops
 * Source.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;

using ViewModels.Infos;

namespace ViewModels
{
    /// <summary>
    /// Base for view models whose Info describes a collection; the TInfo constraint is what lets
    /// Items read LinkedItems from Info. Derived types must supply both CompareTo overloads, and
    /// they may override the Check, Perform and Update steps of each list operation, all of which
    /// are virtual.
    /// </summary>
    public abstract class CollectionViewModel<T, TInfo> : ViewModel<TInfo>,
                                                          ICollectionViewModel<T, TInfo>,
                                                          IDisplayHiddenWarning
        where TInfo : ICollectionInfo<T>
    {
        /// <summary>
        /// Derived types supply the ordering against a T; this class gives no default for it or for
        /// the object overload below.
        /// </summary>
        public abstract int CompareTo(T other);

        public abstract int CompareTo(object obj);

        #region Property Definitions

        #region HasData Properties

        /// <summary>
        /// A plain auto-property with no change notification, read only by OnTitleChanged, so
        /// changing it has no effect on the title until the title itself changes next.
        /// </summary>
        public bool ShouldDisplayShowOnMobileWarning { get; set; }

        #endregion

        #region Collection-related Properties

        /// <summary>
        /// The single list every operation reads and writes. InitializeSource replaces it, the
        /// Perform steps change it in place, and ReleaseManagedResources sets it to null; Items
        /// exposes it read-only, while the enumerators hand out Source directly.
        /// </summary>
        protected ObservableRangeCollection<T> Source { get; set; }

        #endregion


        #region Operation-State Properties

        /// <summary>
        /// Copy of Source taken by the first search; null means no snapshot exists. Search fills
        /// it, Clear and an empty search with no matches set it back to null, and Reset with no
        /// items reads it, while Add, Insert and Remove never touch it.
        /// </summary>
        internal ObservableRangeCollection<T> _backupSourceForSearch;

        /// <summary>
        /// Shared busy state that every Check method reads along with its own flag.
        /// </summary>
        private bool _isLoading = false;

        private bool _isIndexing = false;

        private bool _isFinding = false;

        private bool _isCheckingContains = false;

        private bool _isInserting = false;

        private bool _isAdding = false;

        private bool _isRemoving = false;

        private bool _isClearing = false;

        private bool _isSearching = false;

        private bool _isResetting = false;

        /// <summary>
        /// Unlike the operation flags below, setting IsLoading runs no extra handler, so writing it
        /// directly changes no operation flag.
        /// </summary>
        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading,
                               value);
        }

        /// <summary>
        /// In this class it is written only through UpdateIsIndexingFlag, and its change handler
        /// passes each new value on to IsLoading.
        /// </summary>
        public bool IsIndexing
        {
            get => _isIndexing;
            set => SetProperty(ref _isIndexing,
                               value,
                               onChanged: OnIsIndexingChanged);
        }

        /// <summary>
        /// Each operation flag mirrors into IsLoading; clearing any flag also clears IsLoading,
        /// even if another operation is still running.
        /// </summary>
        protected virtual void OnIsIndexingChanged(bool newValue) => IsLoading = newValue;


        /// <summary>
        /// Same pattern as IsIndexing, for Find and FindAsync.
        /// </summary>
        public bool IsFinding
        {
            get => _isFinding;
            set => SetProperty(ref _isFinding,
                               value,
                               onChanged: OnIsFindingChanged);
        }

        /// <summary>
        /// An override that stops setting IsLoading hides a running Find from every other Check
        /// method, since those read only their own flag and IsLoading.
        /// </summary>
        protected virtual void OnIsFindingChanged(bool newValue) => IsLoading = newValue;

        /// <summary>
        /// Same pattern as IsIndexing, for Contains and ContainsAsync.
        /// </summary>
        public bool IsCheckingContains
        {
            get => _isCheckingContains;
            set => SetProperty(ref _isCheckingContains,
                               value,
                               onChanged: OnIsCheckingContainsChanged);
        }

        protected virtual void OnIsCheckingContainsChanged(bool newValue) => IsLoading = newValue;


        /// <summary>
        /// Same pattern as IsIndexing, for both Insert overloads and their async forms.
        /// </summary>
        public bool IsInserting
        {
            get => _isInserting;
            set => SetProperty(ref _isInserting,
                               value,
                               onChanged: OnIsInsertingChanged);
        }

        protected virtual void OnIsInsertingChanged(bool newValue) => IsLoading = newValue;


        /// <summary>
        /// Same pattern as IsIndexing, for both Add overloads and their async forms.
        /// </summary>
        public bool IsAdding
        {
            get => _isAdding;
            set => SetProperty(ref _isAdding,
                               value,
                               onChanged: OnIsAddingChanged);
        }

        protected virtual void OnIsAddingChanged(bool newValue) => IsLoading = newValue;


        /// <summary>
        /// Same pattern as IsIndexing, for both Remove overloads and their async forms.
        /// </summary>
        public bool IsRemoving
        {
            get => _isRemoving;
            set => SetProperty(ref _isRemoving,
                               value,
                               onChanged: OnIsRemovingChanged);
        }

        protected virtual void OnIsRemovingChanged(bool newValue) => IsLoading = newValue;


        /// <summary>
        /// Same pattern as IsIndexing, for Clear and ClearAsync.
        /// </summary>
        public bool IsClearing
        {
            get => _isClearing;
            set => SetProperty(ref _isClearing,
                               value,
                               onChanged: OnIsClearingChanged);
        }

        protected virtual void OnIsClearingChanged(bool newValue) => IsLoading = newValue;


        /// <summary>
        /// Same pattern as IsIndexing, for both Search overloads, which go through
        /// PerformSearching.
        /// </summary>
        public bool IsSearching
        {
            get => _isSearching;
            set => SetProperty(ref _isSearching,
                               value,
                               onChanged: OnIsSearchingChanged);
        }

        protected virtual void OnIsSearchingChanged(bool newValue) => IsLoading = newValue;


        /// <summary>
        /// Same pattern as IsIndexing, for Reset and ResetAsync.
        /// </summary>
        public bool IsResetting
        {
            get => _isResetting;
            set => SetProperty(ref _isResetting,
                               value,
                               onChanged: OnIsResettingChanged);
        }

        protected virtual void OnIsResettingChanged(bool newValue) => IsLoading = newValue;

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// InitializeSource is virtual and is called from this constructor, so an override runs
        /// before the derived constructor's body and must not rely on state that body sets.
        /// </summary>
        protected CollectionViewModel(TInfo info) : base(info)
        {
            InitializeSource();
        }

        /// <summary>
        /// A null items sequence is accepted and gives an empty Source, because InitializeSource
        /// substitutes an empty sequence.
        /// </summary>
        protected CollectionViewModel(IEnumerable<T> items,
                                      TInfo info) : base(info)
        {
            InitializeSource(items);
        }

        protected virtual void InitializeSource(IEnumerable<T> items = null)
        {
            // A null items argument gives an empty list, so Source is never null after
            // construction.
            Source = new ObservableRangeCollection<T>(items ?? Enumerable.Empty<T>());
            // Runs after Source is assigned, so the wrapper is built over the new list and not
            // over a previous one or null.
            SetLinkedItems();
        }

        /// <summary>
        /// A new read-only wrapper is built over the current Source on each change, so
        /// Info.LinkedItems always wraps the current Source, including after InitializeSource
        /// replaces it. Only a CollectionInfo&lt;T&gt; gets updated; other ICollectionInfo&lt;T&gt;
        /// types keep their own LinkedItems.
        /// </summary>
        protected virtual void SetLinkedItems()
        {
            // The pattern match also fails for a null Info, which leaves LinkedItems untouched.
            if (Info is CollectionInfo<T> info)
            {
                info.LinkedItems = new ReadOnlyObservableCollection<T>(Source);
            }
        }

        #endregion


        #region Collection Implementations

        #region IEnumerable Operations

        /// <summary>
        /// Null when Info is null. Otherwise it is a read-only view over Source, so callers cannot
        /// change the list through it.
        /// </summary>
        public IReadOnlyCollection<T> Items => Info?.LinkedItems;

        #endregion

        #region IList Operations

        #region IndexOf(T)

        /// <summary>
        /// Every operation is skipped while its own flag or IsLoading is set. Each flag handler
        /// also sets IsLoading, so any running operation blocks all the others until its flag is
        /// cleared.
        /// </summary>
        protected virtual bool CheckIsIndexing() => IsIndexing
                                                 || IsLoading;

        /// <summary>
        /// Uses the list's own equality lookup: -1 means the item is absent, and an item present
        /// more than once gives the position of its first match.
        /// </summary>
        protected virtual int PerformIndexOf(T itemToFind) => Source.IndexOf(itemToFind);

        protected virtual void UpdateIsIndexingFlag(bool newValue) => IsIndexing = newValue;

        /// <summary>
        /// CheckIsIndexing() is evaluated as an argument, so the busy state is read once at call
        /// time, before the handler runs; a flag set afterwards does not change this call's
        /// decision.
        /// </summary>
        public virtual int IndexOf(T itemToFind) => this.OperationOccuredHandler(item: itemToFind,
                                                                                 isOccuring: CheckIsIndexing(),
                                                                                 runOccuringOperation: PerformIndexOf,
                                                                                 updateOccuringFunction: UpdateIsIndexingFlag);


        /// <summary>
        /// The lookup runs synchronously inside the lambda and is wrapped in an already finished
        /// task, so the async form does no asynchronous work of its own. The lambda captures
        /// itemToFind because the async handler takes a parameterless function.
        /// </summary>
        public virtual Task<int> IndexOfAsync(T itemToFind) => this.OperationOccuredHandlerAsync(isOccuring: CheckIsIndexing(),
                                                                                                 runOccuringOperation: () => Task.FromResult(PerformIndexOf(itemToFind)),
                                                                                                 updateOccuringFunction: UpdateIsIndexingFlag);

        #endregion

        #region Contains(T)

        protected virtual bool CheckIsCheckingContains() => IsCheckingContains
                                                         || IsLoading;

        /// <summary>
        /// Contains uses the default equality for T, so for a reference type without an Equals
        /// override it matches only the same instance.
        /// </summary>
        protected virtual bool PerformContainsCheck(T itemToFind) => Source.Contains(itemToFind);

        /// <summary>
        /// Wraps the synchronous check so async callers get the same answer; an override can
        /// replace it with an asynchronous check without touching ContainsAsync.
        /// </summary>
        protected virtual Task<bool> PerformContainsCheckAsync(T itemToFind) => Task.FromResult(PerformContainsCheck(itemToFind));

        protected virtual void UpdateIsCheckingContainsFlag(bool newValue) => IsCheckingContains = newValue;

        public virtual bool Contains(T itemToFind) => this.OperationOccuredHandler(item: itemToFind,
                                                                                   isOccuring: CheckIsCheckingContains(),
                                                                                   runOccuringOperation: PerformContainsCheck,
                                                                                   updateOccuringFunction: UpdateIsCheckingContainsFlag);

        /// <summary>
        /// Unlike IndexOfAsync, this goes through the virtual PerformContainsCheckAsync, which in
        /// turn calls PerformContainsCheck, so overriding either Perform method changes the async
        /// result.
        /// </summary>
        public virtual Task<bool> ContainsAsync(T itemToFind) => this.OperationOccuredHandlerAsync(isOccuring: CheckIsCheckingContains(),
                                                                                                   runOccuringOperation: () => PerformContainsCheckAsync(itemToFind),
                                                                                                   updateOccuringFunction: UpdateIsCheckingContainsFlag);

        #endregion

        #region Find(Func<T, bool>)

        protected virtual bool CheckIsFinding() => IsFinding
                                                || IsLoading;

        /// <summary>
        /// A null predicate returns the first item, or default(T) when Source is empty.
        /// </summary>
        protected virtual T PerformFindFirst(Func<T, bool> predicate = null)
        {
            if (predicate == null)
            {
                return Source.FirstOrDefault();
            }

            // With a predicate, this returns the first matching item in list order, or default(T)
            // when none matches; a predicate that throws ends the search at that item.
            return Source.FirstOrDefault(predicate);
        }

        protected virtual Task<T> PerformFindFirstAsync(Func<T, bool> predicate = null) => Task.FromResult(PerformFindFirst(predicate));

        protected virtual void UpdateIsFindingFlag(bool newValue) => IsFinding = newValue;

        public virtual T Find(Func<T, bool> findOperation = null) => this.OperationOccuredHandler(innerFunction: findOperation,
                                                                                                  isOccuring: CheckIsFinding(),
                                                                                                  runOccuringOperation: PerformFindFirst,
                                                                                                  updateOccuringFunction: UpdateIsFindingFlag);

        /// <summary>
        /// Unlike the other async forms, the operation here is the method group
        /// PerformFindFirstAsync rather than a lambda, so the predicate travels as innerFunction in
        /// both forms of Find.
        /// </summary>
        public virtual Task<T> FindAsync(Func<T, bool> findOperation = null) => this.OperationOccuredHandlerAsync(innerFunction: findOperation,
                                                                                                                  isOccuring: CheckIsFinding(),
                                                                                                                  runOccuringOperation: PerformFindFirstAsync,
                                                                                                                  updateOccuringFunction: UpdateIsFindingFlag);

        #endregion

        #region Insert

        protected virtual bool CheckIsInserting() => IsInserting
                                                  || IsLoading;

        protected virtual void PerformSingleInsert(int index,
                                                   T itemToAdd)
        {
            // The null-conditional call skips the insert when Source is null, as after
            // ReleaseManagedResources. The index may equal Count to append; an index outside zero
            // to Count is rejected by the list.
            Source?.Insert(index,
                           itemToAdd);
            SetLinkedItems();
        }

        /// <summary>
        /// Items go in at consecutive positions starting at index, keeping their input order. For
        /// example, inserting [x, y] at 1 into [a, b] gives [a, x, y, b].
        /// </summary>
        protected virtual void PerformMultiInsert(int index,
                                                  IEnumerable<T> itemsToAdd)
        {
            // Insert is called once per item, so each item raises its own insert notification.
            // Here index++ moves the position past the item just placed: three items at index 2
            // land at 2, 3 and 4. A null sequence throws before anything is inserted, and if an
            // insert throws partway, the items already placed stay and SetLinkedItems is not
            // reached.
            foreach (var item in itemsToAdd)
            {
                Source.Insert(index++,
                              item);
            }

            SetLinkedItems();
        }

        protected virtual void UpdateIsInsertingFlag(bool newValue) => IsInserting = newValue;

        public virtual void Insert(int index,
                                   T itemToAdd) => this.OperationOccuredHandler(item1: index,
                                                                                item2: itemToAdd,
                                                                                isOccuring: CheckIsInserting(),
                                                                                runOccuringOperation: PerformSingleInsert,
                                                                                updateOccuringFunction: UpdateIsInsertingFlag);

        /// <summary>
        /// Index and item are captured by the lambda; the insert itself runs synchronously, and the
        /// returned task is already complete when the lambda returns.
        /// </summary>
        public virtual Task InsertAsync(int index,
                                        T itemToAdd) => OperationOccuredHandlerAsync(isOccuring: CheckIsInserting(),
                                                                                     runOccuringOperation: () =>
                                                                                     {
                                                                                         PerformSingleInsert(index,
                                                                                                             itemToAdd);

                                                                                         return Task.CompletedTask;
                                                                                     },
                                                                                     updateOccuringFunction: UpdateIsInsertingFlag);

        /// <summary>
        /// A lazy sequence is enumerated only if and when PerformMultiInsert runs, not at the
        /// moment Insert is called.
        /// </summary>
        public virtual void Insert(int index,
                                   IEnumerable<T> itemsToAdd) => this.OperationOccuredHandler(item1: index,
                                                                                              item2: itemsToAdd,
                                                                                              isOccuring: CheckIsInserting(),
                                                                                              runOccuringOperation: PerformMultiInsert,
                                                                                              updateOccuringFunction: UpdateIsInsertingFlag);

        public virtual Task InsertAsync(int index,
                                        IEnumerable<T> itemsToAdd) => OperationOccuredHandlerAsync(isOccuring: CheckIsInserting(),
                                                                                                   runOccuringOperation: () =>
                                                                                                   {
                                                                                                       PerformMultiInsert(index,
                                                                                                                          itemsToAdd);

                                                                                                       return Task.CompletedTask;
                                                                                                   },
                                                                                                   updateOccuringFunction:
                                                                                                   UpdateIsInsertingFlag);

        #endregion

        #region Add

        /// <summary>
        /// Logs every time the check runs, for both sync and async Add calls; a null Logger means
        /// nothing is logged.
        /// </summary>
        protected virtual bool CheckIsAdding()
        {
            Logger?.Log($"Checking {nameof(IsAdding)}",
                        nameof(CheckIsAdding));

            return IsAdding || IsLoading;
        }

        protected virtual void PerformSingleAdd(T itemToAdd)
        {
            Logger?.Log($"Adding",
                        nameof(PerformSingleAdd));

            // Add appends at the end. With Source null it does nothing, but both log lines still
            // run.
            Source?.Add(itemToAdd);
            SetLinkedItems();

            Logger?.Log($"Added",
                        nameof(PerformSingleAdd));
        }

        protected virtual void PerformMultiAdd(IEnumerable<T> itemsToAdd)
        {
            Logger?.Log($"Adding",
                        nameof(PerformMultiAdd));

            // AddRange appends the whole sequence in one call, unlike PerformMultiInsert, which
            // inserts item by item; a null Source skips it.
            Source?.AddRange(itemsToAdd);
            SetLinkedItems();

            Logger?.Log($"Added",
                        nameof(PerformMultiAdd));
        }

        protected virtual void UpdateIsAddingFlag(bool newValue)
        {
            Logger?.Log($"Updating {nameof(IsAdding)}",
                        nameof(UpdateIsAddingFlag));

            IsAdding = newValue;
        }

        public virtual void Add(T itemToAdd) => this.OperationOccuredHandler(item: itemToAdd,
                                                                             isOccuring: CheckIsAdding(),
                                                                             runOccuringOperation: PerformSingleAdd,
                                                                             updateOccuringFunction: UpdateIsAddingFlag);

        public virtual Task AddAsync(T itemToAdd) => OperationOccuredHandlerAsync(isOccuring: CheckIsAdding(),
                                                                                  runOccuringOperation: () =>
                                                                                  {
                                                                                      PerformSingleAdd(itemToAdd);

                                                                                      return Task.CompletedTask;
                                                                                  },
                                                                                  updateOccuringFunction: UpdateIsAddingFlag);

        public virtual void Add(IEnumerable<T> itemsToAdd) => this.OperationOccuredHandler(item: itemsToAdd,
                                                                                           isOccuring: CheckIsAdding(),
                                                                                           runOccuringOperation: PerformMultiAdd,
                                                                                           updateOccuringFunction: UpdateIsAddingFlag);

        public virtual Task AddAsync(IEnumerable<T> itemsToAdd) => OperationOccuredHandlerAsync(isOccuring: CheckIsAdding(),
                                                                                                runOccuringOperation: () =>
                                                                                                {
                                                                                                    PerformMultiAdd(itemsToAdd);

                                                                                                    return Task.CompletedTask;
                                                                                                },
                                                                                                updateOccuringFunction:
                                                                                                UpdateIsAddingFlag);

        #endregion

        #region Remove

        protected virtual bool CheckIsRemoving() => IsRemoving
                                                 || IsLoading;

        /// <summary>
        /// The item is disposed even if it was not in Source, since the result of Remove is not
        /// checked.
        /// </summary>
        protected virtual void PerformSingleRemove(T itemToRemove)
        {
            // Remove drops only the first equal occurrence, so duplicates stay in Source even
            // though the item is then disposed.
            Source?.Remove(itemToRemove);
            SetLinkedItems();

            // Disposal comes after the list change and the LinkedItems rebuild, so
            // collection-changed listeners run before the item is disposed.
            PerformDisposeForChild(itemToRemove);
        }

        /// <summary>
        /// Every item passed in is disposed, whether or not it was found in Source.
        /// </summary>
        protected virtual void PerformMultiRemove(IEnumerable<T> itemsToRemove)
        {
            // RemoveRange takes the given items out in one call; itemsToRemove is enumerated again
            // afterwards for disposal, so a lazy sequence is run more than once.
            Source?.RemoveRange(itemsToRemove);
            SetLinkedItems();

            PerformDisposeForCollection(itemsToRemove);
        }

        protected virtual void UpdateIsRemovingFlag(bool newValue) => IsRemoving = newValue;

        public virtual void Remove(T itemToRemove) => this.OperationOccuredHandler(item: itemToRemove,
                                                                                   isOccuring: CheckIsRemoving(),
                                                                                   runOccuringOperation: PerformSingleRemove,
                                                                                   updateOccuringFunction: UpdateIsRemovingFlag);

        public virtual Task RemoveAsync(T itemToRemove) => OperationOccuredHandlerAsync(isOccuring: CheckIsRemoving(),
                                                                                        runOccuringOperation: () =>
                                                                                        {
                                                                                            PerformSingleRemove(itemToRemove);

                                                                                            return Task.CompletedTask;
                                                                                        },
                                                                                        updateOccuringFunction: UpdateIsRemovingFlag);

        public virtual void Remove(IEnumerable<T> itemsToRemove) => this.OperationOccuredHandler(item: itemsToRemove,
                                                                                                 isOccuring: CheckIsRemoving(),
                                                                                                 runOccuringOperation: PerformMultiRemove,
                                                                                                 updateOccuringFunction: UpdateIsRemovingFlag);

        public virtual Task RemoveAsync(IEnumerable<T> itemsToRemove) => OperationOccuredHandlerAsync(isOccuring: CheckIsRemoving(),
                                                                                                      runOccuringOperation: () =>
                                                                                                      {
                                                                                                          PerformMultiRemove(itemsToRemove);

                                                                                                          return Task.CompletedTask;
                                                                                                      },
                                                                                                      updateOccuringFunction:
                                                                                                      UpdateIsRemovingFlag);

        #endregion

        #region Clear

        protected virtual bool CheckIsClearing() => IsClearing
                                                 || IsLoading;

        protected virtual void PerformClearing()
        {
            // The copy is taken before Clear because Source is emptied next, and disposing
            // afterwards would otherwise see no items.
            var toDispose = Source.ToList();

            Source.Clear();
            // Dropping the snapshot means cleared items cannot come back through Reset with no
            // arguments, and the next search copies the now empty Source.
            _backupSourceForSearch = null;
            SetLinkedItems();

            // Source holds none of these items any more by the time each one is disposed.
            PerformDisposeForCollection(toDispose);
        }

        protected virtual void UpdateIsClearingFlag(bool newValue) => IsClearing = newValue;

        public virtual void Clear() => OperationOccuredHandler(isOccuring: CheckIsClearing(),
                                                               runOccuringOperation: PerformClearing,
                                                               updateOccuringFunction: UpdateIsClearingFlag);

        public virtual Task ClearAsync() => OperationOccuredHandlerAsync(isOccuring: CheckIsClearing(),
                                                                         runOccuringOperation: () =>
                                                                         {
                                                                             PerformClearing();

                                                                             return Task.CompletedTask;
                                                                         },
                                                                         updateOccuringFunction: UpdateIsClearingFlag);

        #endregion

        #region Search

        protected virtual bool CheckIsSearching() => IsSearching
                                                  || IsLoading;

        /// <summary>
        /// A null operation throws before any busy flag is set.
        /// </summary>
        protected virtual Task<IEnumerable<T>> PerformSearching(Func<Task<IEnumerable<T>>> operation)
        {
            if (operation == null)
            {
                throw new ArgumentNullException();
            }

            // CheckIsSearching() is evaluated when Search is called, while the snapshot and
            // filtering inside operation run only when the handler invokes it; the explicit type
            // argument fixes the task's result type.
            return this.OperationOccuredHandlerAsync<IEnumerable<T>>(isOccuring: CheckIsSearching(),
                                                                     runOccuringOperation: operation,
                                                                     updateOccuringFunction: UpdateIsSearchingFlag);
        }

        protected virtual void UpdateIsSearchingFlag(bool newValue) => IsSearching = newValue;

        /// <summary>
        /// Search always filters the snapshot taken on the first search, not the live Source, so
        /// repeated searches narrow from the full list rather than from earlier results. The
        /// snapshot is dropped when the collection is cleared, or when the search text is empty
        /// and nothing matched; in the latter case the search returns the full list.
        /// </summary>
        public virtual Task<IEnumerable<T>> Search(string searchText,
                                                   Func<string, T, bool> searchOperation) => PerformSearching(() => {
                                                                                                                     // The snapshot is taken only once per search
                                                                                                                     // session; items added to Source while it exists are
                                                                                                                     // not seen by later searches until it is cleared.
                                                                                                                     if (_backupSourceForSearch == null)
                                                                                                                     {
                                                                                                                         // ToList takes a separate copy, so later changes to
                                                                                                                         // Source, including a Reset, do not shrink or grow
                                                                                                                         // the snapshot.
                                                                                                                         _backupSourceForSearch =
                                                                                                                             new ObservableRangeCollection<T>(Source.ToList());
                                                                                                                     }

                                                                                                                     var results = new List<T>();
                                                                                                                     foreach (var item in _backupSourceForSearch)
                                                                                                                     {
                                                                                                                         // searchOperation is called once per snapshot item
                                                                                                                         // with the same search text; a null searchOperation
                                                                                                                         // throws on the first item and is never called when
                                                                                                                         // the snapshot is empty.
                                                                                                                         if (searchOperation(arg1: searchText,
                                                                                                                                             arg2: item))
                                                                                                                         {
                                                                                                                             results.Add(item);
                                                                                                                         }
                                                                                                                     }

                                                                                                                     // With empty text and no matches, the full snapshot
                                                                                                                     // comes back and the snapshot is cleared, so the
                                                                                                                     // next search copies Source again. If the operation
                                                                                                                     // matches everything on empty text, results is
                                                                                                                     // non-empty and the snapshot is kept.
                                                                                                                     if (!searchText.Any() && !results.Any())
                                                                                                                     {
                                                                                                                         // For example, with a snapshot of [a, b, c], empty
                                                                                                                         // text and an operation that matches nothing, the
                                                                                                                         // result is [a, b, c]. A null text never gets here,
                                                                                                                         // because the Any call in the condition throws after
                                                                                                                         // the loop has run.
                                                                                                                         results = _backupSourceForSearch.ToList();
                                                                                                                         _backupSourceForSearch = null;
                                                                                                                     }

                                                                                                                     // The results are a new list, and Source itself is
                                                                                                                     // left exactly as it was before the search.
                                                                                                                     return Task.FromResult<IEnumerable<T>>(results);
                                                                                                                 });

        /// <summary>
        /// Same rules as the single-text overload: filtering runs against the first-search
        /// snapshot, and an empty text list with no matches returns the snapshot and clears it.
        /// </summary>
        public virtual Task<IEnumerable<T>> Search(IEnumerable<string> searchText,
                                                   Func<IEnumerable<string>, T, bool> searchOperation) => PerformSearching(() => {
                                                                                                                               // Both overloads use the same snapshot field, so
                                                                                                                               // switching from one overload to the other keeps
                                                                                                                               // filtering the same copy.
                                                                                                                               if (_backupSourceForSearch == null)
                                                                                                                               {
                                                                                                                                   _backupSourceForSearch =
                                                                                                                                       new ObservableRangeCollection<T>(Source.ToList());
                                                                                                                               }

                                                                                                                               var results = new List<T>();
                                                                                                                               foreach (var item in _backupSourceForSearch)
                                                                                                                               {
                                                                                                                                   // The whole text list goes to searchOperation for
                                                                                                                                   // each item, so the caller's function alone decides
                                                                                                                                   // how several terms combine.
                                                                                                                                   if (searchOperation(arg1: searchText,
                                                                                                                                                       arg2: item))
                                                                                                                                   {
                                                                                                                                       results.Add(item);
                                                                                                                                   }
                                                                                                                               }

                                                                                                                               // An empty text list counts as empty here. A list
                                                                                                                               // holding one empty string does not, so it keeps the
                                                                                                                               // snapshot even when nothing matched.
                                                                                                                               if (!searchText.Any() && !results.Any())
                                                                                                                               {
                                                                                                                                   results = _backupSourceForSearch.ToList();
                                                                                                                                   _backupSourceForSearch = null;
                                                                                                                               }

                                                                                                                               return
                                                                                                                                   Task.FromResult<IEnumerable<T>>(results);
                                                                                                                           });

        #endregion

        #region Reset

        protected virtual bool CheckIsResetting() => IsResetting
                                                  || IsLoading;

        /// <summary>
        /// Except compares with default equality and yields distinct elements, so an item listed
        /// twice in Source and absent from items is disposed only once.
        /// </summary>
        protected virtual void PerformReset(IEnumerable<T> items)
        {
            // Only items that are not kept are disposed. For example, resetting {a, b, c} to {b,
            // d} disposes a and c but not b. The list is materialised before Source.Reset so the
            // difference is not evaluated after Source has changed.
            var toDispose = Source.Except(items).ToList();

            // When called through Reset or ResetAsync, items is never null, because
            // GetItemsForReset falls back to an empty sequence.
            Source.Reset(items);
            SetLinkedItems();

            PerformDisposeForCollection(toDispose);
        }

        protected virtual void UpdateIsResettingFlag(bool newValue) => IsResetting = newValue;

        /// <summary>
        /// With no items given, a reset falls back to the search snapshot, which restores the full
        /// list after a search; with neither, Source is emptied.
        /// </summary>
        private IEnumerable<T> GetItemsForReset(IEnumerable<T> items = null) => items ?? _backupSourceForSearch ?? Enumerable.Empty<T>();

        /// <summary>
        /// GetItemsForReset is evaluated as the first argument, before CheckIsResetting, so the
        /// snapshot is read at call time even if the reset is then turned away. Reset never clears
        /// the snapshot, so repeated Reset() calls return to the same copy until Clear or an empty
        /// search drops it.
        /// </summary>
        public virtual void Reset(IEnumerable<T> items = null) => this.OperationOccuredHandler(item: GetItemsForReset(items),
                                                                                               isOccuring: CheckIsResetting(),
                                                                                               runOccuringOperation: PerformReset,
                                                                                               updateOccuringFunction: UpdateIsResettingFlag);

        public virtual Task ResetAsync(IEnumerable<T> items = null) => OperationOccuredHandlerAsync(isOccuring: CheckIsResetting(),
                                                                                                    runOccuringOperation: () =>
                                                                                                    {
                                                                                                        // Here GetItemsForReset runs inside the lambda, so
                                                                                                        // the snapshot is read when the handler runs the
                                                                                                        // operation, not when ResetAsync is called.
                                                                                                        PerformReset(GetItemsForReset(items));

                                                                                                        return Task.CompletedTask;
                                                                                                    },
                                                                                                    updateOccuringFunction: UpdateIsResettingFlag);

        #endregion

        #endregion

        #endregion


        #region Override Title for Mobile Prefix

        /// <summary>
        /// The suffix is written straight to the backing field after the base handler has run, so
        /// setting the title does not trigger this change handler again.
        /// </summary>
        protected override void OnTitleChanged(string newValue)
        {
            base.OnTitleChanged(newValue);

            if (ShouldDisplayShowOnMobileWarning)
            {
                // For example, setting the title to Notes with the flag on stores Notes - Show on
                // mobile set to false in the backing field.
                newValue   += " - Show on mobile set to false";
                // Writing the field directly bypasses SetProperty, so this assignment raises no
                // property change of its own.
                _title = newValue;
            }
        }

        #endregion

        /// <summary>
        /// True only when T is Disposable itself or one of its base types or interfaces, because
        /// the check is on T being assignable from Disposable; a T that is a subclass of Disposable
        /// gives false, and then no disposal happens.
        /// </summary>
        protected bool IsItemTypeDisposable => typeof(T).IsAssignableFrom(typeof(Disposable));

        /// <summary>
        /// Source is set to null here, after which the members that use Source without a null check
        /// will throw.
        /// </summary>
        protected override void ReleaseManagedResources()
        {
            // Only the reference is dropped here; the items themselves are disposed in
            // ExtraCleanupOperation.
            Source = null;

            base.ReleaseManagedResources();
        }

        /// <summary>
        /// Items are disposed before the base cleanup runs, while Source is still set. If this runs
        /// after ReleaseManagedResources, Source is null and nothing is disposed.
        /// </summary>
        protected override void ExtraCleanupOperation()
        {
            // A null Source is handled by the null check in PerformDisposeForCollection. Source is
            // not emptied, so its items stay in the list while they are disposed.
            PerformDisposeForCollection(Source);

            base.ExtraCleanupOperation();
        }

        /// <summary>
        /// Used for a single removed item: a null item, or one that is not a Disposable, makes the
        /// as cast yield null, so no call is made.
        /// </summary>
        protected void PerformDisposeForChild(T item)
        {
            if (IsItemTypeDisposable)
            {
                (item as Disposable)?.Dispose();
            }
        }

        protected void PerformDisposeForCollection(IEnumerable<T> items)
        {
            // The Any check means a null or empty sequence does no work; a lazy sequence is
            // enumerated once by Any and again by the loop.
            if (IsItemTypeDisposable && items != null && items.Any())
            {
                // Items that are not a Disposable, and null entries, are skipped.
                var itemsToDipose = items.OfType<Disposable>();

                // Items are disposed in the order the sequence yields them.
                foreach (var item in itemsToDipose)
                {
                    item?.Dispose();
                }
            }
        }

        /// <summary>
        /// A Reset notification makes bound views reload the whole list without changing the items.
        /// </summary>
        public virtual void TriggerUpdate()
        {
            // Source is not replaced, so LinkedItems needs no rebuild here.
            Source.NotifyChange(NotifyCollectionChangedAction.Reset);
        }

        #region IEnumerable<T> Implementations

        /// <summary>
        /// Enumerates Source directly rather than the LinkedItems wrapper, so changing Source
        /// during a foreach over this view model makes the enumerator throw
        /// InvalidOperationException.
        /// </summary>
        public IEnumerator<T> GetEnumerator() => Source.GetEnumerator();

        /// <summary>
        /// The non-generic form returns the same enumerator, so both kinds of loop see the same
        /// items.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator() => Source.GetEnumerator();

        #endregion
    }
}
