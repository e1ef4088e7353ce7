/*
 * Lists the serial numbers that can be picked for one inventory item in one warehouse. LoadData
 * queries them using the where and order clauses built here, attaches each row's Warehouse record,
 * resets the list with cell view models and then reapplies the current text search. Source keeps
 * the full set while Contents shows at most the configured display limit, and both the reset and
 * the search cut to that limit.
 */
using Common.Attributes;
using Common.Database;
using Common.Extensions;
using Common.Helpers;
using Common.Models.Generated;
using Forms.Providers;
using Pelravel.MobileServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ViewModels;

namespace Forms.ViewModels
{
    [ViewType(typeof(Views.EntityListPage), typeof(Views.EntityAddCell))]
    public class SerialNumberListViewModel : PickListViewModel<IEnumerable<int>, int, ICellViewModel, SerialNumber>
    {
        private int _inventoryId;
        private int _warehouseId;


        /// <summary>
        /// Read from settings once, when the instance is constructed.
        /// </summary>
        readonly int _displayLimit = SettingsAbstraction.Instance.MobilePickListDisplayLimit;
        /// <summary>
        /// The two lambdas passed to the base read IsAdded (false for a null cell) and EntityId.
        /// </summary>
        public SerialNumberListViewModel(int inventoryId, int warehouseId, int selectorLimit) : base(x => x?.IsAdded ?? false,
            x => x.EntityId, selectorLimit)
        {
            _warehouseId = warehouseId;
            _inventoryId = inventoryId;
            BarCodeScanEnabled = CrossHardwareInfo.Current.HasRearCamera;
            LocalizationKey = LLR.Instance.AddSerialNumbersKey;
            Icon = ImagesHelper.Instance.Scan;
            DesiredPropertiesForQuery = new List<string> { "Id", "LotNumber", "Serial", "WarehouseId" };
        }

        protected override Task PerformTextSearch()
        {
            // Lowercased, split on spaces, empty pieces dropped and duplicates removed: "ABC  abc
            // x" gives "abc" and "x". A cell matches if it contains any term, so extra terms widen
            // the results rather than narrow them.
            var searchTerms = ((SearchText ?? string.Empty).ToLower().Split(' ').Where(x => !string.IsNullOrWhiteSpace(x))).Distinct();
            return Search(searchTerms, (str, ecvm) => str.Any(x => ecvm.InfoContainsString(x))).ContinueWith(t =>
            {
                // Contents is replaced only when the search completed; a faulted or cancelled
                // search leaves the previous list. Results are sorted, then cut to the display
                // limit.
                if (t.Status == TaskStatus.RanToCompletion)
                    Contents = new ObservableRangeCollection<ICellViewModel>(t?.Result != null ? OrderLineCellCollectionViewModel.TrySort(t.Result).Take(_displayLimit) : Enumerable.Empty<ICellViewModel>());
            });
        }

        protected override void PerformReset(IEnumerable<ICellViewModel> items)
        {
            // Contents is capped to the display limit while Source keeps every item.
            Contents.Reset(items.Take(_displayLimit));
            Source.Reset(items);
        }

        public override async Task LoadData()
        {
            using (CrossAnalytics.Current.TrackTime("LoadData_SerialNumberList"))
            {
                List<SerialNumber> serialNumbers = await DM.CDB.QueryAsync<SerialNumber>(CreateQuery());
                // Warehouses are fetched in one IN query over the distinct ids; it is skipped when
                // there are no serial numbers, since an empty IN list would be invalid SQL.
                var warehouseIds = serialNumbers.SelectDistinct(x => x.WarehouseId);
                List<Warehouse> warehouses = null;
                if (warehouseIds.Any())
                {
                    warehouses = await DM.CDB.QueryAsync<Warehouse>($"SELECT * FROM `Warehouse` WHERE Id IN ({string.Join(",", warehouseIds)})");
                }

                if (warehouses?.Any() == true)
                {
                    foreach (var serialNumber in serialNumbers)
                    {
                        // A serial number whose warehouse id has no matching row gets null.
                        serialNumber.Warehouse = warehouses.FirstOrDefault(x => x.Id == serialNumber.WarehouseId);
                    }
                }

                Reset(serialNumbers.Select(CellProvider.Instance.GetSerialNumberSelectCellViewModel));
                // Reapplies any existing search text to the freshly loaded items.
                await PerformTextSearch();
            }
        }

        public override string CreateWhereSection()
        {
            // Keeps only serial numbers not yet tied to an order line. For inventory 12 and
            // warehouse 3 this yields: WHERE WarehouseId = 3 AND OrderLineId IS NULL AND
            // InventoryId = 12.
            return $"WHERE {nameof(SerialNumber.WarehouseId)} = {_warehouseId} AND {nameof(SerialNumber.OrderLineId)} IS NULL AND {nameof(SerialNumber.InventoryId)} = {_inventoryId}";
        }


        public override string CreateOrderBySection()
        {
            return "ORDER BY Serial";
        }
    }

}
