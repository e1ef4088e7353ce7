using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common.Helpers;
using Forms.Helpers;
using ViewModels;
using ViewModels.Infos;
using Xamarin.Forms;

namespace Forms.ViewModels
{
    /// <summary>
    /// Base of the app's flat list pages (EntityListPage binds to it): CollectionPageViewModel
    /// with the list page's commands and flags, the tapped cell handed to
    /// OnBaseViewModelSelected, and a text search over the cells.
    /// </summary>
    public abstract class ListViewModel<T> : CollectionPageViewModel<T, CollectionPageInfo<T>>, IEntityListViewModel
        where T : ICellViewModel
    {
        private readonly EntityListState _state;

        protected ListViewModel(CollectionPageInfo<T> info, IViewModelLogger logger = null) : base(info)
        {
            Logger = logger;
            AppSettings = DependencyManager.GetService<IAppSettings>();
            _state = new EntityListState(OnPropertyChanged);
        }

        protected IAppSettings AppSettings { get; }

        /// <summary>
        /// Set by pages whose updates need not be moved to the UI thread on UWP.
        /// </summary>
        protected bool _shouldByPassUWPThreadingOverride;

        /// <summary>
        /// The cells the list shows; a deleted item is taken out of it.
        /// </summary>
        public ObservableRangeCollection<T> ItemCells => Contents;

        #region IEntityListViewModel
        public bool DisplayOrderHeader { get => _state.DisplayOrderHeader; set => _state.DisplayOrderHeader = value; }
        public string CheckDownTimeText { get => _state.CheckDownTimeText; set => _state.CheckDownTimeText = value; }
        public Color SelectedColor { get => _state.SelectedColor; set => _state.SelectedColor = value; }
        public bool DisplayPricingInfo { get => _state.DisplayPricingInfo; set => _state.DisplayPricingInfo = value; }
        public bool IsValidPage { get => _state.IsValidPage; set => _state.IsValidPage = value; }
        public bool IsRefreshing { get => _state.IsRefreshing; set => _state.IsRefreshing = value; }
        public bool ShowCancel { get => _state.ShowCancel; set => _state.ShowCancel = value; }
        public Func<CancellationToken, Task> CancelActionWithToken { set => _state.CancelActionWithToken = value; }
        public bool AddEnabled { get => _state.AddEnabled; set => _state.AddEnabled = value; }
        public bool RefreshEnabled { get => _state.RefreshEnabled; set => _state.RefreshEnabled = value; }
        public bool DeleteEnabled { get => _state.DeleteEnabled; set => _state.DeleteEnabled = value; }
        public string GoOnlineButtonText { get => _state.GoOnlineButtonText; set => _state.GoOnlineButtonText = value; }
        public bool SearchEnabled { get => _state.SearchEnabled; set => _state.SearchEnabled = value; }
        public bool BarCodeScanEnabled { get => _state.BarCodeScanEnabled; set => _state.BarCodeScanEnabled = value; }
        public bool BarcodeScannerActive { get; set; }
        System.Collections.IEnumerable IEntityListViewModel.Contents => Contents;

        /// <summary>
        /// True while the page is appearing.
        /// </summary>
        protected bool IsPageActive => IsViewAppearing;

        public IAsyncCommand AddCommand => _state.Command(ref _state.AddCommand, ExecuteAddCommand);
        public IAsyncCommand DeleteCommand => _state.Command(ref _state.DeleteCommand, ExecuteDeleteCommand);
        public virtual IAsyncCommand RefreshCommand => _state.Command(ref _state.RefreshCommand, t => _state.Refresh(() => Reload(true)));
        public IAsyncCommand DoneCommand => _state.Command(ref _state.DoneCommand, t => FormsNavigator.Instance.PopPageAsync());
        public IAsyncCommand GoOnlineCommand => _state.Command(ref _state.GoOnlineCommand, t => _state.GoOnline(() => Reload()));
        public IAsyncCommand CheckDownTimeCommand => _state.Command(ref _state.CheckDownTimeCommand, t => FormsDialoger.Instance.DisplayMaintenanceAlert());
        public IAsyncCommand OpenOrderInfoCommand => _state.Command(ref _state.OpenOrderInfoCommand, t => EntityListState.OpenOrderInfo());
        public IAsyncCommand SearchCommand => _state.Command(ref _state.SearchCommand, ExecuteSearchCommand);
        public IAsyncCommand ScanCommand => _state.Command(ref _state.ScanCommand, ExecuteScanCommand);
        #endregion

        /// <summary>
        /// Adds, then reloads: the list reloaded as the picker closed, before the new lines were in.
        /// That reload ends first, so that it can't put back the list it read.
        /// </summary>
        protected virtual async Task ExecuteAddCommand(CancellationToken token = default)
        {
            await ExecuteAddAction();
            await _appearing;
            await Reload();
        }

        private Task _appearing = Task.CompletedTask;

        public override Task OnViewAppearing() => _appearing = base.OnViewAppearing();

        protected virtual Task ExecuteAddAction() => Task.CompletedTask;

        protected virtual Task ExecuteDeleteCommand(CancellationToken token = default) => Task.CompletedTask;

        protected virtual Task ExecuteSearchCommand(CancellationToken token = default) => PerformTextSearch();

        /// <summary>
        /// The scanned code becomes the search text, which searches the list.
        /// </summary>
        protected virtual async Task ExecuteScanCommand(CancellationToken token = default)
        {
            BarcodeScannerActive = true;
            var code = await BarcodeScannerHelper.ScanBarcode();
            BarcodeScannerActive = false;

            if (!string.IsNullOrEmpty(code))
            {
                SearchText = code;
            }
        }

        /// <summary>
        /// The cancel button runs the action set through CancelActionWithToken.
        /// </summary>
        protected override Task ExecuteCancelCommand(CancellationToken token = default) => _state.Cancel(token);

        /// <summary>
        /// Shows the cells whose text holds the search text (all of them when it is empty).
        /// </summary>
        protected override Task PerformTextSearch()
        {
            var text = SearchText?.Trim().ToLower();

            Contents.Reset(string.IsNullOrEmpty(text) ? Source.ToList() : Source.Where(x => x.InfoContainsString(text)).ToList());

            return Task.CompletedTask;
        }

        protected override void OnSelectedItemChanged(ICellViewModel newSelectedItem)
        {
            base.OnSelectedItemChanged(newSelectedItem);

            if (newSelectedItem != null)
            {
                OnSelectedItemChangedAsync(newSelectedItem).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// A tapped cell goes to OnBaseViewModelSelected, then AfterSelection runs.
        /// </summary>
        protected virtual async Task OnSelectedItemChangedAsync(ICellViewModel e)
        {
            await OnBaseViewModelSelected(e);
            await AfterSelection();
        }

        protected virtual Task OnBaseViewModelSelected(ICellViewModel e) => Task.CompletedTask;

        protected virtual Task AfterSelection() => Task.CompletedTask;

        /// <summary>
        /// The order-line sort the company set (see EntityListState), else the default.
        /// </summary>
        protected string GetOrderLineSortField(string defaultField, ref bool desc) => EntityListState.GetOrderLineSortField(defaultField, ref desc);

        protected Task<bool> CheckHasTapRight<TModel>(Func<Task> noRightCallback = null) where TModel : class, Common.Models.ISQLiteModel
            => PermissionManager.Instance.CheckHasTapRight<TModel>(noRightCallback);

        /// <summary>
        /// Subscribes the page to an item-deleted message (the page reloads unless another action
        /// is given), or unsubscribes it when it is already subscribed.
        /// </summary>
        protected Task ToggleDeleteMessage<TPage>(TPage page, string message, Action<ItemDeletionHelper> onDeleted = null) where TPage : class
            => ToggleMessagingCenter(page, message, onDeleted ?? (idh => Reload().ConfigureAwait(false)));

        /// <summary>
        /// Subscribes the page to an item-deleted message (the page reloads) while it is active,
        /// else unsubscribes it.
        /// </summary>
        protected Task ToggleDeleteMessage<TPage>(TPage page, string message, bool isPageActive) where TPage : class
            => _state.Subscribe<ItemDeletionHelper, TPage>(page, message, isPageActive ? idh => Reload().ConfigureAwait(false) : (Action<ItemDeletionHelper>)null);

        protected Task ToggleMenuMessage<TPage>(TPage page, string message, Action<MenuListViewModel> action = null) where TPage : class
            => ToggleMessagingCenter(page, message, action ?? (m => Reload().ConfigureAwait(false)));

        protected Task ToggleMessagingCenter<TSender, TPage>(TPage page, string message, Action<TSender> action) where TSender : class where TPage : class
            => _state.Toggle(page, message, action);
    }
}
