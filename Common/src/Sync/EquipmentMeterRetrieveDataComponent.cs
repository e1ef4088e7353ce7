/*
 * Fetches equipment meters that changed on the server since the last recorded EquipmentMeter sync,
 * upserts them locally and advances that date. It follows the same steps as the generic reading
 * retriever but is fixed to EquipmentMeter. Any exception goes to the sync exception handler and
 * leaves the date unchanged.
 */
namespace Common.Sync
{
    using Common.Database;
    using Common.Helpers;
    using Common.Models.Generated;
    using Common.WebService;
    using System;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Task = System.Threading.Tasks.Task;
    using static Common.Database.DM;

    public class EquipmentMeterRetrieveDataComponent : BaseSyncComponent
    {
        public EquipmentMeterRetrieveDataComponent()
            : base(false)
        {
        }

        public override async Task Run(CancellationToken ct)
        {
            try
            {
                LastSyncDateRepo _lsdr = new LastSyncDateRepo();

                DateTime lastEquipmentMeterSyncDate = await _lsdr.GetOrCreateLastSyncDate<EquipmentMeter>().ConfigureAwait(false);
                var equipmentMeterResults = await RENTADEXService.Instance.GetAllEntities<EquipmentMeter>(nameof(EquipmentMeter), lastEquipmentMeterSyncDate);

                // Null or empty results skip the write, and the date still moves forward.
                if (equipmentMeterResults != null && equipmentMeterResults.Any())
                    await CDB.InsertOrReplaceAllAsync(equipmentMeterResults).ConfigureAwait(false);

                // This runs after the write, so a failed fetch or insert is retried from the same
                // date next time.
                await _lsdr.UpdateLastSyncDateAsync<EquipmentMeter>().ConfigureAwait(false);
            }
            catch (Exception e)
            {
                ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
            }
        }

    }
}
