/*
 * Uploads equipment-attachment links that exist only locally and gives them their server ids. Run
 * first awaits the shared attachment sender, then selects EquipmentAttachment rows with a negative
 * Id and positive AttachmentId and EquipmentId. It posts each of these rows concurrently. Each
 * successful post swaps the local Id for the id the server returned. A failure on a row is
 * reported with that row's data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static Common.Database.DM;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.WebService;
using Pelravel.MobileServices;
using Newtonsoft.Json.Linq;

namespace Common.Sync
{
    public class EquipmentAttachmentNewEntitySendingComponent : BaseSyncComponent
    {
        public EquipmentAttachmentNewEntitySendingComponent()
            : base(false)
        {
        }

        public override async Task Run(CancellationToken ct)
        {
            // Awaited outside the try, so an exception here leaves Run without reaching the query.
            await AttachmentNewEntitySendingComponent.SendAttachmentsSingle(nameof(EquipmentAttachment), null, false).ConfigureAwait(false);
            try
            {
                // A row that still points to a non-positive attachment or equipment id is skipped
                // and waits for a later run.
                var equipmentAttachmentsToPost = await CDB.GetAllWhereAsync<EquipmentAttachment>(ea => ea.Id < 0
                                                                                                       && ea.AttachmentId > 0
                                                                                                       && ea.EquipmentId > 0)
                                                          .ConfigureAwait(false);
                await Task.WhenAll(
                        equipmentAttachmentsToPost
                           .Select(this.PostEquipmentAttachment))
                          .ConfigureAwait(false);
            }
            catch (Exception e)
            {
                ExceptionHandler.Instance.HandleSyncComponentException(e, this._entityType);
            }
        }

        protected override async Task HandleExceptionWithDataAsyncOperation(Exception e, object obj)
        {
            // In debug builds nothing is reported.
            if (EntityHelpers.IsDebug)
            {
                return;
            }

            var dataCollection = new AnalyticsDataCollection();
            EquipmentAttachment equipmentAttachment = obj as EquipmentAttachment;
            dataCollection.AddEquipmentAttachmentData(equipmentAttachment);
            CrossAnalytics.Current.Report(e, dataCollection, Pelravel.MobileServices.Abstractions.ExceptionLevel.Error);
        }

        private async Task PostEquipmentAttachment(EquipmentAttachment ea)
        {
            try
            {
                JObject post = ea.GetPost();
                // The local Id and the date and deletion fields are left out of the posted body.
                post.Remove(nameof(EquipmentAttachment.Id));
                post.Remove(nameof(EquipmentAttachment.CreatedDateTime));
                post.Remove(nameof(EquipmentAttachment.DeletedDateTime));
                post.Remove(nameof(EquipmentAttachment.IsDeleted));
                post.Remove(nameof(EquipmentAttachment.LastUpdatedDateTime));
                var responseSingle = await RENTADEXService.Instance.PostItem(nameof(EquipmentAttachment), post, nameof(EquipmentAttachment)).ConfigureAwait(false);
                // The row keeps its negative Id, so the next Run retries it.
                if (responseSingle.HasGeneralErrors)
                {
                    return;
                }

                // The server's new id is read from Data.Results.
                int realId = responseSingle.Data.Results;
                await ea.ReplaceIdAsync(realId).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // Reported with the row and not rethrown, so other posts continue.
                await this.HandleExceptionWithDataAsync(e, ea);
            }
        }
    }
}
