/*
 * Loads an order's lines together with the records each line points to, limited by what the
 * current user may view. GetAllOrderLines first reads the lines. For each related entity the user
 * may see, it runs one IN-list query over the ids the lines carry. A final loop then links each
 * line to its matches by id. Lists that are never loaded stay null, so the matching line
 * properties stay null. Resource lines take their unit of measure from
 * GetUnitOfMeasureForResourceOrderLine, GetNewOrderLinesForSync picks negative-id lines that are
 * due for posting, and the ID and IS_DELETED constants name columns that the queries share.
 */
using Common.Constants;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Common.Database {
    public partial class CompanyConnection {
        //During the transition period, lines are still being used to 
        //relate OrderSegments and the entities below, so be sure to query them.
        public async Task<List<OrderLine>> GetAllOrderLines(int orderId, string target,
            int? repairItemId = null, int? segmentId = null) {

            // Each list stays null unless its right allows loading it, and the linking loop's
            // null-conditional lookups then leave the matching line property null instead of
            // failing.
            List<OrderSegment> orderSegments = null;
            List<OrderSegmentStatus> orderSegmentStatuses = null;
            List<Models.Generated.Task> tasks = null;
            List<Inventory> parts = null;
            List<Inspection> inspections = null;
            List<InspectionResult> results = null;
            List<RepairItem> repairItems = null;
            List<Warehouse> sourceWarehouses = null;
            List<ServiceTech> serviceTechs = null;
            List<ActualTime> times = null;
            List<InvalidInspectionPostAttempt> failedPostAttempts = null;
            List<Equipment> equipments = null;
            List<Resource> resources = null;
            RepairItem ri = null;

            //This is what's really important, we want to determine if any of the below entities
            //should be populated (and what they should be filtered by)
            bool hasRightToViewSegment = PermissionManager.Instance.HasRight<OrderSegment>(RightAction.View, RightState.Any);
            // Segment and repair item rights are checked without the target, while the rights
            // below are checked against it; these two flags also decide whether the segmentId and
            // repairItemId filters apply at all.
            bool hasRightToViewRepairItem = PermissionManager.Instance.HasRight<RepairItem>(RightAction.View, RightState.Any);
            bool hasRightToViewInspection = PermissionManager.Instance.HasRight<Inspection>(RightAction.View, target, RightState.Any);
            bool hasRightToViewInventory = PermissionManager.Instance.HasRight<Inventory>(RightAction.View, target, RightState.Any);
            bool hasRightToViewTask = PermissionManager.Instance.HasRight<Models.Generated.Task>(RightAction.View, target, RightState.Any);
            bool hasRightToViewLabor = PermissionManager.Instance.HasRight<ActualTime>(RightAction.View, target, RightState.Any);
            bool hasRightToViewResource = PermissionManager.Instance.HasRight<Resource>(RightAction.View, target, RightState.Any);

            //Also, if you add the below to query we also need to look at GetOrder and RequestService.InitializeData 
            //because they conditionally query (or at least they might not, because they might rely on the above
            //rights as well)
            var orderLineAlias = "orl";
            var orderSegmentAlias = "ors";
            // The clause always ends with a trailing space, because the optional filters and the
            // final order condition are appended straight after it.
            var whereClause = $"WHERE {orderLineAlias}.IsDeleted = 0 " +
                $"AND {orderSegmentAlias}.IsDeleted = 0 ";

            // Without the repair item right the repairItemId argument is ignored and lines of
            // every repair item come back; with it, repairItemId 5 appends "AND orl.RepairItemId =
            // 5 ".
            if (hasRightToViewRepairItem && repairItemId.HasValue) {
                whereClause += $"AND {orderLineAlias}.RepairItemId = {repairItemId.Value} ";
            }

            if (hasRightToViewSegment && segmentId.HasValue) {
                // The segment filter works the same way: it is dropped silently when the user
                // lacks the segment right.
                whereClause += $"AND {orderLineAlias}.OrderSegmentId = {segmentId.Value} ";
            }

            // Although the join is LEFT, the WHERE tests on ors.IsDeleted and ors.OrderId are
            // false for a missing segment row, so only lines whose segment exists, is not deleted
            // and belongs to orderId are returned.
            var lines = await DM.CDB.QueryAsync<OrderLine>(
                $"SELECT {orderLineAlias}.* " +
                $"FROM OrderLine AS {orderLineAlias} " +
                $"LEFT JOIN OrderSegment AS {orderSegmentAlias} " +
                $"ON {orderSegmentAlias}.Id = {orderLineAlias}.OrderSegmentId " +
                $"{ whereClause }" +
                $"AND {orderSegmentAlias}.OrderId = {orderId}");

            // Segments are read by the distinct segment ids of the loaded lines, and then each one
            // receives its status object.
            if (hasRightToViewSegment) {
                //We need this outside the null check of repair items because we
                //need them to put on order segment
                orderSegments = await DM.CDB.QueryAsync<OrderSegment>(
                    $"SELECT * FROM `{ OrderSegment.TABLE_NAME }` WHERE {IS_DELETED} = 0 AND {ID} IN (" +
                        string.Join(", ", lines.SelectDistinct(l => l.OrderSegmentId)) +
                    $") ORDER BY {ID}");
                // Only segments that carry a status id contribute to this list; a segment whose
                // status is not found gets null from FirstOrDefault below.
                orderSegmentStatuses = await DM.CDB.QueryAsync<OrderSegmentStatus>(
                    $"SELECT * FROM {OrderSegmentStatus.TABLE_NAME} " +
                        $"WHERE {ID} IN (" +
                        string.Join(", ", orderSegments.WhereSelect(s => s.OrderSegmentStatusId != null, s => s.OrderSegmentStatusId)) +
                    $") ORDER BY {ID}");

                foreach (var orderSegment in orderSegments) {
                    orderSegment.OrderSegmentStatus = orderSegmentStatuses.FirstOrDefault(x => x.Id == orderSegment.OrderSegmentStatusId);
                }
            }

            // Tasks are fetched only for lines that have a TaskId, in one query keyed by those
            // ids.
            if (hasRightToViewTask) {
                tasks = await DM.CDB.QueryAsync<Models.Generated.Task>(
                             $"SELECT * FROM `{ Models.Generated.Task.TABLE_NAME }` WHERE { ID } IN (" +
                             string.Join(", ", lines.WhereSelect(
                                 l => l.TaskId.HasValue, l => l.TaskId
                                 )) +
                             $") ORDER BY { ID }");
            }

            if (hasRightToViewInspection) {
                // Checklist inspections are excluded here, so a line pointing to a checklist ends
                // up with a null Inspection.
                inspections = await DM.CDB.QueryAsync<Inspection>(
                            $"SELECT * FROM `{ Inspection.TABLE_NAME }` WHERE { ID } IN (" +
                            string.Join(", ", lines.WhereSelect(
                                l => l.InspectionId.HasValue, l => l.InspectionId
                                )) + $") AND {Inspection.COLUMN_IS_CHECKLIST} = 0 " +
                            $"ORDER BY { ID }");
                // The join to Inspection applies the same checklist exclusion to results, so a
                // result is dropped when its inspection is a checklist.
                results = await DM.CDB.QueryAsync<InspectionResult>(
                          "SELECT ir.* FROM InspectionResult AS ir " +
                          $"LEFT JOIN Inspection insp ON ir.InspectionId = insp.Id WHERE ir.{ID} IN (" +
                          string.Join(", ", lines.WhereSelect(x => x.InspectionResultId.HasValue, t => t.InspectionResultId)) +
                              $") AND insp.{Inspection.COLUMN_IS_CHECKLIST} = 0 "
                          + $"ORDER BY ir.{ ID}");

                if (results.Any()) {
                    // Failed post attempts are read only when there are results; otherwise the
                    // list stays null and every line's FailedRequestAttempts is null.
                    failedPostAttempts = await DM.CDB.QueryAsync<InvalidInspectionPostAttempt>(
                        $"SELECT * FROM `{ InvalidInspectionPostAttempt.TABLE_NAME }`" +
                        $" WHERE ResultId IN ({ string.Join(",", results.Select(r => r.Id)) })");

                    // Without the labor right, technicians are loaded only to name who completed
                    // each result. With the right, the list is built from the lines' own
                    // technicians and the results' completing technicians further down and replaces
                    // this one.
                    if (!hasRightToViewLabor) {
                        serviceTechs = await DM.CDB.QueryAsync<ServiceTech>(
                            $"SELECT * FROM `{ ServiceTech.TABLE_NAME }` WHERE { ID } IN (" +
                            string.Join(", ", results.WhereSelect(x => x.CompletedTechId.HasValue, x => x.CompletedTechId.Value)) +
                        $") ORDER BY {ID}");
                    }
                }
            }

            if (hasRightToViewInventory) {
                // Parts and source warehouses share the inventory right, and each is keyed by its
                // own nullable id on the lines.
                parts = await DM.CDB.QueryAsync<Inventory>(
                            $"SELECT * FROM `{ Inventory.TABLE_NAME }` WHERE { ID } IN (" +
                            string.Join(", ", lines.WhereSelect(
                                l => l.InventoryId.HasValue, l => l.InventoryId
                                )) +
                            $") ORDER BY { ID }");
                sourceWarehouses = await DM.CDB.QueryAsync<Warehouse>(
                              $"SELECT * FROM `{ Warehouse.TABLE_NAME }` WHERE { ID } IN (" +
                              string.Join(", ", lines.WhereSelect(
                                  l => l.SourceWarehouseId.HasValue, l => l.SourceWarehouseId
                                  )) +
                              $") ORDER BY { ID }");
            }

            if (hasRightToViewResource) {
                // Resources are needed later both for the Resource link and to decide whether a
                // line's unit of measure is replaced.
                resources = await DM.CDB.QueryAsync<Resource>(
                    $"SELECT * FROM {Resource.TABLE_NAME} WHERE { ID } IN (" +
                    string.Join(", ", lines.WhereSelect(x => x.ResourceId.HasValue, x => x.ResourceId)) +
                $")");
            }

            // serviceTechs is reassigned here, so it holds the technicians that some line
            // references and those that completed a loaded result.
            if (hasRightToViewLabor) {
                // Example: lines with technicians 3 and 7 and a result completed by 7 give "IN (3,
                // 7)" after Distinct; results is null when the inspection right is missing, hence
                // the empty-list fallback.
                serviceTechs = await DM.CDB.QueryAsync<ServiceTech>(
                    $"SELECT * FROM `{ ServiceTech.TABLE_NAME }` WHERE { ID } IN (" +
                    string.Join(", ", lines.Where(x => x.ServiceTechId.HasValue).Select(x => x.ServiceTechId.Value)
                        .Concat((results ?? new List<InspectionResult>()).Where(x => x.CompletedTechId.HasValue).Select(x => x.CompletedTechId.Value))
                        .Distinct()) +
                $") ORDER BY {ID}");
                // Times are matched by the column that holds their order line id, not by their own
                // id, so one line can collect several time entries.
                times = await DM.CDB.QueryAsync<ActualTime>(
                            $"SELECT * FROM `{ ActualTime.TABLE_NAME }` " +
                            $"WHERE { ActualTime.COLUMN_ACTUAL_ORDER_LINE_ID } IN " +
                            "(" + string.Join(", ", lines.Select(x => x.Id)) + $") ORDER BY { ID }");
            }

            //Note, this is just used for checking for errors on vms
            var orderLineStatuses = await DM.CDB.QueryAsync<OrderLineStatus>(
                          $"SELECT * FROM `{ OrderLineStatus.TABLE_NAME }` WHERE { ID } IN (" +
                          string.Join(", ", lines.WhereSelect(l => l.OrderLineStatusId.HasValue, l => l.OrderLineStatusId)) +
                          $") ORDER BY { ID }");

            // Units of measure are loaded regardless of rights, but the linking loop may replace a
            // resource line's unit with the one from its rate.
            var unitsOfMeasure = await DM.CDB.QueryAsync<UnitOfMeasure>(
                                   $"SELECT * FROM {UnitOfMeasure.TABLE_NAME} WHERE  {ID} IN (" +
                                    string.Join(", ", lines.WhereSelect(l => l.UnitOfMeasureId.HasValue, l => l.UnitOfMeasureId)) +
                                    ")"
                                );

            // When repairItemId is given, one repair item is loaded and later put on every line;
            // otherwise each line's own repair item is looked up from a list.
            if (hasRightToViewRepairItem) {
                if (repairItemId != null) {
                    ri = await DM.CDB.FindWithQueryAsync<RepairItem>(
                        $"SELECT * FROM `{ RepairItem.TABLE_NAME }` WHERE { ID } = { repairItemId.Value }");
                    if (ri != null) {
                        // Only EquipmentNumber is selected, so the other Equipment fields on this
                        // object keep their default values.
                        ri.Equipment = await DM.CDB.FindWithQueryAsync<Equipment>(
                                $"SELECT EquipmentNumber FROM `{ Equipment.TABLE_NAME }` WHERE { ID } = { ri.EquipmentId }");
                    }
                } else {
                    repairItems = await DM.CDB.QueryAsync<RepairItem>(
                               $"SELECT * FROM `{ RepairItem.TABLE_NAME }` WHERE { ID } IN (" +
                               string.Join(", ", lines.WhereSelect(
                                    l => l.RepairItemId.HasValue, l => l.RepairItemId
                                   )) +
                               $") ORDER BY { ID }");

                    if (repairItems?.Any() == true) {
                        // Id is selected along with EquipmentNumber because the loop below matches
                        // equipment to repair items by Id.
                        equipments = await DM.CDB.QueryAsync<Equipment>(
                            $"SELECT Id, EquipmentNumber FROM `{ Equipment.TABLE_NAME }` WHERE { ID } IN (" +
                            string.Join(", ", repairItems.SelectDistinct(x => x.EquipmentId)) +
                        $")");

                        foreach (var repairItem in repairItems) {
                            repairItem.Equipment = equipments.FirstOrDefault(x => x.Id == repairItem.EquipmentId);
                        }
                    }
                }
            }

            // Matching uses FirstOrDefault over each list, which is a linear scan per line and per
            // entity.
            foreach (var orderLine in lines) {
                orderLine.OrderSegment = orderSegments?.FirstOrDefault(x => x.Id == orderLine.OrderSegmentId);
                orderLine.Task = tasks?.FirstOrDefault(x => x.Id == orderLine.TaskId);
                orderLine.Inspection = inspections?.FirstOrDefault(x => x.Id == orderLine.InspectionId);
                orderLine.InspectionResult = results?.FirstOrDefault(x => x.Id == orderLine.InspectionResultId);
                orderLine.OrderLineStatus = orderLineStatuses?.FirstOrDefault(x => x.Id == orderLine.OrderLineStatusId);

                if (orderLine.InspectionResult != null) {
                    orderLine.InspectionResult.CompletedTech = serviceTechs?.FirstOrDefault(x => x.Id == orderLine.InspectionResult.CompletedTechId);
                }

                orderLine.Inventory = parts?.FirstOrDefault(x => x.Id == orderLine.InventoryId);
                // The times are kept as a deferred Where; the hours total is summed right away and
                // is null when times were not loaded.
                orderLine.OrderLineActualTime = times?.Where(x => x.ActualOrderLineId == orderLine.Id);
                orderLine.TotalActualTimeHours = orderLine.OrderLineActualTime?.Sum(x => x.TotalHours);
                orderLine.SourceWarehouse = sourceWarehouses?.FirstOrDefault(x => x.Id == orderLine.SourceWarehouseId);
                orderLine.ServiceTech = serviceTechs?.FirstOrDefault(x => x.Id == orderLine.ServiceTechId);

                // The single repair item takes precedence; lines keep whatever RepairItem they had
                // when neither source was loaded.
                if (ri != null) {
                    orderLine.RepairItem = ri;
                } else if (repairItems?.Any() == true) {
                    orderLine.RepairItem = repairItems?.FirstOrDefault(x => x.Id == orderLine.RepairItemId);
                }

                orderLine.FailedRequestAttempts = failedPostAttempts?.Where(x => x.ResultId == orderLine.InspectionResultId);
                orderLine.UnitOfMeasure = unitsOfMeasure?.FirstOrDefault(x => x.Id == orderLine.UnitOfMeasureId);
                orderLine.Resource = resources?.FirstOrDefault(x => x.Id == orderLine.ResourceId);
                // This runs one rate query, and possibly a unit query, for each resource line. Its
                // result replaces the unit found above, even when it is null because no rate or no
                // rate unit exists.
                if (orderLine.ResourceId != null && resources?.Any() == true) {
                    orderLine.UnitOfMeasure = await GetUnitOfMeasureForResourceOrderLine(orderLine);
                }
            }

            return lines;
        }

        /// <summary>
        /// Column names shared by the raw SQL strings in this class.
        /// </summary>
        public const string ID = "Id";
        public const string IS_DELETED = "IsDeleted";

        /// <summary>
        /// A resource line is charged in the unit of measure that its resource's rate (EMRR) names,
        /// preferring the rate for the line's revenue code.
        /// </summary>
        public async Task<UnitOfMeasure> GetUnitOfMeasureForResourceOrderLine(OrderLine orderLine) {
            // Rates are read through a parameterized query for the line's resource, skipping
            // deleted rates.
            var rates = await QueryAsync<EMRR>($"SELECT * FROM {nameof(EMRR)} WHERE {IS_DELETED} = 0 AND {nameof(EMRR.ResourceId)} = ?", orderLine.ResourceId);
            // Example: rates for revenue codes 2 and 4 with a line on code 4 pick the code 4 rate;
            // a line on code 9 falls back to the first rate returned, and the query sets no order.
            var rate = rates.FirstOrDefault(x => x.RevenueCodeId == orderLine.RevenueCodeId) ?? rates.FirstOrDefault();
            // A null result means either that the resource has no rate or that its chosen rate
            // names no unit.
            return rate?.UnitOfMeasureId == null ? null : await FindAsync<UnitOfMeasure>(rate.UnitOfMeasureId.Value);
        }

        /// <summary>
        /// Lines created on the device (negative ids) that are due for posting: of the given order
        /// only when one is given, and last edited before postComparisonTime unless they skip the
        /// post delay.
        /// </summary>
        public Task<List<OrderLine>> GetNewOrderLinesForSync(int? orderId, DateTime? postComparisonTime) {
            // The inner join drops lines without a segment row, and the negative-id condition
            // keeps only lines created on the device.
            var sql = $"SELECT ol.* FROM {nameof(OrderLine)} ol INNER JOIN {OrderSegment.TABLE_NAME} os ON ol.{nameof(OrderLine.OrderSegmentId)} = os.{ID} " +
                $"WHERE ol.{ID} < 0 AND ol.{IS_DELETED} = 0";
            var args = new List<object>();
            if (orderId != null) {
                sql += $" AND os.{nameof(OrderSegment.OrderId)} = ?";
                // Arguments are appended in the same order as their "?" placeholders, which is why
                // each condition and its value are added together.
                args.Add(orderId);
            }
            if (postComparisonTime != null) {
                sql += $" AND (ol.{nameof(OrderLine.LastUpdatedDateTime)} < ? OR ol.{nameof(OrderLine.IgnorePostDelay)} = 1)";
                // The time is passed as its Ticks count, so LastUpdatedDateTime is compared as
                // that number; lines flagged IgnorePostDelay pass regardless of their edit time.
                args.Add(postComparisonTime.Value.Ticks);
            }
            // With both arguments null, every non-deleted negative-id line that has a segment is
            // returned.
            return QueryAsync<OrderLine>(sql, args.ToArray());
        }

        /// <summary>
        /// The warehouses a technician draws stock from: the source warehouse and the van.
        /// </summary>
        public Task<List<int>> GetWarehouseIds(ServiceTech tech) =>
            System.Threading.Tasks.Task.FromResult(new[] { tech?.SourceWarehouseId, tech?.VanId }.Where(x => x > 0).Select(x => x.Value).Distinct().ToList());
    }
}
