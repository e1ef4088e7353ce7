/*
 * Shows one purchase order item as a list of editable property cells, reloading the item, its
 * order, inventory and unit of measure from the local database each time data loads. LoadData
 * builds the cells, AssignCells keeps references to the unit of measure, cost, count, total and
 * item number cells, and SetUpDynamicCells hooks their change events. Cost and count edits
 * recompute the total from count times cost times a multiplier taken from the inventory's cost
 * code, write the value to the item row and insert a LocalChange row. Picking a unit of measure
 * with code "LS" removes cells from the shared cells list, and they are reinserted at their
 * remembered positions when another unit is picked. Pull-to-refresh syncs and then reloads
 * everything.
 */
using Common.Attributes;
using Common.Database;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.Sync;
using Forms.FieldProviders;
using Forms.Helpers;
using Forms.Views;
using Plugin.Connectivity;
using SQLite;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ViewModels;
using ViewModels.Infos;

namespace Forms.ViewModels
{
    [ViewType(typeof(EntityListPage))]
    public class PurchaseOrderItemViewModel : ListViewModel<ICellViewModel>
    {
        #region Private Variables

        /// <summary>
        /// Set by RefreshPoItem and attached to PoItem; when the item has no PurchaseOrderId it
        /// keeps whatever order was loaded before (null on first load).
        /// </summary>
        private PurchaseOrder PurchaseOrder = null;
        /// <summary>
        /// Replaced on every refresh by the result of TranslateId, so later refreshes start from
        /// the translated id.
        /// </summary>
        private int PurchaseOrderItemId = 0;
        private PurchaseOrderItem PoItem = null;
        /// <summary>
        /// Cleared on every refresh and fetched only when the item has an InventoryId and no
        /// attached inventory.
        /// </summary>
        private Inventory PoItemInventory = null;
        private FieldVisibilitySettings totalCostFVS = null;
        private EntityPickerViewModel<UnitOfMeasure> _unitOfMeasureCell = null;
        private EntityStringDisplayCellViewModel _totalCostCell = null;
        private EntityDecimalCellViewModel _unitCostCell = null;
        private EntityDecimalCellViewModel _unitCountCell = null;
        private PurchaseOrderItemInventorySelectionCellViewModel _inventorySelectionCell = null;
        private bool hasEditRights;
        /// <summary>
        /// Cost code that drives GetMultiplier and the unit cost title: "E" or blank means each,
        /// "C" per 100, anything else per 1000; after a refresh it is the inventory's code or null.
        /// </summary>
        private string _inventoryCostECM = "E";
        /// <summary>
        /// Positions of the total and count cells in cells, taken at setup so the cells can be put
        /// back after lump-sum handling removes them; -1 when the cell is absent.
        /// </summary>
        private int _totalCostIndex = 0;
        private int _unitCountIndex = 0;
        /// <summary>
        /// True only after an "LS" unit is picked by a user with edit rights; while true the cost
        /// and count handlers skip recalculating the total.
        /// </summary>
        private bool _lumpSumMode = false;
        /// <summary>
        /// The list handed to the base ResetAsync/Reset; UnitOfMeasureAdjustments removes and
        /// inserts cells in it directly.
        /// </summary>
        private List<IPropertyCellViewModel> cells;

        #endregion

        #region Constructors

        public PurchaseOrderItemViewModel(int purchaseOrderItemId)
            : base(DependencyManager.GetInfo(f => f.CreateCollectionPage<ICellViewModel>()))
        {
            PurchaseOrderItemId = purchaseOrderItemId;
            SearchEnabled = false;
            // Pull-to-refresh is offered only when the new sync setting is on.
            RefreshEnabled = AppSettings.UseNewSync;
        }

        #endregion

        #region Methods

        public async override Task LoadData()
        {
            // A pending inventory pick makes this call return without reloading, clearing the flag
            // so the next call reloads normally.
            if(_inventorySelectionCell?.PickedInventory == true)
            {
                _inventorySelectionCell.PickedInventory = false;
                return;
            }
            await RefreshPoItem();
            // Editing needs edit rights on purchase orders in New or InProgress state and an order
            // not completed; Completed.Value requires the order to be attached with a value.
            hasEditRights = PermissionManager.Instance.HasRightAnyTarget<PurchaseOrder>(Common.Helpers.RightAction.Edit, (RightState.New | RightState.InProgress)) && !PoItem.PurchaseOrder.Completed.Value;
            SetTitle(PoItem.Description);
            var fieldVisibilitySettings = await PoItem.GetFieldVisibilitySettingsForModel();
            // Null when no visibility setting is named TotalCost.
            totalCostFVS = fieldVisibilitySettings.FirstOrDefault(x => x.FieldName == "TotalCost");
            cells = (await PurchaseOrderItemCellViewModels.GetPurchaseOrderItemCellViewModels(PoItem, ViewModelCache.Instance.OrderId, fieldVisibilitySettings, hasEditRights)).ToList();
            // Lump-sum mode is cleared before the fresh cells are assigned so
            // UnitOfMeasureAdjustments re-evaluates "LS" against them; AssignCells must run first
            // because SetUpDynamicCells dereferences the stored unit of measure cell.
            _lumpSumMode = false;
            AssignCells(cells);
            await SetUpDynamicCells(cells);
            await base.ResetAsync(cells);
        }

        /// <summary>
        /// Assigns the cell view models to the appropriate private variable.
        /// </summary>
        /// <param name="cells">A list containing the cell view models to assign</param>
        private void AssignCells(List<IPropertyCellViewModel> cells)
        {
            // Fields are not cleared first, so a property missing from this load leaves the
            // previous cell reference in place; the unit of measure, total cost and item number
            // cells are used without null checks and must have the cast types.
            foreach (var c in cells)
            {
                switch (c.PropertyName)
                {
                    case nameof(PurchaseOrderItem.UnitOfMeasureId):
                        _unitOfMeasureCell = c as EntityPickerViewModel<UnitOfMeasure>;
                        _unitOfMeasureCell.AllowShowOnMobileToChange = false;
                        _unitOfMeasureCell.AllowEditableToChange = false;
                        break;
                    case nameof(PurchaseOrderItem.TotalCost):
                        _totalCostCell = c as EntityStringDisplayCellViewModel;
                        _totalCostCell.AllowShowOnMobileToChange = false;
                        _totalCostCell.AllowEditableToChange = false;
                        break;
                    case nameof(PurchaseOrderItem.UnitCost):
                        _unitCostCell = c as EntityDecimalCellViewModel;
                        // Cost and count cells may be absent or of another type; they stay null
                        // and later code reaches them through null-conditional calls.
                        if (_unitCostCell == null)
                            break;
                        _unitCostCell.AllowShowOnMobileToChange = false;
                        _unitCostCell.AllowEditableToChange = false;
                        break;
                    case nameof(PurchaseOrderItem.UnitCount):
                        _unitCountCell = c as EntityDecimalCellViewModel;
                        if (_unitCountCell == null)
                            break;
                        _unitCountCell.AllowShowOnMobileToChange = false;
                        _unitCountCell.AllowEditableToChange = false;
                        break;
                    case nameof(PurchaseOrderItem.ItemNumber):
                        _inventorySelectionCell = c as PurchaseOrderItemInventorySelectionCellViewModel;
                        _inventorySelectionCell.AllowShowOnMobileToChange = false;
                        _inventorySelectionCell.AllowEditableToChange = false;
                        break;
                    default:
                        break;
                }
            }
        }
        private async Task SetUpDynamicCells(List<IPropertyCellViewModel> cells)
        {

            // The unit of measure can be changed only by users with edit rights and only when no
            // inventory is linked.
            _unitOfMeasureCell.IsEditable = (hasEditRights && PoItem.Inventory == null);
            if (_inventorySelectionCell != null)
            {
                _inventorySelectionCell.ValueChanged += PoItemInventoryValueChanged;
            }

            int selectedUnitOfMeasureIndex = _unitOfMeasureCell.SelectedIndex;
            // Index 0 is treated as no selection here, unlike UnitOfMeasureAdjustments; with index
            // 0 the code is null, curLS is null and the title falls back to the per-unit wording.
            string currCode = (selectedUnitOfMeasureIndex > 0) ? _unitOfMeasureCell.Items[selectedUnitOfMeasureIndex].CodeNumber : null;
            var curLS = currCode?.Equals("LS", StringComparison.InvariantCultureIgnoreCase);
            // Without linked inventory the empty cost code yields the "each" title.
            _unitCostCell?.SetTitle(GetUnitCostTitle(PoItem.Inventory?.CostECM ?? string.Empty, curLS));
            _inventoryCostECM = PoItem?.Inventory?.CostECM;

            // On a completed order the unit of measure handler is never attached, so picks there
            // trigger no adjustments.
            if (!PoItem.PurchaseOrder.Completed.Value)
            {
                _unitOfMeasureCell.ValueChanged += UnitOfMeasureCellValueChanged;
            }
            if (_unitCountCell != null)
            {
                _unitCountCell.ValueChanged += UnitCountCellValueChanged;
            }
            if (_unitCostCell != null)
            {
                _unitCostCell.ValueChanged += UnitCostCellValueChanged;
            }

            // Positions are read before UnitOfMeasureAdjustments can remove anything, so they
            // reflect the full list.
            _totalCostIndex = cells.IndexOf(_totalCostCell);
            _unitCountIndex = cells.IndexOf(_unitCountCell);
            // The total is computed first; if "LS" applies, the adjustments then overwrite the
            // total cell.
            CalculateTotal();
            UnitOfMeasureAdjustments();
        }

        /// <summary>
        /// The sender must be an EntityDecimalCellViewModel; a null Value counts as 0.
        /// </summary>
        private double GetValidValue(object cell) => (double?)(cell as EntityDecimalCellViewModel).Value ?? 0;
        private void UnitCostCellValueChanged(object sender, EventArgs e)
        {
            // In lump-sum mode the count is fixed at 0 and the total cell is hidden, so only the
            // cost itself is stored.
            if (!_lumpSumMode)
            {
                CalculateTotal();
            }
            var valueChangedTo = GetValidValue(sender);
            // The in-memory item is updated before the database write, which reads
            // PoItem.UnitCost; the write is not awaited.
            PoItem.UnitCost = valueChangedTo;
            GenerateDBChangesForUnitCost(valueChangedTo);
        }

        private void UnitCountCellValueChanged(object sender, EventArgs e)
        {
            if (!_lumpSumMode)
            {
                CalculateTotal();
            }

            var valueChangedTo = GetValidValue(sender);
            PoItem.UnitCount = valueChangedTo;
            GenerateDBChangesForUnitCount(valueChangedTo);
        }

        private void UnitOfMeasureCellValueChanged(object sender, EventArgs e)
        {
            // UnitOfMeasureAdjustments is async void, so Reset sees list changes made before its
            // first await; when no item is selected it first awaits the database code lookup, and
            // the list changes then land after Reset.
            UnitOfMeasureAdjustments();
            Reset(cells);
        }

        /// <summary>
        /// Gets the new PoItem Inventory when the user changed the associated inventory.
        /// </summary>
        private async void PoItemInventoryValueChanged(object sender, EventArgs e)
        {
            // Returns when the sender is not an inventory selection cell.
            _inventorySelectionCell = sender as PurchaseOrderItemInventorySelectionCellViewModel;
            if(_inventorySelectionCell == null || sender == null)
            {
                return;
            }

            await RefreshPoItem();
            if (PoItem.Inventory == null)
            {
                // With no linked inventory the label shows the item number; otherwise it shows
                // "inventory number, description".
                _inventorySelectionCell.AssociatedInventoryName = string.Format(LLR.Instance.POIAssociatedInventoryName, PoItem?.ItemNumber);
            }
            else
            {
                _inventorySelectionCell.AssociatedInventoryName = string.Format(LLR.Instance.POIAssociatedInventoryName, PoItem?.Inventory?.InventoryNumber + ", " + PoItem?.Inventory?.Description);
            }

            // Rebuilds every cell so the unit of measure edit rule and cost title follow the new
            // inventory.
            await LoadData();
        }

        private async Task RefreshPoItem()
        {
            if (PoItem != null)
            {
                PoItem = null;
            }

            PoItemInventory = null;
            // TranslateId may map the stored id to another one before the lookup.
            PurchaseOrderItemId = await DM.CDB.TranslateId(nameof(PurchaseOrderItem), PurchaseOrderItemId);
            PoItem = await DM.CDB.FindAsync<PurchaseOrderItem>(x => x.Id == PurchaseOrderItemId);
            if (PoItem.PurchaseOrderId.HasValue)
            {
                PurchaseOrder = await DM.CDB.FindAsync<PurchaseOrder>(x => x.Id == PoItem.PurchaseOrderId);
            }
            // The inventory is fetched only when an id exists and nothing is attached yet.
            if (PoItem.InventoryId.HasValue && PoItem.Inventory == null)
            {
                PoItemInventory = await DM.CDB.FindAsync<Inventory>(x => x.Id == PoItem.InventoryId);
            }
            if (PoItem.UnitOfMeasureId.HasValue && PoItem.UnitOfMeasure == null)
            {
                PoItem.UnitOfMeasure = await DM.CDB.FindAsync<UnitOfMeasure>(x => x.Id == PoItem.UnitOfMeasureId);
            }
            // Assign PurchaseOrders manually, so they don't have to be requeried.
            PoItem.PurchaseOrder = PurchaseOrder;
            PoItem.Inventory = PoItemInventory;
            // Null when no inventory is linked, which GetMultiplier and the title treat as each.
            _inventoryCostECM = PoItem.Inventory?.CostECM;
        }

        private void CalculateTotal()
        {
            // A missing count or cost cell makes the product null and the total 0. Example: count
            // 250, cost 12.00, code "C" gives 250 × 12 × 0.01 = 30.00, shown as currency in the
            // current culture.
            PoItem.TotalCost = (double)(_unitCountCell?.Value * _unitCostCell?.Value * GetMultiplier()).GetValueOrDefault(0);
            _totalCostCell.Value = PoItem.TotalCost.ToString("C", CultureInfo.CurrentCulture);
        }

        private decimal GetMultiplier()
        {
            // Any non-blank code other than "E" or "C" falls to the last branch.
            if (string.IsNullOrWhiteSpace(_inventoryCostECM) || _inventoryCostECM == "E")
            {
                return 1.0M; //Each 
            }
            else if (_inventoryCostECM == "C")
            {
                return 1M / 100M; //For each 100
            }
            else
            {
                return 1M / 1000M; //FOR each 1000
            }
        }

        /// <summary>
        /// Looks the unit up by primary key; null when the item has no unit or no row matches.
        /// </summary>
        private async Task<string> GetUnitOfMeasureCodeFromDB()
        {
            var unitOfMeasure = await DM.CDB.FindAsync<UnitOfMeasure>(PoItem.UnitOfMeasureId);
            return unitOfMeasure?.CodeNumber;
        }

        /// <summary>
        /// Adjusts the Unit Count field based on Unit of Measure value. Item should be lumpsum if the UOM is LS; otherwise each.
        /// </summary>
        private async void UnitOfMeasureAdjustments()
        {
            var selectedIndex = _unitOfMeasureCell.SelectedIndex;
            // With no selection (-1) the code comes from the unit stored on the item.
            var unitOfMeasureCode = (selectedIndex >= 0) ? _unitOfMeasureCell.Items[selectedIndex].CodeNumber : await GetUnitOfMeasureCodeFromDB();
            var isLumpSum = unitOfMeasureCode?.Equals("LS", StringComparison.InvariantCultureIgnoreCase);
            if (isLumpSum == true)
            {
                // Runs only when entering lump-sum handling, so repeated calls with "LS" change
                // nothing.
                if (_lumpSumMode == false)
                {
                    // Without edit rights the count and cost cells are removed and the total cell
                    // shows the unit cost under the total cost title; lump-sum mode stays false,
                    // so the restore branch never runs for this case. UnitCost must have a value.
                    if (!hasEditRights)
                    {
                        cells.Remove(_unitCountCell);
                        cells.Remove(_unitCostCell);
                        _totalCostCell.SetTitle(GetUnitCostTitle(null, true));
                        _totalCostCell.Value = PoItem.UnitCost.Value.ToString("C", CultureInfo.CurrentCulture);
                    }
                    else
                    {
                        // With edit rights the count is zeroed and disabled, the total is zeroed
                        // and hidden, and the cost cell stays, retitled as the total cost to
                        // enter.
                        _lumpSumMode = true;
                        _unitCountCell.Value = 0;
                        _unitCountCell.IsEnabled = false;
                        PoItem.UnitCount = 0;
                        PoItem.TotalCost = 0;
                        cells.Remove(_unitCountCell);
                        _totalCostCell.Value = PoItem.TotalCost.ToString("C", CultureInfo.CurrentCulture);
                        cells.Remove(_totalCostCell);
                        _unitCostCell?.SetTitle(GetUnitCostTitle(null, true));
                    }
                }
            }
            else
            {
                if (_lumpSumMode == true)
                {
                    _lumpSumMode = false;
                    _unitCountCell.IsEnabled = !PoItem.PurchaseOrder.Completed.Value;
                    _unitCostCell?.SetTitle(GetUnitCostTitle(_inventoryCostECM, false));
                    // The lower index is inserted first so the higher one still lands in place.
                    // Example: count at 3 and total at 5 are inserted at 3, then at 5, restoring
                    // the original order.
                    if (_totalCostIndex > _unitCountIndex)
                    {
                        if (!cells.Contains(_unitCountCell))
                        {
                            cells.Insert(_unitCountIndex, _unitCountCell);
                        }
                        if (!cells.Contains(_totalCostCell))
                        {
                            cells.Insert(_totalCostIndex, _totalCostCell);
                        }
                    }
                    else
                    {
                        if (!cells.Contains(_totalCostCell))
                        {
                            cells.Insert(_totalCostIndex, _totalCostCell);
                        }
                        if (!cells.Contains(_unitCountCell))
                        {
                            cells.Insert(_unitCountIndex, _unitCountCell);
                        }
                    }

                }
            }

            // A selected unit is attached to the item and its id stored on the item.
            if (selectedIndex > -1)
            {
                var storedUnitOfMeasureId = _unitOfMeasureCell.Items[selectedIndex].Id;
                var poItem = PoItem;
                poItem.UnitOfMeasure = await DM.CDB.FindAsync<UnitOfMeasure>(storedUnitOfMeasureId);
                poItem = null;

                PoItem.UnitOfMeasureId = storedUnitOfMeasureId;
            }
            // Runs on every call, including initial setup, writing the current count and unit id
            // to the item row.
            await DM.CDB.QueryAsync<PurchaseOrderItem>($"UPDATE {nameof(PurchaseOrderItem)} SET {nameof(PurchaseOrderItem.UnitCount)} = ?, {nameof(PurchaseOrderItem.UnitOfMeasureId)} = ? WHERE {nameof(PurchaseOrderItem.Id)} = ?", PoItem.UnitCount, PoItem.UnitOfMeasureId, PoItem.Id);
        }

        private async void GenerateDBChangesForUnitCount(double? valueForChange)
        {
            // NewValue is the double formatted by string interpolation in the current culture; a
            // null value gives an empty string.
            var localChange = new LocalChange
            {
                EntityType = nameof(PurchaseOrderItem),
                EntityId = PoItem.Id,
                EntityField = nameof(PurchaseOrderItem.UnitCount),
                NewValue = $"{valueForChange}",
                ValueType = EntityHelpers.GetValueType(nameof(PurchaseOrderItem), nameof(PurchaseOrderItem.UnitCount))
            };
            await DM.CDB.InsertAsync(localChange);
            // Reads PoItem.UnitCount, so the handler must set it before calling; the caller does
            // not await this method.
            await DM.CDB.QueryAsync<PurchaseOrderItem>($"UPDATE {nameof(PurchaseOrderItem)} SET {nameof(PurchaseOrderItem.UnitCount)} = ? WHERE {nameof(PurchaseOrderItem.Id)} = ?", PoItem.UnitCount, PoItem.Id);
        }

        private async void GenerateDBChangesForUnitCost(double? valueForChange)
        {
            // Same pattern as the count change: a LocalChange row for UnitCost, then a direct
            // column update from PoItem.
            var localChange = new LocalChange
            {
                EntityType = nameof(PurchaseOrderItem),
                EntityId = PoItem.Id,
                EntityField = nameof(PurchaseOrderItem.UnitCost),
                NewValue = $"{valueForChange}",
                ValueType = EntityHelpers.GetValueType(nameof(PurchaseOrderItem), nameof(PurchaseOrderItem.UnitCost))
            };
            await DM.CDB.InsertAsync(localChange);
            await DM.CDB.QueryAsync<PurchaseOrderItem>($"UPDATE {nameof(PurchaseOrderItem)} SET {nameof(PurchaseOrderItem.UnitCost)} = ? WHERE {nameof(PurchaseOrderItem.Id)} = ?", PoItem.UnitCost, PoItem.Id);
        }

        /// <summary>
        /// Lump sum wins over the cost code; otherwise "C" gives the per 100 text, any other
        /// non-blank code except "E" the per 1000 text, and the rest the each text, formatted into
        /// the unit cost label.
        /// </summary>
        private string GetUnitCostTitle(string costECM, bool? lumpSum)
        {
            string eachTxt = LLR.Instance.Each;
            if (lumpSum == true)
            {
                return LLR.Instance.TotalCost;
            }
            else if (!string.IsNullOrWhiteSpace(costECM) && costECM != "E")
            {
                if (costECM == "C")
                {
                    eachTxt = LLR.Instance.Per100;
                }
                else
                {
                    eachTxt = LLR.Instance.Per1000;
                }
            }

            return string.Format(LLR.Instance.MobileUnitCost, eachTxt);
        }
        private async Task PullToRefresh(CancellationToken token = default)
        {
            if (await SyncHelper.InitiatePullToRefresh(this))
            {
                // Collects cells flagged as missing data; the SMCostTypeId cell's MissingDataId,
                // or null if that cell is not among them, is passed to the detail pull.
                var dataMissingCells = Source
                            .SelectWhere<ICellViewModel, IPropertyCellViewModel>(x => x as IPropertyCellViewModel, x => x.IsDataMissing);

                if (dataMissingCells.Any())
                {
                    int? dataMissingItemId = dataMissingCells
                        .WhereSelect(x => x.PropertyName == nameof(PurchaseOrderItem.SMCostTypeId), x => x.MissingDataId)
                        .FirstOrDefault();
                    await SyncDataController.Instance.PurchaseOrderItemDetailScreenPullToRefresh(dataMissingItemId);
                }
                else
                {
                    SyncDataController.Instance.FinishPullToRefresh();
                }
            }

            // The pull-to-refresh state is reset whether or not a sync was started.
            SyncHelper.ResetPullToRefresh(this);

            // Repopulate the screen after sync is complete.
            await LoadData();
        }
        #endregion

        /// <summary>
        /// Each access returns a new command bound to PullToRefresh.
        /// </summary>
        public override IAsyncCommand RefreshCommand => new AsyncRelayCommand(PullToRefresh);
    }
}
