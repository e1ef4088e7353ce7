/*
 * Backs an inventory picker screen with two sections: rows already added and rows available to
 * add. Tapping an available row wraps its data in a new added row. Tapping an added row removes
 * it. Collapsing a section moves its rows into a backing list, and expanding puts them back. The
 * category and sub-category pickers rebuild their labels, start searches and supply a SQL filter
 * fragment to derived queries. When the page goes away, the added rows complete the Result or
 * Results task source, and callers read it through GetSelectedItem or GetSelectedItems.
 */
using Autofac;
using Common.Database;
using Common.Extensions;
using Common.Factory;
using Common.Helpers;
using Common.Models.Generated;
using Common.Sync;
using Forms.Extensions;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using Plugin.Media;
using SQLite;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ViewModels;
using ViewModels.Infos;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Forms.ViewModels
{
    public abstract class BaseInventoryListViewModel : GroupedListViewModel<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>, SectionInfo<ICellViewModel>, ICellViewModel, CollectionPageInfo<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>>
    {
        /// <summary>
        /// Supplied by the derived class; RefreshPlaceholderText shows this total in the search
        /// box.
        /// </summary>
        protected abstract Task<int> CountInventory();
        protected readonly bool _isSingleSelect;
        protected List<int> _warehouseIds;
        protected int Limit;
        protected LastSyncDateRepo lsdr;

        /// <summary>
        /// The section of chosen rows; _addedList keeps the same rows so they survive while the
        /// section is collapsed and cleared.
        /// </summary>
        protected SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>> _addedInventory;
        protected SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>> _availableInventory;
        /// <summary>
        /// Authoritative copy of the added rows: additions and removals go here first, then the
        /// expanded section is reset from it.
        /// </summary>
        protected List<ICellViewModel> _addedList = new List<ICellViewModel>();
        protected List<ICellViewModel> _availableList = new List<ICellViewModel>();
        private List<ProductCategory> _productCategories;
        private int _pcSelectedIndex;
        private bool _isSubProductCategoryVisible;
        private List<ProductSubProductCategory> _productSubProductCategories;
        private List<SubProductCategory> _allSubProductCategories;
        private List<SubProductCategory> _activeSubProductCategories;
        private int _subPcSelectedIndex;
        protected string _placeHolderText = LLR.Instance.Search;
        /// <summary>
        /// Index 0 of both picker label lists is always the "All" entry, so picker index i maps to
        /// element i - 1 of the matching category list.
        /// </summary>
        private List<string> _productCategoryItems = new List<string> { LLR.Instance.MobileAll };
        private List<string> _subProductCategoryItems = new List<string> { LLR.Instance.MobileAll };

        public string PlaceHolderText
        {
            get
            {
                return _placeHolderText;
            }
            set
            {
                SetProperty(ref _placeHolderText, value);
            }
        }
        /// <summary>
        /// The barcode scan option is offered only on devices that report a rear camera.
        /// </summary>
        public BaseInventoryListViewModel(bool singleSelect = false) : base(DependencyManager.GetInfo<CollectionPageInfo<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>>(x => x.CreateCollectionPage<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>(null)), null)
        {
            DisplayOrderHeader = false;
            _isSingleSelect = singleSelect;
            BarCodeScanEnabled = CrossHardwareInfo.Current.HasRearCamera;
            LocalizationKey = LLR.Instance.MobileAddInventoryKey;
            Icon = ImagesHelper.Instance.PartMenu;
            ShouldAutoDeselect = false;

            _addedList = new List<ICellViewModel>();
            _availableList = new List<ICellViewModel>();
            lsdr = new LastSyncDateRepo();
        }

        /// <summary>
        /// Drops the section and list references before the base class releases its own resources.
        /// </summary>
        protected override void ReleaseManagedResources()
        {
            _warehouseIds = null;
            _addedList = null;
            _availableList = null;
            _addedInventory = null;
            _availableInventory = null;
            base.ReleaseManagedResources();
        }

        /// <summary>
        /// While a picker screen is open the page is only covered, so handlers stay attached and no
        /// result is set; OnViewAppearing skips the same way, keeping attach and detach paired.
        /// </summary>
        public override async Task OnViewDisappearing()
        {
            if (MobileApp.CurrentApp.IsPickerScreenShowing)
            {
                return;
            }
            _addedInventory.IsCollapsedChanged -= AddedInventoryOnIsCollapsedChanged;
            _availableInventory.IsCollapsedChanged -= AvailableInventoryOnIsCollapsedChanged;

            // An active barcode scanner also covers the page, so the selection is not finished yet
            // and the task sources stay open.
            if (BarcodeScannerActive)
            {
                return;
            }
            if (_isSingleSelect)
            {
                // The IsCompleted checks stop a second completion when the page disappears again.
                // When the section is collapsed its rows are in _addedList rather than in the
                // section.
                if (!Result.Task.IsCompleted)
                {
                    // FirstOrDefault gives null when nothing was added. Cast expects every added
                    // row to be an AddedInventoryCellViewModel, which holds for rows added by
                    // OnBaseViewModelSelected.
                    SetResult((_addedInventory.IsCollapsed ? _addedList : _addedInventory.ToList()).Cast<AddedInventoryCellViewModel>().FirstOrDefault());
                }
            }
            else
            {
                if (!Results.Task.IsCompleted)
                {
                    SetResults((_addedInventory.IsCollapsed ? _addedList : _addedInventory.ToList()).Cast<AddedInventoryCellViewModel>().ToList());
                }
            }
            await base.OnViewDisappearing();
        }

        /// <summary>
        /// Returning from a picker clears the flag and skips the rest, because the handlers were
        /// left attached when the page disappeared.
        /// </summary>
        public override async Task OnViewAppearing()
        {
            if (MobileApp.CurrentApp.IsPickerScreenShowing)
            {
                MobileApp.CurrentApp.IsPickerScreenShowing = false;
                return;
            }
            await base.OnViewAppearing();
            _addedInventory.IsCollapsedChanged += AddedInventoryOnIsCollapsedChanged;
            // Shows the added count, for example "3 items".
            _addedInventory.Subtitle = string.Format("{0} {1}", _addedInventory.Count(), LLR.Instance.MobileItems);
            _availableInventory.IsCollapsedChanged += AvailableInventoryOnIsCollapsedChanged;
        }

        /// <summary>
        /// No data is loaded here; filling the sections is left to derived classes.
        /// </summary>
        public override Task LoadData()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Runs three queries in order, and each IN list is built from the previous result. An
        /// empty earlier result becomes "IN (0)" so the SQL stays valid. Assigning
        /// ProductCategories also rebuilds the category picker labels.
        /// </summary>
        public async Task LoadCategories()
        {
            ProductCategories = await DM.CDB.QueryAsync<ProductCategory>("SELECT Id, Value FROM ProductCategory WHERE IsDeleted = 0 ORDER BY SortOrder");
            var subs = await DM.CDB.QueryAsync<ProductSubProductCategory>($"SELECT Id, ProductCategoryId, SubProductCategoryId, Value FROM ProductSubProductCategory WHERE IsDeleted = 0 AND ProductCategoryId IN ({ (ProductCategories?.Count > 0 ? string.Join(",", ProductCategories.Select(x => x.Id)) : "0")})");
            ProductSubProductCategories = subs;
            var all = await DM.CDB.QueryAsync<SubProductCategory>($"SELECT Id, Value FROM SubProductCategory WHERE IsDeleted = 0 AND Id IN ({ (ProductSubProductCategories?.Count > 0 ? string.Join(",", ProductSubProductCategories.Select(x => x.SubProductCategoryId)) : "0")})");
            AllSubProductCategories = all;
        }

        /// <summary>
        /// Completed for single select with one row, or null when nothing was added.
        /// </summary>
        protected TaskCompletionSource<AddedInventoryCellViewModel> Result { get; set; }
        /// <summary>
        /// Completed for multi select with the list of added rows.
        /// </summary>
        protected TaskCompletionSource<List<AddedInventoryCellViewModel>> Results { get; set; }

        public void SetResult(AddedInventoryCellViewModel result)
        {
            Result.TrySetResult(result);
        }

        public void SetResults(List<AddedInventoryCellViewModel> results)
        {
            Results.TrySetResult(results);
        }

        /// <summary>
        /// Waits until the page completes Result. A cancelled task gives null instead of throwing.
        /// </summary>
        public async Task<AddedInventoryCellViewModel> GetSelectedItem()
        {
            AddedInventoryCellViewModel item = null;
            try
            {
                item = await Result.Task;
            }
            catch (TaskCanceledException)
            {
                //Ignored
            }
            return item;
        }

        /// <summary>
        /// A cancelled task gives an empty list rather than an exception.
        /// </summary>
        public async Task<List<AddedInventoryCellViewModel>> GetSelectedItems()
        {
            var items = new List<AddedInventoryCellViewModel>();
            try
            {
                items = await Results.Task;
            }
            catch (TaskCanceledException)
            {

            }
            return items;
        }

        /// <summary>
        /// Grouping is a no-op because the two sections are built and reset directly.
        /// </summary>
        protected override Task PerformGrouping(IEnumerable<ICellViewModel> cells)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// On collapse the rows are saved and the section emptied. On expand the saved rows are
        /// restored, so the list and section never hold the only copy at the same time.
        /// </summary>
        protected void AvailableInventoryOnIsCollapsedChanged(object sender, EventArgs eventArgs)
        {
            if (_availableInventory.IsCollapsed)
            {
                _availableList = _availableInventory.ToList();
                _availableInventory.Clear();
            }
            else
            {
                _availableInventory.Reset(_availableList);
                FixWindowsContents();
            }
        }

        protected void AddedInventoryOnIsCollapsedChanged(object sender, EventArgs eventArgs)
        {
            if (_addedInventory.IsCollapsed)
            {
                _addedList = _addedInventory.ToList();
                _addedInventory.Clear();
            }
            else
            {
                _addedInventory.Reset(_addedList);
                FixWindowsContents();
            }
        }

        /// <summary>
        /// Only on UWP, the whole Contents collection is replaced: base sections first, then added,
        /// then available.
        /// </summary>
        private void FixWindowsContents()
        {
            if (Device.RuntimePlatform == "UWP")
            {
                var newCollection = CreateSectionCollection().ToList();
                newCollection.Add(_addedInventory);
                newCollection.Add(_availableInventory);
                Contents = new ObservableRangeCollection<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>(newCollection);
            }
        }

        protected override bool CheckIsResetting()
        {
            return IsResetting;
        }

        public List<string> ProductCategoryItems
        {
            get
            {
                return _productCategoryItems;
            }
            set
            {
                SetProperty(ref _productCategoryItems, value);
            }
        }

        public List<ProductCategory> ProductCategories
        {
            get
            {
                return _productCategories;
            }
            set
            {
                SetProperty(ref _productCategories, value, OnProductCategoriesChanged);
            }
        }

        /// <summary>
        /// For example, categories A and B give the labels ["All", "A", "B"]. The labels must stay
        /// in the same order as ProductCategories, since selection code indexes that list with
        /// picker index minus one.
        /// </summary>
        private void OnProductCategoriesChanged(List<ProductCategory> newCategories)
        {
            var tempList = new List<string> { LLR.Instance.MobileAll };
            if (ProductCategories != null)
                tempList.AddRange(ProductCategories.OrderBy(x => x.SortOrder).Select(x => x.Value));
            ProductCategoryItems = tempList;
        }

        public int ProductCategorySelectedIndex
        {
            get
            {
                return _pcSelectedIndex;
            }
            set
            {
                SetProperty(ref _pcSelectedIndex, value, PcSelectedIndexChanged);
            }
        }

        /// <summary>
        /// Index 0 means all categories: the sub picker is hidden and reset, then a search runs
        /// unfiltered. Any other index filters the link rows by ProductCategories[newValue - 1].Id;
        /// for example, index 2 uses the second category. Setting ActiveSubProductCategories then
        /// rebuilds the sub picker, and that rebuild starts the search.
        /// </summary>
        private void PcSelectedIndexChanged(int newValue)
        {
            if (newValue == 0)
            {
                IsSubProductCategoryVisible = false;
                SubProductCategorySelectedIndex = 0;
                ExecuteSearchCommand().ConfigureAwait(false);
                return;
            }
            // Visibility depends on whether both the link list and the full sub-category list are
            // loaded.
            if (ProductSubProductCategories == null || AllSubProductCategories == null)
            {
                IsSubProductCategoryVisible = false;
            }
            else
            {
                IsSubProductCategoryVisible = true;
            }
            if (IsSubProductCategoryVisible)
            {
                // Takes the sub-category ids linked to the chosen category, skipping link rows
                // with no category id.
                var subProductCategoryIds = ProductSubProductCategories
                    .WhereSelect(x => x.ProductCategoryId.HasValue && x.ProductCategoryId.Value == ProductCategories[ProductCategorySelectedIndex - 1].Id, x => x.SubProductCategoryId).ToList();
                ActiveSubProductCategories = AllSubProductCategories.Where(x => subProductCategoryIds.Contains(x.Id)).OrderBy(x => x.SortOrder).ToList();
            }
            else
            {
                // Without the sub-category data no sub picker rebuild happens, so the search is
                // started here instead.
                ExecuteSearchCommand().ConfigureAwait(false);
            }
        }

        public bool IsSubProductCategoryVisible
        {
            get
            {
                return _isSubProductCategoryVisible;
            }
            set
            {
                SetProperty(ref _isSubProductCategoryVisible, value);
            }
        }

        public List<string> SubProductCategoryItems
        {
            get
            {
                return _subProductCategoryItems;
            }
            set
            {
                SetProperty(ref _subProductCategoryItems, value);
            }
        }

        public List<ProductSubProductCategory> ProductSubProductCategories
        {
            get
            {
                return _productSubProductCategories;
            }
            set
            {
                SetProperty(ref _productSubProductCategories, value);
            }
        }

        public List<SubProductCategory> AllSubProductCategories
        {
            get
            {
                return _allSubProductCategories;
            }
            set
            {
                SetProperty(ref _allSubProductCategories, value);
            }
        }

        public List<SubProductCategory> ActiveSubProductCategories
        {
            get
            {
                return _activeSubProductCategories;
            }
            set
            {
                SetProperty(ref _activeSubProductCategories, value, OnSubProductCategoriesChanged);
            }
        }

        /// <summary>
        /// The sub picker is shown only when the chosen category has at least one active
        /// sub-category. The labels always start with "All".
        /// </summary>
        private void OnSubProductCategoriesChanged(List<SubProductCategory> newCategories)
        {
            var tempList = new List<string> { LLR.Instance.MobileAll };
            if (ActiveSubProductCategories != null && ActiveSubProductCategories.Any())
            {
                IsSubProductCategoryVisible = true;
                tempList.AddRange(ActiveSubProductCategories.Select(x => x.Value));
            }
            else
            {
                IsSubProductCategoryVisible = false;
            }
            SubProductCategoryItems = tempList;
            // Setting -1 and then 0 makes the index change even when it was already 0, so the
            // change callback runs and the search restarts; each assignment can start a search.
            SubProductCategorySelectedIndex = -1;
            SubProductCategorySelectedIndex = 0;
        }

        public int SubProductCategorySelectedIndex
        {
            get
            {
                return _subPcSelectedIndex;
            }
            set
            {
                SetProperty(ref _subPcSelectedIndex, value, OnSubSelectedIndexChanged);
            }
        }

        /// <summary>
        /// Every sub-category selection change reruns the search without awaiting it.
        /// </summary>
        private void OnSubSelectedIndexChanged(int obj)
        {
            ExecuteSearchCommand().ConfigureAwait(false);
        }

        /// <summary>
        /// Puts the total from CountInventory into the search placeholder, for example "Search 250
        /// items", and returns that count to the caller.
        /// </summary>
        protected async Task<int> RefreshPlaceholderText()
        {
            var count = await CountInventory();
            PlaceHolderText = string.Format("{0} {1} {2}", LLR.Instance.Search, count, LLR.Instance.MobileItems);
            return count;
        }

        /// <summary>
        /// With no search text, a subtitle appears only once count reaches limit: count 50 with
        /// limit 100 gives an empty subtitle, and 100 with 100 gives the top-items text. With
        /// search text, 120 with limit 50 gives the "50 of 120" style text, 1 gives the singular
        /// form, and anything else, including 0, gives the plural form.
        /// </summary>
        protected void UpdateResultsLabel(int count, int limit)
        {
            if (string.IsNullOrEmpty(SearchText))
            {
                _availableInventory.Subtitle = count < limit ? string.Empty : string.Format(LLR.Instance.MobileTopItems, limit);
            }
            else
            {
                if (count > limit)
                {
                    _availableInventory.Subtitle = string.Format(LLR.Instance.MobileOfResults, limit, count);
                }
                else if (count == 1)
                {
                    _availableInventory.Subtitle = string.Format(LLR.Instance.MobileResult, count);
                }
                else
                {
                    _availableInventory.Subtitle = string.Format(LLR.Instance.MobileResults, count);
                }
            }
        }

        /// <summary>
        /// Builds a fragment that derived queries append after their own conditions. For example,
        /// category index 2 with ProductCategories[1].Id = 7 gives "AND ProductCategoryId = 7 ".
        /// The trailing space lets the sub-category clause follow directly. Index 0 in either
        /// picker adds nothing.
        /// </summary>
        protected string GetProductCategoryQuerySection()
        {
            var ret = string.Empty;
            if (ProductCategorySelectedIndex > 0)
            {
                ret = $"AND {nameof(Common.Models.Generated.Inventory.ProductCategoryId)} = {ProductCategories[ProductCategorySelectedIndex - 1].Id} ";
            }
            if (SubProductCategorySelectedIndex > 0)
            {
                ret += $"AND {nameof(Common.Models.Generated.Inventory.SubProductCategoryId)} = {ActiveSubProductCategories[SubProductCategorySelectedIndex - 1].Id} ";
            }
            return ret;
        }

        /// <summary>
        /// Rows that are not InventoryCellViewModel are ignored. An added row is removed from the
        /// selection. An available row is copied into the added section after confirmation if it is
        /// obsolete. Picking the same available row twice adds two entries.
        /// </summary>
        protected override async Task OnBaseViewModelSelected(ICellViewModel o)
        {
            //ensure right item type
            var item = o as InventoryCellViewModel;
            if (item == null)
            {
                return;
            }

            if (item is AddedInventoryCellViewModel)
            {
                if (Device.RuntimePlatform == "UWP")
                {
                    await Task.Delay(1000);
                }

                if (!_addedInventory.IsCollapsed)
                {
                    // Removal is by reference, so only the tapped entry goes even when duplicates
                    // exist.
                    _addedList.Remove(item);
                    _addedInventory.Reset(_addedList);
                }
                // Counts the rows now in the section, which is empty while it is collapsed.
                _addedInventory.Subtitle = string.Format("{0} {1}", _addedInventory.Count(), LLR.Instance.MobileItems);
            }
            else
            {
                // Obsolete inventory needs an explicit Yes. Answering No leaves both sections
                // unchanged and the page open.
                if (item.Data.Obsolete)
                {
                    var res = await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileObsoleteWarning, LLR.Instance.MobileConfirmAddObsoleteInventory, LLR.Instance.Yes, LLR.Instance.No);
                    if (res == false)
                    {
                        return;
                    }
                }

                // The new row wraps the same data object as the available row; the available row
                // stays where it is.
                var newItem = new AddedInventoryCellViewModel(item.Data, AppSettings);
                // The new item is always stored in the list; the rows are refreshed only while the
                // section is expanded.
                _addedList.Add(newItem);
                if (!_addedInventory.IsCollapsed)
                {
                    _addedInventory.Reset(_addedList);
                }
                _addedInventory.Subtitle = string.Format("{0} {1}", _addedInventory.Count(), LLR.Instance.MobileItems);
            }
            // In single-select mode the page is closed at once, and OnViewDisappearing then
            // completes Result with the first added row.
            if (_isSingleSelect)
            {
                await FormsNavigator.Instance.PopPageAsync(false);
            }
            else
            {
                // In multi-select mode the list is rebuilt with the added and available sections
                // after the base sections, matching FixWindowsContents.
                var newCollection = CreateSectionCollection().ToList();
                newCollection.Add(_addedInventory);
                newCollection.Add(_availableInventory);
                await ResetAsync(newCollection);
            }
        }
    }
}
