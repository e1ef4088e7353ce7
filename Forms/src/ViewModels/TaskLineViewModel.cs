/*
 * Shows one order line as an editable task-line page. Loading reads the line by id, then its
 * inspection and result, its segment and that segment's status, the order from the shared cache,
 * and the task. It then builds the cells and groups them into a details section and a checklist
 * section. Choosing a repair item in an equipment picker re-checks warranty and contract coverage,
 * resets the line's prices and pushes the new unit price into its cell. Pull-to-refresh asks sync
 * for the ids that cells report missing, then reloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Forms.FieldProviders;
using Forms.Helpers;
using Forms.Providers;
using Common.Attributes;
using Common.Database;
using Common.Extensions;
using Common.Helpers;
using Common.Models.Generated;
using Common.Sync;
using ViewModels;
using ViewModels.Infos;

namespace Forms.ViewModels
{
	/// <summary>
	/// Page for a single order line; only the id is kept at construction, and each load reads the
	/// line afresh from the local database.
	/// </summary>
	[ViewType(typeof(Views.EntityListPage), null, null, 1, true, null, false, false, false, false, true, true, false)]
	public class TaskLineViewModel : MultiEntityListViewModel
	{
        /// <summary>
        /// Used both to load the line and as the line id passed to the coverage checks when a
        /// repair item is picked.
        /// </summary>
        private readonly int _orderLineId;
        private Order _order;
        private OrderSegment _orderSegment;
        private OrderLine _orderLine;
        private Common.Models.Generated.Task _task;

        public OrderLine OrderLineData
        {
            get => _orderLine;
            // Assigning through SetProperty runs OnOrderLineChanged, which retitles the page with
            // the item number, or an empty title when the line is null.
            set => SetProperty(ref _orderLine, value, OnOrderLineChanged);
        }

        /// <summary>
        /// Looked up by property name among the built cells during load; each stays null when no
        /// such decimal cell was produced.
        /// </summary>
        EntityDecimalCellViewModel _unitPriceCell;
        EntityDecimalCellViewModel _unitCostCell;
        EntityDecimalCellViewModel _quantityCell;

        private void OnOrderLineChanged(OrderLine newValue)
        {
            SetTitle(OrderLineData == null ? string.Empty : OrderLineData.ItemNumber);
        }

        public TaskLineViewModel(int orderLineId)
        {
            _orderLineId = orderLineId;
            SearchEnabled = false;
            // Search is switched off, and refresh is offered only when the new sync setting is on.
            RefreshEnabled = AppSettings.UseNewSync;
        }

        /// <summary>
        /// Loads the line with its segment and task and shows the task fields, editable while the
        /// segment takes changes, with the line's checklist when the task has one.
        /// </summary>
        protected override async System.Threading.Tasks.Task LoadDataAction()
        {
            OrderLineData = await DM.CDB.GetByIdAsync<OrderLine>(_orderLineId);
            // A missing line shows a load-failure alert and stops here, so no cells are built or
            // grouped.
            if (OrderLineData == null)
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileDataLoadFailedHeader, LLR.Instance.MobileDataLoadFailedError, LLR.Instance.Ok);
                return;
            }

            // The checklist cell reads the line's inspection and result, as the checklist list loads them.
            OrderLineData.Inspection = await DM.CDB.GetByIdAsync<Inspection>(OrderLineData.InspectionId);
            OrderLineData.InspectionResult = await DM.CDB.GetByIdAsync<InspectionResult>(OrderLineData.InspectionResultId);
            _orderSegment = await DM.CDB.GetByIdAsync<OrderSegment>(OrderLineData.OrderSegmentId);
            if (_orderSegment != null)
            {
                // The status is attached to the segment before CanEditAndAddOrderLines is called
                // on it below.
                _orderSegment.OrderSegmentStatus = await DM.CDB.GetByIdAsync<OrderSegmentStatus>(_orderSegment.OrderSegmentStatusId);
            }
            // The order id comes from the shared ViewModelCache, not from the line.
            _order = await DM.CDB.GetByIdAsync<Order>(ViewModelCache.Instance.OrderId);
            _task = await DM.CDB.GetByIdAsync<Common.Models.Generated.Task>(OrderLineData.TaskId);

            var visibilitySettings = await OrderLineData.GetFieldVisibilitySettingsForModel();
            // When no segment was found, false is passed for the edit flag.
            var cells = (await OrderLineData.TaskLineCellViewModels(ViewModelCache.Instance.OrderId, _task, visibilitySettings, _orderSegment?.CanEditAndAddOrderLines() ?? false))
                .Cast<ICellViewModel>().ToList();

            _unitPriceCell = cells.OfType<EntityDecimalCellViewModel>().FirstOrDefault(x => x.PropertyName == nameof(OrderLine.UnitPrice));
            _unitCostCell = cells.OfType<EntityDecimalCellViewModel>().FirstOrDefault(x => x.PropertyName == nameof(OrderLine.UnitCost));
            _quantityCell = cells.OfType<EntityDecimalCellViewModel>().FirstOrDefault(x => x.PropertyName == nameof(OrderLine.Quantity));
            foreach (var riPicker in cells.OfType<RepairItemPickerCellViewModel<Equipment>>())
            {
                // Removing before adding means a reload never attaches the handler twice to the
                // same picker instance.
                riPicker.SelectedIndexChanged -= RiPicker_OnSelectedIndexChange;
                riPicker.SelectedIndexChanged += RiPicker_OnSelectedIndexChange;
            }

            // A checklist cell is added when the task names a default checklist or the line
            // already has a result; without a task, the checklist is not marked required.
            if (_task?.DefaultChecklistInspectionId != null || OrderLineData.InspectionResultId != null)
            {
                cells.Add(CellProvider.Instance.GetChecklistCellViewModel(OrderLineData, _task?.IsChecklistInspectionRequired ?? false, true));
            }

            await PerformGrouping(cells);
        }

		protected override async System.Threading.Tasks.Task PerformGrouping(IEnumerable<ICellViewModel> cells)
		{
			// Starts from the base sections and adds one section per GroupID. A blank key becomes
			// the details section at index 0, and every other key becomes a checklist section at
			// index 1.
			var source = new List<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>(CreateSectionCollection());
			var lookup = cells.ToLookup(x => x.GroupID);
			foreach (var item in lookup)
			{
				if (String.IsNullOrWhiteSpace(item.Key))
					source.Add(CreateSection(LLR.Instance.MobileDetails, 0, item));
				else
					source.Add(CreateSection(LLR.Instance.Checklists, 1, item));
			}
			await ResetAsync(source);
		}

        private async void RiPicker_OnSelectedIndexChange(object sender, EventArgs e)
        {
            // Events from any other sender are ignored.
            if (!(sender is RepairItemPickerCellViewModel<Equipment> riPicker))
            {
                return;
            }

            //If index is not 0 that means a selection was made and not "none"
            if (riPicker.SelectedIndex <= 0)
            {
                // With no selection, both coverage flags are cleared and the original price is
                // restored.
                UpdateOrderLineItemPrice(false);
                await EquipmentRepairItemHelper.Instance.UpdateCoveredOrderLinePrice(OrderLineData, false);
            }
            else
            {
                // ElementAtOrDefault yields null when the selected index is past the end of the
                // item list.
                var selectedRepairItem = riPicker.GetItems().Cast<Equipment>()?.ElementAtOrDefault(riPicker.SelectedIndex);
                OrderLineData.CoveredByWarranty = await EquipmentRepairItemHelper.Instance.CheckRepairItemWarrantyCoverageAsync(selectedRepairItem, Coverage.Labor, _orderLineId);
                OrderLineData.CoveredByContract = await EquipmentRepairItemHelper.Instance.CheckRepairItemContractCoverageAsync(selectedRepairItem, Coverage.Labor, _orderLineId);
                // Coverage by either warranty or contract counts, and a null flag counts as not
                // covered.
                var isCovered = OrderLineData.CoveredByWarranty.GetValueOrDefault() || OrderLineData.CoveredByContract.GetValueOrDefault();
                UpdateOrderLineItemPrice(isCovered);
                await EquipmentRepairItemHelper.Instance.UpdateCoveredOrderLinePrice(OrderLineData, isCovered);
            }

            if (!(_unitPriceCell is null))
            {
                // The save delay is set to 1 ms while the recalculated price is written into the
                // cell. Afterwards the previous delay is restored and the value binding is
                // triggered again.
                var saveOnEntryDelay = _unitPriceCell.SaveOnEntryDelayInMilliseconds;
                _unitPriceCell.SaveOnEntryDelayInMilliseconds = 1;
                // A null unit price is shown as zero.
                _unitPriceCell.Value = OrderLineData.UnitPrice.HasValue ? (decimal)OrderLineData.UnitPrice : Decimal.Zero;
                if (OrderLineData.UnitPrice.HasValue)
                    while (_unitPriceCell.Value != (decimal?)OrderLineData.UnitPrice)
                        System.Threading.Thread.Sleep(5);
                _unitPriceCell.SaveOnEntryDelayInMilliseconds = saveOnEntryDelay;
                _unitPriceCell.TriggerValueBinding();
            }

        }

        /// <summary>
        /// Example: with OriginalPrice 50 and covered, suggested and unit prices become 0 and the
        /// discount 100. When not covered, both prices become 50, the discount becomes 0 and both
        /// coverage flags are cleared.
        /// </summary>
        private void UpdateOrderLineItemPrice(bool isCovered)
        {
            if (!isCovered)
            {
                OrderLineData.CoveredByWarranty = false;
                OrderLineData.CoveredByContract = false;
            }
            OrderLineData.SuggestedPrice = isCovered ? 0 : OrderLineData.OriginalPrice;
            OrderLineData.UnitPrice = isCovered ? 0 : OrderLineData.OriginalPrice;
            OrderLineData.DiscountPercent = isCovered ? 100 : 0;
        }

        public override IAsyncCommand RefreshCommand => new AsyncRelayCommand(PullToRefresh);

        private async System.Threading.Tasks.Task PullToRefresh(CancellationToken token = default)
        {
            // Missing-data handling runs only when the sync helper reports the refresh as started.
            var result = await SyncHelper.InitiatePullToRefresh(this);
            if(result)
            {
                var missingData = Source.SelectWhere(x => x as IPropertyCellViewModel, x => x.IsDataMissing);
                if (missingData.Any())
                {
                    // Each id is the missing id of the first cell with that property name, or the
                    // default when no such cell is missing data.
                    var repairItemId = missingData.WhereSelect(x => x.PropertyName == "RepairItemId", x => x.MissingDataId).FirstOrDefault();
                    var orderLineStatusId = missingData.WhereSelect(x => x.PropertyName == "OrderLineStatusId", x => x.MissingDataId).FirstOrDefault();
                    var orderSegmentId = missingData.WhereSelect(x => x.PropertyName == "OrderSegmentId", x => x.MissingDataId).FirstOrDefault();
                    var smCostTypeId = missingData.WhereSelect(x => x.PropertyName == "SMCostTypeId", x => x.MissingDataId).FirstOrDefault();
                    await SyncDataController.Instance.RefreshTaskLine(repairItemId, orderLineStatusId, orderSegmentId, smCostTypeId);
                }
                else
                {
                    SyncDataController.Instance.FinishPullToRefresh();
                }
            }
            SyncHelper.ResetPullToRefresh(this);

            // The page reloads whether or not the refresh ran.
            await LoadData();
        }
    }
}
