/*
 * Loads an order's lines, purchase orders, equipment, segments and segment tasks, and attaches
 * related records to them in memory. The order-line loaders first run one query for the lines.
 * They then run one query per related table, with an IN list built from ids on rows already
 * loaded, so each later query depends on the lists fetched before it. The rows are joined up by
 * matching ids, and a related row that was not found leaves that property null. The DM.CDB queries
 * write their values into the SQL text. The later methods bind ? placeholders through QueryAsync,
 * so the argument order must follow the placeholder order in the text.
 */
using Common.Extensions;
using Common.Models;
using Common.Models.Generated;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Common.Database
{
    public partial class CompanyConnection
    {
        /// <summary>
        /// The line type string serves three roles here: the name of the joined table, the prefix
        /// of the line's foreign-key column, and the value LineType must equal.
        /// </summary>
        public Task<List<OrderLine>> GetInventoryOrderLinesWithIncompleteChecklists(int orderId, bool includeNonRequired = false)
        {
            return GetOrderLinesWithIncompleteChecklists(orderId, "Inventory", includeNonRequired);
        }

        public Task<List<OrderLine>> GetTaskOrderLinesWithIncompleteChecklists(int orderId, bool includeNonRequired = false)
        {
            return GetOrderLinesWithIncompleteChecklists(orderId, "Task", includeNonRequired);
        }

        /// <summary>
        /// Returns the order's non-deleted lines of one type that carry an inspection and whose
        /// inspection result is missing or not yet completed, each with its segment (and segment
        /// status), inspection, result (and completing tech), line status and failed post attempts.
        /// </summary>
        private async Task<List<OrderLine>> GetOrderLinesWithIncompleteChecklists(int orderId, string orderLineType, bool includeNonRequired = false)
        {
            var orderLines = new List<OrderLine>();
            List<InspectionResult> results = null;
            List<ServiceTech> serviceTechs = null;
            // Used both as each table's key column and as the suffix of the line's type key. For
            // "Task", the join compares ol.Task plus this name with olt's key.
            var idName = Constants.ModelPropertyNames.Id;
            // Slot {11}: with includeNonRequired the condition becomes the flag compared with
            // itself, which any row with a non-null flag (0 or 1) passes; otherwise only rows
            // whose flag is 1 pass. The LEFT JOIN plus the CompletedDateTime IS NULL test keeps
            // lines with no result as well as those with an unfinished result.
            var query = string.Format(
                @"SELECT ol.* 
                    FROM {0} ol 
                        INNER JOIN {1} os ON ol.{2} = os.{3}
                        INNER JOIN {4} olt ON ol.{5}{6} = olt.{7}
                        LEFT JOIN {8} ir ON ol.{9} = ir.{10}
                    WHERE olt.IsChecklistInspectionRequired = {11}
                        AND ol.{12} IS NOT NULL 
                        AND ol.{13} = 0 
                        AND os.{14} = {15} 
                        AND ol.{16} = '{17}'
                        AND ir.{18} IS NULL",
                Constants.ModelTableNames.OrderLine,
                Constants.ModelTableNames.OrderSegment,
                Constants.ModelPropertyNames.OrderSegmentId,
                idName,
                orderLineType,
                orderLineType,
                idName,
                idName,
                Constants.ModelTableNames.InspectionResult,
                Constants.ModelPropertyNames.InspectionResultId,
                idName,
                (includeNonRequired ? $"olt.{Constants.ModelPropertyNames.IsChecklistInspectionRequired}" : "1"),
                Constants.ModelPropertyNames.InspectionId,
                Constants.ModelPropertyNames.IsDeleted,
                Constants.ModelPropertyNames.OrderId,
                orderId,
                Constants.ModelPropertyNames.LineType,
                orderLineType,
                Constants.ModelPropertyNames.CompletedDateTime
            );

            orderLines = await DM.CDB.QueryAsync<OrderLine>(query);

            // These queries must run in this order: segment statuses come from the segments just
            // loaded, and service techs and failed attempts come from the loaded results. Only
            // segments with no DeletedDateTime are fetched, so a line can end up with a null
            // OrderSegment even though the main query joined one.
            var orderSegments = await DM.CDB.QueryAsync<OrderSegment>($"SELECT * FROM {Constants.ModelTableNames.OrderSegment} WHERE DeletedDateTime IS NULL AND {idName} IN ({string.Join(", ", orderLines.Where(l => l.OrderSegmentId.HasValue).Select(l => l.OrderSegmentId))}) ORDER BY {idName}");
            var orderSegmentStatuses = await DM.CDB.QueryAsync<OrderSegmentStatus>($"SELECT * FROM {Constants.ModelTableNames.OrderSegmentStatus} WHERE {idName} IN ({string.Join(", ", orderSegments.Where(s => s.OrderSegmentStatusId.HasValue).Select(s => s.OrderSegmentStatusId))}) ORDER BY {idName}");
            // Only checklist inspections are loaded; a line whose inspection is not a checklist
            // keeps a null Inspection but is still returned.
            var inspections = await DM.CDB.QueryAsync<Inspection>($"SELECT * FROM {Constants.ModelTableNames.Inspection} WHERE {idName} IN ({string.Join(", ", orderLines.Where(l => l.InspectionId.HasValue).Select(l => l.InspectionId))}) AND {Constants.ModelPropertyNames.IsChecklist} = 1 ORDER BY {idName}");
            results = await DM.CDB.QueryAsync<InspectionResult>($"SELECT * FROM {Constants.ModelTableNames.InspectionResult} WHERE {idName} IN ({string.Join(", ", orderLines.Where(l => l.InspectionResultId.HasValue).Select(l => l.InspectionResultId))}) ORDER BY {idName}");
            serviceTechs = await DM.CDB.QueryAsync<ServiceTech>($"SELECT * FROM {Constants.ModelTableNames.ServiceTech} WHERE {idName} IN ({string.Join(", ", results.Where(r => r.CompletedTechId.HasValue).Select(r => r.CompletedTechId))}) ORDER BY {idName}");
            var orderLineStatuses = await DM.CDB.QueryAsync<OrderLineStatus>($"SELECT * FROM {Constants.ModelTableNames.OrderLineStatus} WHERE {idName} IN ({string.Join(", ", orderLines.Where(l => l.OrderLineStatusId.HasValue).Select(l => l.OrderLineStatusId))}) ORDER BY {idName}");
            // Attempts are matched by ResultId against every loaded result id, and the lines are
            // then given their share below.
            List<InvalidInspectionPostAttempt> failedRequestAttempts = await DM.CDB.QueryAsync<InvalidInspectionPostAttempt>($"SELECT * FROM '{Constants.ModelTableNames.InvalidInspectionPostAttempt}' WHERE {Constants.ModelPropertyNames.ResultId} IN ({string.Join(",", results.Select(r => r.Id))})");

            // Statuses are set on the segment objects before the lines take those same objects, so
            // each line's OrderSegment already carries its status.
            foreach (var orderSegment in orderSegments)
            {
                orderSegment.OrderSegmentStatus = orderSegmentStatuses.FirstOrDefault(x => x.Id == orderSegment.OrderSegmentStatusId);
            }

            foreach (var orderLine in orderLines)
            {
                orderLine.OrderSegment = orderSegments.FirstOrDefault(x => x.Id == orderLine.OrderSegmentId);
                orderLine.Inspection = inspections.FirstOrDefault(x => x.Id == orderLine.InspectionId);
                orderLine.InspectionResult = results.FirstOrDefault(x => x.Id == orderLine.InspectionResultId);

                if (orderLine.InspectionResult != null)
                {
                    orderLine.InspectionResult.CompletedTech = serviceTechs.FirstOrDefault(x => x.Id == orderLine.InspectionResult.CompletedTechId);
                }

                orderLine.OrderLineStatus = orderLineStatuses.FirstOrDefault(x => x.Id == orderLine.OrderLineStatusId);
                // This is a deferred Where over the loaded list. It is evaluated each time the
                // property is enumerated, not copied here.
                orderLine.FailedRequestAttempts = failedRequestAttempts.Where(x => x.ResultId == orderLine.InspectionResultId);
            }

            return orderLines;
        }

        /// <summary>
        /// Returns the order's non-deleted lines of type 'Inspection' that have an inspection, with
        /// the same related records as the checklist loader plus the repair item and its equipment.
        /// When showAll is false, only lines whose result is missing or not completed are returned.
        /// </summary>
        public async Task<List<OrderLine>> GetInspectionOrderLines(int orderId, bool showAll = true)
        {
            List<OrderLine> orderLines = new List<OrderLine>();
            List<OrderSegment> orderSegments = null;
            List<OrderSegmentStatus> orderSegmentStatuses = null;
            List<Inspection> inspections = null;
            List<InspectionResult> results = null;
            List<ServiceTech> serviceTechs = null;
            List<OrderLineStatus> orderLineStatuses = null;
            List<RepairItem> repairItems = null;
            List<Equipment> repairItemEquipments = null;
            List<InvalidInspectionPostAttempt> failedRequestAttempts = null;

            var idName = Constants.ModelPropertyNames.Id;
            
            string query = $@"SELECT ol.* FROM {Constants.ModelTableNames.OrderLine} ol INNER JOIN {Constants.ModelTableNames.OrderSegment} os ON ol.{Constants.ModelPropertyNames.OrderSegmentId} = os.{idName}
                LEFT JOIN InspectionResult ir ON ol.{Constants.ModelPropertyNames.InspectionResultId} = ir.{idName}
                WHERE ol.{Constants.ModelPropertyNames.InspectionId} IS NOT NULL AND ol.{Constants.ModelPropertyNames.IsDeleted} = 0 AND os.{Constants.ModelPropertyNames.OrderId} = {orderId} AND ol.{Constants.ModelPropertyNames.LineType} = 'Inspection'";
            // The clause tests the LEFT JOINed result. A line with no result yields NULL there and
            // so is still kept.
            if (!showAll)
            {
                query += $@" AND ir.{Constants.ModelPropertyNames.CompletedDateTime} IS NULL";
            }
            orderLines = await DM.CDB.QueryAsync<OrderLine>(query);
            orderSegments = await DM.CDB.QueryAsync<OrderSegment>($"SELECT * FROM {Constants.ModelTableNames.OrderSegment} WHERE DeletedDateTime IS NULL AND {idName} IN ({string.Join(", ", orderLines.Where(l => l.OrderSegmentId.HasValue).Select(l => l.OrderSegmentId))}) ORDER BY {idName}");
            orderSegmentStatuses = await DM.CDB.QueryAsync<OrderSegmentStatus>($"SELECT * FROM {Constants.ModelTableNames.OrderSegmentStatus} WHERE {idName} IN ({string.Join(", ", orderSegments.Where(s => s.OrderSegmentStatusId.HasValue).Select(s => s.OrderSegmentStatusId))}) ORDER BY {idName}");
            // Here only non-checklist inspections are attached (IsChecklist = 0), the opposite of
            // the checklist loader.
            inspections = await DM.CDB.QueryAsync<Inspection>($"SELECT * FROM {Constants.ModelTableNames.Inspection} WHERE {idName} IN ({string.Join(", ", orderLines.Where(l => l.InspectionId.HasValue).Select(l => l.InspectionId))}) AND {Constants.ModelPropertyNames.IsChecklist} = 0 ORDER BY {idName}");
            results = await DM.CDB.QueryAsync<InspectionResult>($"SELECT * FROM {Constants.ModelTableNames.InspectionResult} WHERE {idName} IN ({string.Join(", ", orderLines.Where(l => l.InspectionResultId.HasValue).Select(l => l.InspectionResultId))}) ORDER BY {idName}");
            serviceTechs = await DM.CDB.QueryAsync<ServiceTech>($"SELECT * FROM {Constants.ModelTableNames.ServiceTech} WHERE {idName} IN ({string.Join(", ", results.Where(r => r.CompletedTechId.HasValue).Select(r => r.CompletedTechId))}) ORDER BY {idName}");
            orderLineStatuses = await DM.CDB.QueryAsync<OrderLineStatus>($"SELECT * FROM {Constants.ModelTableNames.OrderLineStatus} WHERE {idName} IN ({string.Join(", ", orderLines.Where(l => l.OrderLineStatusId.HasValue).Select(l => l.OrderLineStatusId))}) ORDER BY {idName}");
            repairItems = await DM.CDB.QueryAsync<RepairItem>($"SELECT * FROM {Constants.ModelTableNames.RepairItem} WHERE {idName} IN ({string.Join(", ", orderLines.Where(l => l.RepairItemId.HasValue).Select(l => l.RepairItemId))}) ORDER BY {idName}");
            // Equipment is fetched only when there are repair items. Only Id and EquipmentNumber
            // are selected, so the Equipment objects attached to repair items carry just those two
            // columns.
            if (repairItems?.Any() == true)
            {
                repairItemEquipments = await DM.CDB.QueryAsync<Equipment>(
                    $@"SELECT Id, EquipmentNumber FROM `{Constants.ModelTableNames
                        .Equipment}` WHERE Id IN ({string.Join(", ",
                            repairItems.SelectDistinct(x => x.EquipmentId))})");
                foreach (var repairItem in repairItems)
                {
                    repairItem.Equipment = repairItemEquipments.FirstOrDefault(x => x.Id == repairItem.EquipmentId);
                }
            }
            // Must follow the results query, since its IN list is the loaded result ids.
            failedRequestAttempts = await DM.CDB.QueryAsync<InvalidInspectionPostAttempt>($"SELECT * FROM '{Constants.ModelTableNames.InvalidInspectionPostAttempt}' WHERE {Constants.ModelPropertyNames.ResultId} IN ({string.Join(",", results.Select(r => r.Id))})");

            foreach (var orderSegment in orderSegments)
            {
                orderSegment.OrderSegmentStatus = orderSegmentStatuses.FirstOrDefault(x => x.Id == orderSegment.OrderSegmentStatusId);
            }

            foreach (var orderLine in orderLines)
            {
                orderLine.OrderSegment = orderSegments.FirstOrDefault(x => x.Id == orderLine.OrderSegmentId);
                orderLine.Inspection = inspections.FirstOrDefault(x => x.Id == orderLine.InspectionId);
                orderLine.InspectionResult = results.FirstOrDefault(x => x.Id == orderLine.InspectionResultId);

                if (orderLine.InspectionResult != null)
                {
                    orderLine.InspectionResult.CompletedTech = serviceTechs.FirstOrDefault(x => x.Id == orderLine.InspectionResult.CompletedTechId);
                }

                orderLine.OrderLineStatus = orderLineStatuses.FirstOrDefault(x => x.Id == orderLine.OrderLineStatusId);
                // The repair item, with its equipment set above when found, is attached by
                // RepairItemId.
                orderLine.RepairItem = repairItems.FirstOrDefault(x => x.Id == orderLine.RepairItemId);
                orderLine.FailedRequestAttempts = failedRequestAttempts.Where(x => x.ResultId == orderLine.InspectionResultId);
            }

            return orderLines;
        }

        /// <summary>
        /// Returns the order's non-deleted lines for the repair item of this equipment on this
        /// order, limited to the given inspection ids. With none given, any line with an inspection
        /// qualifies; the equipment must not be null.
        /// </summary>
        public async Task<List<OrderLine>> GetInspectionOrderLinesForEquipment(Equipment equipment, int orderId, params int[] inspectionIds)
        {
            List<OrderLine> inspectionOrderLines = null;

            // Without a repair item for this equipment and order, no lines are queried and an
            // empty list is returned.
            var repairItem = await DM.CDB.FindAsync<RepairItem>(x => x.EquipmentId == equipment.Id && x.OrderId == orderId);
            if (repairItem != null)
            {
                // The segment subquery keeps only lines on this order's segments. For
                // inspectionIds {3, 5} the tail reads InspectionId IN (3, 5); for no ids it reads
                // InspectionId IS NOT NULL.
                inspectionOrderLines = await DM.CDB.QueryAsync<OrderLine>($"SELECT * FROM {Constants.ModelTableNames.OrderLine} WHERE " +
                                                "DeletedDateTime IS NULL AND " +
                                                $"{Constants.ModelPropertyNames.OrderSegmentId} IN (SELECT {Constants.ModelPropertyNames.Id} FROM {Constants.ModelTableNames.OrderSegment} " +
                                                    $"WHERE {Constants.ModelPropertyNames.OrderId} = {orderId}) " +
                                                $"AND {Constants.ModelPropertyNames.RepairItemId} = {repairItem.Id} " +
                                                $"AND {Constants.ModelPropertyNames.InspectionId} " + (inspectionIds.Length > 0 ? $"IN ({string.Join(", ", inspectionIds)}) " : "IS NOT NULL"));
            }

            // The null-coalescing gives callers an empty list rather than null when no repair item
            // matched.
            return inspectionOrderLines ?? new List<OrderLine>();
        }

        /// <summary>
        /// The order's lines of one type (tasks, parts, resources), with what GetAllOrderLines
        /// loads for them.
        /// </summary>
        public Task<List<OrderLine>> GetTaskOrderLines(int orderId) => GetOrderLinesOfType(orderId, OrderLine.TaskLineType);

        public Task<List<OrderLine>> GetInventoryOrderLines(int orderId) => GetOrderLinesOfType(orderId, OrderLine.InventoryLineType);

        public Task<List<OrderLine>> GetResourceOrderLines(int orderId) => GetOrderLinesOfType(orderId, OrderLine.ResourceLineType);

        private async Task<List<OrderLine>> GetOrderLinesOfType(int orderId, string lineType)
        {
            // All lines are loaded through GetAllOrderLines and then filtered by LineType in
            // memory, so each line keeps whatever that method loads for it.
            var lines = await GetAllOrderLines(orderId, null);

            return lines.Where(x => x.LineType == lineType).ToList();
        }

        /// <summary>
        /// The order's purchase orders the user may see: completed ones and those the user
        /// created; or, in progress, only the user's not yet completed.
        /// </summary>
        public Task<List<PurchaseOrder>> GetPurchaseOrders(int orderId, int userId, bool getInprogress = false)
        {
            // Both filters put CreatedUserId's ? after OrderId's, so orderId binds first and
            // userId second. IFNULL makes a null Completed count as not completed in the
            // in-progress filter.
            var filter = getInprogress
                ? $"IFNULL({nameof(PurchaseOrder.Completed)}, 0) = 0 AND {nameof(PurchaseOrder.CreatedUserId)} = ?"
                : $"({nameof(PurchaseOrder.Completed)} = 1 OR {nameof(PurchaseOrder.CreatedUserId)} = ?)";

            return QueryAsync<PurchaseOrder>($"SELECT * FROM {nameof(PurchaseOrder)} WHERE {nameof(PurchaseOrder.OrderId)} = ? AND {filter}", orderId, userId);
        }

        /// <summary>
        /// The equipment status flagged Default, the first by SortOrder when several are; null
        /// when none is.
        /// </summary>
        public Task<EquipmentStatus> GetDefaultEquipmentStatus()
        {
            // Default is written in backticks because it is an SQL keyword and would not parse as
            // a bare column name.
            return FindWithQueryAsync<EquipmentStatus>($"SELECT * FROM {nameof(EquipmentStatus)} WHERE `{nameof(EquipmentStatus.Default)}` = 1 AND {nameof(EquipmentStatus.IsDeleted)} = 0 ORDER BY {nameof(EquipmentStatus.SortOrder)}");
        }

        /// <summary>
        /// The equipment a repair item can be picked from: the site's and that already on the
        /// order's repair items, filtered by additionalWhere (SQL that begins with its own AND), and
        /// the given equipment whatever the filter; each with its serial number.
        /// </summary>
        public async Task<List<Equipment>> GetRepairItemsForPicker(int? siteId, int orderId, int? equipmentId, string additionalWhere)
        {
            // Arguments are bound in placeholder order: siteId, then orderId, then equipmentId
            // only when the OR clause is added. For equipmentId 7 the arguments are [siteId,
            // orderId, 7]; for null the OR clause and its argument are both left out.
            var equipment = await QueryAsync<Equipment>(string.Format(_repairItemPickerQuery, "?", "?", additionalWhere, equipmentId.HasValue ? "OR Id = ?" : string.Empty),
                new object[] { siteId, orderId }.Concat(equipmentId.HasValue ? new object[] { equipmentId } : new object[0]).ToArray());
            // Serial ids are de-duplicated and boxed as objects so they can be passed as query
            // arguments.
            var serialIds = equipment.Where(e => e.SerialNumberId.HasValue).Select(e => (object)e.SerialNumberId.Value).Distinct().ToArray();
            if (serialIds.Length > 0)
            {
                // One ? is written per id, so three ids give IN (?,?,?); the query is skipped when
                // there are none, and those items keep no serial number.
                var serials = await QueryAsync<SerialNumber>(string.Format(_serialNumberPickerQuery, string.Join(",", serialIds.Select(_ => "?"))), serialIds);
                foreach (var e in equipment)
                    e.SerialNumber = serials.FirstOrDefault(sn => sn.Id == e.SerialNumberId);
            }
            return equipment;
        }

        /// <summary>
        /// The equipment with its class and type (EquipmentTypeId names an EquipmentPricing);
        /// null when there is no such equipment.
        /// </summary>
        public async Task<Equipment> GetEquipmentAndChildren(int equipmentId)
        {
            var equipment = await GetByIdAsync<Equipment>(equipmentId);
            if (equipment != null)
            {
                // Class and type are loaded only after the equipment is found, each by its own id
                // lookup.
                equipment.EquipmentClass = await GetByIdAsync<EquipmentClass>(equipment.EquipmentClassId);
                equipment.EquipmentType = await GetByIdAsync<EquipmentPricing>(equipment.EquipmentTypeId);
            }
            return equipment;
        }

        /// <summary>
        /// The order's segments whose status is neither completed nor closed (one with no status
        /// counts as open), and the segment given even when it is not open.
        /// </summary>
        public Task<List<OrderSegment>> GetOpenOrderSegments(int orderId, int? includedSegmentId)
        {
            // When no segment is to be included, 0 is bound, so the OR clause matches only a
            // segment whose Id is 0. The LEFT JOIN with IFNULL treats a segment with no status row
            // as open.
            return QueryAsync<OrderSegment>($@"SELECT os.* FROM {nameof(OrderSegment)} os LEFT JOIN {nameof(OrderSegmentStatus)} oss ON os.{nameof(OrderSegment.OrderSegmentStatusId)} = oss.{nameof(OrderSegmentStatus.Id)}
                WHERE os.{nameof(OrderSegment.OrderId)} = ? AND os.{nameof(OrderSegment.IsDeleted)} = 0
                AND ((IFNULL(oss.{nameof(OrderSegmentStatus.IsCompletedStatus)}, 0) = 0 AND IFNULL(oss.{nameof(OrderSegmentStatus.IsClosedStatus)}, 0) = 0) OR os.{nameof(OrderSegment.Id)} = ?)
                ORDER BY os.{nameof(OrderSegment.Id)}", orderId, includedSegmentId ?? 0);
        }

        /// <summary>
        /// The segment tasks of the order's segments, of one segment or one repair item when given.
        /// </summary>
        public async Task<List<OrderSegmentTask>> GetOrderSegmentTasks(int orderId, OrderSegment orderSegment = null, RepairItem repairItem = null)
        {
            // orderId goes first because the subquery's ? comes before the optional filters in the
            // SQL text. Each filter appends its value in the same order it appends its clause.
            var args = new List<object> { orderId };
            var filter = string.Empty;

            if (orderSegment != null)
            {
                filter += $" AND {nameof(OrderSegmentTask.OrderSegmentId)} = ?";
                args.Add(orderSegment.Id);
            }

            if (repairItem != null)
            {
                filter += $" AND {nameof(OrderSegmentTask.RepairItemId)} = ?";
                args.Add(repairItem.Id);
            }

            // Tasks come only from non-deleted segments of the order, sorted by TaskSort and then
            // TaskNumber.
            var tasks = await QueryAsync<OrderSegmentTask>($@"SELECT * FROM {nameof(OrderSegmentTask)} WHERE {nameof(OrderSegmentTask.IsDeleted)} = 0
                AND {nameof(OrderSegmentTask.OrderSegmentId)} IN (SELECT {nameof(OrderSegment.Id)} FROM {nameof(OrderSegment)} WHERE {nameof(OrderSegment.OrderId)} = ? AND {nameof(OrderSegment.IsDeleted)} = 0){filter}
                ORDER BY {nameof(OrderSegmentTask.TaskSort)}, {nameof(OrderSegmentTask.TaskNumber)}", args.ToArray());
            // The lists group and sort the tasks by their segment, one instance a segment.
            var segments = await QueryAsync<OrderSegment>($"SELECT * FROM {nameof(OrderSegment)} WHERE {nameof(OrderSegment.OrderId)} = ?", orderId);
            foreach (var task in tasks)
            {
                // A task whose segment is not in the order's segment list keeps a null
                // OrderSegment.
                task.OrderSegment = segments.FirstOrDefault(x => x.Id == task.OrderSegmentId);
            }
            return tasks;
        }
    }
}
