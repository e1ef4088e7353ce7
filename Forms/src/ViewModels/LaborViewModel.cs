/*
 * Shows one labour entry and its technician order line as two grouped sections of editable cells,
 * loaded from the local database. LoadData builds the entry's cells and the line's cells, hooks
 * the technician and repair-item pickers, and hands everything to PerformGrouping, which splits
 * the cells by GroupID into sections and resets the list. Changing the technician moves the entry
 * onto a technician line for that technician. Changing the repair item re-points or reprices the
 * line. Both write the new ids straight into the ActualTime table. The view subscribes to a
 * line-switch message while visible, and pull-to-refresh syncs missing lookup data before loading
 * again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common.Models;
using Common.Models.Generated;
using Common.Sync;
using Common.Helpers;
using Common.Database;
using Common.Extensions;
using Forms.FieldProviders;
using Forms.Helpers;
using Forms.Views;
using SQLite;
using Common.Attributes;
using Common;
using Common.Factory;
using ViewModels;
using ViewModels.Infos;

namespace Forms.ViewModels
{
    /// <summary>
    /// Sections come from PerformGrouping: the labour entry section under the actual-time header
    /// key first, then the order-line section built by OrderLineCellCollectionViewModel.
    /// </summary>
    [ViewType(typeof(EntityListPage), null, typeof(LaborGroupHeaderSelector))]
    public class LaborViewModel : GroupedListViewModel<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>, SectionInfo<ICellViewModel>, ICellViewModel, CollectionPageInfo<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>>
    {
        /// <summary>
        /// GroupID tag put on every order-line cell so PerformGrouping can tell them apart from the
        /// labour entry's cells, which carry the actual-time header key.
        /// </summary>
        private const string SecondarySectionCell = "SecondarySectionCell";
        /// <summary>
        /// Read once in the constructor. When true, the technician and repair-item handlers first
        /// look for a technician line matching technician, segment and repair item before creating
        /// one; when false, the technician handler always creates a new line.
        /// </summary>
        private bool _allowManyAts;
        /// <summary>
        /// Id of the shown ActualTime; the handlers reload the record from the database by this id
        /// instead of relying only on Time.
        /// </summary>
        private readonly int _actualTimeId;
        /// <summary>
        /// Taken from ViewModelCache on every LoadData and passed to the cell builders and the
        /// order-line section.
        /// </summary>
        private int _orderId;
        /// <summary>
        /// Kept so the repair-item handler can push the line's new unit price into the visible
        /// cell; stays null when the line has no UnitPrice cell.
        /// </summary>
        private EntityDecimalCellViewModel _unitPriceCell;
        private EntityDecimalCellViewModel _unitCostCell;
        /// <summary>
        /// Rebuilt by every PerformGrouping; the repair-item handler resets the list from it when
        /// the entry stays on the same line.
        /// </summary>
        private List<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>> _groupedSectionCollectionList;

        /// <summary>
        /// Index of the last technician accepted; the overlap check puts the picker back to this
        /// index when a new choice is rejected.
        /// </summary>
        private int CurrentTechIndex { get; set; }

        /// <summary>
        /// Time and Line are reloaded by LoadData and by the line-switch message handler; Line is
        /// null when the entry has no order line.
        /// </summary>
        public ActualTime Time;
        public OrderLine Line;

        /// <summary>
        /// Search is off, and refresh is only offered when the new sync is in use.
        /// </summary>
        public LaborViewModel(int actualTimeId) : base(DependencyManager.GetInfo<CollectionPageInfo<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>>(x =>x.CreateCollectionPage<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>()))
        {
            _actualTimeId = actualTimeId;
            SearchEnabled = false;
            _allowManyAts = SettingsAbstraction.Instance.AllowManyActualTimesPerTechLine;
            RefreshEnabled = AppSettings.UseNewSync;
        }

        /// <summary>
        /// Loads the labour entry and its technician line: the entry's fields first, then the
        /// line's, each editable while the segment takes changes and the rights allow it (a new
        /// entry also with the create right).
        /// </summary>
        public override async Task LoadData()
        {
            Time = await DM.CDB.GetByIdAsync<ActualTime>(_actualTimeId);
            // With no stored record, the user is alerted and loading stops, leaving the current
            // sections untouched.
            if (Time == null)
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileDataLoadFailedHeader, LLR.Instance.MobileDataLoadFailedError, LLR.Instance.Ok);
                return;
            }

            _orderId = ViewModelCache.Instance.OrderId;
            Line = await DM.CDB.GetByIdAsync<OrderLine>(Time.ActualOrderLineId);
            // The segment is only looked up when a line exists; its status is fetched and attached
            // before the editability check below.
            var segment = Line == null ? null : await DM.CDB.GetByIdAsync<OrderSegment>(Line.OrderSegmentId);
            if (segment != null)
            {
                segment.OrderSegmentStatus = await DM.CDB.GetByIdAsync<OrderSegmentStatus>(segment.OrderSegmentStatusId);
                Line.OrderSegment = segment;
            }
            // No segment, either because there is no line or none was found, means no cell is
            // editable.
            var editable = segment?.CanEditAndAddOrderLines() ?? false;
            var baseEditRight = PermissionManager.Instance.HasRight<ActualTime>(RightAction.Edit);
            var visibilitySettings = await Time.GetFieldVisibilitySettingsForModel(otherTypesForFVSQuery: new[] { nameof(OrderLine) });

            // Each cell of the entry is tagged with the actual-time header key so it lands in the
            // first section.
            var timeCells = (await Time.CellViewModels(_orderId, visibilitySettings, AllowEditNewForId(editable, baseEditRight, Time.Id))).Cast<ICellViewModel>().ToList();
            timeCells.ForEach(x => x.GroupID = LLR.Instance.ActualTimeHeaderKey);
            // Removing the handler before adding it keeps at most one subscription per picker, and
            // the picker's current index becomes the baseline for rejecting overlaps.
            foreach (var techPicker in timeCells.OfType<EntityPickerViewModel<ServiceTech>>())
            {
                CurrentTechIndex = techPicker.SelectedIndex;
                techPicker.SelectedIndexChanged -= TPicker_OnSelectedIndexChanged;
                techPicker.SelectedIndexChanged += TPicker_OnSelectedIndexChanged;
            }

            var lineCells = new List<ICellViewModel>();
            if (Line != null)
            {
                lineCells.AddRange(await Line.GetTechLineCellViewModels(_orderId, visibilitySettings, AllowEditNewForId(editable, baseEditRight, Line.Id)));
                lineCells.ForEach(x => x.GroupID = SecondarySectionCell);
                // Cells are found by property name; either lookup yields null when the line has no
                // such cell.
                _unitPriceCell = lineCells.OfType<EntityDecimalCellViewModel>().FirstOrDefault(x => x.PropertyName == nameof(OrderLine.UnitPrice));
                _unitCostCell = lineCells.OfType<EntityDecimalCellViewModel>().FirstOrDefault(x => x.PropertyName == nameof(OrderLine.UnitCost));
                foreach (var riPicker in lineCells.OfType<RepairItemPickerCellViewModel<Equipment>>())
                {
                    riPicker.SelectedIndexChanged -= RiPicker_OnSelectedIndexChange;
                    riPicker.SelectedIndexChanged += RiPicker_OnSelectedIndexChange;
                }
            }

            // The entry's cells go first and the line's cells after them; grouping keeps the two
            // sets apart by GroupID.
            await PerformGrouping(timeCells.Concat(lineCells));
        }

        protected override async Task PerformGrouping(IEnumerable<ICellViewModel> cells)
        {
            // The old list is emptied before being replaced, so nothing still holding it keeps
            // stale sections.
            if (_groupedSectionCollectionList != null)
            {
                _groupedSectionCollectionList.Clear();
            }
            _groupedSectionCollectionList = CreateSectionCollection().ToList();

            var actualTimeCells = cells.Where(x => x.GroupID == LLR.Instance.ActualTimeHeaderKey);

            // A section is added only when it has cells, so an entry without a line shows only its
            // own section.
            if (actualTimeCells.Any())
            {
                _groupedSectionCollectionList.Add(CreateSection(LLR.Instance.ActualTimeHeaderKey, actualTimeCells));
            }

            var orderLineCells = cells.Where(x => x.GroupID == SecondarySectionCell);
            if (orderLineCells.Any())
            {
                _groupedSectionCollectionList.Add(OrderLineCellCollectionViewModel.CreatePropertyCellCollection(_orderId, _actualTimeId, Line, orderLineCells, false));
            }

            // The list is rebuilt from scratch on each call.
            await ResetAsync(_groupedSectionCollectionList);
        }

        private bool AllowEditNewForId(bool allowEditWithRights, bool baseEditRight, int recordId)
        {
            // && binds tighter than ||, so the result is editable && (edit right || (add right in
            // progress && id < 0)). Example: editable segment, no edit right, add right held: id
            // -3 gives true, id 12 gives false. A non-editable segment always gives false.
            return allowEditWithRights &&
                   (baseEditRight || PermissionManager.Instance.HasRight<ActualTime>(RightAction.Add, RightState.InProgress) &&
                    recordId < 0);
        }

        private async void TPicker_OnSelectedIndexChanged(object sender, EventArgs e)
		{
			var techPicker = sender as EntityPickerViewModel<ServiceTech>;
			if (techPicker == null)
			{
				return;
			}

			// The picker is disabled while the change is worked through, and re-enabled on the
			// exits that keep the page.
			techPicker.IsEnabled = false;

			// The selected index is mapped into the picker's items; no items or an out-of-range
			// index gives null, and the handler re-enables the picker and stops.
			var tech = techPicker.GetItems()?.Cast<ServiceTech>().ElementAtOrDefault(techPicker.SelectedIndex);
			if (tech == null)
			{
				techPicker.IsEnabled = true;
				return;
			}
			int techId = tech.Id;

			// Overlap is checked on a freshly loaded copy of the entry with only the new
			// technician assigned; that copy is not saved.
			if (SettingsAbstraction.Instance.MobileCheckLaborOverlap)
			{
				var timeToCheck = await DM.CDB.GetByIdAsync<ActualTime>(techPicker.EntityId);
				timeToCheck.ServiceTechId = techId;
				var overlappingLabor = (await timeToCheck.GetOverlappingLabor());
				if (overlappingLabor.Any())
				{
					// The handler is detached while the old index is restored, so putting the
					// selection back does not run this handler again; then the conflict alert is
					// shown.
					techPicker.SelectedIndexChanged -= TPicker_OnSelectedIndexChanged;
					techPicker.SelectedIndex = CurrentTechIndex;
					techPicker.SelectedIndexChanged += TPicker_OnSelectedIndexChanged;
					techPicker.IsEnabled = true;
					await LaborHelper.DisplayLaborConflictAlert(Line.Id, overlappingLabor);
					return;
				}
			}

			// The accepted choice becomes the new baseline for later rollbacks.
			CurrentTechIndex = techPicker.SelectedIndex;

			// The new technician line goes into the current order's first open segment, not
			// necessarily the segment of the old line.
			OrderSegment segment = await ViewModelCache.Instance.CurrentOrder.GetFirstOpenOrderSegment();

			// The repair item is carried over from the entry's current line; repairItemId is null
			// when that line has none.
			var time = await DM.CDB.FindAsync<ActualTime>(_actualTimeId);
			var line = await DM.CDB.GetByIdAsync<OrderLine>(time.ActualOrderLineId);
			var repairItem = await DM.CDB.GetByIdAsync<RepairItem>(line.RepairItemId);
			int? repairItemId = repairItem?.Id;
			OrderLine newOrderLine;
			if (_allowManyAts)
			{
				// Example: technician 7, segment 3, no repair item matches only a ServiceTech line
				// of technician 7 in segment 3 whose RepairItemId is null.
				OrderLine serviceTechLine = await DM.CDB.FindAsync<OrderLine>(x => x.ServiceTechId == techId && x.LineType == "ServiceTech" && x.OrderSegmentId == segment.Id && x.RepairItemId == repairItemId);
				if (serviceTechLine == null)
				{
					serviceTechLine = await EntityCreator.CreateServiceTechLine(segment.Id, techId, repairItemId);
				}

				newOrderLine = serviceTechLine;
			}
			else
			{
				newOrderLine = await EntityCreator.CreateServiceTechLine(segment.Id, techId, repairItemId);
			}

			if (newOrderLine == null)
			{
				return;
			}

			// Both the in-memory entry and its stored row get the new line id and technician, so
			// the reload that follows reads them back.
			Time.ActualOrderLineId = newOrderLine.Id;
			Time.ServiceTechId = techId;

			await DM.CDB.ExecuteAsync(
				$"UPDATE {nameof(ActualTime)} " +
				$"SET {nameof(ActualTime.ActualOrderLineId)} = {newOrderLine.Id}, " +
				$"{nameof(ActualTime.ServiceTechId)} = {techId} " +
				$"WHERE {nameof(ActualTime.Id)} = {Time.Id}");

            techPicker.IsEnabled = true;
            techPicker.SelectedIndexChanged -= TPicker_OnSelectedIndexChanged;
            await Reload(false);
		}

		private async void RiPicker_OnSelectedIndexChange(object sender, EventArgs e)
		{
			var riPicker = sender as RepairItemPickerCellViewModel<Equipment>;
			if (riPicker == null)
			{
				return;
			}

			riPicker.IsEnabled = false;

			// The technician comes from the stored entry; an entry without one gives 0.
			int serviceTechId = (await DM.CDB.FindAsync<ActualTime>(_actualTimeId)).ServiceTechId.GetValueOrDefault();

			// The entry stays on its current line unless it is new (negative id), sits on a
			// ServiceTech line and several entries per technician line are allowed.
			OrderLine newOrderLine = Line;
			// An index of 0 or less is taken as no repair item: the target is a technician line
			// without a repair item, priced as not covered.
			if (riPicker.SelectedIndex <= 0)
			{
				if (Time.Id < 0 && Line.LineType == NonPartLineType.ServiceTech.ToString() && _allowManyAts)
				{
					var serviceTechLine = await DM.CDB.FindAsync<OrderLine>(x =>
						x.ServiceTechId == serviceTechId &&
						x.LineType == NonPartLineType.ServiceTech.ToString() &&
						x.OrderSegmentId == Line.OrderSegmentId.Value &&
						x.RepairItemId == null);
					if (serviceTechLine == null)
					{
						serviceTechLine = await EntityCreator.CreateServiceTechLine(Line.OrderSegmentId.Value, serviceTechId, null);
					}

					newOrderLine = serviceTechLine;
				}

				if (newOrderLine == null)
				{
					return;
				}

				// Passing false clears both coverage flags and restores the original price with no
				// discount.
				UpdateOrderLineItemPrice(ref newOrderLine, false);
				await EquipmentRepairItemHelper.Instance.UpdateCoveredOrderLinePrice(newOrderLine, false);
			}
			else
			{
				// The chosen equipment's repair item on this order is looked up, and one is
				// created when the order has none for it.
				var equipments = riPicker.GetItems().Cast<Equipment>().ToList();
				var equipment = equipments.ElementAtOrDefault(riPicker.SelectedIndex);
				var repairItem = await DM.CDB.FindAsync<RepairItem>(x => x.EquipmentId == equipment.Id && x.OrderId == ViewModelCache.Instance.OrderId);

				if (repairItem == null)
				{
					repairItem = await CreateNewRepairItem(ViewModelCache.Instance.CurrentOrder, equipment);
				}

				if (Time.Id < 0 && Line.LineType == NonPartLineType.ServiceTech.ToString() && _allowManyAts)
				{
					var serviceTechLine = await DM.CDB.FindAsync<OrderLine>(x =>
						x.ServiceTechId == serviceTechId &&
						x.LineType == NonPartLineType.ServiceTech.ToString() &&
						x.OrderSegmentId == Line.OrderSegmentId.Value &&
						x.RepairItemId == repairItem.Id);
					if (serviceTechLine == null)
					{
						serviceTechLine = await EntityCreator.CreateServiceTechLine(Line.OrderSegmentId.Value, serviceTechId, repairItem.Id);
					}

					newOrderLine = serviceTechLine;
				}

				if (newOrderLine == null)
				{
					return;
				}

				OrderLine tempLine = newOrderLine;
				// Labour coverage is checked for warranty and for contract; either one marks the
				// line covered, which prices it at zero with a full discount.
				tempLine.CoveredByWarranty = await EquipmentRepairItemHelper.Instance.CheckRepairItemWarrantyCoverageAsync(equipment, Coverage.Labor, tempLine.Id);
				tempLine.CoveredByContract = await EquipmentRepairItemHelper.Instance.CheckRepairItemContractCoverageAsync(equipment, Coverage.Labor, tempLine.Id);
				bool isCovered = newOrderLine.CoveredByWarranty.GetValueOrDefault() || newOrderLine.CoveredByContract.GetValueOrDefault();
				UpdateOrderLineItemPrice(ref newOrderLine, isCovered);
				await EquipmentRepairItemHelper.Instance.UpdateCoveredOrderLinePrice(newOrderLine, isCovered);
			}

			// Only the line id is written here; the technician stays as it was.
			Time.ActualOrderLineId = newOrderLine.Id;
			await DM.CDB.ExecuteAsync($"UPDATE {nameof(ActualTime)} " +
				$"SET {nameof(ActualTime.ActualOrderLineId)} = {newOrderLine.Id} " +
				$"WHERE {nameof(ActualTime.Id)} = {Time.Id}");

			if (_unitPriceCell != null)
            {
                // This manually overrides the value of the unit price cell so it can be set
                // when the actual time model value could not have been set due to it not being
                // available at the time of setting the value
                var oldDelayTime = _unitPriceCell.SaveOnEntryDelayInMilliseconds;
                _unitPriceCell.SaveOnEntryDelayInMilliseconds = 1;
                // A line without a unit price shows 0.
                _unitPriceCell.Value = Line.UnitPrice.HasValue ? (decimal)Line.UnitPrice.Value : 0M;
                while (Line.UnitPrice.HasValue && _unitPriceCell.Value != (decimal)Line.UnitPrice.Value) {
                    System.Threading.Thread.Sleep(5);
                }

                // The cell's own save delay is put back after the forced value has been taken.
                _unitPriceCell.SaveOnEntryDelayInMilliseconds = oldDelayTime;
            }

			riPicker.IsEnabled = true;
			// When the entry moved to another line, the whole page is reloaded; otherwise the
			// existing sections are reset in place with their updated values.
			if (Line.Id != newOrderLine.Id)
			{
				await Reload(false);
			}
			else
			{
				await ResetAsync(_groupedSectionCollectionList);
			}
		}

		private void UpdateOrderLineItemPrice(ref OrderLine techLine, bool isCovered)
		{
			// Coverage flags are only cleared here; when covered, they stay as the caller set
			// them.
			if (!isCovered)
			{
				techLine.CoveredByWarranty = false;
				techLine.CoveredByContract = false;
			}

			// Example: OriginalPrice 85 and not covered gives suggested 85, unit 85, discount 0;
			// covered gives 0, 0 and 100.
			techLine.SuggestedPrice = isCovered ? 0.0d : techLine.OriginalPrice;
			techLine.UnitPrice = isCovered ? 0.0d : techLine.OriginalPrice;
			techLine.DiscountPercent = isCovered ? 100.0d : 0.0d;
		}

		private async Task<RepairItem> CreateNewRepairItem(Order order, Equipment equipment)
		{
			// Builds a repair item for the order from the equipment, copying its description,
			// inventory number, serial, notes and all four coverage flags, then stores it and
			// returns it.
			var repairItem = DependencyManager.GetModel<RepairItem>(x => x.CreateNew<RepairItem>(-1, true));
			repairItem.ContractLaborCoverage = equipment.ContractLaborCovered;
			repairItem.ContractPartsCoverage = equipment.ContractPartsCovered;
			repairItem.Description = equipment.Description;
			repairItem.Equipment = equipment;
			repairItem.EquipmentId = equipment.Id;
			repairItem.InventoryNumber = equipment.InventoryNumber;
			repairItem.Notes = equipment.Notes;
			repairItem.SerialNumber = equipment.Serial;
			repairItem.WarrantyLaborCoverage = equipment.WarrantyLaborCovered;
			repairItem.WarrantyPartsCoverage = equipment.WarrantyPartsCovered;
			repairItem.OrderId = order.Id;
			repairItem.Order = order;

			await DM.CDB.InsertOrUpdateAsync(repairItem);
			
			return repairItem;
		}

        public override Task OnViewAppearing()
        {
            // Coming back from a picker screen only clears the flag; the subscription from the
            // earlier appearance is still in place and the base call is skipped.
            if (MobileApp.CurrentApp.IsPickerScreenShowing)
            {
                MobileApp.CurrentApp.IsPickerScreenShowing = false;
                return Task.CompletedTask;
            }
            // When an order-line section reports a line switch, the entry, its line, the line's
            // segment and, with several entries per line allowed, its repair item are reloaded,
            // then the existing cells are regrouped without being rebuilt.
            this.ToggleMessagingCenter<OrderLineCellCollectionViewModel, LaborViewModel>(this, "LaborLineSwitchOccured", async (m) =>
            {
                Time = await DM.CDB.GetByIdAsync<ActualTime>(_actualTimeId);
                if (Time != null)
                {
                    Line = await DM.CDB.GetByIdAsync<OrderLine>(Time.ActualOrderLineId);
                    if (Line != null)
                    {
                        Line.OrderSegment = await DM.CDB.GetByIdAsync<OrderSegment>(Line.OrderSegmentId.Value);
                        if (Line.RepairItemId.HasValue && this._allowManyAts)
                        {
                            Line.RepairItem = await DM.CDB.GetByIdAsync<RepairItem>(Line.RepairItemId);
                        }
                    }
                }

                var cells = GetAllCellsFromSections(false);
                await PerformGrouping(cells);
            });

            return base.OnViewAppearing();
        }

        public override Task OnViewDisappearing()
        {
            // While a picker screen is showing, the subscription is kept so the line-switch
            // message still arrives on return; the flag is cleared by OnViewAppearing.
            if (MobileApp.CurrentApp.IsPickerScreenShowing)
            {
                return Task.CompletedTask;
            }
            // A null handler for the same message is the counterpart of the subscription made on
            // appearing.
            this.ToggleMessagingCenter<OrderLineCellCollectionViewModel, LaborViewModel>(this, "LaborLineSwitchOccured", null);
            return base.OnViewDisappearing();
        }

        protected override void ReleaseManagedResources()
        {
            // Drops references held by the page.
            _unitPriceCell = null;
            _groupedSectionCollectionList = null;
            Time = null;
            Line = null;
            base.ReleaseManagedResources();
        }

        /// <summary>
        /// A new command is created on every read of the property.
        /// </summary>
        public override IAsyncCommand RefreshCommand => new AsyncRelayCommand(PullToRefresh);

        private async Task PullToRefresh(CancellationToken token = default)
        {
            if (await SyncHelper.InitiatePullToRefresh(this))
            {
                // Cells flagged as missing data are gathered from the labour section and from the
                // first section with any other key.
                var headerMissingCells = Source
                    .FirstOrDefault(x => x.LocalizationKey == LLR.Instance.ActualTimeHeaderKey)
                    ?.SelectWhere<ICellViewModel, IPropertyCellViewModel>(x => x as IPropertyCellViewModel, x => x.IsDataMissing);
                var otherMissingCells = Source
                    .FirstOrDefault(x => x.LocalizationKey != LLR.Instance.ActualTimeHeaderKey)
                    ?.SelectWhere<ICellViewModel, IPropertyCellViewModel>(x => x as IPropertyCellViewModel, x => x.IsDataMissing);

                if ((headerMissingCells != null && headerMissingCells.Any()) ||
                    (otherMissingCells != null && otherMissingCells.Any()))
                {
                    // Labour type and code come from the labour section; repair item, status,
                    // craft, labour class, pay type and cost type come from the line section. Each
                    // is the first matching cell's missing id, or null.
                    var laborTypeMissingId = headerMissingCells
                        ?.WhereSelect(x => x.PropertyName == "LaborTypeId", x => x.MissingDataId)?.FirstOrDefault();
                    var laborCodeMissingId = headerMissingCells
                        ?.WhereSelect(x => x.PropertyName == "LaborCodeId", x => x.MissingDataId)?.FirstOrDefault();
                    var repairItemMissingId = otherMissingCells
                        ?.WhereSelect(x => x.PropertyName == "RepairItemId", x => x.MissingDataId)?.FirstOrDefault();
                    var orderLineStatusMissingId = otherMissingCells
                        ?.WhereSelect(x => x.PropertyName == "OrderLineStatusId", x => x.MissingDataId)?.FirstOrDefault();
                    var craftMissingId = otherMissingCells
                        ?.WhereSelect(x => x.PropertyName == "CraftId", x => x.MissingDataId)?.FirstOrDefault();
                    var laborClassMissingId = otherMissingCells
                        ?.WhereSelect(x => x.PropertyName == "LaborClassId", x => x.MissingDataId)?.FirstOrDefault();
                    var payTypeMissingId = otherMissingCells
                        ?.WhereSelect(x => x.PropertyName == "PayTypeId", x => x.MissingDataId)?.FirstOrDefault();
                    var smCostTypeMissingId = otherMissingCells
                        ?.WhereSelect(x => x.PropertyName == "SMCostTypeId", x => x.MissingDataId)?.FirstOrDefault();

                    await SyncDataController.Instance.ActualTimeDetailScreenPullToRefresh(repairItemMissingId,
                        orderLineStatusMissingId, laborTypeMissingId, laborCodeMissingId, craftMissingId,
                        laborClassMissingId, payTypeMissingId, smCostTypeMissingId);
                }
                else
                {
                    // Nothing is missing, so the refresh is ended without a targeted sync.
                    SyncDataController.Instance.FinishPullToRefresh();
                }
            }

            // Whether or not the refresh started, its state is reset and the page reloads from the
            // database.
            SyncHelper.ResetPullToRefresh(this);
            await LoadData();
        }
    }
}
