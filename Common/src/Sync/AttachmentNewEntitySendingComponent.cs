/*
 * Uploads attachments that exist only on the device (marked by a negative Id) to the back office,
 * then swaps in the Id the server returns. SendAttachmentsSingle chooses which pending attachments
 * to send: all of them, those in one linking table, or those of one order's inspection answers. It
 * then deletes files that were replaced earlier and loads the rows linking each attachment to an
 * entity. Each attachment is sent either in turn or all at once. Every send uploads through
 * SendAttachmentBase, then calls ReplaceIdAsync, whose callback repoints linking rows and pending
 * LocalChange rows from the old Id to the new one. A static semaphore lets only one pass run at a
 * time.
 */
using static Common.Database.DM;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.Services;
using Common.Sync;
using Common.WebService;
using Pelravel.Common.Models;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static Common.Models.Generated.EntityHelpers;

namespace Common.Sync
{
    /// <summary>
    /// Sync component that pushes new local attachments. All of its work is in static members, so
    /// the instance used by Run and direct callers of SendAttachmentsSingle share the same lock and
    /// flag.
    /// </summary>
    public class AttachmentNewEntitySendingComponent : BaseSyncComponent
    {
        /// <summary>
        /// Format string: {0} is replaced with a comma-separated list of attachment Ids such as
        /// "-3,-7", giving the linking rows for exactly those attachments.
        /// </summary>
        private static readonly string InspectionQuestionResultSelect = "SELECT Id, AttachmentId FROM InspectionQuestionResult WHERE AttachmentId IN ({0})";
        private static readonly string OrderNoteSelect = "SELECT Id, AttachmentId FROM OrderNote WHERE AttachmentId IN ({0})";
        private static readonly string SignatureSelect = "SELECT Id, AttachmentId FROM Signature WHERE AttachmentId IN ({0})";
        private static readonly string purchaseOrderAttachmentSelect = "SELECT Id, AttachmentId FROM PurchaseOrderAttachment WHERE AttachmentId IN ({0})";
        private static readonly string equipmentAttachmentSelect = "SELECT Id, AttachmentId FROM EquipmentAttachment WHERE AttachmentId IN ({0})";
        /// <summary>
        /// Static with a count of one, so passes from Run and from direct callers never overlap; a
        /// second caller waits until the running pass releases it in the finally block.
        /// </summary>
        private static SemaphoreSlim ss = new SemaphoreSlim(1, 1);

        public AttachmentNewEntitySendingComponent() : base(false)
        {
        }

        /// <summary>
        /// Read by the untyped sequential loop when a background pass is running. Setting it to
        /// false during such a loop stops the loop before the next attachment. It is assigned
        /// before the semaphore is awaited, so a later call changes the flag seen by a pass already
        /// in progress.
        /// </summary>
        public static bool ContinueBackgroundSync { get; set; }

        //override the Run method
        public override async Task Run(CancellationToken ct)
        {
            // A Run pass has no entity filter, order filter or background flag, so it takes the
            // untyped branch and looks at every linking table.
            await SendAttachmentsSingle();
        }

        /// <summary>
        /// entityType, when given, must be the name of a linking table such as OrderNote. orderId
        /// is honoured only together with InspectionQuestionResult.
        /// </summary>
        public static async Task SendAttachmentsSingle(string entityType = null, int? orderId = null, bool backgroundImageSync = false)
        {
            ContinueBackgroundSync = backgroundImageSync;

            await ss.WaitAsync().ConfigureAwait(false);
            try
            {
                string newAttachmentQuery = string.Empty;
                if (!orderId.HasValue)
                {
                    // Without an order filter, the query selects every attachment that has a
                    // negative Id and a real file name. When entityType is set, the LEFT JOIN plus
                    // "et.Id IS NOT NULL" keeps only attachments referenced from that table. For
                    // example, "OrderNote" adds "LEFT JOIN 'OrderNote' AS et ON et.AttachmentId =
                    // a.Id" and the trailing "AND et.Id IS NOT NULL". Single quotes in the name
                    // are doubled so the name stays inside its quoted identifier.
                    newAttachmentQuery = "SELECT a.Id, a.FileName, a.MimeType, a.Description FROM Attachment AS a " +
                       (!string.IsNullOrWhiteSpace(entityType) ? $"LEFT JOIN '{entityType.Replace("'", "''")}' AS et ON et.AttachmentId = a.Id " : string.Empty) +
                       "WHERE a.Id < 0 AND a.FileName IS NOT NULL AND a.FileName <> 'AUTO_GENERATED' " +
                       (!string.IsNullOrWhiteSpace(entityType) ? $"AND et.Id IS NOT NULL" : string.Empty);
                }
                else
                {
                    // With an order filter, the query walks from the inspection answer up through
                    // section, page, inspection result, order line and segment, so only
                    // attachments whose segment belongs to orderId are returned.
                    if (entityType == nameof(Common.Models.Generated.InspectionQuestionResult))
                    {
                        newAttachmentQuery = $@"SELECT a.{nameof(Common.Models.Generated.Attachment.Id)}, a.{nameof(Common.Models.Generated.Attachment.FileName)}, a.{nameof(Common.Models.Generated.Attachment.MimeType)}, a.{nameof(Common.Models.Generated.Attachment.Description)} FROM {nameof(Common.Models.Generated.Attachment)} AS a
                            INNER JOIN {nameof(Common.Models.Generated.InspectionQuestionResult)} AS iqr ON iqr.{nameof(Common.Models.Generated.InspectionQuestionResult.AttachmentId)} = a.{nameof(Common.Models.Generated.Attachment.Id)}
                            INNER JOIN {nameof(Common.Models.Generated.InspectionSectionResult)} AS isr ON iqr.{nameof(Common.Models.Generated.InspectionQuestionResult.InspectionSectionResultId)} = isr.{nameof(Common.Models.Generated.InspectionSectionResult.Id)}
                            INNER JOIN {nameof(Common.Models.Generated.InspectionPageResult)} AS ipr ON isr.{nameof(Common.Models.Generated.InspectionSectionResult.InspectionPageResultId)} = ipr.{nameof(Common.Models.Generated.InspectionPageResult.Id)}
                            INNER JOIN {nameof(Common.Models.Generated.InspectionResult)} AS ir ON ipr.{nameof(Common.Models.Generated.InspectionPageResult.InspectionResultId)} = ir.{nameof(Common.Models.Generated.InspectionResult.Id)}
                            INNER JOIN {nameof(Common.Models.Generated.OrderLine)} AS ol ON ir.{nameof(Common.Models.Generated.InspectionResult.Id)} = ol.{nameof(Common.Models.Generated.OrderLine.InspectionResultId)}
                            INNER JOIN {nameof(Common.Models.Generated.OrderSegment)} AS os ON ol.{nameof(Common.Models.Generated.OrderLine.OrderSegmentId)} = os.{nameof(Common.Models.Generated.OrderSegment.Id)}
                            WHERE a.{nameof(Common.Models.Generated.Attachment.Id)} < 0 AND a.{nameof(Common.Models.Generated.Attachment.FileName)} IS NOT NULL AND a.{nameof(Common.Models.Generated.Attachment.FileName)} <> 'AUTO_GENERATED' AND os.{nameof(Common.Models.Generated.OrderSegment.OrderId)} = {orderId}";
                    }
                    else
                    {
                        // Any other entity type, including null, with an orderId ends here. The
                        // outer catch reports the exception instead of passing it on, and the
                        // finally block still releases the semaphore.
                        throw new NotImplementedException($"Entity Type " + entityType + " does not currently support filtering based on a specific OrderId value");
                    }
                }

                List<Common.Models.Generated.Attachment> newAttachments = await CDB.QueryAsync<Common.Models.Generated.Attachment>(newAttachmentQuery).ConfigureAwait(false);

                if (!newAttachments.Any())
                {
                    // Nothing pending; the finally block still releases the lock.
                    return;
                }

                // Background passes and batches of three or more are sent one at a time. For
                // example, two attachments outside a background pass start together, while three
                // are sent in turn.
                bool shouldSendSequentially = backgroundImageSync || newAttachments.Count > 2;

                // Before sending, any LocalChange recording a change to an attachment's FileName
                // is consumed. Its OldValue names the file that was replaced, so that file (or
                // thumbnail) is removed from storage and the change row is deleted.
                foreach (var attachment in newAttachments)
                {
                    var oldFileLc = await CDB.FindAsync<LocalChange>(x => x.EntityId == attachment.Id && x.EntityType == nameof(Common.Models.Generated.Attachment) && x.EntityField == nameof(Common.Models.Generated.Attachment.FileName));

                    if (oldFileLc != null)
                    {
                        string oldFileName = oldFileLc.OldValue;
                        CrossFileStorage.Current.DeleteAttachmentOrThumbnail(oldFileName);
                        await CDB.DeleteAsync(oldFileLc);
                    }
                }

                // Never empty here, because of the early return above, so the IN (...) lists built
                // from it always have at least one Id.
                var attachmentIdsString = string.Join(",", newAttachments.Select(x => x.Id));
                List<InspectionQuestionResult> iqrs = null;
                List<OrderNote> ons = null;
                List<Signature> sigs = null;
                List<PurchaseOrderAttachment> poas = null;
                List<EquipmentAttachment> eas = null;
                // Collects the concurrent sends so they can all be awaited together after the
                // switch.
                List<Task> sendTasks = new List<Task>();

                #region Load and store only certain types of attachments links in memory
                // Typed path: only the linking table named by entityType is loaded. A name
                // matching none of the cases sends nothing, although the old-file cleanup above
                // has already run.
                if (!string.IsNullOrEmpty(entityType))
                {
                    switch (entityType)
                    {
                        case nameof(Common.Models.Generated.InspectionQuestionResult):
                            // The typed inspection, note, purchase-order and equipment cases go
                            // through wrapper methods that catch and report their own errors. A
                            // failing attachment therefore does not stop the others.
                            iqrs = await CDB.QueryAsync<InspectionQuestionResult>(string.Format(InspectionQuestionResultSelect, attachmentIdsString));
                            if (shouldSendSequentially)
                            {
                                await PerformSendTasks(newAttachments, iqrs, SendInspectionAttachment).ConfigureAwait(false);
                            }
                            else
                            {
                                sendTasks.AddRange(CreateSendTasks(newAttachments, iqrs, SendInspectionAttachment));
                            }
                            break;
                        case nameof(OrderNote):
                            ons = await CDB.QueryAsync<OrderNote>(string.Format(OrderNoteSelect, attachmentIdsString));
                            if (shouldSendSequentially)
                            {
                                await PerformSendTasks(newAttachments, ons, SendOrderNoteAttachment).ConfigureAwait(false);
                            }
                            else
                            {
                                sendTasks.AddRange(CreateSendTasks(newAttachments, ons, SendOrderNoteAttachment));
                            }
                            break;
                        case nameof(PurchaseOrderAttachment):
                            poas = await CDB.QueryAsync<PurchaseOrderAttachment>(string.Format(AttachmentNewEntitySendingComponent.purchaseOrderAttachmentSelect, attachmentIdsString));
                            if (shouldSendSequentially)
                            {
                                await PerformSendTasks(newAttachments, poas, SendPurchaseOrderAttachment).ConfigureAwait(false);
                            }
                            else
                            {
                                sendTasks.AddRange(CreateSendTasks(newAttachments, poas, SendPurchaseOrderAttachment));
                            }
                            break;
                        case nameof(EquipmentAttachment):
                            eas = await CDB.QueryAsync<EquipmentAttachment>(string.Format(AttachmentNewEntitySendingComponent.equipmentAttachmentSelect, attachmentIdsString));
                            if (shouldSendSequentially)
                            {
                                await PerformSendTasks(newAttachments, eas, SendEquipmentAttachment).ConfigureAwait(false);
                            }
                            else
                            {
                                sendTasks.AddRange(CreateSendTasks(newAttachments, eas, SendEquipmentAttachment));
                            }
                            break;
                        // Signatures are sent without loading their linking rows, so no
                        // LocalChange is created for the signature entity, though the Signature
                        // rows are still repointed to the new Id. These sends are not wrapped: a
                        // failure propagates to the outer catch, which ends a sequential loop
                        // early.
                        case nameof(Signature):
                            if (shouldSendSequentially)
                            {
                                foreach (var sig in newAttachments)
                                {
                                    await SendAttachment<Signature>(sig).ConfigureAwait(false);
                                }
                            }
                            else
                            {
                                foreach (var sig in newAttachments)
                                {
                                    sendTasks.Add(SendAttachment<Signature>(sig));
                                }
                            }
                            break;
                    }
                }
                else
                {
                    // Untyped path: all five linking tables are loaded, because an attachment may
                    // be referenced from any of them.
                    iqrs = await CDB.QueryAsync<InspectionQuestionResult>(string.Format(InspectionQuestionResultSelect, attachmentIdsString));
                    ons = await CDB.QueryAsync<OrderNote>(string.Format(OrderNoteSelect, attachmentIdsString));
                    sigs = await CDB.QueryAsync<Signature>(string.Format(SignatureSelect, attachmentIdsString));
                    poas = await CDB.QueryAsync<PurchaseOrderAttachment>(string.Format(AttachmentNewEntitySendingComponent.purchaseOrderAttachmentSelect, attachmentIdsString));
                    eas = await CDB.QueryAsync<EquipmentAttachment>(string.Format(AttachmentNewEntitySendingComponent.equipmentAttachmentSelect, attachmentIdsString));

                    if (shouldSendSequentially)
                    {
                        foreach (var a in newAttachments)
                        {
                            // Checked only in this sequential loop. Clearing
                            // ContinueBackgroundSync during a background pass stops it before the
                            // next attachment.
                            if (backgroundImageSync && !ContinueBackgroundSync)
                            {
                                break;
                            }
                            InspectionQuestionResult iqr = iqrs.FirstOrDefault(x => x.AttachmentId == a.Id);
                            OrderNote on = ons.FirstOrDefault(x => x.AttachmentId == a.Id);
                            Signature sig = sigs.FirstOrDefault(x => x.AttachmentId == a.Id);
                            PurchaseOrderAttachment poa = poas.FirstOrDefault(x => x.AttachmentId == a.Id);
                            EquipmentAttachment ea = eas.FirstOrDefault(x => x.AttachmentId == a.Id);
                            // In the sequential branch, attachments that no linking row references
                            // are skipped. The concurrent branch below adds a send for every
                            // attachment, linked or not.
                            if (iqr != null || on != null || sig != null || poa != null || ea != null)
                            {
                                await SendAttachment(a, iqr, on, sig, poa, ea).ConfigureAwait(false);
                            }
                        }
                    }
                    else
                    {
                        foreach (var a in newAttachments)
                        {
                            InspectionQuestionResult iqr = iqrs.FirstOrDefault(x => x.AttachmentId == a.Id);
                            OrderNote on = ons.FirstOrDefault(x => x.AttachmentId == a.Id);
                            Signature sig = sigs.FirstOrDefault(x => x.AttachmentId == a.Id);
                            PurchaseOrderAttachment poa = poas.FirstOrDefault(x => x.AttachmentId == a.Id);
                            EquipmentAttachment ea = eas.FirstOrDefault(x => x.AttachmentId == a.Id);
                            // The untyped SendAttachment catches its own errors, so these tasks
                            // complete even when an upload fails.
                            sendTasks.Add(SendAttachment(a, iqr, on, sig, poa, ea));
                        }
                    }
                }
                #endregion

                if (sendTasks.Any())
                {
                    // Waits for every concurrent send. If one of them faults, WhenAll throws once
                    // all have finished, and the catch below reports it.
                    await Task.WhenAll(sendTasks).ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                // Errors are reported outside debug builds and never rethrown, so Run and other
                // callers always complete normally.
                if (!IsDebug)
                {
                    CrossAnalytics.Current.Report(e);
                }
            }
            finally
            {
                ss.Release();
            }
        }

        /// <summary>
        /// Starts every send immediately by invoking the delegate, so all uploads run concurrently,
        /// and returns the tasks for the caller to await. Each attachment is paired with the first
        /// linking row whose AttachmentId matches, or null when there is none.
        /// </summary>
        private static List<Task> CreateSendTasks<T>(IEnumerable<Common.Models.Generated.Attachment> newAttachments, IEnumerable<T> attachmentEntities, Func<Common.Models.Generated.Attachment, T, Task> sendEntityAttachment) where T : class, AttachmentEntity
        {
            List<Task> retval = new List<Task>();
            T entity = null;
            foreach (var a in newAttachments)
            {
                entity = attachmentEntities.FirstOrDefault(x => x.AttachmentId == a.Id);
                retval.Add(sendEntityAttachment.Invoke(a, entity));
            }
            return retval;
        }

        /// <summary>
        /// Same pairing as CreateSendTasks, but each send is awaited before the next one starts, so
        /// uploads run strictly in turn.
        /// </summary>
        private static async Task PerformSendTasks<T>(IEnumerable<Common.Models.Generated.Attachment> newAttachments, IEnumerable<T> attachmentEntities, Func<Common.Models.Generated.Attachment, T, Task> sendEntityAttachment) where T : class, AttachmentEntity
        {
            T entity = null;
            foreach (var a in newAttachments)
            {
                entity = attachmentEntities.FirstOrDefault(x => x.AttachmentId == a.Id);
                await sendEntityAttachment.Invoke(a, entity);
            }
        }

        /// <summary>
        /// Uploads the stored file as a stream, which is disposed once the upload finishes. It
        /// returns the first Id from the response, or null when the response has general errors;
        /// null makes the callers throw.
        /// </summary>
        private static async Task<int?> SendAttachmentBase(Common.Models.Generated.Attachment attachment, int oldId)
        {
            using (Stream stream = CrossFileStorage.Current.RetrieveAttachment(attachment.FileName))
            {
                // A blank description is replaced with "default" on the attachment object itself
                // before it is sent.
                if (string.IsNullOrWhiteSpace(attachment.Description))
                {
                    attachment.Description = "default";
                }

                OpenDataResponse<int[]> newIds = await RENTADEXService.Instance.AddAttachment(attachment, stream).ConfigureAwait(false);

                if (newIds.HasGeneralErrors)
                {
                    return null;
                }
                return newIds.Data.Results.FirstOrDefault();
            }
        }

        /// <summary>
        /// Wraps the typed send so that an error is reported with analytics data instead of failing
        /// the returned task.
        /// </summary>
        public static async Task SendInspectionAttachment(Common.Models.Generated.Attachment attachment, InspectionQuestionResult iqr)
        {
            try
            {
                await SendAttachment<InspectionQuestionResult>(attachment, iqr);
            }
            catch (Exception e)
            {
                if (!IsDebug)
                {
                    // Re-retrieve the object to ensure it is updated with the new AttachmentId
                    iqr = await CDB.FindAsync<InspectionQuestionResult>(iqr.Id);
                    AnalyticsDataCollection data = new AnalyticsDataCollection();
                    data.AddAttachmentData(attachment);
                    data.AddInspectionQuestionResultData(iqr);
                    CrossAnalytics.Current.Report(e, data);
                }
            }
        }

        /// <summary>
        /// Same pattern as SendInspectionAttachment, for order notes.
        /// </summary>
        public static async Task SendOrderNoteAttachment(Common.Models.Generated.Attachment attachment, OrderNote on)
        {
            try
            {
                await SendAttachment<OrderNote>(attachment, on);
            }
            catch (Exception e)
            {
                if (!IsDebug)
                {
                    // Re-retrieve the object to ensure it is updated with the new AttachmentId
                    on = await CDB.FindAsync<OrderNote>(on.Id);
                    AnalyticsDataCollection data = new AnalyticsDataCollection();
                    data.AddAttachmentData(attachment);
                    data.AddOrderNoteData(on);
                    CrossAnalytics.Current.Report(e, data);
                }
            }
        }

        /// <summary>
        /// Same pattern as SendInspectionAttachment, for purchase-order linking rows.
        /// </summary>
        public static async Task SendPurchaseOrderAttachment(Common.Models.Generated.Attachment attachment, PurchaseOrderAttachment poa)
        {
            try
            {
                await SendAttachment<PurchaseOrderAttachment>(attachment, poa);
            }
            catch (Exception e)
            {
                if (!IsDebug)
                {
                    // Re-retrieve the object to ensure it is updated with the new AttachmentId
                    poa = await CDB.FindAsync<PurchaseOrderAttachment>(poa.Id);
                    AnalyticsDataCollection data = new AnalyticsDataCollection();
                    data.AddAttachmentData(attachment);
                    data.AddPurchaseOrderAttachmentData(poa);
                    CrossAnalytics.Current.Report(e, data);
                }
            }
        }

        /// <summary>
        /// Same pattern as SendInspectionAttachment, for equipment linking rows.
        /// </summary>
        public static async Task SendEquipmentAttachment(Common.Models.Generated.Attachment attachment, EquipmentAttachment ea)
        {
            try
            {
                await SendAttachment<EquipmentAttachment>(attachment, ea);
            }
            catch (Exception e)
            {
                if (!IsDebug)
                {
                    // Re-retrieve the object to ensure it is updated with the new AttachmentId
                    ea = await CDB.FindAsync<EquipmentAttachment>(ea.Id);
                    AnalyticsDataCollection data = new AnalyticsDataCollection();
                    data.AddAttachmentData(attachment);
                    data.AddEquipmentAttachmentData(ea);
                    CrossAnalytics.Current.Report(e, data);
                }
            }
        }

        /// <summary>
        /// Passes a null model, so only the table for TModel and the pending LocalChange rows are
        /// repointed; no new LocalChange is inserted.
        /// </summary>
        private static async Task SendAttachment<TModel>(Common.Models.Generated.Attachment attachment) where TModel : class, AttachmentEntity, IIdentifiableObject
        {
            await SendAttachment<TModel>(attachment, null);
        }

        /// <summary>
        /// Uploads one attachment and, on success, swaps its Id. The callback passed to
        /// ReplaceIdAsync runs its statements with the connection it receives. Worked example:
        /// oldId -5 and newId 812 run "UPDATE 'OrderNote' SET 'AttachmentId' = 812 WHERE
        /// AttachmentId = -5", then rewrite LocalChange rows whose NewValue is -5. Finally a
        /// LocalChange is inserted with OldValue "-5" (read from the model before the update) and
        /// NewValue "812".
        /// </summary>
        private static async Task SendAttachment<TModel>(Common.Models.Generated.Attachment attachment, TModel model) where TModel : class, AttachmentEntity, IIdentifiableObject
        {
            int? newId;
            int oldId;
            try
            {
                // Captured before the upload so the old negative Id is still known when the
                // callback rewrites references.
                oldId = attachment.Id;
                newId = await SendAttachmentBase(attachment, oldId);

                if (newId.HasValue)
                {
                    await attachment.ReplaceIdAsync(newId.Value, (c) =>
                    {
                        // Repoints only the table of TModel. Links to the same attachment from
                        // other tables keep the old Id on this path.
                        c.Execute(GenerateUpdateAttachemntQuery<TModel>(newId, oldId));
                        c.Execute(GenerateLCUpdateAttachemntQuery(newId, oldId));
                        if (model != null && CreateEntityLocalChangeForAttachment(model, newId, out LocalChange newLc))
                        {
                            c.Insert(newLc);
                        }
                    }).ConfigureAwait(false);
                }
                else
                {
                    // This is caught by the handler below and passed on to the caller, so the
                    // caller's task faults.
                    throw new ArgumentException($"The attachment did not successfully sync to back office and receive a new Id value");
                }

            }
            catch (Exception)
            {
                // Bare throw keeps the original stack trace for the caller.
                throw;
            }
        }

        /// <summary>
        /// Untyped send used by full passes. It repoints all five linking tables because the
        /// attachment may be referenced from any of them, and records a LocalChange for each linked
        /// entity it was given. Unlike the typed version it catches and reports its own errors, so
        /// its task never faults.
        /// </summary>
        private static async Task SendAttachment(Common.Models.Generated.Attachment attachment, InspectionQuestionResult iqr, OrderNote on, Signature sig, PurchaseOrderAttachment poa, EquipmentAttachment ea)
        {
            int? newId;
            int oldId;
            try
            {
                oldId = attachment.Id;
                newId = await SendAttachmentBase(attachment, oldId);

                if (newId.HasValue)
                {
                    await attachment.ReplaceIdAsync(newId.Value, (c) =>
                    {
                        c.Execute(GenerateUpdateAttachemntQuery<InspectionQuestionResult>(newId, oldId));
                        c.Execute(GenerateUpdateAttachemntQuery<OrderNote>(newId, oldId));
                        c.Execute(GenerateUpdateAttachemntQuery<Signature>(newId, oldId));
                        c.Execute(GenerateUpdateAttachemntQuery<PurchaseOrderAttachment>(newId, oldId));
                        c.Execute(GenerateUpdateAttachemntQuery<EquipmentAttachment>(newId, oldId));
                        // Runs before the new LocalChange rows are inserted, so it rewrites only
                        // older pending changes that still point at the negative Id.
                        c.Execute(GenerateLCUpdateAttachemntQuery(newId, oldId));
                        if (CreateEntityLocalChangeForAttachment<InspectionQuestionResult>(iqr, newId, out LocalChange iqrLc))
                        {
                            c.Insert(iqrLc);
                        }
                        if (CreateEntityLocalChangeForAttachment<OrderNote>(on, newId, out LocalChange onLc))
                        {
                            c.Insert(onLc);
                        }
                        if (CreateEntityLocalChangeForAttachment<Signature>(sig, newId, out LocalChange sigLc))
                        {
                            c.Insert(sigLc);
                        }
                        if (CreateEntityLocalChangeForAttachment<PurchaseOrderAttachment>(poa, newId, out LocalChange poaLc))
                        {
                            c.Insert(poaLc);
                        }
                        if (CreateEntityLocalChangeForAttachment<EquipmentAttachment>(ea, newId, out LocalChange eaLc))
                        {
                            c.Insert(eaLc);
                        }
                    }).ConfigureAwait(false);
                }
                else
                {
                    throw new ArgumentException($"The attachment did not successfully sync to back office and receive a new Id value");
                }

            }
            catch (Exception e)
            {
                // The report carries the attachment plus every linked entity that was passed in;
                // each entity is read again first.
                if (!IsDebug)
                {
                    AnalyticsDataCollection data = new AnalyticsDataCollection();
                    data.AddAttachmentData(attachment);
                    if (iqr != null)
                    {
                        // Re-retrieve the object to ensure it is updated with the new AttachmentId
                        iqr = await CDB.FindAsync<InspectionQuestionResult>(iqr.Id);
                        data.AddInspectionQuestionResultData(iqr);
                    }
                    if (on != null)
                    {
                        // Re-retrieve the object to ensure it is updated with the new AttachmentId
                        on = await CDB.FindAsync<OrderNote>(on.Id);
                        data.AddOrderNoteData(on);
                    }
                    if (sig != null)
                    {
                        // Re-retrieve the object to ensure it is updated with the new AttachmentId
                        sig = await CDB.FindAsync<Signature>(sig.Id);
                        data.AddSignatureData(sig);
                    }
                    if (poa != null)
                    {
                        // Re-retrieve the object to ensure it is updated with the new AttachmentId
                        poa = await CDB.FindAsync<PurchaseOrderAttachment>(poa.Id);
                        data.AddPurchaseOrderAttachmentData(poa);
                    }
                    if (ea != null)
                    {
                        // Re-retrieve the object to ensure it is updated with the new AttachmentId
                        ea = await CDB.FindAsync<EquipmentAttachment>(ea.Id);
                        data.AddEquipmentAttachmentData(ea);
                    }
                    CrossAnalytics.Current.Report(e, data);
                }
            }
        }

        /// <summary>
        /// Builds the change record that tells later sync steps an entity's AttachmentId moved. It
        /// returns false with a null record when there is no model. The entity type is the model's
        /// class name, and OldValue is the AttachmentId the model held when it was loaded. For
        /// example, a model holding -5 with newId 812 gives OldValue "-5" and NewValue "812".
        /// </summary>
        private static bool CreateEntityLocalChangeForAttachment<TModel>(TModel model, int? newId, out LocalChange retval) where TModel : AttachmentEntity, IIdentifiableObject
        {
            if (model == null)
            {
                retval = null;
                return false;
            }

            string entityType = typeof(TModel).Name;
            string entityField = nameof(AttachmentEntity.AttachmentId);
            retval = new LocalChange
            {
                EntityType = entityType,
                EntityField = entityField,
                EntityId = model.Id,
                OldValue = model.AttachmentId.ToString(),
                NewValue = newId.ToString(),
                ValueType = GetValueType(entityType, entityField)
            };
            return true;
        }

        /// <summary>
        /// Builds the statement that moves every row of TModel's table from oldId to newId. For
        /// example, newId 812, oldId -5 and EquipmentAttachment give "UPDATE 'EquipmentAttachment'
        /// SET 'AttachmentId' = 812 WHERE AttachmentId = -5".
        /// </summary>
        private static string GenerateUpdateAttachemntQuery<TModel>(int? newId, int? oldId) where TModel : AttachmentEntity
        {
            string query = $"UPDATE '{typeof(TModel).Name}' SET '{nameof(AttachmentEntity.AttachmentId)}' = {newId} WHERE {nameof(AttachmentEntity.AttachmentId)} = {oldId}";
            return query;
        }

        /// <summary>
        /// Builds the statement that rewrites pending AttachmentId changes whose NewValue is oldId
        /// so they carry the server Id. For example, -5 becomes 812 in every LocalChange row with
        /// EntityField 'AttachmentId' and NewValue -5.
        /// </summary>
        private static string GenerateLCUpdateAttachemntQuery(int? newId, int? oldId)
        {
            string query = $"UPDATE '{nameof(LocalChange)}' SET '{nameof(LocalChange.NewValue)}' = {newId} WHERE {nameof(LocalChange.NewValue)} = {oldId} AND {nameof(LocalChange.EntityField)} = '{nameof(AttachmentEntity.AttachmentId)}'";
            return query;
        }
    }
}
