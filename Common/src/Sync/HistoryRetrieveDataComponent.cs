/*
 * Collects the distinct site ids of active orders in the local database and, for each site in
 * turn, asks SyncDataController to fetch and save that site's order history.
 */
namespace Common.Sync
{
    using Common.Database;
    using Common.Extensions;
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using static Common.Database.DM;

    public class HistoryRetrieveDataComponent : BaseSyncComponent
    {

        public HistoryRetrieveDataComponent()
            : base(false)
        {
        }

        public override async Task Run(CancellationToken ct)
        {
            // get unique site ids
            try
            {
                var activeOrderIds = await CDB.GetActiveOrderIdsWithSiteIds();
                // Value assumes every returned entry has a SiteId, so a null one throws into the
                // catch and ends the run.
                var siteIds = activeOrderIds.SelectDistinct(x => x.SiteId.Value);

                foreach (var siteId in siteIds)
                {
                    // Sites are fetched one after another, and each call gets the same
                    // cancellation token.
                    await SyncDataController.Instance.GetAndSaveOrderHistorySerialized(siteId, ct);
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
            }

        }
    }
}
