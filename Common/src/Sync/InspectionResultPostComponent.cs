/*
 * Posts locally created inspection results, which have negative ids, to the server as nested
 * trees, then relinks order lines and removes or refreshes the local copies. Run first sends
 * question-result attachments, then gathers the local result, page, section, question and choice
 * rows for one of three scopes. It links those rows in memory into one graph per master inspection
 * and posts each master together with its order line. The server works asynchronously: it returns
 * a guid, which is pinged until the server returns its id. After that, order lines are relinked
 * and the local tree is deleted. A static semaphore serializes every post and ping, and a static
 * dictionary tracks the guids still executing.
 */
using Common.Database;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.WebService;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using Newtonsoft.Json.Linq;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Common.Sync
{
    public class InspectionResultPostComponent : BaseSyncComponent
    {
        #region Private
        /// <summary>
        /// Static with a count of one, so SendInspectionResultCheckExecutingTable and
        /// SendInspectionQuestionChoiceResult run one at a time across every instance. The tasks
        /// started together in SendInspectionResults therefore post in sequence, not in parallel.
        /// </summary>
        private static SemaphoreSlim ss = new SemaphoreSlim(1, 1);

        #endregion

        #region Public

        /// <summary>
        /// orderId narrows the run to inspections on that order's lines. usePostDelay goes to the
        /// base class; without an order id it limits the run to results that are completed or
        /// marked IgnorePostDelay.
        /// </summary>
        public InspectionResultPostComponent(int? orderId = null, bool usePostDelay = false) : base(usePostDelay)
        {
            _orderId = orderId;
        }

        public override async Task Run(CancellationToken ct)
        {
            // Both collections are recreated for every run. The dictionary is static, so a new Run
            // also drops guids that another instance was still tracking.
            UnsyncableInspections = new List<InvalidInspectionPostAttempt>();
            CurrentlyExecutingInspectionRequests = new Dictionary<Guid, OrderLine>();
            // Attachments for question results are sent before the results themselves. A question
            // whose keys still fail the foreign-key check afterwards is set aside as unsyncable
            // further down.
            await AttachmentNewEntitySendingComponent.SendAttachmentsSingle("InspectionQuestionResult");
            await SendInspectionResults(ct);
        }

        #endregion

        #region InspectionResult
        /// <summary>
        /// Collects local negative-id inspection rows for the current scope and nests them into one
        /// graph per master. It then posts the masters and the qualifying choice results, pings
        /// while the server is still executing, and finally stores any unsyncable attempts. Once a
        /// row is placed under its parent, its foreign key to that parent is set to null, so the
        /// links are carried by nesting rather than by local ids.
        /// </summary>
        private async Task SendInspectionResults(CancellationToken token = default)
        {
            List<InspectionResult> newInspectionResults = new List<InspectionResult>();
            List<InspectionPageResult> inspectionPageResults = new List<InspectionPageResult>();
            List<InspectionSectionResult> inspectionSectionResults = new List<InspectionSectionResult>();
            List<InspectionQuestionResult> inspectionQuestionResults = new List<InspectionQuestionResult>();
            List<InspectionQuestionChoiceResult> inspectionQuestionChoiceResults = new List<InspectionQuestionChoiceResult>();
            List<OrderLine> orderLines = new List<OrderLine>();

            bool hasNewSubInspections = false;
            string filterString = string.Empty;

            // Default scope: every local row of each type, with choice results limited to selected
            // ones. filterString keeps the result ids, for example "-3, -7", for the order-line
            // query below.
            if (_orderId == null && !_usePostDelay)
            {
                newInspectionResults = await DM.CDB.Table<InspectionResult>().Where(x => x.Id < 0).ToListAsync();
                inspectionPageResults = await DM.CDB.Table<InspectionPageResult>().Where(x => x.Id < 0).ToListAsync();
                inspectionSectionResults = await DM.CDB.Table<InspectionSectionResult>().Where(x => x.Id < 0).ToListAsync();
                inspectionQuestionResults = await DM.CDB.Table<InspectionQuestionResult>().Where(x => x.Id < 0).ToListAsync();
                inspectionQuestionChoiceResults = await DM.CDB.Table<InspectionQuestionChoiceResult>().Where(x => x.Id < 0 && x.Selected == true).ToListAsync();
                filterString = string.Join(", ", newInspectionResults.Select(x => x.Id));
            }
            else
            {
                if (_orderId != null)
                {
                    // Order scope: masters are found by joining through OrderLine and OrderSegment
                    // for this order. Their sub-inspections are then added by
                    // MasterInspectionResultId, so the page, section and question queries also
                    // cover the subs.
                    newInspectionResults = (await DM.CDB.QueryAsync<InspectionResult>($@"SELECT ir.* FROM {nameof(InspectionResult)} ir INNER JOIN {nameof(OrderLine)} ol ON ir.{nameof(InspectionResult.Id)} = ol.{nameof(OrderLine.InspectionResultId)}
                        INNER JOIN {nameof(OrderSegment)} os ON ol.{nameof(OrderLine.OrderSegmentId)} = os.{nameof(OrderSegment.Id)}
                        WHERE ir.{nameof(InspectionResult.Id)} < 0 AND os.{nameof(OrderSegment.OrderId)} = {_orderId}")).ToList();
                    filterString = string.Join(", ", newInspectionResults.Select(x => x.Id));

                    List<InspectionResult> newSubInspections = await DM.CDB.QueryAsync<InspectionResult>($"SELECT * FROM InspectionResult WHERE Id < 0 AND MasterInspectionResultId IN ({filterString})");
                    newInspectionResults.AddRange(newSubInspections);
                }
                else
                {
                    // Post-delay scope without an order: only local results that are completed or
                    // marked IgnorePostDelay.
                    newInspectionResults = (await DM.CDB.QueryAsync<InspectionResult>($"SELECT * FROM InspectionResult WHERE Id < 0 AND (IgnorePostDelay = 1 OR NOT {nameof(InspectionResult.CompletedDateTime)} IS NULL)")).ToList();
                }

                // Recomputed so that it includes any sub-inspections just added. The child queries
                // below and the order-line query all key on this list.
                filterString = string.Join(", ", newInspectionResults.Select(x => x.Id));

                // Each level is loaded by the ids of the level above: pages by result ids,
                // sections by page ids, questions by section ids.
                inspectionPageResults = await DM.CDB.QueryAsync<InspectionPageResult>($"SELECT * FROM {nameof(InspectionPageResult)} WHERE Id < 0 AND {nameof(InspectionPageResult.InspectionResultId)} IN ({filterString})");
                string pageResultFilter = string.Join(", ", inspectionPageResults.Select(x => x.Id));

                inspectionSectionResults = await DM.CDB.QueryAsync<InspectionSectionResult>($"SELECT * FROM {nameof(InspectionSectionResult)} WHERE Id < 0 AND {nameof(InspectionSectionResult.InspectionPageResultId)} IN ({pageResultFilter})");
                string sectionResultFilter = string.Join(", ", inspectionSectionResults.Select(x => x.Id));

                inspectionQuestionResults = await DM.CDB.QueryAsync<InspectionQuestionResult>($"SELECT * FROM {nameof(InspectionQuestionResult)} WHERE Id < 0 AND {nameof(InspectionQuestionResult.InspectionSectionResultId)} IN ({sectionResultFilter})");
                string questionResultFilter = string.Join(", ", inspectionQuestionResults.Select(x => x.Id));

                // Choice results are also taken when a result points at them through
                // InspectionQuestionChoiceResultId. This reaches the choices that sub-inspections
                // hang under, even when the choice's question is already on the server and so is
                // not in the local question list.
                string inspectionQuestionChoiceResultOptionFilters = string.Join(", ", newInspectionResults
                    .WhereSelect(x => x.InspectionQuestionChoiceResultId != null, x => x.InspectionQuestionChoiceResultId));

                inspectionQuestionChoiceResults = await DM.CDB.QueryAsync<InspectionQuestionChoiceResult>($"SELECT * FROM InspectionQuestionChoiceResult WHERE Id < 0 AND Selected = 1 AND ({nameof(InspectionQuestionChoiceResult.InspectionQuestionResultId)} IN ({questionResultFilter}) OR Id IN ({inspectionQuestionChoiceResultOptionFilters}))");
            }

            // filterString is reused as the whole order-line query. Example: result ids -3 and -7
            // give WHERE InspectionResultId IN (-3, -7).
            filterString = $"SELECT * FROM '{nameof(OrderLine)}' WHERE {nameof(OrderLine.InspectionResultId)} IN ({filterString})";
            if (_usePostDelay)
            {
                // With post delay, a local order line is taken only if its LastUpdatedDateTime
                // ticks are older than postComparisonTime or it ignores the delay. A null
                // comparison time becomes 0 ticks, so that clause then matches nothing.
                filterString += $" AND ({nameof(ModelEntity.Id)} > 0 OR {nameof(ModelEntity.LastUpdatedDateTime)} < {postComparisonTime.GetValueOrDefault().Ticks} OR {nameof(InspectionResult.IgnorePostDelay)} = 1)";
            }
            orderLines = await DM.CDB.QueryAsync<OrderLine>(filterString);

            // All sub-inspections are kept, but a master is sent only if an order line was found
            // for it. Masters whose line was filtered out by the post delay wait for a later run,
            // and every master in the list has a matching line below.
            List<InspectionResult> subInspections = newInspectionResults.FindAll(x => x.ParentInspectionResultId != null);
            List<InspectionResult> masterInspections = newInspectionResults.FindAll(x => x.ParentInspectionResultId == null && orderLines.Select(y => y.InspectionResultId).Contains(x.Id));

            try
            {
                // Cleanup of deselected sub-inspections runs only when some local choice is
                // unselected. Failures are reported and do not stop the post.
                IEnumerable<InspectionQuestionChoiceResult> deselectedLocalChoices = await DM.CDB.Table<InspectionQuestionChoiceResult>().Where(x => x.Id < 0 && x.Selected == false).ToListAsync();
                if (subInspections.Any() && deselectedLocalChoices.Any())
                {
                    hasNewSubInspections = true;
                    await RemoveDeselectedLocalSubInspections(subInspections);
                }
            }
            catch (Exception e)
            {
                if (!EntityHelpers.IsDebug)
                {
                    CrossAnalytics.Current.Report(e);
                }
            }

            foreach (InspectionResult inspectionResult in subInspections)
            {
                inspectionResult.InspectionPageResult = inspectionPageResults.Where(x => x.InspectionResultId == inspectionResult.Id).ToList();
                inspectionResult.MasterInspectionResultId = null;

                // A parent with a non-positive id exists only locally, so its ids are dropped. The
                // sub-inspection is linked instead by being nested under its choice result below.
                if (inspectionResult.ParentInspectionResultId <= 0)
                {
                    inspectionResult.InspectionQuestionResultId = null;
                    inspectionResult.ParentInspectionResultId = null;
                }
            }

            foreach (InspectionResult inspectionResult in masterInspections)
            {
                // Masters get their pages attached and MasterInspectionResultId cleared, as the
                // subs do, but they have no parent ids to clear.
                inspectionResult.InspectionPageResult = inspectionPageResults.Where(x => x.InspectionResultId == inspectionResult.Id).ToList();
                inspectionResult.MasterInspectionResultId = null;
            }

            // Each child list is attached to its parent and the child's key to that parent is
            // cleared, so the hierarchy is carried only by nesting.
            foreach (InspectionPageResult inspectionPageResult in inspectionPageResults)
            {
                inspectionPageResult.InspectionSectionResult = inspectionSectionResults.Where(x => x.InspectionPageResultId == inspectionPageResult.Id).ToList();
                inspectionPageResult.InspectionResultId = null;
            }

            foreach (InspectionSectionResult inspectionSectionResult in inspectionSectionResults)
            {
                inspectionSectionResult.InspectionQuestionResult = inspectionQuestionResults.Where(x => x.InspectionSectionResultId == inspectionSectionResult.Id).ToList();
                inspectionSectionResult.InspectionPageResultId = null;
            }

            // Iterates a copy of the list. A question that fails the foreign-key check called with
            // AttachmentId is recorded as unsyncable and left without choices. Its master is then
            // refused in SendInspectionResultCheckExecutingTable.
            foreach (InspectionQuestionResult inspectionQuestionResult in inspectionQuestionResults.ToList())
            {
                if (!inspectionQuestionResult.AreAllRequestedForeignKeyPropertiesValid(false, new[] { "AttachmentId" }))
                {
                     UnsyncableInspections.Add(await RecordInvalidInspectionIds(inspectionQuestionResult));
                    continue;
                }

                inspectionQuestionResult.InspectionQuestionChoiceResult = inspectionQuestionChoiceResults.Where(x => x.InspectionQuestionResultId == inspectionQuestionResult.Id).ToList();
                inspectionQuestionResult.InspectionResultId = null;
                inspectionQuestionResult.InspectionSectionResultId = null;
            }

            foreach (InspectionQuestionChoiceResult inspectionQuestionChoiceResult in inspectionQuestionChoiceResults)
            {
                // Sub-inspections are moved under the choice they hang from.
                List<InspectionResult> subInspectionsUnderChoices = subInspections.Where(x => x.InspectionQuestionChoiceResultId == inspectionQuestionChoiceResult.Id).ToList();
                foreach (InspectionResult subInspection in subInspectionsUnderChoices)
                {
                    subInspection.InspectionQuestionChoiceResultId = null;
                }

                inspectionQuestionChoiceResult.InspectionResult = subInspectionsUnderChoices;

                // A choice whose question is local loses its question id. That also leaves it out
                // of the separately posted choices below, because null is not greater than 0.
                if (inspectionQuestionChoiceResult.InspectionQuestionResultId <= 0)
                {
                    inspectionQuestionChoiceResult.InspectionQuestionResultId = null;
                }
            }

            token.ThrowIfCancellationRequested();

            List<Task> tasks = new List<Task>();

            // Each master is paired with its order line and started; the semaphore makes these run
            // one after another.
            tasks = masterInspections.Select(x => new { masterInspectionResult = x, orderLine = orderLines.FirstOrDefault(y => y.InspectionResultId == x.Id) })
                    .Select(async a => await SendInspectionResultCheckExecutingTable(a.masterInspectionResult, a.orderLine, token)).ToList();

            // Local choices under a question already on the server are not nested in any posted
            // master, so the ones carrying sub-inspections are posted on their own.
            List<InspectionQuestionChoiceResult> inspectionQuestionChoiceResultWithInspectionResults =
                inspectionQuestionChoiceResults.FindAll(x => x.Id < 0 && x.InspectionQuestionResultId > 0);

            List<Task> inspectioncheckTasks = new List<Task>();
            Task setInspcheckTask = null;

            foreach (InspectionQuestionChoiceResult inspectionQuestionChoiceResult in inspectionQuestionChoiceResultWithInspectionResults)
            {
                if (inspectionQuestionChoiceResult.InspectionResult.Any())
                {

                    setInspcheckTask = Sync.Inspections.InspectionSyncHelper.SendInspectionQuestionChoiceResult(inspectionQuestionChoiceResult, token);
                    inspectioncheckTasks.Add(setInspcheckTask);

                }
            }

            // Combine all tasks
            var allTasks = Task.WhenAll(tasks.Union(inspectioncheckTasks));

            try
            {
                await allTasks;

                // This portion is written in case the InspectionPings failed due to network loss
                SettingsAbstraction settings = SettingsAbstraction.Instance;
                // Missing or non-positive settings fall back to 10 attempts and, below, to a
                // one-second delay. With these defaults the loop pings for at most 10 rounds and
                // waits about 1 s after each.
                int pingAttempts = settings?.MobileExecutingPingAttemptLimit ?? 10;

                if (pingAttempts <= 0)
                {
                    pingAttempts = 10;
                }

                // While we've still got attempts left and there are requests still executing, keep waiting
                while (CurrentlyExecutingInspectionRequests.Values.Any() && pingAttempts > 0)
                {
                    token.ThrowIfCancellationRequested();
                    // Each round pings every still-executing request through the same method,
                    // which takes the ping branch because LinkedExecutionGuid is now set. Requests
                    // the server has finished drop out of the dictionary.
                    await Task.WhenAll(CurrentlyExecutingInspectionRequests.Values.Select(async x => await SendInspectionResultCheckExecutingTable(x.InspectionResult, x, token)));

                    double delayTime = Common.Helpers.SettingsAbstraction.Instance?.MobileDelayBetweenSameRequestsInSeconds ?? 1d;
                    if (delayTime <= 0)
                    {
                        delayTime = 1;
                    }

                    // Example: a delay setting of 0.5 gives Task.Delay(500).
                    await Task.Delay((int)(1000 * delayTime));
                    --pingAttempts;
                }

                if (CurrentlyExecutingInspectionRequests.Values.Any() && pingAttempts <= 0)
                {
                    // Giving up only forgets the guids in memory. Each result keeps
                    // LinkedExecutionGuid in the database, so the next run loads it again and
                    // resumes pinging instead of posting it a second time.
                    CurrentlyExecutingInspectionRequests.Clear();
                }

                // Fetches results back only when an order id scoped the run, because only then are
                // posted ids recorded.
                await RetrievePostedInspectionResults();
            }
            catch (OperationCanceledException)
            {
                // Cancellation ends the pass here without being rethrown, so Run returns normally.
                // Other exceptions propagate after the finally block.
                var test1 = allTasks.Exception?.InnerExceptions.Count;
                var test2 = tasks.Count;
            }
            finally
            {
                // Runs after success, cancellation or failure alike. It stores the invalid
                // attempts collected in this run and then clears the list.
                if (UnsyncableInspections.Any())
                {
                    await DM.CDB.InsertOrReplaceAllAsync(UnsyncableInspections);
                    UnsyncableInspections.Clear();
                }
            }
        }

        #endregion

        #region Helpers
        /// <summary>
        /// Moves one master inspection through three stages while holding the semaphore. Without a
        /// guid it posts, records the server's executing guid, and returns. With a guid it pings,
        /// and a positive answer is the server id. Once an order-line check has been attempted, it
        /// reads that id from the local id translation instead. With the server id it checks the
        /// order line, relinks it, and deletes the local tree.
        /// </summary>
        private async Task SendInspectionResultCheckExecutingTable(InspectionResult inspectionResult, OrderLine orderLine, CancellationToken token = default)
        {
            await ss.WaitAsync();

            try
            {
                token.ThrowIfCancellationRequested();

                // A missing line raises an exception that the general handler below reports, so no
                // result is posted without a line.
                if (orderLine == null)
                {
                    throw new ArgumentNullException();
                }

                // Check to see if there are any invalid attempts for this inspection result
                InvalidInspectionPostAttempt triedAndFailed = null;
                // A master with a question recorded as unsyncable is refused. The handler below
                // deals with the failure and nothing is posted.
                if ((triedAndFailed = UnsyncableInspections.FirstOrDefault(x => x.ResultId == inspectionResult.Id)) != null)
                {
                    throw new FailedRequestException(this, triedAndFailed, "The inspection has been identified with a negative AttachmentId");
                }

                int? localInspectionResultId = inspectionResult?.Id;
                int newId = 0;

                if (!inspectionResult.AttemptedOrderLineCheckDateTime.HasValue)
                {
                    if (!inspectionResult.LinkedExecutionGuid.HasValue)
                    {
                        // First stage. On success the guid is kept on the result, on the order
                        // line's InspectionResult for the ping loop, in the dictionary and in the
                        // database. On failure nothing is stored and the next run posts again.
                        // Either way the method returns and leaves the local rows for the ping
                        // stage.
                        JObject postResultJObject = await inspectionResult.GetPostAsync().ConfigureAwait(false);
                        OpenDataResponse<Guid?> result = await RENTADEXService.Instance.SendInspectionResultPostGetExecutingId(postResultJObject).ConfigureAwait(false);

                        if (!result.HasRequestFailed(out Guid? executingId) && executingId.HasValue)
                        {
                            inspectionResult.LinkedExecutionGuid = executingId;
                            orderLine.InspectionResult = inspectionResult; // for when we may use this in a dictionary

                            // add to dictionary to keep track
                            if (!CurrentlyExecutingInspectionRequests.ContainsKey(executingId.Value))
                            {
                                CurrentlyExecutingInspectionRequests[executingId.Value] = orderLine;
                            }

                            await UpdateExecutingId(localInspectionResultId.Value, executingId);
                        }

                        return;
                    }
                    else
                    {
                        // Second stage. A failed request or a non-positive id is treated as not
                        // finished yet: the method returns and the dictionary entry stays for the
                        // next ping round.
                        OpenDataResponse<int> response = await RENTADEXService.Instance.CheckIfProcessIsStillExecutingOnServer(inspectionResult.LinkedExecutionGuid, "Ping?guid=");
                        if (!response.HasRequestFailed(out newId) && newId > 0)
                        {
                            // Once the server id arrives, the guid is no longer needed, so it is
                            // removed from memory and from the database. A completed inspection is
                            // also associated locally with the order line under the server id.
                            if (CurrentlyExecutingInspectionRequests.ContainsKey(inspectionResult.LinkedExecutionGuid.Value))
                            {
                                CurrentlyExecutingInspectionRequests.Remove(inspectionResult.LinkedExecutionGuid.Value);
                            }

                            // remove linked guid from the database
                            await UpdateExecutingId(localInspectionResultId.Value, null);

                            if (inspectionResult.CompletedDateTime != null)
                            {
                                await DM.CDB.AddInspectionLineAssociation(newId, orderLine.Id);
                            }
                        }
                        else
                        {
                            return;
                        }
                    }
                }
                else
                {
                    // Third stage, reached on a later run after an order-line check failed: the
                    // server id comes from the IdChanges row written at that time.
                    newId = await DM.CDB.TranslateId(nameof(InspectionResult), localInspectionResultId.Value);
                }

                int? linkedLineId = null;
                if (orderLine.Id > 0 && (linkedLineId = await RENTADEXService.Instance.CheckInspectionOrderLineForResult(orderLine.Id)) < 0)
                {
                    // Mark as attempted. The guid is already cleared, so the server id the ping
                    // gave is recorded as an id change for the next run to translate.
                    if (!inspectionResult.AttemptedOrderLineCheckDateTime.HasValue)
                    {
                        // Only the first failed check writes the id change, since the in-memory
                        // result has no attempt time then; later runs already have the row.
                        await DM.CDB.InsertAsync(new IdChanges { EntityType = nameof(InspectionResult), OldId = localInspectionResultId.Value, NewId = newId });
                    }
                    await UpdateAttemptedOrderLineCheckDateTime(localInspectionResultId.Value, DateTime.Now);
                    return;
                }
                else
                {
                    // A successful check after earlier failures clears the attempt time.
                    if (orderLine.Id > 0 && inspectionResult.AttemptedOrderLineCheckDateTime != null)
                    {
                        await UpdateAttemptedOrderLineCheckDateTime(localInspectionResultId.Value, null);
                    }

                    // A null value, from a local line or a null server answer, relinks the
                    // existing line to the server id. Any non-negative answer instead inserts a
                    // copy of the line pointing at the new id and sends that copy.
                    if (linkedLineId == null)
                    {
                        await DM.CDB.RunInTransactionAsync(c => UpdateOrderLine(inspectionResult.Id, newId, orderLine, c));
                    }
                    else
                    {
                        OrderLine newOrderLine = orderLine.Clone();
                        newOrderLine.InspectionResultId = newId;

                        await DM.CDB.InsertAsync(newOrderLine);
                        await OrderLinesNewEntitySendingComponent.SendInspection(newOrderLine);
                        newOrderLine = null;
                    }

                    linkedLineId = null;
                }

                // Posted ids are recorded only when an order scoped the run;
                // RetrievePostedInspectionResults reads them.
                if (_orderId != null)
                {
                    if (_postedInspectionResultIds == null)
                    {
                        _postedInspectionResultIds = new List<int>();
                    }

                    _postedInspectionResultIds.Add(newId);
                }

                // Deletes the local tree in one transaction, using the graph built in
                // SendInspectionResults.
                await DM.CDB.RunInTransactionAsync(c => DeleteInspectionResultRecursive(inspectionResult, c));
            }
            catch (FailedRequestException fe)
            {
                ExceptionHandler.Instance.HandleFailedRequest(fe);
            }
            catch (OperationCanceledException)
            {
                // Rethrown so that cancellation reaches Task.WhenAll; the finally block still
                // releases the semaphore.
                throw;
            }
            catch (Exception ex)
            {
                // Other failures are reported with the result, line, segment and order attached.
                // The exception is not rethrown, so the remaining masters continue.
                if (ExceptionHandler.Instance.ShouldProcessException(ex))
                {
                    AnalyticsDataCollection data = new AnalyticsDataCollection();
                    data.AddInspectionResultData(inspectionResult);
                    data.AddOrderLineData(orderLine);
                    data.Add("message", ex.Message);
                    if (ex.InnerException != null)
                    {
                        data.Add("innerException", ex.InnerException.Message);
                    }

                    if (orderLine == null)
                    {
                        data.Add("orderLineState:", "null");
                    }
                    else if (orderLine.OrderSegmentId != null)
                    {
                        OrderSegment orderSegment = await DM.CDB.FindWithQueryAsync<OrderSegment>($"SELECT * FROM '{nameof(OrderSegment)}' WHERE {nameof(OrderSegment.Id)} = {orderLine?.OrderSegmentId}");
                        data.AddOrderSegmentData(orderSegment);
                        if (orderSegment != null && orderSegment.OrderId != null)
                        {
                            Order order = await DM.CDB.FindWithQueryAsync<Order>($"SELECT * FROM '{nameof(Models.Generated.Order)}' WHERE {nameof(Models.Generated.Order.Id)} = {orderSegment?.OrderId}");
                            data.AddOrderData(order);
                        }
                    }

                    CrossAnalytics.Current.Report(ex, data);
                }
            }
            finally
            {
                ss.Release();
            }
        }

        /// <summary>
        /// Parameterised update; passing null clears the stored guid.
        /// </summary>
        private Task UpdateExecutingId(int inspectionResultId, Guid? executingId)
        {
            return DM.CDB.ExecuteAsync($@"UPDATE {nameof(InspectionResult)} SET {nameof(InspectionResult.LinkedExecutionGuid)} = ? WHERE {nameof(InspectionResult.Id)} = ?"
                , executingId == null ? null : executingId, inspectionResultId);
        }

        /// <summary>
        /// A set time sends later passes to the id-translation stage; null clears it.
        /// </summary>
        private Task UpdateAttemptedOrderLineCheckDateTime(int inspectionResultId, DateTime? dt)
        {
            return DM.CDB.ExecuteAsync($@"UPDATE {nameof(InspectionResult)} SET {nameof(InspectionResult.AttemptedOrderLineCheckDateTime)} = ? WHERE {nameof(InspectionResult.Id)} = ?"
                , dt == null ? null : dt, inspectionResultId);
        }

        /// <summary>
        /// Relinks the line and deletes the local tree in two separate transactions, so a failure
        /// in the deletion leaves the relink committed.
        /// </summary>
        private async Task ProcessDataForNewInspection(InspectionResult inspectionResult, int newInspectionResultId, OrderLine orderLine)
        {
            await DM.CDB.RunInTransactionAsync(c => UpdateOrderLine(inspectionResult.Id, newInspectionResultId, orderLine, c));

            await DM.CDB.RunInTransactionAsync(c => DeleteInspectionResultRecursive(inspectionResult, c));
        }

        /// <summary>
        /// Fetches the just-posted results back with their full tree and attachments and stores
        /// them locally. Example: ids 101 and 102 give the filter "Id eq 101 OR Id eq 102".
        /// </summary>
        private async Task RetrievePostedInspectionResults()
        {
            if (_postedInspectionResultIds == null || !_postedInspectionResultIds.Any())
            {
                return;
            }

            string filter = string.Empty;
            foreach (int id in _postedInspectionResultIds)
            {
                filter += (filter == string.Empty ? "" : " OR ") + $"Id eq {id}";
            }

            // Reading Result waits synchronously for the request to finish.
            Task<OpenDataResponse<List<InspectionResult>>> odata = RENTADEXService.Instance.RENTADEXGet<List<InspectionResult>>(new RENTADEXRequest(string.Format(InspectionResultRetrieveEndpoint, filter)));

            List<InspectionResult> inspectionResults = odata?.Result?.Data?.Results;
            // A failed request brings no results, so there is nothing to store.
            if (inspectionResults == null)
            {
                return;
            }

            // Flattens the expanded tree level by level, skipping null collections at each level.
            IEnumerable<InspectionPageResult> inspectionPageResults = inspectionResults.SelectNonNull(x => x?.InspectionPageResult).SelectMany(x => x);
            IEnumerable<InspectionSectionResult> inspectionSectionResults = inspectionPageResults.SelectNonNull(x => x?.InspectionSectionResult).SelectMany(x => x);
            IEnumerable<InspectionQuestionResult> inspectionQuestionResults = inspectionSectionResults.SelectNonNull(x => x?.InspectionQuestionResult).SelectMany(x => x);
            IEnumerable<InspectionQuestionChoiceResult> inspectionQuestionChoiceResults = inspectionQuestionResults.SelectNonNull(x => x?.InspectionQuestionChoiceResult).SelectMany(x => x);

            // Only attachments with a positive server id are stored and downloaded.
            IEnumerable<Attachment> attachments = inspectionQuestionResults.WhereSelect(x => x.Attachment?.Id > 0, x => x.Attachment);

            // All levels are written in one transaction, replacing rows that have the same key.
            await DM.CDB.RunInTransactionAsync(conn => {

                if (attachments.Any())
                {
                    conn.InsertOrReplaceAll(attachments);
                }

                conn.InsertOrReplaceAll(inspectionResults);
                conn.InsertOrReplaceAll(inspectionPageResults);
                conn.InsertOrReplaceAll(inspectionSectionResults);
                conn.InsertOrReplaceAll(inspectionQuestionResults);
                conn.InsertOrReplaceAll(inspectionQuestionChoiceResults);

            }).ConfigureAwait(false);

            await AttachmentRetrieveDataComponent.DownloadAttachments(attachments);
        }

        /// <summary>
        /// Deletes a posted tree depth-first through the in-memory navigation lists, so rows not
        /// attached in SendInspectionResults are kept. Any recorded invalid attempt for the result
        /// goes first. Sub-inspections under a choice are deleted before the choice, children
        /// before their parents, and the result last.
        /// </summary>
        private void DeleteInspectionResultRecursive(InspectionResult inspectionResult, SQLiteConnection c)
        {
            if (inspectionResult == null)
            {
                return;
            }

            try
            {
                InvalidInspectionPostAttempt invalidInspectionPostAttempt =
                        UnsyncableInspections.FirstOrDefault(x => x.ResultId == inspectionResult.Id);
                DeleteFromDatabase(c, invalidInspectionPostAttempt);

                var masterInspectionPageResult = TryGetCollection(inspectionResult?.InspectionPageResult);
                foreach (InspectionPageResult inspectionPageResult in masterInspectionPageResult)
                {
                    var masterInspectionSectionResult = TryGetCollection(inspectionPageResult?.InspectionSectionResult);
                    foreach (InspectionSectionResult inspectionSectionResult in masterInspectionSectionResult)
                    {
                        var questionResult = TryGetCollection(inspectionSectionResult?.InspectionQuestionResult);
                        foreach (InspectionQuestionResult inspectionQuestionResult in questionResult)
                        {
                            var qcr = TryGetCollection(inspectionQuestionResult?.InspectionQuestionChoiceResult);
                            foreach (InspectionQuestionChoiceResult options in qcr)
                            {
                                var ir = TryGetCollection(options?.InspectionResult);
                                foreach (InspectionResult subInspection in ir)
                                {
                                    DeleteInspectionResultRecursive(subInspection, c);
                                }
                                DeleteFromDatabase(c, options);
                            }
                            DeleteFromDatabase(c, inspectionQuestionResult);
                        }
                        DeleteFromDatabase(c, inspectionSectionResult);
                    }
                    DeleteFromDatabase(c, inspectionPageResult);
                }

                DeleteFromDatabase(c, inspectionResult);
            }
            catch (Exception e)
            {
                // The exception is handled here and not rethrown, so the enclosing transaction is
                // not rolled back by it and deletions already made remain.
                ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
            }
        }

        private IEnumerable<T> TryGetCollection<T>(IEnumerable<T> collection)
        {
            // Null navigation lists become empty, so the nested loops need no null checks.
            return collection ?? Enumerable.Empty<T>();
        }

        private void DeleteFromDatabase(SQLiteConnection c, object obj)
        {
            // Null objects are skipped, so callers can pass entries that were not found.
            if (obj != null)
            {
                c.Delete(obj);
            }
        }

        /// <summary>
        /// Runs inside the caller's transaction. Example: old -5 and new 1234 record a LocalChange
        /// of the line's InspectionResultId from "-5" to "1234" and write IdChanges -5 → 1234. It
        /// then repoints every OrderLine row that referenced -5, not only the given line.
        /// </summary>
        private void UpdateOrderLine(int oldId, int newId, OrderLine orderLine, SQLiteConnection c)
        {
            if (orderLine != null)
            {
                DM.CDB.SaveLocalChange(c, new LocalChange()
                {
                    EntityId = orderLine.Id,
                    EntityType = nameof(OrderLine),
                    ValueType = EntityHelpers.GetValueType(nameof(OrderLine), nameof(orderLine.InspectionResultId)),
                    EntityField = nameof(orderLine.InspectionResultId),
                    OldValue = oldId.ToString(),
                    NewValue = newId.ToString(),
                });
            }

            c.Insert(new IdChanges
            {
                EntityType = nameof(InspectionResult),
                OldId = oldId,
                NewId = newId
            });

            // Update OrderLines locally
            c.Execute($"UPDATE {nameof(OrderLine)} SET {nameof(OrderLine.InspectionResultId)} = ? WHERE {nameof(OrderLine.InspectionResultId)} = ?", newId, oldId);
        }

        #endregion

        #region InspectionQuestionChoice

        /// <summary>
        /// Posts one choice result. A null response or general errors keep the local row for a
        /// later run, and success deletes it. The token is checked before waiting for the
        /// semaphore, not after.
        /// </summary>
        private async Task SendInspectionQuestionChoiceResult(InspectionQuestionChoiceResult iqcr, CancellationToken token = default)
        {
            token.ThrowIfCancellationRequested();
            await ss.WaitAsync();
            try
            {
                JObject postResultJObject = await iqcr.GetPostAsync().ConfigureAwait(false);
                OpenDataResponse<int> response = await RENTADEXService.Instance.PostItem("InspectionQuestionChoiceResult", postResultJObject).ConfigureAwait(false);

                if (response == null || response?.HasGeneralErrors == true)
                {
                    return;
                }

                await DM.CDB.ExecuteAsync($"DELETE FROM '{nameof(InspectionQuestionChoiceResult)}' WHERE {nameof(ModelEntity.Id)} = {iqcr.Id}");
            }
            catch (Exception ex)
            {
                // Failures are reported outside debug builds and are not rethrown.
                if (!EntityHelpers.IsDebug)
                {
                    AnalyticsDataCollection data = new AnalyticsDataCollection();
                    data.AddInspectionQuestionChoiceResultData(iqcr);
                    CrossAnalytics.Current.Report(ex, data);
                }
            }
            finally
            {
                ss.Release();
            }
        }
        #endregion

        #region misc Helpers
        /// <summary>
        /// Builds an invalid-attempt record for a question by walking up through its section and
        /// page to the result id. A lookup that finds nothing leaves the ids above it null. Each
        /// query reads only the single key column it needs.
        /// </summary>
        public static async Task<InvalidInspectionPostAttempt> RecordInvalidInspectionIds(InspectionQuestionResult iqr)
        {
            InvalidInspectionPostAttempt retval = DependencyManager.GetModel<InvalidInspectionPostAttempt>(x => x.CreateNew<InvalidInspectionPostAttempt>(-1, true));

            InspectionPageResult inspectionPageResult = null;

            InspectionSectionResult inspectionSectionResult = await DM.CDB.FindWithQueryAsync<InspectionSectionResult>($"SELECT {nameof(InspectionSectionResult.InspectionPageResultId)} FROM {nameof(InspectionSectionResult)} WHERE {nameof(ModelEntity.Id)} = ?", iqr.InspectionSectionResultId);
            inspectionPageResult = await DM.CDB.FindWithQueryAsync<InspectionPageResult>($"SELECT {nameof(InspectionPageResult.InspectionResultId)} FROM {nameof(InspectionPageResult)} WHERE {nameof(ModelEntity.Id)} = ?", inspectionSectionResult?.InspectionPageResultId);

            retval.ResultId = inspectionPageResult?.InspectionResultId;
            retval.PageResultId = inspectionSectionResult?.InspectionPageResultId;
            retval.SectionResultId = iqr?.InspectionSectionResultId;
            retval.QuestionResultId = iqr?.Id;

            return retval;
        }

        #endregion

        #region Helpers
        /// <summary>
        /// Queues each sub-inspection whose choice result exists and is not selected; a null
        /// Selected counts as not selected. A sub whose choice is missing is kept.
        /// </summary>
        private async Task RemoveDeselectedLocalSubInspections(List<InspectionResult> subInspections)
        {
            List<InspectionResult> subInspectionsToDelete = new List<InspectionResult>();

            foreach (InspectionResult sub in subInspections)
            {
                InspectionQuestionChoiceResult choiceResult =
                    (await DM.CDB.Table<InspectionQuestionChoiceResult>()
                    .Where(x => x.Id == sub.InspectionQuestionChoiceResultId)
                    .ToListAsync()).FirstOrDefault();

                if (choiceResult != null)
                {
                    if (!choiceResult.Selected.GetValueOrDefault())
                    {
                        subInspectionsToDelete.Add(sub);
                    }
                }
            }

            if (subInspectionsToDelete.Any())
            {
                await DeleteDeselectedSubInspections(subInspectionsToDelete);
            }
        }

        /// <summary>
        /// Each sub-inspection is deleted in its own transaction. The first page is read before the
        /// page rows are deleted, because the section delete keys on that page's id.
        /// </summary>
        private async Task DeleteDeselectedSubInspections(List<InspectionResult> subInspections)
        {
            foreach (InspectionResult sub in subInspections)
            {
                await DM.CDB.RunInTransactionAsync(
                    conn =>
                {
                    InspectionPageResult inspectionPageResult =
                        conn.Table<InspectionPageResult>()
                        .Where(x => x.InspectionResultId == sub.Id).ToList()
                        .FirstOrDefault();

                    conn.Execute($"DELETE FROM {nameof(InspectionResult)} WHERE {nameof(ModelEntity.Id)} = {sub.Id}");
                    conn.Execute($"DELETE FROM {nameof(InspectionQuestionChoiceResult)} WHERE {nameof(ModelEntity.Id)} = {sub.InspectionQuestionChoiceResultId}");
                    conn.Execute($"DELETE FROM {nameof(InspectionQuestionResult)} WHERE {nameof(InspectionQuestionResult.InspectionResultId)} = {sub.Id}");
                    conn.Execute($"DELETE FROM {nameof(InspectionPageResult)} WHERE {nameof(InspectionPageResult.InspectionResultId)} = {sub.Id}");
                    conn.Execute($"DELETE FROM {nameof(InspectionSectionResult)} WHERE {nameof(InspectionSectionResult.InspectionPageResultId)} = {inspectionPageResult.Id}");
                });
            }
        }

        #endregion

        /// <summary>
        /// {0} takes the OData filter. The expand returns pages, sections and questions, along with
        /// each question's choice results and attachment.
        /// </summary>
        private const string InspectionResultRetrieveEndpoint = "InspectionResult/?$filter={0}&$expand=InspectionPageResult/InspectionSectionResult/InspectionQuestionResult/InspectionQuestionChoiceResult,InspectionPageResult/InspectionSectionResult/InspectionQuestionResult/Attachment";
        private const int DefaultPingAttemptsIfOptionInvalid = 10;

        /// <summary>
        /// Server ids posted during an order-scoped run.
        /// </summary>
        private List<int> _postedInspectionResultIds;
        /// <summary>
        /// Questions that failed the foreign-key check in this run. The list is checked before each
        /// master is posted and saved to the database at the end.
        /// </summary>
        private List<InvalidInspectionPostAttempt> UnsyncableInspections;
        /// <summary>
        /// Keyed by the server's executing guid. Each value is an order line whose InspectionResult
        /// was set when the post started, which gives the ping loop both objects.
        /// </summary>
        private static Dictionary<Guid, OrderLine> CurrentlyExecutingInspectionRequests;
    }
}
