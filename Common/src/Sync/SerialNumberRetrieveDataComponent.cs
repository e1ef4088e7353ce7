/*
 * Downloads serial numbers changed since the last sync for each warehouse referenced in
 * InventoryWarehouse and stores them locally. GetSerialNumbersByWarehouse turns the distinct
 * warehouse Ids into filter strings and starts one filtered server request per string, waiting
 * between starts. It then awaits all requests and flattens their results into one list.
 */
using static Common.Database.DM;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.WebService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Common.Sync
{
    public class SerialNumberRetrieveDataComponent : BaseSyncComponent
    {
        public SerialNumberRetrieveDataComponent()
            : base(false)
        {
        }

        public override async Task Run(CancellationToken ct)
        {
            try
            {
                var serials = await GetSerialNumbersByWarehouse().ConfigureAwait(false);
                if (serials.Count > 0)
                    await CDB.InsertOrReplaceAllAsync(serials.ToList()).ConfigureAwait(false);

                // The sync date is moved forward only after the responses are in and saved.
                await new LastSyncDateRepo().UpdateLastSyncDateAsync<SerialNumber>().ConfigureAwait(false);
            }
            catch (Exception e)
            {
                ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
            }
        }

        private async Task<List<SerialNumber>> GetSerialNumbersByWarehouse()
        {
            var _lsdr = new LastSyncDateRepo();
            // Read once before any request starts; each request's LastUpdatedDateTime ge condition
            // uses this value.
            var sndt = await _lsdr.GetOrCreateLastSyncDate<SerialNumber>().ConfigureAwait(false);

            string query = "SELECT DISTINCT WarehouseId FROM InventoryWarehouse WHERE WarehouseId IS NOT NULL";

            var inventoryWarehouses = await CDB.QueryAsync<InventoryWarehouse>(query).ConfigureAwait(false);
            var warehouseList = inventoryWarehouses.Select(x => x.WarehouseId);

            List<Task<IEnumerable<SerialNumber>>> serialNumberTasks = new List<Task<IEnumerable<SerialNumber>>>();

            // Seconds to wait between request starts. A missing setting, or a value of zero or
            // less, becomes 0.05; for example, 0.2 gives Task.Delay(200).
            double secondMultiplier = SettingsAbstraction.Instance?.MobileDelayBetweenSameRequestsInSeconds ?? 0.05;
            if (secondMultiplier <= 0)
            {
                secondMultiplier = 0.05;
            }

            IEnumerable<string> warehouseFilters = GetFilters(warehouseList, nameof(InventoryWarehouse.WarehouseId));

            foreach (var filter in warehouseFilters)
            {
                // Requests are started without being awaited, so they overlap; only their start
                // times are spaced out.
                serialNumberTasks.Add(RENTADEXService.Instance.GetAllFilteredFromServer<SerialNumber>(filter + $" and {nameof(ModelEntity.LastUpdatedDateTime)} ge '{sndt.GetRENTADEXUpdateFormatString()}'"));
                await Task.Delay((int)(1000 * secondMultiplier)).ConfigureAwait(false);
            }

            // If any request faults, WhenAll throws to Run's catch, so nothing is saved and the
            // sync date does not move.
            IEnumerable<SerialNumber>[] arrayOfSerialList = await Task.WhenAll(serialNumberTasks).ConfigureAwait(false);
            var returnList = new List<SerialNumber>();
            returnList.AddRange(arrayOfSerialList.SelectMany(x => x));

            return returnList;
        }
    }
}
