/*
 * Loads an equipment by id and builds its page from sections: its own and user-defined fields,
 * then components, meters, history and attachments, each added only when its helper returns
 * something. Loading also looks for a repair item for this equipment on the current order; it
 * stores that item's id and decides whether the make-repair-item button stays visible. That
 * button's command and pull-to-refresh both end in LoadData, so the sections and the button state
 * reflect whatever they changed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Common;
using Common.Attributes;
using Common.Database;
using Common.Helpers;
using Common.Models.Generated;

using Forms.FieldProviders;
using Forms.Helpers;
using Forms.Providers;
using Forms.Views;
using Forms.Views.Equipment;

using Pelravel.MobileServices;

using ViewModels;

using Xamarin.Forms;

namespace Forms.ViewModels
{
    /// <summary>
    /// An equipment's page beside the repair item page: its fields (those of a new equipment to be
    /// filled in and saved), components, meters, history and attachments, and, when asked for and
    /// the equipment is not yet a repair item on the order, the button that makes it one.
    /// </summary>
    [ViewType(typeof(EquipmentPage), null, null, 1, true, null, false, false, false, false, true, true, false)]
    public class EquipmentViewModel : MultiEntityListViewModel
    {
        /// <summary>
        /// Passed in as showSave; the field cell builder gets it as its new-equipment flag.
        /// </summary>
        private readonly bool _isNew;
        private readonly bool _showMakeRepairItemButton;
        private Equipment _equipment;
        /// <summary>
        /// Kept so the delete-all header command acts on the attachments of the latest load.
        /// </summary>
        private List<Attachment> _equipmentAttachments;
        private bool _showRepairItemButtonView;
        private IAsyncCommand _makeRepairItemCommand;

        public EquipmentViewModel(int equipmentId, bool showSave = false, bool showMakeRepairItemButton = false, bool scanCode = true)
        {
            EquipmentId = equipmentId;
            _isNew = showSave;
            _showMakeRepairItemButton = showMakeRepairItemButton;
            // The page places the button's row only if it is asked for when the page is bound,
            // before the data loads; loading hides it again for an item already on the order.
            ShowRepairItemButtonView = showMakeRepairItemButton;
            Icon = ImagesHelper.Instance.AssetMenu;
            SearchEnabled = false;
            BarCodeScanEnabled = scanCode && CrossHardwareInfo.Current.HasRearCamera;
            // Pull-to-refresh is offered only when UseNewSync is set.
            RefreshEnabled = AppSettings.UseNewSync;
        }

        public bool ShowRepairItemButtonView
        {
            get => _showRepairItemButtonView;
            set => SetProperty(ref _showRepairItemButtonView, value);
        }

        public Style ServiceableItemSaveButton => (Style)MobileApp.CurrentApp.Resources["InnerButtonLayoutStyle"];

        public IAsyncCommand MakeRepairItemCommand => _makeRepairItemCommand ?? (_makeRepairItemCommand = new AsyncRelayCommand(MakeRepairItem));

        protected override async Task LoadDataAction()
        {
            _equipment = await DM.CDB.GetByIdAsync<Equipment>(EquipmentId);
            // A missing equipment shows an alert and returns before RepairItemId, the button and
            // the sections are updated.
            if (_equipment == null)
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileDataLoadFailedHeader, LLR.Instance.MobileDataLoadFailedError, LLR.Instance.Ok);
                return;
            }

            SetTitle(_equipment.InventoryNumber);
            // Matched on both the equipment and the current order; RepairItemId becomes null when
            // none exists.
            var repairItem = await DM.CDB.FindAsync<RepairItem>(x => x.EquipmentId == EquipmentId && x.OrderId == ViewModelCache.Instance.OrderId);
            RepairItemId = repairItem?.Id;
            // Once the equipment is a repair item on this order the button is hidden, even if the
            // caller asked for it.
            ShowRepairItemButtonView = _showMakeRepairItemButton && repairItem == null;

            var visibilitySettings = await _equipment.GetFieldVisibilitySettingsForModel("EquipmentPage", otherTypesForFVSQuery: otherTypesForFVSQuery);
            var tmpList = CreateSectionCollection().ToList();

            // Union joins the standard and user-defined cells and drops duplicates by equality.
            var cells = (await _equipment.CellViewModels(_isNew, visibilitySettings)).Cast<ICellViewModel>()
                .Union(await _equipment.UserDefinedCellViewModels("", "", false, visibilitySettings));
            tmpList.Add(CreateSection(LLR.Instance.Equipment, cells, null));

            // Components and meters are added only when their helper returns a section, while
            // history may add several sections or none.
            var componentCells = await GetComponentsAsync(EquipmentId);
            if (componentCells != null)
                tmpList.Add(componentCells);

            // The meter section's visibility entry is the one whose FieldName equals MeterSection,
            // or null when there is none.
            var meterCells = await GetMeterReadingCells(EquipmentId, visibilitySettings.FirstOrDefault(x => x.FieldName == LLR.Instance.MeterSection));
            if (meterCells != null)
                tmpList.Add(meterCells);

            tmpList.AddRange(await GetEquipmentHistorySection(EquipmentId));

            // Both the link and the attachment must be undeleted for the attachment to show.
            _equipmentAttachments = await DM.CDB.QueryAsync<Attachment>(
                "SELECT a.* FROM Attachment AS a INNER JOIN EquipmentAttachment AS ea ON a.Id = ea.AttachmentId " +
                "WHERE ea.EquipmentId = ? AND ea.IsDeleted = 0 AND a.IsDeleted = 0", EquipmentId);
            var attachCells = CreateSection(LLR.Instance.MobileAttachment,
                _equipmentAttachments.Select(x => CellProvider.Instance.GetAttachmentCellViewModel(x, "equipment attachment", null, false, this)), null);
            attachCells.Icon = FontIconHelper.Instance.TrashCan;
            // The lambda reads _equipmentAttachments when it runs, so after a reload it deletes
            // the newly loaded list.
            attachCells.PrimaryCommand = new AsyncRelayCommand(async t => await DeleteAllAttachments(_equipmentAttachments));
            tmpList.Add(attachCells);

            Reset(tmpList);
        }

        /// <summary>
        /// A new command is built on every read; it syncs the equipment from its source before
        /// reloading the page.
        /// </summary>
        public override IAsyncCommand RefreshCommand => new AsyncRelayCommand(PullToRefresh);

        private async Task PullToRefresh(CancellationToken token = default)
        {
            await SyncHelper.EquipmentDetailPullToRefresh(LLR.Instance.Equipment, Source, this);
            await LoadData();
        }

        private async Task MakeRepairItem(CancellationToken token = default)
        {
            // The current RepairItemId is passed along; the reload afterwards reads the repair
            // item again and so hides the button once one exists.
            await EquipmentRepairItemHelper.Instance.MakeRepairItemFromEquipment(EquipmentId, RepairItemId, true, token);
            await LoadData();
        }
    }
}
