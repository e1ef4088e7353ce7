/*
 * Links a purchase order item to an inventory record in three ways: a debounced search on the
 * typed inventory number, a picker page, or a reset button. Each path reloads the item from the
 * local database by Id, rewrites its item number, description, unit of measure, inventory link and
 * material group, and saves it. It also inserts LocalChange rows that carry the new values of
 * those fields. PoItem and _inventory are shared between the methods, and _inventory must be
 * loaded before AssociateInventoryWithPurchaseOrderItem runs. At the end, the cell's Value holds
 * the linked item number, the searched text or an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Common;
using Common.Database;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Newtonsoft.Json;
using SQLite;
using ViewModels;
using Xamarin.Forms;

namespace Forms.ViewModels
{
    class PurchaseOrderItemInventorySelectionCellViewModel : EntityStringCellViewModel
    {
        private string _associatedInventoryName;
        private string _searchText;

        private IAsyncCommand _searchCommand;
        private IAsyncCommand addOrChangeInventoryButtonCommand;
        private IAsyncCommand resetInventoryButtonCommand;

        public string AssociatedInventoryName
        {
            get
            {
                // With no linked inventory and a blank item number, the localized placeholder is
                // shown instead of the stored name.
                if (!HasValidInventory) return LLR.Instance.NoInventorySelected;
 
                return _associatedInventoryName;
            }
            set
            {
                SetProperty(ref _associatedInventoryName, value);
            }
        }

        /// <summary>
        /// True when the item has a linked Inventory object or a non-blank free-text item number;
        /// either counts as something the reset button can clear.
        /// </summary>
        public bool HasValidInventory => (PoItem?.Inventory != null || !string.IsNullOrWhiteSpace(PoItem.ItemNumber));
        private PurchaseOrderItem PoItem { get; set; }
 
        private Inventory _inventory { get; set; }
        public bool PickedInventory { get; set; }

        /// <summary>
        /// Debounce delay in milliseconds; every non-empty keystroke restarts it, so typing "A" and
        /// then "AB" within 700 ms runs one search, for "AB".
        /// </summary>
        protected int SearchDelay { get; set; } = 700;

        public PurchaseOrderItemInventorySelectionCellViewModel(string associatedInventory, PurchaseOrderItem purchaseOrderItem) : base(associatedInventory, null, DependencyManager.GetInfo(x => x.CreateProperty<string>()))
        {
            _associatedInventoryName = associatedInventory;
            PoItem = purchaseOrderItem;
            ValueHandler = new POItemInventoryValueHandler();
            // OnSearchTextChanged reads TokenSource.Token, so a source has to exist before the
            // first keystroke.
            TokenSource = new CancellationTokenSource();
        }

        public virtual string SearchText
        {
            get => _searchText;
            set
            {
                SetProperty(ref _searchText, value, onChanged: OnSearchTextChanged);
            }
        }

        protected virtual void OnSearchTextChanged(string newValue)
        {
            // Clearing the box neither cancels a search already scheduled nor clears the inventory
            // link.
            if (string.IsNullOrEmpty(newValue))
                return;

            CancelAndResetToken();

            // The continuation runs only if the delay finishes without being cancelled.
            // PerformTextSearch then reads SearchText at that moment, not newValue.
            Task.Delay(SearchDelay, TokenSource.Token)
                .ContinueWith(t => PerformTextSearch(), TaskContinuationOptions.OnlyOnRanToCompletion);
        }

        /// <summary>
        /// Runs the same lookup at once, with no debounce delay.
        /// </summary>
        public IAsyncCommand SearchInventoryCommand => _searchCommand ?? (_searchCommand = new AsyncRelayCommand(PerformTextSearch));

        private async Task PerformTextSearch(CancellationToken token = default(CancellationToken))
        {
            // Matches the inventory number exactly, among rows not marked deleted; with no match
            // the result is null.
            _inventory = await DM.CDB.FindWithQueryAsync<Inventory>("SELECT * FROM Inventory WHERE InventoryNumber = ? AND IsDeleted = 0", SearchText);
            
            if (_inventory == null)
            {
                // An unmatched search keeps the typed text as a free-text item number and drops
                // any inventory link.
                await ResetInventoryOnPurchaseOrderItem(fromSearch: true);
            } else
            {
                await AssociateInventoryWithPurchaseOrderItem();
            }
        }

        public IAsyncCommand AddOrChangeInventoryButtonCommand => addOrChangeInventoryButtonCommand ?? (addOrChangeInventoryButtonCommand = new AsyncRelayCommand(HandleButtonClick));

        private async Task HandleButtonClick(CancellationToken token = default(CancellationToken))
        {
            // Set before the picker opens, so it stays true even if the user backs out without
            // choosing.
            PickedInventory = true;
            var addedInventoryVM = await GetSelectedInventory();
            // A null result means nothing was chosen, and the item is left unchanged.
            if (addedInventoryVM == null)
            {
                return;
            }
            // The picker cell carries only an id, so the full inventory row is loaded here.
            _inventory = await DM.CDB.FindAsync<Inventory>(addedInventoryVM.InventoryId);
            
            await AssociateInventoryWithPurchaseOrderItem();
        }

        public IAsyncCommand ResetInventoryButtonCommand => resetInventoryButtonCommand ?? (resetInventoryButtonCommand = new AsyncRelayCommand(HandleRemoveButtonClick));

        private async Task HandleRemoveButtonClick(CancellationToken token = default(CancellationToken))
        {
            if (HasValidInventory)
            {
                await ResetInventoryOnPurchaseOrderItem(fromSearch: false);
            }
        }

        private async Task<AddedInventoryCellViewModel> GetSelectedInventory()
        {
            // Pushes the inventory list page and waits until that view model reports a selection
            // or null.
            var ilvm = new InventoryListViewModel(true);
            await FormsNavigator.Instance.PushPageAsync(ViewFactory.CreatePage(ilvm), false);

            return await ilvm.GetSelectedItem();
        }

        private async Task ResetInventoryOnPurchaseOrderItem(bool fromSearch)
        {
            // Reloads the item so the edit starts from the stored row, not from the copy held
            // since construction.
            PoItem = await DM.CDB.GetByIdAsync<PurchaseOrderItem>(PoItem.Id);

            // Description and unit of measure are reset only when an inventory link existed; a
            // free-text item keeps its own values.
            if (PoItem.InventoryId != null)
            {
                PoItem.Inventory = null;
                PoItem.InventoryId = null;
                PoItem.Description = string.Empty;

                List<UnitOfMeasure> uom = await DM.CDB.GetAllCodesForListAsync<UnitOfMeasure>("");
                // Keeps only the codes whose CodeNumber equals the configured default, ignoring
                // case.
                var defaultUnitOfMeasure = uom.SelectWhere(x => x, x => x.CodeNumber.Equals(SettingsAbstraction.Instance.DefaultPoItemUnitOfMeasure, StringComparison.InvariantCultureIgnoreCase));
                if (!defaultUnitOfMeasure.Any())
                {
                    // If a matching UOM does not exist, use the first one as a fallback
                    PoItem.UnitOfMeasureId = uom.FirstOrDefault().Id;
                }
                else
                {
                    PoItem.UnitOfMeasureId = defaultUnitOfMeasure.FirstOrDefault().Id;
                }


            }

            // From a search, the typed text becomes the item number; from the remove button, the
            // item number is blanked.
            if (fromSearch)
            {
                PoItem.ItemNumber = SearchText;
            }
            else if (!string.IsNullOrWhiteSpace(PoItem.ItemNumber))
            {
                PoItem.ItemNumber = string.Empty;
            }

            // Assigned to the field, not the property, so no change notification is raised for the
            // display name here.
            _associatedInventoryName = LLR.Instance.Inventory + ": " + PoItem.ItemNumber;
            await DM.CDB.UpdateAsync(PoItem);

            // Built after the update, so the rows record the cleared values, such as a null
            // InventoryId.
            List<LocalChange> localChanges = RoundUpLocalChanges();
            await DM.CDB.InsertAllAsync(localChanges, true);

            // Value becomes the searched text, or empty after the remove button.
            Value = (fromSearch ? SearchText : string.Empty);
        }

        private async Task AssociateInventoryWithPurchaseOrderItem()
        {
            PoItem = await DM.CDB.GetByIdAsync<PurchaseOrderItem>(PoItem.Id);
            PoItem.InventoryId = _inventory.Id;
            PoItem.Inventory = _inventory;
            PoItem.ItemNumber = _inventory.InventoryNumber;
            PoItem.Description = _inventory.Description;
            PoItem.UnitOfMeasureId = _inventory.UnitOfMeasureId;
            PoItem.VistaMatlGroup = _inventory.VistaMatlGroup;
            PoItem.Inventory = _inventory;

            // Here the change rows are inserted before the item update, the reverse of the order
            // used in the reset path.
            List<LocalChange> localChanges = RoundUpLocalChanges();
            try
            {
                await DM.CDB.InsertAllAsync(localChanges, true);
                await DM.CDB.UpdateAsync(PoItem);
            }
            catch (Exception)
            {
                throw;
            }

            // Value ends as the inventory number just copied onto the item.
            Value = PoItem.ItemNumber;
        }

        /// <summary>
        /// Builds one LocalChange each for ItemNumber, Description, UnitOfMeasureId, InventoryId
        /// and VistaMatlGroup, each with the current value and a null OldValue. An item whose Id is
        /// zero or negative gets an empty list, so an unsaved item records no changes.
        /// </summary>
        private List<LocalChange> RoundUpLocalChanges()
        {
            var localChanges = new List<LocalChange>();
            if (PoItem.Id <= 0)
            {
                return localChanges;
            }

            var itemNumberLocalChange = new LocalChange
            {
                EntityId = PoItem.Id,
                EntityType = nameof(PurchaseOrderItem).ToString(),
                EntityField = "ItemNumber",
                ValueType = EntityHelpers.GetValueType(nameof(PurchaseOrderItem), "ItemNumber"),
                OldValue = null,
                NewValue = PoItem.ItemNumber
            };

            localChanges.Add(itemNumberLocalChange);

            var descriptionLocalChange = new LocalChange
            {
                EntityId = PoItem.Id,
                EntityType = nameof(PurchaseOrderItem).ToString(),
                EntityField = "Description",
                ValueType = EntityHelpers.GetValueType(nameof(PurchaseOrderItem), "Description"),
                OldValue = null,
                NewValue = PoItem.Description
            };

            localChanges.Add(descriptionLocalChange);

            var uomLocalChanges = new LocalChange
            {
                EntityId = PoItem.Id,
                EntityType = nameof(PurchaseOrderItem).ToString(),
                EntityField = "UnitOfMeasureId",
                ValueType = EntityHelpers.GetValueType(nameof(PurchaseOrderItem), "UnitOfMeasureId"),
                OldValue = null,
                NewValue = PoItem.UnitOfMeasureId?.ToString()
            };

            localChanges.Add(uomLocalChanges);

            var inventoryIdLocalChange = new LocalChange
            {
                EntityId = PoItem.Id,
                EntityType = nameof(PurchaseOrderItem).ToString(),
                EntityField = "InventoryId",
                ValueType = EntityHelpers.GetValueType(nameof(PurchaseOrderItem), "InventoryId"),
                OldValue = null,
                NewValue = PoItem.InventoryId?.ToString(),
            };

            localChanges.Add(inventoryIdLocalChange);

            var vistaMatlGroupLocalChange = new LocalChange
            {
                EntityId = PoItem.Id,
                EntityType = nameof(PurchaseOrderItem).ToString(),
                EntityField = "VistaMatlGroup",
                ValueType = EntityHelpers.GetValueType(nameof(PurchaseOrderItem), "VistaMatlGroup"),
                OldValue = null,
                NewValue = PoItem.VistaMatlGroup?.ToString(),
            };

            localChanges.Add(vistaMatlGroupLocalChange);

            return localChanges;
        }
    }
}
