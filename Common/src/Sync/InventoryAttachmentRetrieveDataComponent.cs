using static Common.Database.DM;
using Common.Extensions;
using Common.Helpers;
using Common.Models.Generated;
using Common.WebService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Common.Sync
{
    /// <summary>
    /// This is a component that retrieves Inventory Attachment data from the server.
    /// This is for use in the Equipment Inventory Module.
    /// </summary>
    public class InventoryAttachmentRetrieveDataComponent : BaseSyncComponent
    {
        /// <summary>
        /// Initialize InventoryAttachmentRetrieveDataComponent
        /// </summary>
        public InventoryAttachmentRetrieveDataComponent() : base()
        {
        }

        /// <summary>
        /// Sync InventoryAttachment
        /// </summary>
        /// <param name="ct">Cancellation token</param>
        public override async Task Run(CancellationToken ct)
        {
            // This Run has no catch of its own, so any failure propagates to the caller, and the
            // last sync date is left unchanged.
            var lsdr = new LastSyncDateRepo();
            var rentadexService = RENTADEXService.Instance;
            var lastSyncDate = await lsdr.GetOrCreateLastSyncDate<InventoryAttachment>();
            var inventoryAttchments =
                await rentadexService.GetAllEntities<InventoryAttachment>(
                    "InventoryAttachment",
                    "/All",
                    lastSyncDate,
                    top: 10000,
                    expandArgument: new List<string> { nameof(InventoryAttachment.Attachment) });

            //Retain Attachments that we already have and filter them from the download list
            var currentAttachments = (await CDB.QueryAsync<Attachment>("SELECT Id FROM Attachment"))
                .SelectWhere(x => x.Id, x => x > 0);
            // A null inventoryAttchments reaches SelectWhere before the null check on the next
            // line.
            var attachments = inventoryAttchments.SelectWhere(x => x.Attachment, x => !currentAttachments.Contains(x.Id));

            if (inventoryAttchments != null && inventoryAttchments.Any()) await CDB.InsertOrReplaceAllAsync(inventoryAttchments);
            if (attachments != null && attachments.Any()) await CDB.InsertOrReplaceAllAsync(attachments);
            // Advanced only after both writes, so a failed write leaves these rows to be fetched
            // again.
            await lsdr.UpdateLastSyncDateAsync<InventoryAttachment>();
        }
    }
}
