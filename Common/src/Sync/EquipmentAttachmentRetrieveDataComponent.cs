/*
 * Downloads equipment attachments changed since the last sync, each with its Attachment expanded.
 * It stores them locally, along with any expanded Attachment records not already present. It then
 * advances the stored sync date. There is no try block, so any failure before the final step
 * leaves the date unchanged and the next run fetches the same range again.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static Common.Database.DM;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.WebService;
using Pelravel.MobileServices;
using Xamarin.Forms;

namespace Common.Sync
{
    public class EquipmentAttachmentRetrieveDataComponent : BaseSyncComponent
    {
        public EquipmentAttachmentRetrieveDataComponent()
            : base(false)
        {
        }

        public override async Task Run(CancellationToken ct)
        {
            var lsdr = new LastSyncDateRepo();
            var service = RENTADEXService.Instance;
            var lastSyncDateEquipmentAttachment = await lsdr.GetOrCreateLastSyncDate<EquipmentAttachment>();
            // The fetch is incremental from the stored sync date and is capped at 10000 records
            // per call.
            var equipmentAttchments = await service.GetAllEntities<EquipmentAttachment>(nameof(EquipmentAttachment), null,
                                                                                        lastSyncDateEquipmentAttachment,
                                                                                        expandArgument: new List<string>()
                                                                                            { nameof(EquipmentAttachment.Attachment) },
                                                                                        top: 10000);

            var queryString = $"SELECT Id FROM {nameof(Attachment)}";
            var attachmentsList = await CDB.QueryAsync<Attachment>(queryString);
            // Only positive local ids count as already present.
            var currentAttachments = attachmentsList.SelectWhere(x => x.Id, x => x > 0);
            // Keeps the expanded attachments whose id is not among those local ids.
            var attachments = equipmentAttchments.SelectWhere(x => x.Attachment, x => !currentAttachments.Contains(x.Id));

            if (equipmentAttchments != null &&  equipmentAttchments.Any())
            {
                await CDB.InsertOrReplaceAllAsync(equipmentAttchments);
            }

            if (attachments != null && attachments.Any())
            {
                await CDB.InsertOrReplaceAllAsync(attachments);
            }

            // Runs last, so the date only moves after both inserts succeed.
            await lsdr.UpdateLastSyncDateAsync<EquipmentAttachment>();
        }
    }
}
