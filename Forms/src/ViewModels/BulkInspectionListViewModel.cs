/*
 * Builds the tab from the device database. The BulkInspect buttons are read once, with their
 * action type and conditions. Each equipment on the order's repair items then gets its meters and
 * readings, an active button and one cell, and all the cells go into a single section passed to
 * Reset. IsRequiredDataMissing uses the same target and deletion filter, so it is true exactly
 * when a load would find no buttons.
 */
using System.Linq;
using System.Threading.Tasks;

using Common.Attributes;
using Common.Database;
using Common.Helpers;
using Common.Models.Generated;

using Forms.Providers;
using Forms.Views;

namespace Forms.ViewModels
{
    /// <summary>
    /// The order's bulk inspection tab: each repair item's equipment with the bulk-inspect
    /// buttons (status meters), the one recorded on this order shown active, and the equipment's
    /// quantity as the batch. Its required data are those buttons.
    /// </summary>
    [ViewType(typeof(BulkInspectionListPage), null, null, 1, true, null, false, false, false, false, true, true, true)]
    public class BulkInspectionListViewModel : MultiEntityListViewModel
    {
        /// <summary>
        /// Both button queries filter on this target, so the missing-data check and the load agree
        /// only while they share it.
        /// </summary>
        private const string BulkInspectTarget = "BulkInspect";

        private readonly int _orderId;
        private string _placeHolderText = LLR.Instance.Search;

        public BulkInspectionListViewModel(int orderId)
        {
            _orderId = orderId;
            LocalizationKey = LLR.Instance.BulkInspect;
            Icon = ImagesHelper.Instance.AssetMenu;
            SearchEnabled = true;
            RefreshEnabled = false;
        }

        public string PlaceHolderText
        {
            get => _placeHolderText;
            set => SetProperty(ref _placeHolderText, value);
        }

        public async Task<bool> IsRequiredDataMissing() =>
            await DM.CDB.ExecuteScalarAsync<int>("SELECT COUNT(1) FROM CellButton WHERE TargetPage = ? AND IsDeleted = 0", BulkInspectTarget) == 0;

        protected override async Task LoadDataAction()
        {
            // The buttons are loaded once, and every equipment cell receives this same list.
            var cellButtons = await DM.CDB.QueryAsync<CellButton>("SELECT * FROM CellButton WHERE TargetPage = ? AND IsDeleted = 0", BulkInspectTarget);
            // A button's action and its conditions (the inspections it opens) are rows of their own.
            foreach (var cellButton in cellButtons)
            {
                cellButton.CellButtonActionType = await DM.CDB.FindAsync<CellButtonActionType>(x => x.Id == cellButton.CellButtonActionTypeId);
                cellButton.CellButtonActionCondition = await DM.CDB.QueryAsync<CellButtonActionCondition>(
                    "SELECT * FROM CellButtonActionCondition WHERE CellButtonId = ? AND IsDeleted = 0", cellButton.Id);
            }
            // DISTINCT makes an equipment that sits on several repair items of the order produce
            // only one cell.
            var equipmentList = await DM.CDB.QueryAsync<Equipment>(
                "SELECT DISTINCT e.* FROM Equipment AS e INNER JOIN RepairItem AS ri ON ri.EquipmentId = e.Id " +
                "WHERE ri.OrderId = ? AND ri.IsDeleted = 0 AND e.IsDeleted = 0", _orderId);

            var cells = new System.Collections.Generic.List<global::ViewModels.ICellViewModel>();
            foreach (var equipment in equipmentList)
            {
                var meters = await DM.CDB.QueryAsync<EquipmentMeter>("SELECT * FROM EquipmentMeter WHERE EquipmentId = ? AND IsDeleted = 0", equipment.Id);
                foreach (var meter in meters)
                {
                    // Readings come newest first, but the active-button test below only checks
                    // whether any of them belongs to this order.
                    meter.EquipmentMeterReading = await DM.CDB.QueryAsync<EquipmentMeterReading>(
                        "SELECT * FROM EquipmentMeterReading WHERE MeterId = ? AND IsDeleted = 0 ORDER BY DateMeterRead DESC", meter.Id);
                }
                equipment.EquipmentMeter = meters;

                // The active button is the primary one whose meter has a reading on this order.
                var activeButton = cellButtons.FirstOrDefault(cb => cb.IsPrimary == true &&
                    meters.Any(m => m.MeterTypeId == cb.LinkedObjectId && m.EquipmentMeterReading.Any(r => r.OrderId == _orderId)));

                // The first qualifying button in query order wins, or null when none qualifies.
                // For example, a primary button linked to meter type 4 is active when this
                // equipment's type-4 meter has a reading on this order. A missing quantity gives a
                // batch of 0.
                cells.Add(CellProvider.Instance.GetBulkInspectionCellViewModel(equipment, cellButtons, activeButton, equipment.Quantity ?? 0));
            }

            // This counts equipment cells, not buttons or meters.
            PlaceHolderText = $"{LLR.Instance.Search} {cells.Count} {LLR.Instance.MobileItems}";
            var tmpList = CreateSectionCollection().ToList();
            tmpList.Add(CreateSection(LLR.Instance.BulkInspect, cells, null));
            Reset(tmpList);
        }
    }
}
