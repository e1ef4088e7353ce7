using Common.Database;
using static Common.Database.DM;
using Common.Helpers;
using Common.Models.Generated;
using Common.WebService;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Common.Sync
{
	/// <summary>
	/// Pulls the attachment list from the server and downloads only files linked to local
	/// inspections, inventory, order notes, purchase orders and call notes.
	/// </summary>
	public class AttachmentRetrieveDataComponent : BaseSyncComponent
	{
		// How many parallel images can we download
		private static SemaphoreSlim ss = new SemaphoreSlim(4);

		public AttachmentRetrieveDataComponent() : base(false)
		{
		}

		public override async Task Run(CancellationToken ct)
		{
			try
			{
				var attachmentIds = await GetAttachmentIds().ConfigureAwait(false);

				// since it's wasteful to sync all attachments (too big in size), syncing those that are associated with pending inspections/inventory
				var currentAttachments = await DM.CDB.QueryAsync<Attachment>("SELECT * FROM Attachment");
				var serverAttachments = (await RENTADEXService.Instance.GetAllFromServer<Attachment>().ConfigureAwait(false)).ToList();

				// Server rows replace local ones below, so the local-only flags and saved file details
				// are copied across first or they would be reset on every sync.
				foreach (var att in serverAttachments)
				{
					foreach (var item in currentAttachments)
					{
						if (att.Id == item.Id)
						{
							att.IsFavorite = item.IsFavorite;
							att.WasDownloaded = item.WasDownloaded;
							att.DownloadedDateTime = item.DownloadedDateTime;
							if (!string.IsNullOrEmpty(item.FilePath))
							{
								att.FilePath = item.FilePath;
								att.FileName = item.FileName;
								att.MimeType = item.MimeType;
							}
						}
					}
				}

				// Attachments with no linked record are neither stored nor downloaded.
				var downloadAttachments = serverAttachments.Where(x => attachmentIds.Contains(x.Id)).ToList();
				// when we insert new attachment into the DB, no database triggers are set off because those entities are not supposed to be updated locally
				await DM.CDB.InsertOrReplaceAllAsync(downloadAttachments).ConfigureAwait(false);
				await DownloadAttachments(downloadAttachments).ConfigureAwait(false);
			}
			catch (Exception ex)
			{
				ExceptionHandler.Instance.HandleSyncComponentException(ex, _entityType);
			}
		}

		public static async Task DownloadAttachments(IEnumerable<Attachment> attachments)
		{
			if (attachments?.Any() != true)
				return;

			// A zero or negative setting falls back to a one-second pause when MobileIsGalvera is
			// set, otherwise 0.05 s; a null Instance leaves this null and Value throws.
			var secondMultiplier = SettingsAbstraction.Instance?.MobileDelayBetweenSameRequestsInSeconds;
			if (secondMultiplier <= 0)
				secondMultiplier = SettingsAbstraction.Instance?.MobileIsGalvera ?? false ? 1 : 0.05;

			// Downloads run one after another here, so the semaphore only limits callers that
			// invoke DownloadAttachment concurrently.
			foreach (var item in attachments)
				await DownloadAttachment(item, secondMultiplier.Value).ConfigureAwait(false);
		}

		public static async Task DownloadAttachment(Attachment attachment, double secondMultiplier)
		{
			if (attachment == null)
				throw new ArgumentNullException(nameof(attachment));

			var attachmentFileName = attachment.FileName;

			if (string.IsNullOrWhiteSpace(attachmentFileName))
				return;

			// files in DB might have absolute path
			attachmentFileName = Path.GetFileName(attachmentFileName);

			// there's no point in downloading existing attachment
			if (CrossFileStorage.Current.AttachmentExists(attachmentFileName))
				return;

			// The finally block releases the semaphore, so WaitAsync must stay inside try; a
			// failure before the wait would still release and raise the count above four.
			try
			{
				await ss.WaitAsync().ConfigureAwait(false);

				var transformer = CrossGraphicTransformer.Current;
				var token = new CancellationToken();

				var attachmentBytes = await RENTADEXService.Instance.GetAttachmentById(attachment.Id).ConfigureAwait(false);
				// A failed request or empty body leaves the row untouched; the delay in finally
				// still runs.
				if (attachmentBytes.HasRequestFailed(out var data) || data.Length == 0)
					return;

				var fileInfo = await CrossFileStorage.Current.SaveAsAttachmentAsync(data, attachmentFileName, transformer, token).ConfigureAwait(false);

				// The saved file's name may differ from the requested one, so the stored name and
				// path come from fileInfo.
				attachment.MimeType = attachmentBytes.MimeType;
				attachment.FileName = fileInfo.Name;
				attachment.FilePath = fileInfo.FullName;
				// A size already sent by the server is kept; only a missing one is filled from the
				// saved file.
				if (!attachment.FileSize.HasValue)
					attachment.FileSize = (int)fileInfo.Length;

				await DM.CDB.InsertOrUpdateAsync(attachment).ConfigureAwait(false);
			}
			catch (Exception ex)
			{
				// Download failures are reported and swallowed so one bad file does not stop the
				// rest.
				if (!EntityHelpers.IsDebug)
				{
					var data = new AnalyticsDataCollection();
					data.AddAttachmentData(attachment);

					CrossAnalytics.Current.Report(ex, data, ExceptionLevel.Info);
				}
			}
			finally
			{
				//either way we must sleep in order to decrease the likelihood of recieving a 429 response
				await Task.Delay((int)(1000 * secondMultiplier)).ConfigureAwait(false);
				ss.Release();
			}
		}

		private static async Task<IEnumerable<int>> GetAttachmentIds()
		{
			var inspectionAttachmentIds = await DM.CDB.QueryAsync<InspectionQuestionResult>("SELECT Id, AttachmentId FROM InspectionQuestionResult WHERE AttachmentId > 0");
			var inventoryAttachmentIds = await DM.CDB.QueryAsync<InventoryAttachment>("SELECT Id, AttachmentId FROM InventoryAttachment WHERE AttachmentId > 0");
			var orderNoteAttachmentIds = await DM.CDB.QueryAsync<OrderNote>("SELECT Id, AttachmentId FROM OrderNote WHERE AttachmentId > 0");
			var PurchaseOrderAttachmentIds = await DM.CDB.QueryAsync<PurchaseOrderAttachment>("SELECT Id, AttachmentId FROM PurchaseOrderAttachment WHERE AttachmentId > 0");
			var callNoteAttachmentIds = await DM.CDB.QueryAsync<CallNote>("SELECT Id, AttachmentId FROM CallNote WHERE AttachmentId > 0");

			// Union removes duplicates, so an attachment shared by several records is fetched
			// once.
			return inspectionAttachmentIds
				.Select(x => x.AttachmentId.GetValueOrDefault())
				.Union(inventoryAttachmentIds.Select(x => x.AttachmentId.GetValueOrDefault()))
				.Union(orderNoteAttachmentIds.Select(x => x.AttachmentId.GetValueOrDefault()))
				.Union(PurchaseOrderAttachmentIds.Select(x => x.AttachmentId.GetValueOrDefault()))
				.Union(callNoteAttachmentIds.Select(x => x.AttachmentId.GetValueOrDefault()));
		}
	}
}
