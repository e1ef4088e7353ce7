/*
 * Builds the detail screen for one order line of a stocked item by loading the line with its
 * segment, order and inventory, turning them into cells and sorting the cells into sections by
 * GroupID. Cell events feed back into the line: quantity edits update the serial number limit, and
 * repair item picks recompute warranty or contract coverage and push the new unit price into the
 * price cell. The serial number count taken during grouping and the line quantity together decide
 * whether adding serial numbers opens the picker or shows a limit alert. Pull-to-refresh reloads
 * everything, and the appearing and disappearing hooks switch swipe-to-delete of serial numbers on
 * and off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Common.Attributes;
using Common.Database;
using Common.Enums;
using Common.Extensions;
using Common.Helpers;
using Common.Models.Generated;
using Common.Services;
using Common.Sync;
using Forms.FieldProviders;
using Forms.Helpers;
using Forms.Providers;
using Forms.Views;
using Xamarin.Forms;
using ViewModels;
using ViewModels.Infos;

namespace Forms.ViewModels
{
    [ViewType(typeof(EntityListPage))]
    public class InventoryLineViewModel : MultiEntityListViewModel
    {
        #region Fields

        /// <summary>
        /// Compares quantity with the serial number count; when false, the add command on the
        /// serial numbers section shows the limit alert instead of the picker.
        /// </summary>
        private bool _serialNumberButtonEnabled = false;
        /// <summary>
        /// True only when the line's inventory is serialized, and then a serial numbers section is
        /// shown even when the line has no serial numbers yet.
        /// </summary>
        private bool _displaySerialNumberSection = false;

        /// <summary>
        /// Number of cells in the serial numbers section at the last grouping; compared with the
        /// line quantity to gate adding more.
        /// </summary>
        private int _serialNumberCount = 0;

        /// <summary>
        /// Every load re-reads the line by this id, and it is also passed to the coverage checks
        /// and to serial number selection.
        /// </summary>
        private readonly int _orderLineId;
        private double _quantityLimit = 0;
        private Order _order;
        private OrderSegment _orderSegment;
        private OrderLine _orderLine;
        /// <summary>
        /// Found by property name after each load; the quantity cell's ValueChanged handler must be
        /// removed before the cell is replaced or released.
        /// </summary>
        private EntityDecimalCellViewModel _quantityCell = null;
        private EntityDecimalCellViewModel _unitPriceCell = null;
        private EntityDecimalCellViewModel _unitCostCell = null;
        /// <summary>
        /// Attachments of the line's inventory from the last load; the attachment section's
        /// delete-all command acts on this list.
        /// </summary>
        private List<Attachment> _inventoryAttachments;
        #endregion

        #region Properties

        public OrderLine OrderLineItem
        {
            get => _orderLine;
            set => SetProperty(ref _orderLine, value, OnOrderLineChanged);
        }

        private void OnOrderLineChanged(OrderLine newValue)
        {
            // The page title follows the item number and is empty when the line is cleared.
            SetTitle(newValue == null ? string.Empty : newValue.ItemNumber);
        }

        #endregion

        #region Constructors

        public InventoryLineViewModel(int orderLineId)
            : base()
        {
            _orderLineId = orderLineId;
            SearchEnabled = false;
            // Refresh is enabled only when AppSettings.UseNewSync is true.
            RefreshEnabled = AppSettings.UseNewSync;
        }

        #endregion

        #region Event Handlers

        private void QuantityChanged(object sender, EventArgs e)
        {
            decimal? newValue = _quantityCell?.Value;

            // The edited quantity is copied onto the line, and adding serial numbers stays open
            // only while quantity exceeds those listed; quantity 3 with 2 serials enables it,
            // quantity 2 with 2 disables it.
            OrderLineItem.Quantity = (double)newValue.Value;

            _serialNumberButtonEnabled = (OrderLineItem.Quantity > _serialNumberCount);
        }

        /// <summary>
        /// A pick at index 0 or below means no repair item, so the line goes back to its normal
        /// price; otherwise the chosen equipment's parts coverage decides between a free line and
        /// the original price. Either way the resulting unit price is then written into the price
        /// cell.
        /// </summary>
        private async void RiPicker_OnSelectedIndexChange(object sender, EventArgs e)
        {
            var riPicker = sender as RepairItemPickerCellViewModel<Equipment>;

            if (riPicker == null)
            {
                return;
            }

            // if not repair item selected, sets price back to item normal price
            if (riPicker.SelectedIndex <= 0)
            {
                UpdateOrderLineItemPrice(false);
                await EquipmentRepairItemHelper.Instance.UpdateCoveredOrderLinePrice(OrderLineItem, false);
            }
            else // update parts coverage and price
            {
                // The picker's index maps straight into its item list; ElementAtOrDefault yields
                // null when the index falls outside it.
                var selectedRepairItem = riPicker.GetItems().Cast<Equipment>()?.ElementAtOrDefault(riPicker.SelectedIndex);

                OrderLineItem.CoveredByWarranty = await EquipmentRepairItemHelper.Instance.CheckRepairItemWarrantyCoverageAsync(selectedRepairItem, Coverage.Parts, _orderLineId);

                OrderLineItem.CoveredByContract = await EquipmentRepairItemHelper.Instance.CheckRepairItemContractCoverageAsync(selectedRepairItem, Coverage.Parts, _orderLineId);

                // Either warranty or contract coverage is enough for the line to count as covered.
                bool isCovered = OrderLineItem.CoveredByWarranty.GetValueOrDefault() || OrderLineItem.CoveredByContract.GetValueOrDefault();

                UpdateOrderLineItemPrice(isCovered);

                await EquipmentRepairItemHelper.Instance.UpdateCoveredOrderLinePrice(OrderLineItem, isCovered);
            }

            if (_unitPriceCell != null)
            {
                // The cell's save delay is set to 1 while the new price is written and put back
                // afterwards, so later edits keep their own delay.
                var saveOnEntryDelayInMilliseconds = _unitPriceCell.SaveOnEntryDelayInMilliseconds;

                _unitPriceCell.SaveOnEntryDelayInMilliseconds = 1;
                // A line with no unit price shows 0 in the cell.
                _unitPriceCell.Value = OrderLineItem.UnitPrice.HasValue ? (decimal)OrderLineItem.UnitPrice.Value : 0;

                if (OrderLineItem.UnitPrice.HasValue)
                {
                    while (_unitPriceCell.Value != (decimal)OrderLineItem.UnitPrice.Value)
                    {
                        System.Threading.Thread.Sleep(5);
                    }
                }

                _unitPriceCell.SaveOnEntryDelayInMilliseconds = saveOnEntryDelayInMilliseconds;
                _unitPriceCell.TriggerValueBinding();
            }
        }

        /// <summary>
        /// A covered line becomes free: suggested and unit price 0 and discount 100, with the
        /// coverage flags left as the caller set them. An uncovered line clears both flags, takes
        /// OriginalPrice back and drops the discount to 0.
        /// </summary>
        private void UpdateOrderLineItemPrice(bool isCovered)
        {
            if (!isCovered)
            {
                OrderLineItem.CoveredByWarranty = false;
                OrderLineItem.CoveredByContract = false;
            }

            OrderLineItem.SuggestedPrice = isCovered ? 0 : OrderLineItem.OriginalPrice;
            OrderLineItem.UnitPrice = isCovered ? 0 : OrderLineItem.OriginalPrice;
            OrderLineItem.DiscountPercent = isCovered ? 100 : 0;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Loads the line with its segment and item and shows the part fields (editable while the
        /// segment takes changes), the line's checklist, the serial numbers of a serialized item
        /// on the line and the item's attachments.
        /// </summary>
        protected override async Task LoadDataAction()
        {
            // Each load starts again from the stored line; if it cannot be read, an alert is shown
            // and the sections are left as they were.
            OrderLineItem = await DM.CDB.GetByIdAsync<OrderLine>(_orderLineId);
            if (OrderLineItem == null)
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileDataLoadFailedHeader, LLR.Instance.MobileDataLoadFailedError, LLR.Instance.Ok);
                return;
            }

            // The checklist cell reads the line's inspection and result, as the checklist list loads them.
            OrderLineItem.Inspection = await DM.CDB.GetByIdAsync<Inspection>(OrderLineItem.InspectionId);
            OrderLineItem.InspectionResult = await DM.CDB.GetByIdAsync<InspectionResult>(OrderLineItem.InspectionResultId);
            // The segment and its status are loaded before the cells are built; with no segment
            // the cells are built as not editable.
            _orderSegment = await DM.CDB.GetByIdAsync<OrderSegment>(OrderLineItem.OrderSegmentId);
            if (_orderSegment != null)
            {
                _orderSegment.OrderSegmentStatus = await DM.CDB.GetByIdAsync<OrderSegmentStatus>(_orderSegment.OrderSegmentStatusId);
            }
            // The order comes from the cached OrderId, not from the line.
            _order = await DM.CDB.GetByIdAsync<Order>(ViewModelCache.Instance.OrderId);
            var inventory = await DM.CDB.GetByIdAsync<Inventory>(OrderLineItem.InventoryId);

            var visibilitySettings = await OrderLineItem.GetFieldVisibilitySettingsForModel();
            var cells = (await OrderLineItem.InventoryLineCellViewModels(ViewModelCache.Instance.OrderId, visibilitySettings, _orderSegment?.CanEditAndAddOrderLines() ?? false))
                .Cast<ICellViewModel>().ToList();

            // Removing the handler from the previous quantity cell first stops a reload from
            // leaving it attached to a cell that is no longer shown.
            if (_quantityCell != null)
            {
                _quantityCell.ValueChanged -= QuantityChanged;
            }
            _quantityCell = cells.OfType<EntityDecimalCellViewModel>().FirstOrDefault(x => x.PropertyName == nameof(OrderLine.Quantity));
            if (_quantityCell != null)
            {
                _quantityCell.ValueChanged += QuantityChanged;
            }
            _unitPriceCell = cells.OfType<EntityDecimalCellViewModel>().FirstOrDefault(x => x.PropertyName == nameof(OrderLine.UnitPrice));
            _unitCostCell = cells.OfType<EntityDecimalCellViewModel>().FirstOrDefault(x => x.PropertyName == nameof(OrderLine.UnitCost));
            foreach (var riPicker in cells.OfType<RepairItemPickerCellViewModel<Equipment>>())
            {
                // Removing before adding keeps the handler from being attached twice if the same
                // picker cell comes back on a reload.
                riPicker.SelectedIndexChanged -= RiPicker_OnSelectedIndexChange;
                riPicker.SelectedIndexChanged += RiPicker_OnSelectedIndexChange;
            }

            // A checklist cell is added when the inventory has a default checklist or the line
            // already has a checklist result.
            if (inventory?.DefaultChecklistInspectionId != null || OrderLineItem.InspectionResultId != null)
            {
                cells.Add(CellProvider.Instance.GetChecklistCellViewModel(OrderLineItem, inventory?.IsChecklistInspectionRequired ?? false, true));
            }

            _displaySerialNumberSection = inventory?.Serialized == true;
            if (_displaySerialNumberSection)
            {
                // Only this line's serial numbers not marked deleted become cells.
                var serialNumbers = await DM.CDB.QueryAsync<SerialNumber>("SELECT * FROM SerialNumber WHERE OrderLineId = ? AND IsDeleted = 0", _orderLineId);
                cells.AddRange(serialNumbers.Select(x => CellProvider.Instance.GetSerialNumberCellViewModel(x)));
            }

            // Attachments linked to the inventory, skipping deleted links and deleted attachments;
            // with no inventory the list is empty.
            _inventoryAttachments = inventory == null ? new List<Attachment>() : await DM.CDB.QueryAsync<Attachment>(
                "SELECT a.* FROM Attachment AS a INNER JOIN InventoryAttachment AS ia ON a.Id = ia.AttachmentId " +
                "WHERE ia.InventoryId = ? AND ia.IsDeleted = 0 AND a.IsDeleted = 0", inventory.Id);
            foreach (var attachment in _inventoryAttachments)
            {
                var cell = CellProvider.Instance.GetAttachmentCellViewModel(attachment, "inventory attachment", null, false, this);
                // This fixed group id is what PerformGrouping matches to build the attachment
                // section.
                cell.GroupID = "inventory attachment";
                cells.Add(cell);
            }

            await PerformGrouping(cells);
        }

        /// <summary>
        /// Cells are bucketed by GroupID: blank goes to details, the checklists label to
        /// checklists, the inventory attachment id to attachments, and any other id to a serial
        /// numbers section. Each bucket makes one section, and a serialized line with no serial
        /// number cells still gets an empty serial numbers section so numbers can be added.
        /// </summary>
        protected override Task PerformGrouping(IEnumerable<ICellViewModel> cells)
        {
            var sections = CreateSectionCollection().ToList();

            SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>> serialNumbersCells = null;
            foreach (var grouping in cells.ToLookup(x => x.GroupID))
            {
                SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>> section = null;

                if (String.IsNullOrWhiteSpace(grouping.Key))
                {
                    section = CreateSection(LLR.Instance.MobileDetails, (int)GroupSortOrder.Details, grouping);
                }
                else if (grouping.Key == LLR.Instance.Checklists)
                {
                    section = CreateSection(LLR.Instance.Checklists, (int)GroupSortOrder.Checklists, grouping);
                }
                else if (grouping.Key == "inventory attachment")
                {
                    section = CreateSection(LLR.Instance.MobileAttachment, (int)GroupSortOrder.Photos, grouping);
                    section.Icon = FontIconHelper.Instance.TrashCan;
                    // The delete-all command acts on the attachment list from the last load, not
                    // on the cells in the section.
                    section.PrimaryCommand = new AsyncRelayCommand(async (t) => await DeleteAllAttachments(_inventoryAttachments));
                }
                else
                {
                    section = serialNumbersCells = CreateSection(LLR.Instance.SerialNumbers, (int)GroupSortOrder.SerialNumbers, grouping);
                }

                sections.Add(section);
            }

            if (_displaySerialNumberSection && serialNumbersCells == null)
            {
                sections.Add(serialNumbersCells = CreateSection(LLR.Instance.SerialNumbers, (int)GroupSortOrder.SerialNumbers, null));
            }

            if (serialNumbersCells != null)
            {
                // The section's cell count is handed to the quantity cell's handler and compared
                // with the quantity; 2 serials with quantity 5 enable adding, 5 with 5 do not.
                _serialNumberCount = serialNumbersCells.Count();
                var quantityValueHandler = _quantityCell?.ValueHandler as QuantityValueHandler;
                if (quantityValueHandler != null)
                {
                    quantityValueHandler.SerialNumberCount = _serialNumberCount;
                }

                _serialNumberButtonEnabled = (_serialNumberCount < OrderLineItem.Quantity);

                serialNumbersCells.Icon = FontIconHelper.Instance.Add;
                serialNumbersCells.PrimaryCommand = new AsyncRelayCommand(SelectSerialNumbers);
            }

            return ResetAsync(sections);
        }
        
        /// <summary>
        /// A new command is created each time the property is read.
        /// </summary>
        public override IAsyncCommand RefreshCommand => new AsyncRelayCommand(PullToRefresh);

        private async Task PullToRefresh(CancellationToken token = default(CancellationToken))
        {
            // Cells whose related record is missing are gathered, and the first missing repair
            // item, status and cost type ids (null when absent) go to the sync refresh; with
            // nothing missing the refresh is finished at once.
            if (await SyncHelper.InitiatePullToRefresh(this))
            {
                List<IPropertyCellViewModel> cellsList = new List<IPropertyCellViewModel>();

                foreach (var section in Source)
                {
                    cellsList.AddRange(section.SelectWhere(x => x as IPropertyCellViewModel, x => x?.IsDataMissing == true));
                }
                if (cellsList.Any())
                {
                    int? repairItemId = cellsList.WhereSelect(x => x.PropertyName == "RepairItemId", x => x.MissingDataId).FirstOrDefault();
                    int? orderLineStatusId = cellsList.WhereSelect(x => x.PropertyName == "OrderLineStatusId", x => x.MissingDataId).FirstOrDefault();
                    int? SMCostTypeId = cellsList.WhereSelect(x => x.PropertyName == "SMCostTypeId", x => x.MissingDataId).FirstOrDefault();

                    await SyncDataController.Instance.RefreshInventoryLine(repairItemId, orderLineStatusId, SMCostTypeId);
                }
                else
                {
                    SyncDataController.Instance.FinishPullToRefresh();
                }
            }
            // Whatever the sync outcome, the refresh state is reset and the screen reloads.
            SyncHelper.ResetPullToRefresh(this);
            await LoadData();
        }

        private async Task SelectSerialNumbers(CancellationToken token = default(CancellationToken))
        {
            // Once the limit is reached, the alert shows the line quantity and no picker opens.
            if (!_serialNumberButtonEnabled)
            {
                var detail = string.Format(LLR.Instance.MobileInventoryLimitReachedBody, OrderLineItem?.Quantity);

                await FormsDialoger.Instance.DisplayAlert(
                    LLR.Instance.MobileInventoryLimitReachedTitle,
                    detail,
                    LLR.Instance.Dismiss);

                return;
            }

            var section = Contents.LastOrDefault();
            // The number to pick is the quantity, truncated to a whole number, minus the cells in
            // the last section shown; quantity 5 with 2 listed asks for 3.
            int quantity = (int)(OrderLineItem?.Quantity ?? -1) - (section == null ? 0 : section.Count());
            
            await EntityCreator.SelectSerialNumbers(OrderLineItem.InventoryId.GetValueOrDefault(), OrderLineItem.SourceWarehouseId.GetValueOrDefault(), _orderLineId, quantity);
        }

        public override Task OnViewAppearing()
        {
            // Coming back from a picker only clears the flag, skipping the delete toggle and the
            // base appearing step.
            if (MobileApp.CurrentApp.IsPickerScreenShowing)
            {
                MobileApp.CurrentApp.IsPickerScreenShowing = false;
                return Task.CompletedTask;
            }

            //enables the serial numbers delete upon swipe
            this.ToggleDeleteMessage(this, "SerialNumberDelete", null).ConfigureAwait(false);
            return base.OnViewAppearing();
        }

        public override Task OnViewDisappearing()
        {
            // While a picker is open, the page keeps its state and swipe-to-delete stays as it is.
            if (MobileApp.CurrentApp.IsPickerScreenShowing)
            {
                return Task.CompletedTask;
            }
            //disable the serial number delete upon swipe
            this.ToggleDeleteMessage(this, "SerialNumberDelete", null).ConfigureAwait(false);
            return base.OnViewDisappearing();
        }
        
        protected override void ReleaseManagedResources()
        {
            // Unhooking the quantity handler means the cell no longer calls back into this view
            // model once it is released.
            if (_quantityCell != null)
            {
                _quantityCell.ValueChanged -= QuantityChanged;
            }
            _quantityCell = null;
            _unitPriceCell = null;

            _orderLine = null;
            _orderSegment = null;
            _order = null;

            base.ReleaseManagedResources();
        }

        #endregion

    }
}
