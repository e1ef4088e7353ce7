/*
 * Uploads new purchase order attachment links. SendAttachmentsSingle runs first. Then every local
 * link row with a negative Id and a positive AttachmentId and PurchaseOrderId is posted
 * concurrently. Each successful post swaps the row's Id for the one the server returns. Outside
 * debug builds, failures for a row are reported to analytics together with that row's data.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Common.Database;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.WebService;

namespace Common.Sync
{
	public class PurchaseOrderAttachmentNewEntitySendingComponent : BaseSyncComponent
	{
		public override async Task Run(CancellationToken ct)
		{
			await AttachmentNewEntitySendingComponent.SendAttachmentsSingle("PurchaseOrderAttachment").ConfigureAwait(false);

			try
			{
				var arr = await DM.CDB.GetAllWhereAsync<PurchaseOrderAttachment>(x => x.Id < 0 && x.AttachmentId > 0 && x.PurchaseOrderId > 0).ConfigureAwait(false);

				// Each post catches its own exceptions, so one failing row neither faults WhenAll
				// nor stops the other posts.
				await Task.WhenAll(arr.Select(PostPurchaseOrderAttachment)).ConfigureAwait(false);
			}
			catch (Exception e)
			{
				ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
			}
		}


		protected override async Task HandleExceptionWithDataAsyncOperation(Exception e, object obj)
		{
			// Debug builds report nothing.
			if (EntityHelpers.IsDebug)
				return;

			var analyticsDataCollection = new AnalyticsDataCollection();
			var poa = obj as PurchaseOrderAttachment;
			analyticsDataCollection.AddPurchaseOrderAttachmentData(poa);
			Pelravel.MobileServices.CrossAnalytics.Current.Report(e, analyticsDataCollection);
		}


		private async Task PostPurchaseOrderAttachment(PurchaseOrderAttachment poa)
		{
			try
			{
			    // The local negative Id and the timestamp and deletion fields are left out of the
			    // payload, and the server's reply supplies the real Id.
			    var post = poa.GetPost();
				post.Remove("Id");
				post.Remove("CreatedDateTime");
				post.Remove("DeletedDateTime");
				post.Remove("IsDeleted");
				post.Remove("LastUpdatedDateTime");

				var response = await RENTADEXService.Instance.PostItem("PurchaseOrderAttachment", post, "PurchaseOrderAttachment").ConfigureAwait(false);

				// On a general error the row keeps its negative Id, so the next run's query
				// selects it again.
				if (response.HasGeneralErrors)
					return;

				var newId = response.Data.Results;
				await poa.ReplaceIdAsync(newId).ConfigureAwait(false);
			}
			catch (Exception e)
			{
				await HandleExceptionWithDataAsync(e, poa);
			}
		}
	}
}
