using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Common.Helpers;
using Forms.Helpers;
using ViewModels;
using ViewModels.Infos;
using Xamarin.Forms;

namespace Forms.ViewModels
{
    /// <summary>
    /// Base of the app's grouped list pages: GroupedPageViewModel (its type parameters in this
    /// app's order) with the list page's commands and flags (as ListViewModel), sections built
    /// from their title and cells, and a text search over the sections' cells.
    /// </summary>
    public abstract class GroupedListViewModel<TSection, TSectionInfo, TCell, TPageInfo>
        : GroupedPageViewModel<TCell, TSection, TPageInfo, TSectionInfo>, IEntityListViewModel
        where TCell : ICellViewModel
        where TSection : ISectionViewModel<TCell, TSectionInfo>
        where TPageInfo : ICollectionPageInfo<TSection>
        where TSectionInfo : ISectionInfo<TCell>
    {
        private readonly EntityListState _state;

        protected GroupedListViewModel(TPageInfo info, IViewModelLogger logger = null) : this(null, info, logger)
        {
        }

        protected GroupedListViewModel(IEnumerable<TSection> items, TPageInfo info, IViewModelLogger logger = null) : base(items, info)
        {
            Logger = logger;
            AppSettings = DependencyManager.GetService<IAppSettings>();
            _state = new EntityListState(OnPropertyChanged);
        }

        protected IAppSettings AppSettings { get; }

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

        protected virtual Task ExecuteAddCommand(CancellationToken token = default) => ExecuteAddAction();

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
        /// Shows the sections with the cells whose text holds the search text (all of them when
        /// it is empty). The search runs on the main thread, which the list belongs to: a reload
        /// started off it (the one after a pop to the list) would search the sections at the same
        /// time as the page's own load, and a section answers no result while it is searched.
        /// </summary>
        protected override async Task PerformTextSearch()
        {
            if (Device.IsInvokeRequired)
            {
                await Device.InvokeOnMainThreadAsync(PerformTextSearch);
                return;
            }

            var text = SearchText?.Trim().ToLower();

            if (string.IsNullOrEmpty(text))
            {
                // A search keeps only the matching cells in each section; each gets all back.
                foreach (var section in Source.ToList())
                {
                    await SectionSearch(section, string.Empty, (searchText, cell) => false);
                }
                Contents.Reset(Source.ToList());
                return;
            }

            // A search already running gives no result; the shown sections stay as they are.
            var sections = await SearchSections(text, (searchText, cell) => cell.InfoContainsString(searchText));

            if (sections != null)
            {
                Contents.Reset(sections.ToList());
            }
        }

        /// <summary>
        /// Puts the cells into sections; by default one section holds them all.
        /// </summary>
        protected virtual Task PerformGrouping(IEnumerable<TCell> cells)
            => ResetAsync(new[] { CreateSection(string.Empty, cells) });

        protected virtual IEnumerable<TSection> CreateSectionCollection() => new List<TSection>();

        protected TSection CreateSection(string key, IEnumerable<TCell> cells, ICommand primaryCommand = null)
            => CreateSection(key, null, 0, cells, primaryCommand);

        protected TSection CreateSection(string key, int sortOrder, IEnumerable<TCell> cells)
            => CreateSection(key, null, sortOrder, cells, null);

        /// <summary>
        /// A section titled by its key (localized where the key is a label key), with its icon,
        /// place among the sections, cells and header command.
        /// </summary>
        protected virtual TSection CreateSection(string key, string icon, int sortOrder, IEnumerable<TCell> cells, ICommand primaryCommand)
        {
            var info = DependencyManager.GetInfo(factory => (TSectionInfo)(object)factory.CreateSection<TCell>());
            var section = (TSection)Activator.CreateInstance(typeof(TSection), cells ?? Enumerable.Empty<TCell>(), info);

            section.LocalizationKey = key;
            if (string.IsNullOrEmpty(section.Title))
            {
                section.SetTitle(key);
            }
            section.Icon = icon;
            section.SortOrder = sortOrder;
            section.PrimaryCommand = primaryCommand;

            return section;
        }

        /// <summary>
        /// The cells of every section: those the page shows, or all it holds.
        /// </summary>
        public IEnumerable<TCell> GetAllCellsFromSections(bool shownOnly = false)
            => (shownOnly ? Contents : Source).SelectMany(section => section);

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

        /// <summary>
        /// The list shows a section's cells as it read them, so the sections are shown again
        /// without the removed cell.
        /// </summary>
        public override void RemoveFromSection(TCell itemToRemove)
        {
            base.RemoveFromSection(itemToRemove);
            Device.BeginInvokeOnMainThread(() => Contents?.Reset(Contents.ToList()));
        }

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

        protected Task TogglePunchClockMessage<TPage>(TPage page, string message, Action<PunchClockCellViewModel> action = null) where TPage : class
            => ToggleMessagingCenter(page, message, action);

        protected Task ToggleActionMessage<TPage>(TPage page, string message, Action<EntitySignatureCellViewModel> action = null) where TPage : class
            => ToggleMessagingCenter(page, message, action);

        protected Task ToggleMessagingCenter<TSender, TPage>(TPage page, string message, Action<TSender> action) where TSender : class where TPage : class
            => _state.Toggle(page, message, action);
    }
}
