/*
 * Pushes locally created order lines to the server and rewrites local rows to use the ids the
 * server assigns. Run reads five per-category flags, loads the new lines and splits them by
 * LineType, optionally finds orders the server reports as completed and reopens them, then sends
 * tech, inventory, task, inspection and resource lines. Each category is either awaited in turn or
 * started and awaited together at the end. After a successful post, ReplaceIdAsync swaps the
 * line's id and a callback repoints dependent tables and LocalChange records from the old id to
 * the new one. Send failures are caught per line and per category, so one failing line does not
 * stop the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using static Common.Database.DM;
using Common.Extensions;
using Common.Helpers;
using Common.Models.Generated;
using Common.WebService;
using HtmlAgilityPack;
using Pelravel.MobileServices;
using Newtonsoft.Json;
#pragma warning disable RCS1090

namespace Common.Sync
{
    public class OrderLinesNewEntitySendingComponent : BaseSyncComponent
    {
        /// <summary>
        /// The five line lists are reassigned by every LoadOrderLines call and are read by the
        /// matching Send*Lines method.
        /// </summary>
        List<OrderLine> _techLines = new List<OrderLine>();
        List<OrderLine> _inventoryLines = new List<OrderLine>();
        List<OrderLine> _taskLines = new List<OrderLine>();
        List<OrderLine> _inspectionLines = new List<OrderLine>();
        /// <summary>
        /// Filled by CollectOrderStatusFromServer and read by ReopenOrders; it is added to and
        /// never cleared.
        /// </summary>
        readonly List<int> _impactedOrderIds = new List<int>();
        List<OrderLine> _resourceLines = new List<OrderLine>();
        /// <summary>
        /// The five flags are copied from settings at the start of Run, so each Send*Lines method
        /// branches the same way Run did when it chose whether to await it at once.
        /// </summary>
        private bool _shouldSendServiceTechSequentially;
        private bool _shouldSendInventorySequentially;
        private bool _shouldSendInspectionSequentially;
        private bool _shouldSendTaskSequentially;
        private bool _shouldSendResourcesSequentially;

        public OrderLinesNewEntitySendingComponent(int? orderId = null, bool usePostDelay = false)
            : base(usePostDelay)
        {
            // LoadOrderLines passes this together with postComparisonTime to
            // GetNewOrderLinesForSync. usePostDelay goes straight to the base component.
            _orderId = orderId;
        }

        /// <summary>
        /// Static cache shared by all instances and by the static SendInspection path;
        /// GetInspectionOrderLineUpdateQueries builds it on first use.
        /// </summary>
        static IEnumerable<string> _inspectionOrderLineQueries;

        public override async Task Run(CancellationToken ct)
        {
            _shouldSendServiceTechSequentially = SettingsAbstraction.Instance.MobilePostServiceTechLineSequentially;
            _shouldSendInventorySequentially = SettingsAbstraction.Instance.MobilePostInventoryLineSequentially;
            _shouldSendInspectionSequentially = SettingsAbstraction.Instance.MobilePostInspectionLineSequentially;
            _shouldSendTaskSequentially = SettingsAbstraction.Instance.MobilePostTaskLineSequentially;
            _shouldSendResourcesSequentially = SettingsAbstraction.Instance.MobilePostResourceLineSequentially;
            List<Task> tasks = new List<Task>();
            // The segment ids come back from the same load that fills the line lists, so the lists
            // are ready before any send starts.
            IEnumerable<int> orderSegmentIds = await LoadOrderLines().ConfigureAwait(false);
            // No new lines means nothing is sent and no server status is requested.
            if (!orderSegmentIds.Any())
                return;

            // This call is outside the try below, so an exception from it leaves Run without being
            // passed to the exception handler.
            await CollectOrderStatusFromServer(orderSegmentIds.ToArray()).ConfigureAwait(false);

            try
            {
                // Completed orders are reopened before any line is posted. If reopening throws,
                // the catch below skips every category.
                await ReopenOrders(_impactedOrderIds).ConfigureAwait(false);
                // A sequential category is finished before the next one starts, while a concurrent
                // one keeps running in the background. For example, with tech concurrent and
                // inventory sequential, tech lines post while inventory lines are still being
                // awaited one by one.
                if (!_shouldSendServiceTechSequentially)
                    tasks.Add(SendTechLines());
                else
                    await SendTechLines().ConfigureAwait(false);

                if (!_shouldSendInventorySequentially)
                    tasks.Add(SendInventoryLines());
                else
                    await SendInventoryLines().ConfigureAwait(false);

                if (!_shouldSendTaskSequentially)
                    tasks.Add(SendTaskLines());
                else
                    await SendTaskLines().ConfigureAwait(false);

                if (!_shouldSendInspectionSequentially)
                    tasks.Add(SendInspectionLines());
                else
                    await SendInspectionLines().ConfigureAwait(false);

                if (!_shouldSendResourcesSequentially)
                    tasks.Add(SendResourceLines());
                else
                    await SendResourceLines().ConfigureAwait(false);

                // Skipped when every category ran sequentially, because then nothing was added to
                // the list.
                if (tasks.Any())
                    await Task.WhenAll(tasks).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
            }
        }

        /// <summary>
        /// Starts every reopen call at once and completes when all of them finish. An empty
        /// sequence returns an already completed task.
        /// </summary>
        protected Task ReopenOrders(IEnumerable<int> orderIds)
        {
            if (orderIds.Count() <= 0)
                return Task.CompletedTask;

            List<Task> tasks = new List<Task>();

            foreach (int orderId in orderIds)
            {
                tasks.Add(RENTADEXService.Instance.ReopenOrder(orderId));
            }

            return Task.WhenAll(tasks);
        }

        protected async Task<IEnumerable<int>> LoadOrderLines()
        {
            List<OrderLine> allLines = await CDB.GetNewOrderLinesForSync(_orderId, postComparisonTime);

            // Tech lines need a ServiceTechId above zero. Lines whose LineType matches none of the
            // five strings are loaded but never sent.
            _techLines = allLines.FindAll(x =>
                x.LineType == "ServiceTech" && x.ServiceTechId != null && x.ServiceTechId > 0);
            _inventoryLines = allLines.FindAll(x => x.LineType == "Inventory");
            _taskLines = allLines.FindAll(x => x.LineType == "Task");
            _inspectionLines = allLines.FindAll(x => x.LineType == "Inspection");
            _resourceLines = allLines.FindAll(x => x.LineType == "Resource");

            // These segment ids are what Run checks for emptiness and what
            // CollectOrderStatusFromServer maps to orders.
            return allLines.SelectDistinct(x => (int) x.OrderSegmentId);
        }

        protected async Task CollectOrderStatusFromServer(params int[] orderSegmentIds)
        {
            // When the setting is off, _impactedOrderIds stays empty and ReopenOrders does
            // nothing.
            if (!SettingsAbstraction.Instance.MobileAllowReopenOrderDuringSync)
                return;

            // The ids are joined into the IN list. For example, segments 4 and 9 become "IN
            // (4,9)", and DISTINCT folds segments of the same order into one OrderId.
            string orderSegmentsQuery = $@"SELECT DISTINCT OrderId
                                            FROM 'OrderSegment'
                                            WHERE OrderSegment.Id IN ({string.Join(",", orderSegmentIds)})";
            var result = await CDB.QueryAsync<OrderSegment>(orderSegmentsQuery);
            IEnumerable<int> orderIds = result.Select(x => (int) x.OrderId);
            int? orderStatusId = null;

            foreach (int orderId in orderIds)
            {
                // Orders are checked one at a time. The server's status id is looked up in the
                // local OrderStatus table, and only a row whose CodeNumber is "COMPLETED" marks
                // the order for reopening.
                orderStatusId = await RENTADEXService.Instance.GetCurrentOrderStatus(orderId);
                OrderStatus orderStatus = await CDB.FindAsync<OrderStatus>(orderStatusId);

                // A missing local status row yields null here, so that order is not reopened.
                if (orderStatus?.CodeNumber == "COMPLETED")
                {
                    _impactedOrderIds.Add(orderId);
                }
            }
        }

        /// <summary>
        /// Builds an analytics report for a failed line, adding its segment and order when they can
        /// be found locally. Nothing is reported when EntityHelpers.IsDebug is set.
        /// </summary>
        protected override async Task HandleExceptionWithDataAsyncOperation(Exception e, object obj)
        {
            if (!EntityHelpers.IsDebug)
            {
                var analyticsData = new AnalyticsDataCollection();
                // Any obj that is not an OrderLine becomes null here. The null-conditional checks
                // below then skip the segment and order lookups.
                var orderLine = obj as OrderLine;
                analyticsData.AddOrderLineData(orderLine);

                if (orderLine?.OrderSegmentId != null)
                {
                    var orderSegment =
                        await CDB.FindWithQueryAsync<OrderSegment>(
                            $"SELECT * FROM '{nameof(OrderSegment)}' WHERE {nameof(OrderSegment.Id)} = {orderLine?.OrderSegmentId}");
                    analyticsData.AddOrderSegmentData(orderSegment);
                    // The order is only looked up when the segment row was found and has an
                    // OrderId.
                    if (orderSegment?.OrderId != null)
                    {
                        var order = await CDB.FindWithQueryAsync<Order>(
                            $"SELECT *FROM '{nameof(Order)}' WHERE {nameof(Order.Id)} = {orderSegment?.OrderId}");
                        analyticsData.AddOrderData(order);
                    }
                }

                CrossAnalytics.Current.Report(e, analyticsData);
            }
        }

        /// <summary>
        /// Each per-line send catches its own errors, so this catch mostly sees failures outside a
        /// single line's send.
        /// </summary>
        async Task SendTechLines()
        {
            try
            {
                if (!_shouldSendServiceTechSequentially)
                {
                    await Task.WhenAll(_techLines.Select(SendServiceTechLine)).ConfigureAwait(false);
                }
                else
                {
                    foreach (OrderLine techLine in _techLines)
                    {
                        await SendServiceTechLine(techLine).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
            }
        }

        async Task SendServiceTechLine(OrderLine line)
        {
            try
            {
                // Repeats the ServiceTechId filter from LoadOrderLines for the case where this
                // method gets a line directly.
                if (line.ServiceTechId <= 0)
                    return;

                //we only need to send the line when the tech has a timesheet entry on it
                var actualTimes =
                    await CDB
                        .Table<ActualTime>()
                        .Where(x => x.ActualOrderLineId == line.Id && !x.IsDeleted)
                        .ToListAsync()
                        .ConfigureAwait(false);
                // Lines with no non-deleted ActualTime row are left local and not posted.
                if (!actualTimes.Any())
                    return;

                // The local id is captured before the post, because the remap callback needs the
                // old value to find rows that still point at it.
                int oldId = line.Id;
                OpenDataResponse<int> orderLineIdResponse = await RENTADEXService.Instance.AddOrderLine(line).ConfigureAwait(false);

                // A null response counts as an error through the ?? true. In both cases the local
                // line keeps its id and nothing is remapped.
                if (orderLineIdResponse?.HasGeneralErrors ?? true)
                    return;

                int newId = orderLineIdResponse.Data.Results;
                // Punch clock entries, actual times and pending LocalChange values that point at
                // the old line id are moved to the server id, so later syncs of those rows
                // reference the posted line.
                await line.ReplaceIdAsync(newId, c =>
                {
                    c.Execute("UPDATE PunchClockTechEntry SET OrderLineId = ? WHERE OrderLineId = ?", newId,
                        oldId);
                    c.Execute("UPDATE ActualTime SET ActualOrderLineId = ? WHERE ActualOrderLineId = ?", newId,
                        oldId);
                    c.Execute("UPDATE LocalChange SET NewValue = ? WHERE NewValue = ? AND EntityType = 'ActualTime' AND EntityField = 'ActualOrderLineId'", newId, oldId);
                }).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                await HandleExceptionWithDataAsync(e, line);
            }
        }

        async Task SendInventoryLines()
        {
            try
            {
                if (!_shouldSendInventorySequentially)
                {
                    await Task
                        .WhenAll(_inventoryLines.Select(x => SendInventoryLine(x)))
                        .ConfigureAwait(false);
                }
                else
                {
                    foreach (OrderLine inventoryLine in _inventoryLines)
                    {
                        await SendInventoryLine(inventoryLine).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
            }
        }

        async Task SendInventoryLine(OrderLine line)
        {
            try
            {
                // Lines without an inventory item, or with a negative InspectionResultId, are not
                // sent.
                if (line.InventoryId <= 0 || line.InspectionResultId < 0)
                {
                    return;
                }

                int oldId = line.Id;
                // The first attempt only stamps PostedDateTime in the database and then posts. The
                // in-memory line keeps its null value, so it takes this branch for the whole
                // current run.
                if (line.PostedDateTime == null)
                {
                    await CDB.ExecuteAsync(
                        $"UPDATE {nameof(OrderLine)} SET {nameof(OrderLine.PostedDateTime)} = {DateTime.UtcNow.Ticks} WHERE {nameof(OrderLine.Id)} = {oldId}");
                }
                else if (line.PostedDateTime != null)
                {
                    // A line that already carries a stamp is checked on the server first. The
                    // filter matches the segment, the inventory item and the source warehouse.
                    IEnumerable<OrderLine> serverOrderlines =
                        await RENTADEXService.Instance
                            .GetAllFilteredFromServer<OrderLine>(
                                $"{nameof(OrderLine.OrderSegmentId)} eq {line.OrderSegmentId} and {nameof(OrderLine.InventoryId)} eq {line.InventoryId} and {nameof(OrderLine.SourceWarehouseId)} eq {line.SourceWarehouseId}");
                    if (serverOrderlines.Any())
                    {
                        // When the server already has matching lines, the local line takes the
                        // lowest server id instead of being posted again. For example, server ids
                        // 815 and 812 give 812.
                        int existingId = serverOrderlines.OrderBy(x => x.Id).First().Id;
                        await line.ReplaceIdAsync(existingId, c =>
                        {
                            // Serial numbers and their pending LocalChange values are moved to the
                            // adopted id, the same way they are after a fresh post.
                            c.Execute("UPDATE SerialNumber SET OrderLineId = ? WHERE OrderLineId = ?", existingId,
                                oldId);
                            c.Execute("UPDATE LocalChange SET NewValue = ? WHERE NewValue = ? AND EntityType = 'SerialNumber' AND EntityField = 'OrderLineId'", existingId, oldId);
                        }).ConfigureAwait(false);
                        return;
                    }
                }

                // This post is reached on the first attempt, and on a retry when the server has no
                // matching line.
                var orderLineIdResponse = await RENTADEXService.Instance.AddInventoryLine(line).ConfigureAwait(false);

                if (orderLineIdResponse?.HasGeneralErrors ?? true)
                    return;

                int newId = orderLineIdResponse.Data.Results;
                await line.ReplaceIdAsync(newId, c =>
                {
                    // Inventory lines carry serial numbers instead of time entries, so only
                    // SerialNumber rows and their LocalChange values are remapped.
                    c.Execute("UPDATE SerialNumber SET OrderLineId = ? WHERE OrderLineId = ?",
                        newId, oldId);
                    c.Execute("UPDATE LocalChange SET NewValue = ? WHERE NewValue = ? AND EntityType = 'SerialNumber' AND EntityField = 'OrderLineId'", newId, oldId);
                }).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                await HandleExceptionWithDataAsync(e, line);
            }
        }

        async Task SendResourceLines()
        {
            try
            {
                if (!_shouldSendResourcesSequentially)
                {
                    await Task.WhenAll(_resourceLines.Select(SendResourceLine)).ConfigureAwait(false);
                }
                else
                {
                    foreach (OrderLine resourceLine in _resourceLines)
                    {
                        await SendResourceLine(resourceLine).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
            }
        }

        async Task SendResourceLine(OrderLine line)
        {
            try
            {
                // Lines without a resource are skipped.
                if (line.ResourceId <= 0)
                    return;

                OpenDataResponse<int> orderLineIdResponse = await RENTADEXService.Instance.AddOrderLine(line).ConfigureAwait(false);

                if (orderLineIdResponse?.HasGeneralErrors ?? true)
                    return;

                int newId = orderLineIdResponse.Data.Results;
                // No callback is passed, so no dependent rows are remapped for resource lines.
                await line.ReplaceIdAsync(newId).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                await HandleExceptionWithDataAsync(e, line);
            }
        }

        async Task SendTaskLines()
        {
            try
            {
                if (!_shouldSendTaskSequentially)
                {
                    await Task.WhenAll(_taskLines.Select(SendTaskLine)).ConfigureAwait(false);
                }
                else
                {
                    foreach (OrderLine taskLine in _taskLines)
                    {
                        await SendTaskLine(taskLine).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
            }
        }

        async Task SendTaskLine(OrderLine line)
        {
            try
            {
                // A negative InspectionResultId skips the line, as it does for inventory lines.
                if (line.InspectionResultId < 0)
                    return;

                // Both the segment and the task must be positive. A null OrderSegmentId makes the
                // comparison false, so the line is skipped.
                if (!(line.OrderSegmentId > 0 && line.TaskId > 0))
                    return;

                int oldId = line.Id;
                OpenDataResponse<int> orderLineIdResponse = await RENTADEXService.Instance.AddOrderLine(line).ConfigureAwait(false);

                if (orderLineIdResponse?.HasGeneralErrors ?? true)
                    return;

                int newId = orderLineIdResponse.Data.Results;
                // Task lines remap the same three tables as service tech lines.
                await line.ReplaceIdAsync(newId, c =>
                {
                    c.Execute("UPDATE PunchClockTechEntry SET OrderLineId = ? WHERE OrderLineId = ?", newId,
                        oldId);
                    c.Execute("UPDATE ActualTime SET ActualOrderLineId = ? WHERE ActualOrderLineId = ?", newId,
                        oldId);
                    c.Execute("UPDATE LocalChange SET NewValue = ? WHERE NewValue = ? AND EntityType = 'ActualTime' AND EntityField = 'ActualOrderLineId'", newId, oldId);
                }).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                await HandleExceptionWithDataAsync(e, line);
            }
        }

        async Task SendInspectionLines()
        {
            try
            {
                if (!_shouldSendInspectionSequentially)
                {
                    await Task.WhenAll(_inspectionLines.Select(SendInspectionLine)).ConfigureAwait(false);
                }
                else
                {
                    foreach (OrderLine inspectionLine in _inspectionLines)
                    {
                        await SendInspectionLine(inspectionLine).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
            }
        }

        async Task SendInspectionLine(OrderLine line)
        {
            try
            {
                // Only lines with a positive InspectionResultId are posted here.
                if (line.InspectionResultId <= 0)
                    return;

                OpenDataResponse<int> orderLineIdResponse = await RENTADEXService.Instance.AddOrderLine(line).ConfigureAwait(false);

                if (orderLineIdResponse?.HasGeneralErrors ?? true)
                    return;

                // The old id is read after the post and before ReplaceIdAsync, which is still
                // early enough for the callback to find rows holding it.
                int oldId = line.Id;
                int newId = orderLineIdResponse.Data.Results;
                await line.ReplaceIdAsync(newId, c =>
                {
                    // Each query takes the new id first and the old id second, matching the
                    // placeholder order in every statement of the shared list.
                    foreach (string query in GetInspectionOrderLineUpdateQueries())
                    {
                        c.Execute(query, newId, oldId);
                    }
                }).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                await HandleExceptionWithDataAsync(e, line);
            }
        }

        /// <summary>
        /// Posts one inspection line outside a sync run, with none of the per-line skip checks, and
        /// remaps the same four tables as SendInspectionLine. Failures are not caught here.
        /// </summary>
        public static async Task SendInspection(OrderLine line)
        {
            OpenDataResponse<int> orderLineIdResponse = await RENTADEXService.Instance.AddOrderLine(line).ConfigureAwait(false);

            if (orderLineIdResponse?.HasGeneralErrors ?? true)
                return;

            int oldId = line.Id;
            int newId = orderLineIdResponse.Data.Results;
            await line.ReplaceIdAsync(newId, c =>
            {
                foreach (string query in GetInspectionOrderLineUpdateQueries())
                {
                    c.Execute(query, newId, oldId);
                }
            }).ConfigureAwait(false);
            // Reached only after a successful post, so HasGeneralErrors is false here and the log
            // records success. A failed post returns earlier without logging.
            await SendActivityLog(line, orderLineIdResponse.HasGeneralErrors, true).ConfigureAwait(false);
        }

        /// <summary>
        /// Builds and hands off an HTTP activity record for a line, resolving the order through the
        /// line's local segment row. The orderId stays null when the line has no segment or the
        /// segment row is missing.
        /// </summary>
        static async Task SendActivityLog(OrderLine line, bool hasRequestFailed, bool isPostAttempt, int? newLineId = null)
        {
            int? orderId = null;
            if (line?.OrderSegmentId != null)
            {
                OrderSegment orderSegment = await CDB.GetByIdAsync<OrderSegment>(line?.OrderSegmentId);
                orderId = orderSegment?.OrderId;
            }

            if (isPostAttempt)
            {
                // A POST record, typed with this component, reports success as the inverse of
                // hasRequestFailed and uses newLineId when one is given, otherwise the line's
                // current id.
                var activityLogRequest = new HttpActivityOccuredException<OrderLinesNewEntitySendingComponent>(
                    null, HttpMethod.Post, line?.InspectionResultId, RENTADEXService.Instance?.CompanyId, RENTADEXService.Instance?.ServiceTechId, orderId,
                    newLineId ?? line?.Id, line?.OrderSegmentId, !hasRequestFailed, null);
                RENTADEXService.Instance.TrySendHttpActivity(
                    activityLogRequest);
            }
            else
            {
                // A PATCH record is typed with OrderLineUpdateSendingComponent and always reports
                // success. The only call in this class passes isPostAttempt as true, so it never
                // reaches this branch.
                var activityLogRequest = new HttpActivityOccuredException<OrderLineUpdateSendingComponent>(
                    null, new HttpMethod("PATCH"), line?.InspectionResultId, RENTADEXService.Instance?.CompanyId, RENTADEXService.Instance?.ServiceTechId, orderId,
                    line?.Id, line?.OrderSegmentId, true, null);
                RENTADEXService.Instance.TrySendHttpActivity(activityLogRequest);
            }
        }

        /// <summary>
        /// Builds the static query list on first call and reuses it afterwards. Each statement
        /// moves rows from the old line id to the new one, and the last also covers inspection
        /// result notifications.
        /// </summary>
        static IEnumerable<string> GetInspectionOrderLineUpdateQueries()
        {
            if (_inspectionOrderLineQueries is null)
            {
                _inspectionOrderLineQueries = new List<string>
                {
                    "UPDATE PunchClockTechEntry SET OrderLineId = ? WHERE OrderLineId = ?",
                    "UPDATE ActualTime SET ActualOrderLineId = ? WHERE ActualOrderLineId = ?",
                    "UPDATE LocalChange SET NewValue = ? WHERE NewValue = ? AND EntityType = 'ActualTime' AND EntityField = 'ActualOrderLineId'",
                    "UPDATE OrderLineInspectionResultNotification SET OrderLineId = ? WHERE OrderLineId = ?"
                };
            }

            return _inspectionOrderLineQueries;
        }
    }
}
