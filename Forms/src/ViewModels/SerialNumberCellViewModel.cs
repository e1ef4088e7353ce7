/*
 * This view model backs a list cell for an inventory serial number and lets the user mark it
 * installed at the current order's site. PerformInstall, bound through InstallCommand, asks for
 * confirmation and then, in one database transaction, moves the serial number from its warehouse
 * to the site. In the same transaction it creates or updates the matching equipment record, makes
 * sure a repair item exists, and can build a task order line. After the transaction, that order
 * line is coverage-checked and inserted, and the cell's state is updated so its install action
 * disappears.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Common;
using Common.Database;
using static Common.Database.DM;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.Helpers;
using Pelravel.MobileServices.Abstractions;
using SQLite;
using ViewModels;
using ViewModels.Infos;

namespace Forms.ViewModels
{
    public class SerialNumberCellViewModel : EntityCellViewModel
    {
        /// <summary>
        /// Copied from the serial number at construction; used only to look up the inventory row
        /// when no equipment exists yet for this serial.
        /// </summary>
        private int? _linkedInventoryId;
        private DateTime? _installDate;
        private ICommand _installCommand;

        /// <summary>
        /// True until an install date exists, either loaded from the stored serial number or set at
        /// the end of PerformInstall.
        /// </summary>
        public bool ShouldDisplayInstall => !InstallDate.HasValue;

        public DateTime? InstallDate
        {
            get => _installDate;
            // ShouldDisplayInstall is derived from this value, so its change is raised alongside
            // it.
            set => SetProperty(ref _installDate, value, _ => OnPropertyChanged(nameof(ShouldDisplayInstall)));
        }

        /// <summary>
        /// The command is created on first access and reused afterwards.
        /// </summary>
        public ICommand InstallCommand => _installCommand ?? (_installCommand =
            new AsyncRelayCommand(PerformInstall));

        public SerialNumberCellViewModel(SerialNumber sn, IAppSettings appSettings)
            : base(DependencyManager.GetInfo<CellInfo>(x => x.CreateCell()), sn.Id, appSettings)
        {
            ItemTypeString = "inventory serial number";
            SetTitle(sn.Serial);
            Subtitle = sn.Warehouse?.WarehouseName ?? sn.LotNumber;
            Icon = ImagesHelper.Instance.Scan;

            _installDate = sn.InstallDateTime;
            _linkedInventoryId = sn.InventoryId;
        }

        /// <summary>
        /// Builds an unsaved change row for one field of this cell's serial number. Values are
        /// stored via ToString, and a null value stays null.
        /// </summary>
        private LocalChange GenerateSerialNumberLocalChange(string fieldName, object newValue, object oldValue = null)
        {
            string entityType = nameof(SerialNumber);
            return new LocalChange
            {
                EntityId = EntityId,
                EntityType = entityType,
                EntityField = fieldName,
                ValueType = EntityHelpers.GetValueType(entityType, fieldName),
                OldValue = oldValue?.ToString(),
                NewValue = newValue?.ToString()
            };
        }

        /// <summary>
        /// Same as the serial number variant, but targets the equipment row whose id is passed in.
        /// </summary>
        private LocalChange GenerateEquipmentLocalChange(int equipmentId, string fieldName, object newValue, object oldValue = null)
        {
            string entityType = nameof(Equipment);
            return new LocalChange
            {
                EntityId = equipmentId,
                EntityType = entityType,
                EntityField = fieldName,
                ValueType = EntityHelpers.GetValueType(entityType, fieldName),
                OldValue = oldValue?.ToString(),
                NewValue = newValue?.ToString()
            };
        }

        private async System.Threading.Tasks.Task PerformInstall(CancellationToken token)
        {
            // With no open segment the id becomes 0, and any task order line is built with that
            // value.
            OrderSegment currentSegment = await ViewModelCache.Instance.CurrentOrder.GetFirstOpenOrderSegment();
            int segmentId = currentSegment?.Id ?? 0;

            if (!await FormsDialoger.Instance.DisplayAlert(LLR.Instance.AreYouSure,
                $"{LLR.Instance.MobileConfirmToInstallSerialNumber}{Title}", LLR.Instance.Yes, LLR.Instance.No))
            {
                // Declining leaves the database untouched.
                return;
            }

            // One timestamp is shared by the serial number, the equipment and the cell so their
            // install dates match.
            DateTime installDate = DateTime.UtcNow;
            int? siteId = ViewModelCache.Instance.CurrentOrder?.SiteId;
            // These defaults are read before the transaction starts, through CDB rather than the
            // transaction connection.
            OrderLineStatus defaultTaskStatus = await CDB.GetDefaultOrderLineStatus("Task");
            EquipmentStatus equipmentStatus = await CDB.GetDefaultEquipmentStatus();

            OrderLine orderLine = null;
            await CDB.RunInTransactionAsync(conn =>
            {
                // Updating the inventory serial number associated with this cell
                SerialNumber sn = conn.GetById<SerialNumber>(EntityId);
                // Each change row takes its old value from sn before the assignment that follows,
                // so each insert has to stay ahead of its assignment.
                conn.Insert(GenerateSerialNumberLocalChange("SiteId", siteId, sn.SiteId));
                sn.SiteId = siteId;
                conn.Insert(GenerateSerialNumberLocalChange("WarehouseId", null, sn.WarehouseId));
                sn.WarehouseId = null;
                conn.Insert(GenerateSerialNumberLocalChange("Selected", true, sn.Selected));
                sn.Selected = true;
                sn.InstallDateTime = installDate;
                conn.Update(sn);

                // Updating the equipment record associated with this inventory serial number
                Equipment equip = conn.FindWithQuery<Equipment>(
                    "SELECT Id FROM `Equipment` WHERE SerialNumberId = ?", EntityId);

                // No equipment exists for this serial number, so one is created from the linked
                // inventory and its warranty.
                if (equip == null)
                {
                    Inventory inv = conn.FindWithQuery<Inventory>(
                        "SELECT Id, InventoryNumber, Description, " +
                        "EquipmentTypeId, WarrantyId FROM `Inventory` WHERE Id = ?", _linkedInventoryId);
                    // When the inventory or its warranty id is missing, the query runs with id 0.
                    Warranty warranty = conn.FindWithQuery<Warranty>(
                        "SELECT Id, PartsPeriod, LaborPeriod FROM " +
                        "Warranty WHERE Id = ?", inv?.WarrantyId ?? default);

                    equip = EntityCreator.CreateEquipment(inv, warranty, equipmentStatus, siteId, EntityId, installDate);
                    conn.Insert(equip);
                }
                else
                {
                    conn.Execute(
                        "UPDATE `Equipment` SET InServiceDate = ? WHERE Id = ?",
                        installDate, equip.Id);

                    conn.Insert(GenerateEquipmentLocalChange(equip.Id, "InServiceDate", installDate, equip.InServiceDate));
                }

                // Checking to insert a related RepairItem record if one doesn't exist
                RepairItem repItem = equip.Id > 0 ? conn.FindWithQuery<RepairItem>(
                    "SELECT Id FROM `RepairItem` WHERE EquipmentId = ?", equip.Id) : null;

                // When equip.Id is not positive, the lookup above is skipped and a new repair item
                // is created.
                if (repItem == null)
                {
                    repItem = EntityCreator.CreateRepairItem(ViewModelCache.Instance.OrderId, equip);

                    conn.Insert(repItem);
                }

                // Adding a task if necessary
                if (SettingsAbstraction.Instance?.CreateTaskOnInventoryInstall > 0)
                {
                    // The setting holds a Task id; a task line is built only when it is positive.
                    Common.Models.Generated.Task defaultTask = conn.GetById<Common.Models.Generated.Task>(SettingsAbstraction.Instance.CreateTaskOnInventoryInstall);
                    // Coverage is the non-deleted cost type with the lowest SortOrder, or null
                    // when there is none.
                    int? assignedCoverage = conn.Query<SMCostType>("SELECT Id FROM SMCostType WHERE IsDeleted = 0 ORDER BY SortOrder LIMIT 1").FirstOrDefault()?.Id;

                    // The order line is only built here; it is kept in the outer variable and
                    // inserted after the transaction.
                    orderLine = EntityCreator.CreateTaskOrderLine(DependencyManager.GetService<IModelFactory>(),
                        segmentId, repItem.Id, defaultTask, defaultTaskStatus?.Id, assignedCoverage);
                }
            });

            // The coverage check reads the database, so it runs once the transaction has
            // finished, and the order line is inserted after it.
            if (orderLine != null)
            {
                await EntityCreator.CheckCoverage(orderLine, Coverage.Labor);
                await CDB.InsertAsync(orderLine);
            }

            // Setting InstallDate hides the install action through ShouldDisplayInstall, and the
            // installed cell can no longer be deleted.
            InstallDate = installDate;
            CanDelete = false;

            await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileComplete,
                $"{LLR.Instance.InstalledCompleted}{Title}!", LLR.Instance.Dismiss);
        }
    }
}
