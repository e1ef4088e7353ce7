/*
 * A page view model that collects requirements for a piece of equipment: an item number, an
 * equipment class and, once a class is picked, an equipment type taken from active pricing rows
 * for that class. LoadData creates the item number and class cells once; later loads only refresh
 * the class list and its selection. Text and picker handlers write the user's choices straight
 * into the shared Equipment object and recompute SaveEnabled, which needs a valid item number, a
 * class and a type. Save hands the equipment to a helper, and cancel deletes it and leaves the
 * page.
 */
using Autofac;
using Common;
using static Common.Database.DM;
using Common.Factory;
using Common.Sync;
using Forms.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Common.Models.Generated;
using Common.Helpers;
using ViewModels.Infos;
using ViewModels;
using Common.Attributes;
using Forms.ViewModels;
using Xamarin.Forms;

namespace Forms.ViewModels
{
    [ViewType(typeof(Views.ServiceableItemRequirementsPage))]
    public class ServiceableItemRequirementsViewModels : ListViewModel<ICellViewModel>
    {
        /// <summary>
        /// The equipment is held by reference, so every handler edit lands on the caller's object;
        /// pull-to-refresh is offered only when AppSettings.UseNewSync is set.
        /// </summary>
        public ServiceableItemRequirementsViewModels(Equipment equipment, bool shouldShowMakeRepairItemButton = true) 
            : base(DependencyManager.GetInfo<CollectionPageInfo<ICellViewModel>>(x => x.CreateCollectionPage<ICellViewModel>()), 
                   logger: null)
        {
            _shouldShowMakeRepairItemButton = shouldShowMakeRepairItemButton;
            _equipment = equipment;
            RefreshEnabled = AppSettings.UseNewSync;
        }

        private readonly bool _shouldShowMakeRepairItemButton;
        /// <summary>
        /// InvalidateItemNumberCell writes this field directly, so setting it to false raises no
        /// property change.
        /// </summary>
        private bool _itemNumberValid;

        public bool ItemNumberValid
        {
            get => _itemNumberValid;
            set => SetProperty(ref _itemNumberValid, value);
        }

        private Equipment _equipment;
        private bool _saveEnabled;

        public bool SaveEnabled
        {
            get => _saveEnabled;
            set => SetProperty(ref _saveEnabled, value);
        }

        /// <summary>
        /// Holds the item number and class cells in creation order, and its count tells LoadData
        /// whether this is a first load. The type cell is never added here; it goes straight into
        /// Contents.
        /// </summary>
        private List<IPropertyCellViewModel> cells = new List<IPropertyCellViewModel>();

        public async override Task LoadData()
        {
            // Read before any cell is added, so the first call is never treated as a reload even
            // though cells fill up below.
            var isReload = cells?.Count > 0;

            if (itemNumberCell == null)
            {
                var item = await FieldProviders.ServiceableItemRequirementsCellViewModels.GetItemNumberField(_equipment, 10, true, _equipment.EquipmentNumber);

                itemNumberCell = (EntityStringCellViewModel)item;
                itemNumberCell.ValueChangedAsync += IsItemNumberValidAsync;
                cells.Add(itemNumberCell);
            }

            // The class list is fetched on every load, so a reload picks up classes changed by
            // sync.
            var itemClasses = await CDB.GetAllCodesForListAsync<EquipmentClass>(
                $"{nameof(Equipment.VistaSMCo)} = {MobileApp.CurrentApp.CurrentTechVistaSMCo} AND {nameof(EquipmentClass.IsActive)} = 1");

            if (equipmentClassCell == null)
            {
                var service = await FieldProviders.ServiceableItemRequirementsCellViewModels.GetEquipmentClassField(_equipment, 20, true, _equipment.EquipmentClassId, itemClasses);

                equipmentClassCell = (EntityPickerViewModel<EquipmentClass>)service;

                equipmentClassCell.SelectedIndexChanged += ClassPickerValueChanged;
                cells.Add(equipmentClassCell);
            }
            else
            {
                // On reload the picker gets the fresh list and reselects the equipment's stored
                // class by Id; if that class is gone the index is -1 and the selection is left
                // alone.
                equipmentClassCell.Items = itemClasses;

                if (_equipment.EquipmentClassId.HasValue)
                {
                    var index = equipmentClassCell.Items
                        .IndexOf(itemClasses?.FirstOrDefault(x => x.Id == _equipment.EquipmentClassId));

                    if (index >= 0)
                    {
                        equipmentClassCell.SelectedIndex = index;
                    }
                }

                equipmentClassCell.IsEnabled = itemClasses?.Count > 0;
            }

            // A reload re-checks the stored number against the database; a first load hands the
            // cells to ResetAsync to fill the list.
            if (isReload)
            {
                await IsItemNumberValidAsync(_equipment.EquipmentNumber);
            }
            else
            {
                await ResetAsync(cells);
            }
        }

        void TypePickerValueChanged(object sender, EventArgs e)
        {
            // Uses the cells' values rather than _equipment, so it does not matter that the type
            // Id is written afterwards.
            SaveEnabled = _itemNumberValid && equipmentClassCell?.Value != null && equipmentTypeCell?.Value != null;

            var picker = sender as EntityPickerViewModel<EquipmentPricing>;

            _equipment.EquipmentTypeId = picker.Value.Id;
        }

        async void ClassPickerValueChanged(object sender, EventArgs e)
        {
            if (sender == null)
            {
                return;
            }
            equipmentClassCell = sender as EntityPickerViewModel<EquipmentClass>;

            _equipment.EquipmentClassId = equipmentClassCell.Value?.Id;

            // Clearing the class skips this block, leaving any type cell in place while
            // SaveEnabled turns false.
            if (equipmentClassCell.Value != null)
            {
                // The old type cell is unhooked, disposed and removed, and the type Id cleared, so
                // a type from the previous class cannot survive a class change; the Reset notice
                // makes the list redraw.
                if (equipmentTypeCell != null)
                {
                    equipmentTypeCell.SelectedIndexChanged -= TypePickerValueChanged;
                    equipmentTypeCell.Dispose();
                    Contents.Remove(equipmentTypeCell);
                    Contents.NotifyChange(NotifyCollectionChangedAction.Reset);
                    equipmentTypeCell = null;
                    _equipment.EquipmentTypeId = null;
                }

                // Keeps pricing rows that are active and not deleted, whose class is not deleted
                // and matches the chosen class, sorted by EquipmentType.
                var items = await CDB.QueryAsync<EquipmentPricing>(
                    @"SELECT ep.* FROM " + nameof(EquipmentPricing) +
                    " AS ep INNER JOIN " + nameof(EquipmentClass) + " AS ec ON ep." + nameof(EquipmentPricing.EquipmentClassId) +
                    " = ec." + nameof(EquipmentClass.Id) +
                    " WHERE ep." + nameof(EquipmentPricing.IsActive) + " = 1 AND ec." + nameof(EquipmentClass.IsDeleted) +
                    " = 0 AND ep." + nameof(EquipmentPricing.IsDeleted) + " = 0 AND ep." +
                    nameof(EquipmentPricing.EquipmentClassId) + " = " + _equipment.EquipmentClassId + $" ORDER BY ep.{nameof(EquipmentPricing.EquipmentType)}");

                // The type Id passed here is null whenever an earlier type cell was just removed.
                var type = await FieldProviders.ServiceableItemRequirementsCellViewModels.GetEquipmentTypeField(_equipment, 30, true, _equipment.EquipmentTypeId, items);

                equipmentTypeCell = (EntityPickerViewModel<EquipmentPricing>)type;

                equipmentTypeCell.SelectedIndexChanged += TypePickerValueChanged;
                // Appending puts the type cell after the class cell.
                Contents.Insert(Contents.Count, equipmentTypeCell);
            }

            SaveEnabled = _itemNumberValid && equipmentClassCell?.Value != null && equipmentTypeCell?.Value != null;
        }

        /// <summary>
        /// Receives the new text. Blank text invalidates without a query. Otherwise any undeleted
        /// equipment at the current order's site with the same inventory number makes it invalid;
        /// for example, typing A1 where A1 already exists leaves SaveEnabled false. Only a unique
        /// value is copied into both EquipmentNumber and InventoryNumber.
        /// </summary>
        async Task IsItemNumberValidAsync(object sender)
        {
            var newValue = sender as string;
            if (string.IsNullOrWhiteSpace(newValue))
            {
                InvalidateItemNumberCell();
                return;
            }

            var equipmentItems = await CDB.QueryAsync<Equipment>(
                $"SELECT {nameof(Equipment.InventoryNumber)} FROM {nameof(Equipment)} WHERE {nameof(Equipment.InventoryNumber)}" +
                $" = ? AND {nameof(Equipment.SiteId)} = ? AND {nameof(Equipment.IsDeleted)} = 0",
                newValue, ViewModelCache.Instance.CurrentOrder.SiteId
            );

            if (equipmentItems.Any())
            {
                InvalidateItemNumberCell();
            }
            else
            {
                ItemNumberValid = true;
                _equipment.EquipmentNumber = newValue;
                _equipment.InventoryNumber = newValue;
            }

            SaveEnabled = _itemNumberValid && equipmentClassCell?.Value != null && equipmentTypeCell?.Value != null;
        }

        /// <summary>
        /// Does not touch the equipment, so an earlier accepted number stays on it.
        /// </summary>
        void InvalidateItemNumberCell()
        {
            _itemNumberValid = false;
        }

        private ICommand _saveCommand;

        /// <summary>
        /// Created once on first access; the save task is started without being awaited, so the
        /// command returns at once.
        /// </summary>
        public ICommand SaveCommand => _saveCommand ?? (_saveCommand = new Command(() =>
        {
            EquipmentRepairItemHelper.Instance.SaveEquipmentRequirementsAndPushPage(_equipment, _shouldShowMakeRepairItemButton).ConfigureAwait(false);
        }));

        private ICommand _cancelCommand;

        public ICommand CancelCommand => _cancelCommand ?? (_cancelCommand = new Command(() =>
        {
            CancelEquipmentRequirements().ConfigureAwait(false);
        }));

        /// <summary>
        /// Deletes the equipment row by its Id before popping the page.
        /// </summary>
        public async Task CancelEquipmentRequirements()
        {
            // Delete this equipment and go back!
            await CDB.DeleteModelAsync<Equipment>(_equipment.Id);
            await FormsNavigator.Instance.PopPageAsync(false);
        }

        EntityPickerViewModel<EquipmentClass> equipmentClassCell;
        EntityPickerViewModel<EquipmentPricing> equipmentTypeCell;
        EntityStringCellViewModel itemNumberCell;

        /// <summary>
        /// Each read builds a new command object.
        /// </summary>
        public override IAsyncCommand RefreshCommand => new AsyncRelayCommand(PullToRefresh);

        /// <summary>
        /// The master list is refreshed only when InitiatePullToRefresh returns true; the reset and
        /// reload run either way.
        /// </summary>
        private async Task PullToRefresh(CancellationToken token = default(CancellationToken))
        {
            if (await SyncHelper.InitiatePullToRefresh(this))
            {
                await SyncDataController.Instance.RefreshServiceableItemRequirementsMasterList();
            }

            SyncHelper.ResetPullToRefresh(this);

            await Reload(false);
        }
    }
}
