using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Common.Attributes;
using Common.Database;
using Common.Helpers;
using Common.Models.Generated;
using Common.Sync;
using Common.WebService;
using Forms.Helpers;
using Forms.Providers;
using Forms.Views;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using ViewModels;
using ViewModels.Infos;

namespace Forms.ViewModels
{
    [ViewType(typeof(EquipmentTransferLookupPage))]
    public class EquipmentTransferLookupViewModel : GroupedListViewModel<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>, SectionInfo<ICellViewModel>, ICellViewModel, CollectionPageInfo<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>>
    {
        private EntitySerialNumberCellViewModel _serialNumberCell;
        private EntityPickerViewModel<Inventory> _inventoryCell;
        private bool ShowMakeRepairItemButton { get; set; }
        private int _orderId;
        private int _siteId;
        private int? _parentEquipmentId;

        public EquipmentTransferLookupViewModel(int orderId, int siteId, bool showMakeRepairItemButton = true, int? parentEquipmentId = null) :
            base(DependencyManager.GetInfo<CollectionPageInfo<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>>(x => x.CreateCollectionPage<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>()))
        {
            // Search is driven by the serial number cell and the search button, not the list's
            // built-in search bar.
            SearchEnabled = false;
            DisplayOrderHeader = false;
            _orderId = orderId;
            _siteId = siteId;
            _parentEquipmentId = parentEquipmentId;
            ShowMakeRepairItemButton = showMakeRepairItemButton;
            // Pull-to-refresh is offered only when the new sync is enabled.
            RefreshEnabled = AppSettings.UseNewSync;
        }

        /// <summary>
        /// Sections are built explicitly in LoadData and EquipmentSearch, so automatic grouping
        /// does nothing.
        /// </summary>
        protected override Task PerformGrouping(IEnumerable<ICellViewModel> cells)
        {
            return Task.CompletedTask;
        }

        public override async Task LoadData()
        {
            using (CrossAnalytics.Current.TrackTime("LoadData_EqSNLookup"))
            {
                // The property session is initialised with -1 because these cells are not bound to
                // an existing entity.
                Providers.CellProvider.Instance.InitalizeForPropertySession(-1, "NOUPDATE");
                var inventory = await DM.CDB.GetAllWhereAsync<Inventory>(x => !x.IsDeleted);

                var cells = new List<IPropertyCellViewModel>
                {
                    (_inventoryCell = (EntityPickerViewModel<Inventory>)CellBuilder.Build(10,
                        () => CellProvider.Instance.GetPicker<Inventory>(
                            nameof(Inventory.Id), null, inventory, true, false,
                            false, LLR.Instance.InventoryKey),
                        false, true, 50, true)),
                    (_serialNumberCell = (EntitySerialNumberCellViewModel)CellBuilder.Build(20, () =>
                    {
                        // Null entity and id -1 mark a serial cell with no owning record yet; the
                        // lookup button is hidden and the title fixed.
                        var serialNumberCell = new EntitySerialNumberCellViewModel(null, null, -1, nameof(Equipment))
                        {
                            PropertyName = nameof(Equipment.Serial),
                            EntityType = nameof(SerialNumber),
                            IsTitleEditable = false
                        };
                        serialNumberCell.SetTitle(LLR.Instance.MobileSerialNumber);
                        serialNumberCell.CellButtonVisible = false;
                        return serialNumberCell;
                    }, false, true, 50, true))
                };

                var sections = CreateSectionCollection().ToList();

                var title = $"{LLR.Instance.MobileAdd} {LLR.Instance.Equipment}";

                sections.Add(CreateSection(title, cells));

                Reset(sections);
            }
        }

        public override Task OnViewAppearing()
        {
            // Returning from a picker raises appearing again; clear the flag and skip
            // re-subscribing, because the matching disappearing call also skipped unsubscribing,
            // leaving the handlers still registered.
            if (MobileApp.CurrentApp.IsPickerScreenShowing)
            {
                MobileApp.CurrentApp.IsPickerScreenShowing = false;
                return Task.CompletedTask;
            }

            // A completed transfer re-runs the search so the transferred item drops out of the
            // available list.
            ToggleMessagingCenter<EquipmentTransferCellViewModel, EquipmentTransferLookupViewModel>(this, "TransferSuccessful", async m =>
            {
                await EquipmentSearch();
            });
            ToggleMessagingCenter<EquipmentTransferCellViewModel, EquipmentTransferLookupViewModel>(this, "TransferStarted", m =>
            {
                ActivityText = LLR.Instance.MobileTransferringEquipment;
                ShowActivityIndicator = true;
            });
            ToggleMessagingCenter<EquipmentTransferCellViewModel, EquipmentTransferLookupViewModel>(this, "TransferEnded", m =>
            {
                ShowActivityIndicator = false;
            });

            // Base appearing logic (the first load, which builds the sections) runs only once, so
            // a later appearing keeps the form and the search results.
            return !Initialized ? base.OnViewAppearing() : Task.CompletedTask;
        }

        public override Task OnViewDisappearing()
        {
            // Opening a picker covers this page; keep the transfer subscriptions alive so they are
            // not torn down while the form is still in use.
            if (MobileApp.CurrentApp.IsPickerScreenShowing)
            {
                return Task.CompletedTask;
            }

            ToggleMessagingCenter<EquipmentTransferCellViewModel, EquipmentTransferLookupViewModel>(this, "TransferSuccessful", null);
            ToggleMessagingCenter<EquipmentTransferCellViewModel, EquipmentTransferLookupViewModel>(this, "TransferStarted", null);
            ToggleMessagingCenter<EquipmentTransferCellViewModel, EquipmentTransferLookupViewModel>(this, "TransferEnded", null);
            return base.OnViewDisappearing();
        }

        private bool _showActivityIndicator;
        public bool ShowActivityIndicator
        {
            get => _showActivityIndicator;
            set => SetProperty(ref _showActivityIndicator, value);
        }

        private string _activityText;
        public string ActivityText
        {
            get => _activityText;
            set => SetProperty(ref _activityText, value);
        }

        public Command SearchButtonCommand => new Command(() => AsyncHelper.RunAsync(EquipmentSearch));

        private async Task EquipmentSearch()
        {
            // The search needs a serial number; the inventory filter is optional and passed as
            // null when nothing is chosen.
            if (string.IsNullOrWhiteSpace(_serialNumberCell.SerialNumberString))
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileEnterSerialNumber, LLR.Instance.MobileEnterSerialNumberMessage, LLR.Instance.Ok);
                return;
            }

            // Searching queries the server directly, so it is refused while offline instead of
            // failing mid-request.
            if (ConnectivityHelper.Instance.CanSendAPIRequests)
            {
                ActivityText = LLR.Instance.MobileEquipmentSearchActivity;
                ShowActivityIndicator = true;
                var equipmentList = await RENTADEXService.Instance.GetAllEquipmentForTransfer(_serialNumberCell.SerialNumberString, _inventoryCell.Value?.Id, _siteId);

                // Section 0 is always the add-equipment form built in LoadData; any later section
                // is a previous search result, replaced on each search so results never stack up.
                if (Contents.Count > 1)
                {
                    Contents.RemoveAt(1);
                }

                Contents.Add(
                    CreateSection(
                        LLR.Instance.MobileSerialNumbersAvailableForTransfer,
                        equipmentList.Select(x => CellProvider.Instance.GetEquipmentTransferCellViewModel(x)),
                        null)); ;

                ShowActivityIndicator = false;
            }
            else
            {
                await FormsDialoger.Instance.DisplayAlert(
                    LLR.Instance.MobileNoInternet,
                    LLR.Instance.MobileSerialNumberSearchNoInternet,
                    LLR.Instance.Ok);
            }
        }

        public Command AddButtonCommand => new Command(() => AsyncHelper.RunAsync(AddNewEquipment));

        private async Task AddNewEquipment()
        {
            // An inventory item is required to create equipment; the serial number is optional.
            if (_inventoryCell.Value == null)
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileInventoryRequired, LLR.Instance.MobileInventoryRequiredMessage, LLR.Instance.Ok);
                return;
            }

            if (!await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileConfirmAddEquipment,
                string.Format(LLR.Instance.MobileConfirmAddEquipmentMessage,
                    _inventoryCell.Value.InventoryNumber,
                    string.IsNullOrWhiteSpace(_serialNumberCell.SerialNumberString) ? "Blank" : _serialNumberCell.SerialNumberString)
                , LLR.Instance.Yes, LLR.Instance.No))
            {
                return;
            }

            ActivityText = LLR.Instance.MobileAddingNewEquipment;
            ShowActivityIndicator = true;
            // Only SiteId is selected, so the returned Order has just that field populated; a
            // missing order leaves siteId null, which flows into both serial creation and the new
            // equipment.
            var order = await DM.CDB.FindWithQueryAsync<Order>($"SELECT {nameof(Order.SiteId)} FROM `{nameof(Order)}` WHERE {nameof(Order.Id)} = {_orderId}");
            var siteId = order?.SiteId;

            var serial = string.IsNullOrWhiteSpace(_serialNumberCell.SerialNumberString) ? null : await _serialNumberCell.VerifyAndCreateSerial(_inventoryCell.Value.Id, siteId);
            // A non-blank serial that failed verification yields null; stop here so equipment is
            // never created without the serial the technician typed. A blank entry skips this and
            // proceeds with no serial.
            if (!string.IsNullOrWhiteSpace(_serialNumberCell.SerialNumberString) && serial == null)
            {
                ShowActivityIndicator = false;
                return;
            }

            // A missing WarrantyId becomes 0, so the query matches no row and warranty is
            // presumably null.
            var warranty = await DM.CDB.FindWithQueryAsync<Warranty>(
                $"SELECT {nameof(Warranty.Id)}, {nameof(Warranty.PartsPeriod)}, {nameof(Warranty.LaborPeriod)} FROM {nameof(Warranty)} WHERE {nameof(Warranty.Id)} = {_inventoryCell?.Value?.WarrantyId ?? 0}");

            var status = await DM.CDB.GetDefaultEquipmentStatus();

            var equipment = EntityCreator.CreateEquipment(_inventoryCell.Value,
                warranty, status, siteId, serial?.Id, parentEquipmentId: _parentEquipmentId);

            // The serial is written before the equipment that references its Id.
            await DM.CDB.InsertOrReplaceAsync(serial);
            await DM.CDB.InsertAsync(equipment);

            ShowActivityIndicator = false;

            // Leave the lookup page first so the equipment details page replaces it rather than
            // stacking above it; without Add rights the user just returns to the prior page.
            await FormsNavigator.Instance.PopAsync();

            if (PermissionManager.Instance.HasRight<Equipment>(RightAction.Add))
            {
                await FormsNavigator.Instance.PushAsync(ViewFactory.CreatePage<EquipmentViewModel>(new EquipmentViewModel(equipment.Id, true, ShowMakeRepairItemButton)));
            }
        }

        public override IAsyncCommand RefreshCommand => new AsyncRelayCommand(PullToRefresh);

        private async Task PullToRefresh(CancellationToken token = default)
        {
            // The server pull runs only if InitiatePullToRefresh allows it, but the refresh state
            // is always reset and the data reloaded afterwards.
            if (await SyncHelper.InitiatePullToRefresh(this))
            {
                await SyncDataController.Instance.NewEquipmentScreenPullToRefresh();
            }

            SyncHelper.ResetPullToRefresh(this);
            await Reload(false);
        }
    }
}
