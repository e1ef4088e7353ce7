/*
 * Incrementally fetches site attachments changed since the last sync date, with each attachment
 * record expanded. It stores them together with any expanded attachment not already held locally
 * under a positive id. The sync date is advanced only after both inserts succeed, so a failure
 * makes the next run fetch the same window again.
 */
using static Common.Database.DM;
using Common.Extensions;
using Common.Helpers;
using Common.Models.Generated;
using Common.WebService;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Common.Sync
{
    public class SiteAttachmentRetrieveDataComponent : BaseSyncComponent
    {
        public SiteAttachmentRetrieveDataComponent() : base(false)
        {
        }

        public override async Task Run(CancellationToken ct)
        {
            var repo = new LastSyncDateRepo();
            var service = RENTADEXService.Instance;
            var lastDate = await repo.GetOrCreateLastSyncDate<SiteAttachment>();
            var siteAttchments = await service.GetAllEntities<SiteAttachment>("SiteAttachment", "/All", lastDate, 10000, expandArgument: new List<string> { "Attachment" });

            var siteAttchAll = await CDB.QueryAsync<Attachment>("SELECT Id FROM Attachment");
            var currentAttachments = siteAttchAll.SelectWhere(x => x.Id, x => x > 0);
            // Attachments whose Id is already among the local positive ids are not reinserted.
            var attachments = siteAttchments.SelectWhere(x => x.Attachment, x => !currentAttachments.Contains(x.Id));

            if (siteAttchments != null && siteAttchments.Any())
			{
				await CDB.InsertOrReplaceAllAsync(siteAttchments);
			}
			
            if (attachments != null && attachments.Any())
			{
				await CDB.InsertOrReplaceAllAsync(attachments);
			}

            // This is reached only if the fetch and inserts did not throw.
            await repo.UpdateLastSyncDateAsync<SiteAttachment>();
        }
    }
}
