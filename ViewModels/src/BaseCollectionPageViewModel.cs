/*
 * Base view model for pages that list cells. It keeps a bindable Contents collection next to the
 * inherited Source, follows view lifecycle events and busy flags, and runs debounced search,
 * filtering and sorting. The add, remove and reset overrides write to Contents and then call the
 * base override. The selecting, filtering and sorting flags each copy their value into IsLoading,
 * and each operation checks its own flag together with IsLoading as its busy value. The first
 * appearance runs Initialize and later appearances call Reload, and both lead to the subclass's
 * LoadData.
 */
using Pelravel.MobileServices;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using ViewModels.Infos;

namespace ViewModels
{
	/// <summary>
	/// Provides basic functionalities for ViewModels representing pages with tabular data <see cref="ICellViewModel"/>.
	/// </summary>
	public abstract class BaseCollectionPageViewModel<TCell, TInfo> : CollectionViewModel<TCell, TInfo>, IAsyncPageViewModel<TInfo>, Pelravel.MobileServices.Abstractions.IPage
		where TCell : ICellViewModel
		where TInfo : ICollectionPageInfo<TCell>
	{
		/// <summary>
		/// Debounce wait in milliseconds before a non-empty search text calls PerformTextSearch.
		/// Each new text value restarts the wait.
		/// </summary>
		protected int SearchDelay { get; set; } = 625;

		private bool _isViewAppearing;
		private bool _isViewDisappearing;
		private bool _isBackPressed;

		private bool _pageSearchEnabled = true;
		private string _searchText = string.Empty;

		private ObservableRangeCollection<TCell> _contents;

		private bool _isSelecting;
		private ICellViewModel _selectedItem;

		private bool _isFiltering;
		private bool _isSorting;

		/// <summary>
		/// When true, the selected cell is cleared from the backing field right after selection
		/// (see OnSelectedItemChanged).
		/// </summary>
		protected bool ShouldAutoDeselect { get; set; } = true;

		private ICommand _cancelCommand;

		public BaseCollectionPageViewModel(TInfo info) : base (info)
		{

		}

		public BaseCollectionPageViewModel(IEnumerable<TCell> items, TInfo info) : base(items, info)
		{

		}

		/// <summary>
		/// Contents gets its own ObservableRangeCollection built from the same items, or an empty
		/// one when items is null. TokenSource is created here so the first CancelAndResetToken has
		/// a source to cancel.
		/// </summary>
		protected override void InitializeSource(IEnumerable<TCell> items = null)
		{
			base.InitializeSource(items);

			_contents = new ObservableRangeCollection<TCell>(items ?? Enumerable.Empty<TCell>());

			TokenSource = new CancellationTokenSource();
		}

		/// <summary>
		/// Drops the references to Contents and the selected item before the base cleanup runs.
		/// </summary>
		protected override void ReleaseManagedResources()
		{
			_contents = null;
			_selectedItem = null;

			base.ReleaseManagedResources();
		}

		public virtual void TriggerSelectedItemBinding()
		{
			OnPropertyChanged(nameof(SelectedItem));
		}

		public virtual void TriggerContentsBinding()
		{
			OnPropertyChanged(nameof(Contents));
		}

		/// <summary>
		/// This is replaced on every cancel, so the token must be read after CancelAndResetToken,
		/// as OnSearchTextChanged does.
		/// </summary>
		protected CancellationTokenSource TokenSource
		{
			get;
			set;
		}

		/// <summary>
		/// Cancels any pending search delay, then installs a fresh source so the next delay starts
		/// with an uncancelled token.
		/// </summary>
		protected virtual void CancelAndResetToken()
		{
			TokenSource.Cancel();
			TokenSource = new CancellationTokenSource();
		}

		public bool PageSearchEnabled
		{
			get
			{
				return _pageSearchEnabled;
			}

			set
			{
				SetProperty(ref _pageSearchEnabled, value);
			}
		}

		public virtual string SearchText
		{
			get
			{
				return _searchText;
			}

			set
			{
				SetProperty(ref _searchText, value, OnSearchTextChanged);
			}
		}

		/// <summary>
		/// Non-empty text is debounced. For example, if "a" is typed and then "ab" within 625 ms,
		/// "a" starts a delay and "ab" cancels it and starts another, so PerformTextSearch runs
		/// once, 625 ms after "ab". Empty text searches at once, with no delay.
		/// </summary>
		protected virtual void OnSearchTextChanged(string newValue)
		{
			if (!string.IsNullOrEmpty(newValue))
			{
				CancelAndResetToken();

				// OnlyOnRanToCompletion drops the continuation when the delay is cancelled, so a
				// superseded value never triggers a search.
				Task.Delay(SearchDelay, TokenSource.Token)
					.ContinueWith(t => PerformTextSearch(), TaskContinuationOptions.OnlyOnRanToCompletion);
			}
			else
			{
				PerformTextSearch().ConfigureAwait(false);
			}
		}

		protected abstract Task PerformTextSearch();

		public bool IsViewAppearing
		{
			get
			{
				return _isViewAppearing;
			}

			set
			{
				SetProperty(ref _isViewAppearing, value);
			}
		}

		/// <summary>
		/// Passes the current flag and a setter for it, so the shared handler can guard and mark
		/// the event while the async hook runs. The disappearing and back-press handlers follow the
		/// same pattern.
		/// </summary>
		public void OnViewAppearing(object sender, EventArgs eventArgs)
		{
			EventOccuredHandler
			(
				sender,
				eventArgs,
				IsViewAppearing,
				OnViewAppearing,
				flag => IsViewAppearing = flag
			);
		}

		/// <summary>
		/// Does nothing while a load is running. The first appearance initializes, and later ones
		/// reload through LoadData.
		/// </summary>
		public virtual Task OnViewAppearing()
		{
			if (IsLoading)
			{
				return Task.CompletedTask;
			}

			if (!Initialized)
			{
				return Initialize();
			}
			else
			{
				return Reload();
			}
		}

		public bool IsViewDisappearing
		{
			get
			{
				return _isViewDisappearing;
			}

			set
			{
				SetProperty(ref _isViewDisappearing, value);
			}
		}

		public void OnViewDisappearing(object sender, EventArgs eventArgs)
		{
			EventOccuredHandler
			(
				sender,
				eventArgs,
				IsViewDisappearing,
				OnViewDisappearing,
				flag => IsViewDisappearing = flag
			);
		}

		public virtual Task OnViewDisappearing()
		{
			return Task.CompletedTask;
		}

		public bool IsBackPressed
		{
			get
			{
				return _isBackPressed;
			}

			set
			{
				SetProperty(ref _isBackPressed, value);
			}
		}

		public void OnBackButtonPressed(object sender, EventArgs eventArgs)
		{
			EventOccuredHandler
			(
				sender,
				eventArgs,
				IsBackPressed,
				OnBackPressed,
				flag => IsBackPressed = flag
			);
		}

		public virtual Task OnBackPressed()
		{
			return Task.CompletedTask;
		}

		public ObservableRangeCollection<TCell> Contents
		{
			get
			{
				return _contents;
			}

			set
			{
				SetProperty(ref _contents, value, OnContentsChanged);
			}
		}

		protected virtual void OnContentsChanged(ObservableRangeCollection<TCell> newContents)
		{
			
		}

		public bool IsSelecting
		{
			get
			{
				return _isSelecting;
			}

			set
			{
				SetProperty(ref _isSelecting, value, OnIsSelectingChanged);
			}
		}

		/// <summary>
		/// Used as the busy value for selection, so a selection that arrives during any loading is
		/// treated as busy.
		/// </summary>
		protected virtual bool CheckIsSelecting()
		{
			return IsSelecting || IsLoading;
		}

		protected virtual void PerformSelection(ICellViewModel newSelectedItem)
		{
			SetProperty(ref _selectedItem, newSelectedItem, OnSelectedItemChanged);
		}

		protected virtual void UpdateIsSelectingFlag(bool newValue)
		{
			IsSelecting = newValue;
		}

		protected virtual void OnIsSelectingChanged(bool newValue)
		{
			IsLoading = newValue;
		}

		public ICellViewModel SelectedItem
		{
			get
			{
				return GetSelectedItem();
			}

			set
			{
				SetSelectedItem(value);
			}
		}

		/// <summary>
		/// With ShouldAutoDeselect, the field is cleared right after being set and no change
		/// notification is raised. The getter then returns null, so selecting the same cell again
		/// is again a change from the stored value.
		/// </summary>
		protected virtual void OnSelectedItemChanged(ICellViewModel newSelectedItem)
		{
			if (newSelectedItem == null)
			{
				return;
			}
			else
			{
				if (ShouldAutoDeselect)
				{
					_selectedItem = null;
				}
			}
		}

		protected virtual ICellViewModel GetSelectedItem()
		{
			return _selectedItem;
		}

		/// <summary>
		/// Runs through OperationOccuredHandler with CheckIsSelecting as the busy value.
		/// PerformSelection stores the item, and UpdateIsSelectingFlag sets IsSelecting, which in
		/// turn sets IsLoading.
		/// </summary>
		protected virtual void SetSelectedItem(ICellViewModel newSelectedItem)
		{
			OperationOccuredHandler
			(
				newSelectedItem,
				CheckIsSelecting(),
				PerformSelection,
				UpdateIsSelectingFlag
			);
		}

		public bool IsFiltering
		{
			get
			{
				return _isFiltering;
			}

			set
			{
				SetProperty(ref _isFiltering, value, OnIsFilteringChanged);
			}
		}

		protected virtual void OnIsFilteringChanged(bool newValue)
		{
			IsLoading = newValue;
		}

		public bool IsSorting
		{
			get
			{
				return _isSorting;
			}

			set
			{
				SetProperty(ref _isSorting, value, OnIsSortingChanged);
			}
		}

		protected virtual void OnIsSortingChanged(bool newValue)
		{
			IsLoading = newValue;
		}

		public override void TriggerUpdate()
		{
			// A Reset notification makes bound lists redraw Contents as a whole.
			Contents.NotifyChange(NotifyCollectionChangedAction.Reset);

			base.TriggerUpdate();
		}

		protected override void PerformSingleAdd(TCell itemToAdd)
		{
			_contents.Add(itemToAdd);

			base.PerformSingleAdd(itemToAdd);
		}

		protected override void PerformMultiAdd(IEnumerable<TCell> itemsToAdd)
		{
			_contents.AddRange(itemsToAdd);

			base.PerformMultiAdd(itemsToAdd);
		}

		protected override void PerformSingleRemove(TCell itemToRemove)
		{
			_contents.Remove(itemToRemove);

			base.PerformSingleRemove(itemToRemove);
		}

		protected override void PerformMultiRemove(IEnumerable<TCell> itemsToRemove)
		{
			_contents.RemoveRange(itemsToRemove);

			base.PerformMultiRemove(itemsToRemove);
		}

		protected override void PerformClearing()
		{
			_contents.Clear();
		}

		public ICommand CancelCommand
		{
			get
			{
				// Created on first access and reused afterwards, so bindings see one command
				// instance.
				return _cancelCommand ?? (_cancelCommand = new AsyncRelayCommand(ExecuteCancelCommand));
			}
		}

		protected virtual Task ExecuteCancelCommand(CancellationToken token = default)
		{
			return Task.CompletedTask;
		}

		/// <summary>
		/// Returns a deferred Where query over Source and leaves Contents unchanged, so the
		/// predicate runs when the result is enumerated. A null predicate throws
		/// ArgumentNullException.
		/// </summary>
		public virtual Task<IEnumerable<TCell>> Filter(Func<TCell, bool> filterOperation)
		{
			if (filterOperation == null)
			{
				throw new ArgumentNullException();
			}

			return OperationOccuredHandlerAsync
			(
				IsFiltering || IsLoading,
				() => Task.FromResult(Source.Where(filterOperation)),
				newFlag => IsFiltering = newFlag
			);
		}

		/// <summary>
		/// The sorted sequence replaces both Contents and Source through PerformReset, since
		/// Reset is skipped while the sort's own flag keeps IsLoading set. Throws on null.
		/// </summary>
		protected virtual Task SortAction(IEnumerable<TCell> sortedCollection)
		{
			if (sortedCollection == null)
			{
				throw new ArgumentNullException();
			}

			return OperationOccuredHandlerAsync
			(
				IsSorting || IsLoading,
				() =>
				{
					PerformReset(sortedCollection);

					return Task.CompletedTask;
				},
							 newFlag => IsSorting = newFlag
			);
		}

		/// <summary>
		/// OrderBy and OrderByDescending are stable sorts, so cells with equal keys keep their
		/// current relative order.
		/// </summary>
		public virtual Task SortAscending<TKey>(Func<TCell, TKey> orderOperation)
		{
			return SortAction(Source.OrderBy(orderOperation));
		}

		public virtual Task SortDescending<TKey>(Func<TCell, TKey> orderDescendingOperation)
		{
			return SortAction(Source.OrderByDescending(orderDescendingOperation));
		}

		/// <summary>
		/// The items are read once, so Contents and Source hold the same cells even when the
		/// sequence builds them, and a sequence over Source is read before Source is cleared.
		/// </summary>
		protected override void PerformReset(IEnumerable<TCell> items)
		{
			var cells = items.ToList();

			Contents.Reset(cells);

			Source.Reset(cells);
		}

		protected Task OperationOccuredHandler(Func<Task> runOccuringOperation)
		{
			return OperationOccuredHandlerAsync
			(
				IsLoading,
				runOccuringOperation,
				flag => IsLoading = flag
			);
		}

		/// <summary>
		/// Compares this view model's SortOrder with the cell's. A null cell returns 1, which
		/// places this instance after it.
		/// </summary>
		public override int CompareTo(TCell other)
		{
			return other == null ? 1 : SortOrder.CompareTo(other.SortOrder);
		}

		/// <summary>
		/// Any object that is not a TCell, including null, also returns 1.
		/// </summary>
		public override int CompareTo(object obj)
		{
			return obj is TCell asCell ? CompareTo(asCell) : 1;
		}

		public object GetPageInfo()
		{
			return Info;
		}

		public TResultInfo GetPageInfo<TResultInfo>()
			where TResultInfo : IPageInfo
		{
			// Casts Info through PerformCast to the requested info type.
			return PerformCast<TResultInfo>(GetPageInfo());
		}

		/// <summary>
		/// Implemented by subclasses to fetch the page's data. Initialize, Reload and the default
		/// LoadDataLive all lead here.
		/// </summary>
		public abstract Task LoadData();

		public bool Initialized
		{
			get;
			protected set;
		}

		public bool ShowRefreshIndicator
		{
			get;
			set;
		}

		public Task Reload(bool isPullToRefresh = false)
		{
			return ReloadOperation(isPullToRefresh);
		}

		/// <summary>
		/// Pull-to-refresh shows the refresh indicator and uses LoadDataLive. The catch only sees
		/// exceptions thrown while the load is being started; a fault inside the returned task
		/// reaches whoever awaits it.
		/// </summary>
		private Task ReloadOperation(bool isPullToRefresh = false)
		{
			try
			{
				if (isPullToRefresh)
				{
					ShowRefreshIndicator = true;

					return LoadDataLive();
				}
				else
				{
					return LoadData();
				}
			}
			catch (Exception)
			{
				return Task.CompletedTask;
			}
			finally
			{
				ShowRefreshIndicator = false;
			}
		}

		/// <summary>
		/// The busy value is true when the page is already initialized or loading. Initialized
		/// receives the inverse of the flag the handler sets, so it is false while that flag is
		/// true and becomes true once the flag is cleared.
		/// </summary>
		public virtual Task Initialize()
		{
			return OperationOccuredHandlerAsync
			(
				Initialized || IsLoading,
				() =>
				{
					return ReloadOperation();
				},
				newFlag => Initialized = !newFlag
			);
		}

		/// <summary>
		/// Overridable entry point for pull-to-refresh; by default it calls LoadData.
		/// </summary>
		public virtual Task LoadDataLive()
		{
			return LoadData();
		}
	}
}
