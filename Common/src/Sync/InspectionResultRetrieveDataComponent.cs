/*
 * Downloads inspection results for the logged-in tech, refreshes local order lines that have an
 * InspectionId but a negative InspectionResultId, and stores both locally. Run first reads those
 * line ids from the local database. It then fetches the matching server lines and the tech's
 * result tree in parallel and passes both to AfterSyncDataProcessing. That method fixes up the
 * lines, flattens the tree down to choice results and question attachments, inserts or replaces
 * every level, and then downloads the attachments. Every failure, including a missing download,
 * ends in the sync exception handler rather than propagating.
 */
using static Common.Database.DM;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.WebService;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Common.Sync
{
    public class InspectionResultRetrieveDataComponent : BaseSyncComponent
    {
        private TechPathDictionary _tpd = TechPathDictionary.Instance;
        /// <summary>
        /// The {0} is filled with the logged-in tech id, so tech 42 gives
        /// "InspectionResult/GetServiceTechResults?serviceTechId=42".
        /// </summary>
        private const string NewInspectionSyncEndpoint = "InspectionResult/GetServiceTechResults?serviceTechId={0}";

        public InspectionResultRetrieveDataComponent() : base()
        {
        }

        public override async Task Run(CancellationToken ct)
        {
            try
            {
                var techId = RENTADEXService.Instance.LoggedInTechId;


                _tpd.TryGetValue(nameof(OrderLine), out string nonCachedOrderLineTables);
                // Uses the same filter as the query in ProcessInspectionOrderLines: non-deleted
                // lines with a positive Id and an InspectionId whose InspectionResultId is still
                // negative.
                var inspectionOrderLineIds = (await CDB.QueryAsync<SingleColumnSelector<int>>
                    ("SELECT Id AS Result FROM OrderLine WHERE Id > 0 AND IsDeleted = 0 AND NOT InspectionId IS NULL AND InspectionResultId < 0").ConfigureAwait(false)
                    ).Select(x => x.Result);

                // Requests those same lines from the server with every property, capped at 10000
                // rows.
                var olFromServerTask = RENTADEXService.Instance.GetItems<OrderLine>(
                    inspectionOrderLineIds,
                    desiredProperties: new[] { "*", },
                    top: 10000);
                var irFromServerTask = RENTADEXService.Instance.RENTADEXGet<List<InspectionResult>>(
                    new RENTADEXRequest(string.Format(NewInspectionSyncEndpoint, techId)));
                // Both requests run concurrently. If either one faults, WhenAll rethrows and
                // control jumps to the catch, so nothing is written.
                await Task.WhenAll(olFromServerTask, irFromServerTask).ConfigureAwait(false);
                // The null-conditional chain turns a response without Data or Results into null,
                // which AfterSyncDataProcessing rejects with ArgumentNullException, caught below.
                await AfterSyncDataProcessing(olFromServerTask?.Result, irFromServerTask?.Result?.Data?.Results).ConfigureAwait(false);

            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleSyncComponentException(ex, _entityType);
            }
        }

        /// <summary>
        /// Requires both server collections to be non-null. It saves order lines, results, pages,
        /// sections, questions and choices in that order, then fetches attachment content.
        /// </summary>
        private async Task AfterSyncDataProcessing(IEnumerable<OrderLine> lines, IEnumerable<InspectionResult> results)
        {
            if (lines == null)
            {
                throw new ArgumentNullException(nameof(lines));
            }
            if (results == null)
            {
                throw new ArgumentNullException(nameof(results));
            }
            // The returned list is discarded. The call matters because it edits the matched server
            // line objects in place, filling in missing InspectionResultId values.
            await ProcessInspectionOrderLines(lines).ConfigureAwait(false);
            // Each level is flattened from its parents' child collections with SelectMany. For
            // example, two results with three pages each give six page rows. These queries are
            // deferred and are evaluated when inserted.
            var ipr = results.SelectNonNull(x => x?.InspectionPageResult).SelectMany(x => x);
            var isr = ipr.SelectNonNull(x => x?.InspectionSectionResult).SelectMany(x => x);
            var iqr = isr.SelectNonNull(x => x?.InspectionQuestionResult).SelectMany(x => x);
            var iqcr = iqr.SelectNonNull(x => x?.InspectionQuestionChoiceResult).SelectMany(x => x);
            // Only question results whose attachment has a positive Id contribute an attachment.
            // Others are dropped.
            var attachments = iqr.WhereSelect(x => x.Attachment?.Id > 0, x => x.Attachment);
            if (attachments.Any())
            {
                await CDB.InsertOrReplaceAllAsync(attachments);
            }
            await CDB.InsertOrReplaceAllAsync(lines);
            await CDB.InsertOrReplaceAllAsync(results);
            await CDB.InsertOrReplaceAllAsync(ipr);
            await CDB.InsertOrReplaceAllAsync(isr);
            await CDB.InsertOrReplaceAllAsync(iqr);
            await CDB.InsertOrReplaceAllAsync(iqcr);
            // Runs only after all rows are stored, so the attachment records exist before their
            // content is fetched.
            await AttachmentRetrieveDataComponent.DownloadAttachments(attachments);
        }

        /// <summary>
        /// Loads the qualifying local lines and pairs each one with the server line of the same Id.
        /// On any exception, it reports the error and returns an empty list.
        /// </summary>
        private async Task<IEnumerable<OrderLine>> ProcessInspectionOrderLines(IEnumerable<OrderLine> inspectionLinesFromServer)
        {
            var retval = new List<OrderLine>();
            try
            {
                var inspectionOrderLinesFromDB = await CDB.QueryAsync<OrderLine>("SELECT * FROM OrderLine " +
                    "WHERE Id > 0 AND IsDeleted = 0 AND NOT InspectionId IS NULL AND InspectionResultId < 0").ConfigureAwait(false);
                OrderLine lineFromServer = null;

                foreach (var lineFromDB in inspectionOrderLinesFromDB)
                {
                    // Gives null when the server did not return this line.
                    // ProcessInspectionOrderLine then leaves it untouched.
                    lineFromServer = inspectionLinesFromServer.FirstOrDefault(x => x.Id == lineFromDB.Id);
                    ProcessInspectionOrderLine(lineFromDB, lineFromServer);
                    retval.Add(lineFromServer);
                }
                return retval;
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleSyncComponentException(ex, _entityType);
                return new List<OrderLine>();
            }
        }

        /// <summary>
        /// Returns false when there is no server line. Otherwise it keeps the server's
        /// InspectionResultId if it has one, or copies the local value. For example, a server null
        /// with a local -5 leaves the server line at -5.
        /// </summary>
        private bool ProcessInspectionOrderLine(OrderLine lineFromDB, OrderLine lineFromServer)
        {
            try
            {
                if (lineFromServer == null)
                {
                    return false;
                }
                if (!lineFromServer.InspectionResultId.HasValue)
                {
                    lineFromServer.InspectionResultId = lineFromDB.InspectionResultId;
                }
                return true;
            }
            catch (Exception e)
            {
                HandleExceptionAsync(e, lineFromDB, lineFromServer).Start();
                return false;
            }
        }

        /// <summary>
        /// Builds an analytics report outside debug builds. The report holds the related segment
        /// and order, if found, plus six fields from both the database and server copies of the
        /// line.
        /// </summary>
        private async Task HandleExceptionAsync(Exception e, OrderLine lineFromDB, OrderLine lineFromServer)
        {
            if (!EntityHelpers.IsDebug)
            {
                var data = new AnalyticsDataCollection();

                if (lineFromDB?.OrderSegmentId != null)
                {
                    // The segment is looked up by the line's OrderSegmentId, and the order by the
                    // segment's OrderId. Either lookup is skipped when its id is null.
                    var segment = await CDB.FindWithQueryAsync<OrderSegment>(string.Format("SELECT * FROM '{0}' WHERE {1} = {2}"
                                                                                            , nameof(OrderSegment)
                                                                                            , nameof(OrderSegment.Id)
                                                                                            , lineFromDB?.OrderSegmentId));

                    data.AddOrderSegmentData(segment);

                    if (segment?.OrderId != null)
                    {
                        var order = await CDB.FindWithQueryAsync<Order>(string.Format("SELECT *FROM '{0}' WHERE {1} = {2}"
                                                                                    , typeof(Order).Name
                                                                                    , nameof(Order.Id)
                                                                                    , segment?.OrderId));
                        data.AddOrderData(order);
                    }
                }
                // The [Database] and [Server] prefixes let the same field from both copies be
                // compared side by side in one report.
                data.Add($"[Database]{nameof(OrderLine)}.{nameof(OrderLine.Id)}", AnalyticsDataCollection.ConvertToString(lineFromDB?.Id));
                data.Add($"[Database]{nameof(OrderLine)}.{nameof(OrderLine.OrderSegmentId)}", AnalyticsDataCollection.ConvertToString(lineFromDB?.OrderSegmentId));
                data.Add($"[Database]{nameof(OrderLine)}.{nameof(OrderLine.InspectionId)}", AnalyticsDataCollection.ConvertToString(lineFromDB?.InspectionId));
                data.Add($"[Database]{nameof(OrderLine)}.{nameof(OrderLine.InspectionResultId)}", AnalyticsDataCollection.ConvertToString(lineFromDB?.InspectionResultId));
                data.Add($"[Database]{nameof(OrderLine)}.{nameof(OrderLine.CompletedByUserId)}", AnalyticsDataCollection.ConvertToString(lineFromDB?.CompletedByUserId));
                data.Add($"[Database]{nameof(OrderLine)}.{nameof(OrderLine.CompletedDateTime)}", AnalyticsDataCollection.ConvertToString(lineFromDB?.CompletedDateTime));
                data.Add($"[Server]{nameof(OrderLine)}.{nameof(OrderLine.Id)}", AnalyticsDataCollection.ConvertToString(lineFromServer?.Id));
                data.Add($"[Server]{nameof(OrderLine)}.{nameof(OrderLine.OrderSegmentId)}", AnalyticsDataCollection.ConvertToString(lineFromServer?.OrderSegmentId));
                data.Add($"[Server]{nameof(OrderLine)}.{nameof(OrderLine.InspectionId)}", AnalyticsDataCollection.ConvertToString(lineFromServer?.InspectionId));
                data.Add($"[Server]{nameof(OrderLine)}.{nameof(OrderLine.InspectionResultId)}", AnalyticsDataCollection.ConvertToString(lineFromServer?.InspectionResultId));
                data.Add($"[Server]{nameof(OrderLine)}.{nameof(OrderLine.CompletedByUserId)}", AnalyticsDataCollection.ConvertToString(lineFromServer?.CompletedByUserId));
                data.Add($"[Server]{nameof(OrderLine)}.{nameof(OrderLine.CompletedDateTime)}", AnalyticsDataCollection.ConvertToString(lineFromServer?.CompletedDateTime));

                CrossAnalytics.Current.Report(e, data);
            }
        }
    }
}
