/*
 * Pulls meter readings of type T that changed on the server since the last recorded sync for T,
 * upserts them into the local database, and then moves that sync date forward. Errors go to the
 * shared sync exception handler.
 */
namespace Common.Sync
{
    using Common.Database;
    using Common.Helpers;
    using Common.Models;
    using Common.WebService;
    using System;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using static Common.Database.DM;

    public class EquipmentMeterReadingRetrieveDataComponent<T> : BaseSyncComponent where T : ModelEntity, IMeterReading, new()
    {
        public EquipmentMeterReadingRetrieveDataComponent()
            : base(false)
        {
        }

        public override async Task Run(CancellationToken ct)
        {
            try
            {
                LastSyncDateRepo _lsdr = new LastSyncDateRepo();

                DateTime lastSyncDate = await _lsdr.GetOrCreateLastSyncDate<T>().ConfigureAwait(false);
                var results = await RENTADEXService.Instance.GetAllEntities<T>(typeof(T).Name, lastSyncDate);
                // A null or empty result skips the write, but the sync date still advances.
                if (results != null && results.Any())
                    await CDB.InsertOrReplaceAllAsync(results).ConfigureAwait(false);

                // This line is reached only if the fetch and the write succeed, so a failure keeps
                // the old date for the next attempt.
                await _lsdr.UpdateLastSyncDateAsync<T>().ConfigureAwait(false);

            }
            catch (Exception e)
            {
                ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
            }
        }

    }
}
