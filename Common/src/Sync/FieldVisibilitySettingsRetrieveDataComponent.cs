/*
 * Downloads field visibility settings changed since the last recorded sync, using a server-side
 * filter, upserts them locally and advances the sync date. Failures go to the sync exception
 * handler without moving the date.
 */
namespace Common.Sync
{
    using Common.Database;
    using Common.Extensions;
    using Common.Helpers;
    using Common.Models.Generated;
    using Common.WebService;
    using System;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Task = System.Threading.Tasks.Task;
    using static Common.Database.DM;

    public class FieldVisibilitySettingsRetrieveDataComponent : BaseSyncComponent
    {
        public FieldVisibilitySettingsRetrieveDataComponent()
            : base(false)
        {
        }

        public override async Task Run(CancellationToken ct)
        {
            try
            {
                LastSyncDateRepo _lsdr = new LastSyncDateRepo();

                DateTime lastSync = await _lsdr.GetOrCreateLastSyncDate<FieldVisibilitySettings>().ConfigureAwait(false);

                // Keeps rows for platform B or M that have no SectionName, have an EntityType
                // other than N/A, and were changed at or after the last sync. The comparison is
                // inclusive, so rows stamped exactly at that date come back again and are simply
                // upserted.
                string filter = "(Platform eq B or Platform eq M) " +
                    "and SectionName eq null and EntityType ne N/A " +
                    $"and LastUpdatedDateTime ge '{lastSync.GetRENTADEXUpdateFormatString()}'";
                var allFVS = await RENTADEXService.Instance.GetAllFilteredFromServer<FieldVisibilitySettings>(filter).ConfigureAwait(false);

                // An empty result skips the write, and the date still advances.
                if (allFVS.Any())
                {
                    await CDB.InsertOrReplaceAllAsync(allFVS).ConfigureAwait(false);
                }

                await _lsdr.UpdateLastSyncDateAsync<FieldVisibilitySettings>().ConfigureAwait(false);
            }
            catch (Exception e)
            {
                ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
            }
        }

    }
}
