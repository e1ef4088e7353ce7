/*
 * Refreshes the attachment links of every purchase order stored locally and adds any attachments
 * they reference that are not stored yet. Links are fetched by PurchaseOrderId with each
 * Attachment expanded. All link rows are written, but an attachment is written only when its Id is
 * missing from the set of local positive Ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Net.Http;
using System.Threading.Tasks;
using Common.Database;
using Common.Models;
using Common.Models.Generated;
using Common.Extensions;
using Common.WebService;

namespace Common.Sync
{
	public class PurchaseOrderAttachmentRetrieveDataComponent : BaseSyncComponent
	{
		public override async Task Run(CancellationToken ct)
		{
			try
			{
				var po = await DM.CDB.QueryAsync<SingleColumnSelector<int>>("SELECT Id AS Result FROM PurchaseOrder").ConfigureAwait(false);
				var arr = po.Select(x => x.Result).ToList();

				var purchaseOrderAttchments = await RENTADEXService.Instance.GetItems<PurchaseOrderAttachment>(
					arr, "PurchaseOrderId",
					expands: new List<string>(new[] { "Attachment" })
				).ConfigureAwait(false);

				var existingAttachments = await DM.CDB.QueryAsync<Attachment>("SELECT Id FROM Attachment").ConfigureAwait(false);
				// Only positive Ids count as present. With local Ids {5, -2}, a fetched attachment
				// 5 is skipped and attachment 7 is inserted.
				var currentAttachments = existingAttachments.SelectWhere(x => x.Id, x => x > 0);

				var attachments = purchaseOrderAttchments.SelectWhere(x => x.Attachment, x => !currentAttachments.Contains(x.Id));

				if (purchaseOrderAttchments != null && purchaseOrderAttchments.Any())
				{
					await DM.CDB.InsertOrReplaceAllAsync(purchaseOrderAttchments).ConfigureAwait(false);
				}

				if (attachments != null && attachments.Any())
				{
					await DM.CDB.InsertOrReplaceAllAsync(attachments).ConfigureAwait(false);
				}
			}
			catch (Exception e)
			{
				ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
			}
		}


	}
}
