/*
 * Loads an order's time entries from the local SQLite database and links each entry to its order
 * line, labor type and service tech, and each order line to its segment, status and repair item.
 * The private GetActualTimes runs one filtered query for the entries, then runs batch queries
 * keyed by the IDs those rows carry, then wires the results together in memory. The public
 * wrappers only supply a SQL filter fragment and the positional arguments for its ? placeholders.
 * The older overload, GetActualTimesForOrderLines and the remaining readers for segments, repair
 * items, revenue codes and a tech's other entries each build their own SQL.
 */
using Common.Extensions;
using Common.Models.Generated;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Common.Database
{
    public partial class CompanyConnection : MobileSQLiteAsyncConnection
    {
        /// <summary>
        /// The filter is spliced in right after "IsDeleted = 0", so it must start with its own AND,
        /// or be null, which interpolates as nothing. Args bind to the ? placeholders in the filter
        /// in order, while orderId is written into the SQL. The nested IN subqueries keep only
        /// entries whose order line is not deleted and belongs to one of the order's segments.
        /// </summary>
        private async Task<List<ActualTime>> GetActualTimes(int orderId, string filter, bool distinctByOrderLine = false, params object[] args)
        {
            string idName = nameof(ActualTime.Id);
            // Only these columns are selected, so every other ActualTime property, such as
            // CreatedUserId, keeps its default on the returned objects.
            var atProperties = new[]
                {
                    nameof(ActualTime.ActualOrderLineId),
                    nameof(ActualTime.EndDateTime),
                    nameof(ActualTime.Id),
                    nameof(ActualTime.LaborTypeId),
                    nameof(ActualTime.RepairTime),
                    nameof(ActualTime.ServiceTechId),
                    nameof(ActualTime.StartDateTime),
                    nameof(ActualTime.TotalHours)
                };
            var atFields = String.Join(", ", atProperties);
            var actualTimes = await QueryAsync<ActualTime>($@"SELECT {atFields} FROM {nameof(ActualTime)} WHERE {nameof(ActualTime.IsDeleted)} = 0 {filter}
                AND {nameof(ActualTime.ActualOrderLineId)} IN (SELECT {idName} FROM {nameof(OrderLine)} WHERE {nameof(OrderLine.IsDeleted)} = 0
                AND {nameof(OrderLine.OrderSegmentId)} IN (SELECT {idName} FROM {nameof(OrderSegment)} WHERE {nameof(OrderSegment.OrderId)} = {orderId}))", args);

            // Each lookup feeds the next: line IDs come from the entries, segment IDs from those
            // lines, and status IDs from those segments. These awaits therefore have to run in
            // this order.
            var lines = await GetOrderLines(actualTimes?.WhereSelect(x => x.ActualOrderLineId.HasValue, x => x.ActualOrderLineId ?? default));
            var orderSegments = await GetOrderSegments(lines?.WhereSelect(x => x.OrderSegmentId.HasValue, x => x.OrderSegmentId ?? default));
            // The nullable status IDs are joined into the IN list, so segments without a status
            // add nothing to it.
            var orderSegmentStatuses = await QueryAsync<OrderSegmentStatus>($"SELECT * FROM {nameof(OrderSegmentStatus)} WHERE {idName} IN ({String.Join(", ", orderSegments?.WhereSelect(s => s.OrderSegmentStatusId.HasValue, s => s.OrderSegmentStatusId))}) ORDER BY {idName}");
            var serviceTechs = await GetServiceTechs(actualTimes?.WhereSelect(l => l.ServiceTechId.HasValue, l => l.ServiceTechId ?? default));
            var repairItems = await QueryAsync<RepairItem>($"SELECT * FROM {nameof(RepairItem)} WHERE {idName} IN ({String.Join(", ", lines?.WhereSelect(l => l.RepairItemId.HasValue, l => l.RepairItemId))}) ORDER BY Id");
            // Every labor type without a DeletedDateTime is loaded, not only the ones the entries
            // use.
            var laborTypes = await GetLaborTypes();
            var orderLineStatuses = await QueryAsync<OrderLineStatus>($"SELECT * FROM {nameof(OrderLineStatus)} WHERE {idName} IN ({String.Join(", ", lines?.WhereSelect(l => l.OrderLineStatusId.HasValue, l => l.OrderLineStatusId))}) ORDER BY Id");

            // Segments get their status first, so the lines linked to them below point at already
            // completed segment objects.
            foreach (var orderSegment in orderSegments)
            {
                orderSegment.OrderSegmentStatus = orderSegmentStatuses?.FirstOrDefault(x => x.Id == orderSegment.OrderSegmentStatusId);
            }

            foreach (var orderLine in lines)
            {
                orderLine.OrderSegment = orderSegments?.FirstOrDefault(x => x.Id == orderLine.OrderSegmentId);
                orderLine.OrderLineStatus = orderLineStatuses?.FirstOrDefault(x => x.Id == orderLine.OrderLineStatusId);
                orderLine.RepairItem = repairItems?.FirstOrDefault(x => x.Id == orderLine.RepairItemId);
                // The sum covers only the entries loaded by this call, so it reflects the filter.
                // For example, a line with loaded entries of 1.5, 2 and 0.5 hours gets 4, but with
                // a tech filter it gets only that tech's hours.
                orderLine.TotalActualTimeHours = actualTimes?.Where(x => x.ActualOrderLineId == orderLine.Id)?.Sum(x => x.TotalHours);
            }

            foreach (var at in actualTimes)
            {
                // Entries whose line, labor type or tech is not found are left with null for that
                // link.
                at.OrderLine = lines.FirstOrDefault(x => x.Id == at.ActualOrderLineId);
                at.LaborType = laborTypes.FirstOrDefault(x => x.Id == at.LaborTypeId);
                at.ServiceTech = serviceTechs.FirstOrDefault(x => x.Id == at.ServiceTechId);

                // The tech's rates are copied onto the entry, and a missing rate becomes 0. When
                // no tech is found, the rates keep whatever the entry already had, and those
                // columns are not among the ones selected.
                if (at.ServiceTech != null)
                {
                    at.StandardRate = at.ServiceTech.StandardRate ?? 0;
                    at.OvertimeRate = at.ServiceTech.OvertimeRate ?? 0;
                    at.SpecialRate = at.ServiceTech.SpecialRate ?? 0;
                }
            }

            if (distinctByOrderLine)
            {
                actualTimes = actualTimes?.GroupBy(x => x.ActualOrderLineId)?.Select(x =>
                {
                    var t = x.First();
                    t.CanDelete = x.Count() == 1;
                    return t;
                })?.ToList();
            }

            return actualTimes;
        }

        /// <summary>
        /// The order's time entries; filter is SQL that begins with its own AND.
        /// </summary>
        public Task<List<ActualTime>> GetActualTimesOnOrder(int orderId, string filter = null, bool distinctByOrderLine = false)
            => GetActualTimes(orderId, filter, distinctByOrderLine);

        /// <summary>
        /// The tech ID binds to the single ? in the filter.
        /// </summary>
        public Task<List<ActualTime>> GetActualTimesForTechOnOrder(int orderId, int techId)
            => GetActualTimes(orderId, $" AND {nameof(ActualTime.ServiceTechId)} = ?", false, techId);

        /// <summary>
        /// The filter tests CreatedUserId in SQL, but that column is not loaded into the returned
        /// entries.
        /// </summary>
        public Task<List<ActualTime>> GetActualTimesForUserOnOrder(int orderId, int userId)
            => GetActualTimes(orderId, $" AND {nameof(ActualTime.CreatedUserId)} = ?", false, userId);

        /// <summary>
        /// The order line's time entries, only the given tech's when one is given.
        /// </summary>
        public Task<List<ActualTime>> GetActualTimeForOrderLineOnOrder(int orderId, int orderLineId, int? techId)
            => GetActualTimes(orderId, $" AND {nameof(ActualTime.ActualOrderLineId)} = ? AND (? IS NULL OR {nameof(ActualTime.ServiceTechId)} = ?)", false, orderLineId, techId, techId);

        /// <summary>
        /// The time entries on these order lines of the order; filter as for GetActualTimesOnOrder.
        /// </summary>
        public async Task<List<ActualTime>> GetActualTimesOnOrderLines(int orderId, List<OrderLine> ols, string filter = null, bool distinctByOrderLine = false)
            => (await GetActualTimes(orderId, filter, distinctByOrderLine)).Where(x => ols.Any(ol => ol.Id == x.ActualOrderLineId)).ToList();

        /// <summary>
        /// The time entries on the segment's order lines; filter as for GetActualTimesOnOrder.
        /// </summary>
        public async Task<List<ActualTime>> GetActualTimesOnSegment(int segmentId, string filter = null, bool distinctByOrderLine = false)
        {
            // The segment's order is looked up first because GetActualTimes needs an order ID for
            // its outer restriction.
            var orderId = await ExecuteScalarAsync<int>($"SELECT {nameof(OrderSegment.OrderId)} FROM {nameof(OrderSegment)} WHERE {nameof(OrderSegment.Id)} = ?", segmentId);
            // The caller's filter goes before the segment clause, and the only argument passed is
            // segmentId. That argument binds to the first ?, so the caller's filter must contain
            // no ? placeholders of its own.
            return await GetActualTimes(orderId, $"{filter} AND {nameof(ActualTime.ActualOrderLineId)} IN (SELECT {nameof(OrderLine.Id)} FROM {nameof(OrderLine)} WHERE {nameof(OrderLine.OrderSegmentId)} = ?)", distinctByOrderLine, segmentId);
        }

        /// <summary>
        /// The order's segments in their sort order, each linked to its status unless withoutStatus.
        /// </summary>
        public async Task<List<OrderSegment>> GetOrderSegmentsForListView(int orderId, bool withoutStatus)
        {
            // Only non-deleted segments of the order are returned, ordered by SortOrder.
            var segments = await QueryAsync<OrderSegment>($"SELECT * FROM {nameof(OrderSegment)} WHERE {nameof(OrderSegment.OrderId)} = ? AND {nameof(OrderSegment.IsDeleted)} = 0 ORDER BY {nameof(OrderSegment.SortOrder)}", orderId);
            if (!withoutStatus)
            {
                // All statuses are read in one query and matched in memory, rather than one query
                // per segment.
                var statuses = await Table<OrderSegmentStatus>().ToListAsync();
                foreach (var segment in segments)
                    segment.OrderSegmentStatus = statuses.FirstOrDefault(x => x.Id == segment.OrderSegmentStatusId);
            }
            return segments;
        }

        /// <summary>
        /// The order's repair items, each with its equipment.
        /// </summary>
        public async Task<List<RepairItem>> GetRepairItems(int orderId)
        {
            // Only non-deleted repair items of the order are read.
            var repairItems = await QueryAsync<RepairItem>($"SELECT * FROM {nameof(RepairItem)} WHERE {nameof(RepairItem.OrderId)} = ? AND {nameof(RepairItem.IsDeleted)} = 0", orderId);
            // Each repair item costs one more awaited lookup by EquipmentId, run one after
            // another.
            foreach (var repairItem in repairItems)
                repairItem.Equipment = await FindAsync<Equipment>(repairItem.EquipmentId);
            return repairItems;
        }

        /// <summary>
        /// The revenue code of the first revenue rate set for the resource, else for its category,
        /// in the resource's EM company and group; null when there is none.
        /// </summary>
        public Task<int?> GetFirstRevenueIdByResource(int resourceId, int? resourceCategoryId, byte? vistaEMCo, byte? vistaEMGroup)
        {
            // "IS ?" compares with null as well as with values, so a null company or group matches
            // only rows where that column is null. Rows are ordered by "ResourceId IS NULL", which
            // is 0 when a ResourceId is set and 1 when it is not, so rows carrying a ResourceId
            // come before category-only rows. The scalar takes the first row. For example, if
            // resource 12 has a row and its category has another, the resource row's code is
            // returned.
            return ExecuteScalarAsync<int?>($@"SELECT {nameof(EMRR.RevenueCodeId)} FROM {nameof(EMRR)} WHERE {nameof(EMRR.IsDeleted)} = 0 AND {nameof(EMRR.RevenueCodeId)} IS NOT NULL
                AND ({nameof(EMRR.ResourceId)} = ? OR {nameof(EMRR.ResourceCategoryId)} = ?) AND {nameof(EMRR.VistaEMCo)} IS ? AND {nameof(EMRR.VistaEMGroup)} IS ?
                ORDER BY {nameof(EMRR.ResourceId)} IS NULL", resourceId, resourceCategoryId, vistaEMCo, vistaEMGroup);
        }

        /// <summary>
        /// Builds an IN list from the given IDs with no deleted filter. Only the listed columns are
        /// loaded, which is enough for GetActualTimes to link lines and sum hours.
        /// </summary>
        private Task<List<OrderLine>> GetOrderLines(IEnumerable<int> ids)
        {
            var propertyNames = new[]
            {
                nameof(OrderLine.Id),
                nameof(OrderLine.OrderSegmentId),
                nameof(OrderLine.Description),
                nameof(OrderLine.ItemNumber),
                nameof(OrderLine.LineNumber),
                nameof(OrderLine.LineType),
                nameof(OrderLine.RepairItemId),
                nameof(OrderLine.OrderLineStatusId),
                nameof(OrderLine.Quantity),
                nameof(OrderLine.ExtendedPrice),
                nameof(OrderLine.UnitPrice)
            };
            var commaSeparatedPropertyNames = String.Join(", ", propertyNames);
            var commaSeparatedIds = String.Join(", ", ids);
            var sql = $"SELECT {commaSeparatedPropertyNames} FROM OrderLine WHERE Id IN ({commaSeparatedIds})";
            return QueryAsync<OrderLine>(sql);
        }

        /// <summary>
        /// Loads segments by ID with only the columns that GetActualTimes links on or shows. There
        /// is no deleted filter.
        /// </summary>
        private Task<List<OrderSegment>> GetOrderSegments(IEnumerable<int> ids)
        {
            var propertyNames = new[]
                {
                    nameof(OrderSegment.Id),
                    nameof(OrderSegment.OrderId),
                    nameof(OrderSegment.SegmentNumber),
                    nameof(OrderSegment.Description),
                    nameof(OrderSegment.OrderSegmentStatusId),
                    nameof(OrderSegment.LastIntegratedDateTime)
                };
            var commaSeparatedPropertyNames = String.Join(", ", propertyNames);
            var commaSeparatedIds = String.Join(", ", ids);
            var sql = $"SELECT {commaSeparatedPropertyNames} FROM OrderSegment WHERE Id IN ({commaSeparatedIds})";
            return QueryAsync<OrderSegment>(sql);
        }

        /// <summary>
        /// Loads only identity and rate columns for the given techs. GetActualTimes copies the
        /// three rate columns onto each entry.
        /// </summary>
        private Task<List<ServiceTech>> GetServiceTechs(IEnumerable<int> ids)
        {
            var propertyNames = new[]
                {
                    nameof(ServiceTech.Id),
                    nameof(ServiceTech.ServiceTechName),
                    nameof(ServiceTech.ServiceTechNumber),
                    nameof(ServiceTech.StandardRate),
                    nameof(ServiceTech.OvertimeRate),
                    nameof(ServiceTech.SpecialRate)
                };
            var commaSeparatedPropertyNames = String.Join(", ", propertyNames);
            var commaSeparatedIds = String.Join(", ", ids);
            var sql = $"SELECT {commaSeparatedPropertyNames} FROM ServiceTech WHERE Id IN ({commaSeparatedIds})";
            return QueryAsync<ServiceTech>(sql);
        }

        /// <summary>
        /// Takes no IDs and returns every labor type whose DeletedDateTime is null, with only these
        /// columns.
        /// </summary>
        private Task<List<LaborType>> GetLaborTypes()
        {
            var propertyNames = new[]
                {
                    nameof(LaborType.Id),
                    nameof(LaborType.CodeNumber),
                    nameof(LaborType.Comments),
                    nameof(LaborType.SortOrder),
                    nameof(LaborType.Value)
                };
            var commaSeparatedPropertyNames = String.Join(", ", propertyNames);
            var sql = $"SELECT {commaSeparatedPropertyNames} FROM LaborType WHERE DeletedDateTime IS NULL";
            return QueryAsync<LaborType>(sql);
        }

        /// <summary>
        /// Matches entries recorded for the tech or created by the user. Values are written into
        /// the SQL, and deletion is tested on DeletedDateTime rather than on IsDeleted. Every
        /// column is loaded, and segments, repair items, techs, labor types and line statuses are
        /// each fetched by the IDs found.
        /// </summary>
        [Obsolete]
        public async Task<List<ActualTime>> GetActualTimes(int orderId, int techId, int userId)
        {
            var laborTypes = new List<LaborType>();
            var orderLineStatuses = new List<OrderLineStatus>();
            var actualTimes = await QueryAsync<ActualTime>($"SELECT * FROM {nameof(ActualTime)} " +
                                                           $"WHERE DeletedDateTime is NULL AND ({nameof(ActualTime.ServiceTechId)} = {techId} OR " +
                                                           $"{nameof(ActualTime.CreatedUserId)} = {userId}) " +
                                                           $"AND {nameof(ActualTime.ActualOrderLineId)} " +
                                                           $"IN (SELECT {nameof(OrderLine.Id)} FROM {nameof(OrderLine)} WHERE DeletedDateTime IS NULL " +
                                                           $"AND {nameof(OrderLine.OrderSegmentId)} IN (SELECT {nameof(OrderSegment.Id)} FROM {nameof(OrderSegment)} " +
                                                           $"WHERE {nameof(OrderSegment.OrderId)} = {orderId}))");

            var lines = await QueryAsync<OrderLine>($"SELECT * FROM {nameof(OrderLine)} WHERE {nameof(OrderLine.Id)} IN " +
                                                    $"({String.Join(", ", actualTimes?.WhereSelect(l => l.ActualOrderLineId.HasValue, l => l.ActualOrderLineId))})");

            var orderSegments = await QueryAsync<OrderSegment>($"SELECT * FROM {nameof(OrderSegment)} WHERE DeletedDateTime IS NULL AND {nameof(OrderSegment.Id)} IN " +
                                                               $"({string.Join(", ", lines?.WhereSelect(l => l.OrderSegmentId.HasValue, l => l.OrderSegmentId))}) ORDER BY Id");

            // nameof(OrderLine.Id) yields the text Id, which is the key column matched on
            // RepairItem here.
            var repairItems = await QueryAsync<RepairItem>($"SELECT * FROM {nameof(RepairItem)} WHERE {nameof(OrderLine.Id)} IN " +
                                                           $"({string.Join(", ", lines?.WhereSelect(l => l.RepairItemId.HasValue, l => l.RepairItemId))}) ORDER BY Id");

            var serviceTechs = await QueryAsync<ServiceTech>($"SELECT * FROM {nameof(ServiceTech)} WHERE {nameof(ServiceTech.Id)} IN " +
                                                             $"({string.Join(", ", actualTimes?.WhereSelect(l => l.ServiceTechId.HasValue, l => l.ServiceTechId))}) ORDER BY Id");

            laborTypes = await QueryAsync<LaborType>($"SELECT * FROM {nameof(LaborType)} WHERE DeletedDateTime IS NULL AND {nameof(LaborType.Id)} IN " +
                                                     $"({string.Join(", ", actualTimes?.WhereSelect(t => t.LaborTypeId.HasValue, t => t.LaborTypeId))}) ORDER BY Id");

            // As above, nameof(OrderLine.Id) yields Id and is used here as OrderLineStatus's key
            // column.
            orderLineStatuses = await QueryAsync<OrderLineStatus>($"SELECT * FROM {nameof(OrderLineStatus)} WHERE {nameof(OrderLine.Id)} IN " +
                                                                  $"({string.Join(", ", lines?.WhereSelect(l => l.OrderLineStatusId.HasValue, l => l.OrderLineStatusId))}) ORDER BY Id");

            foreach (var orderLine in lines)
            {
                orderLine.OrderSegment = orderSegments.FirstOrDefault(x => x.Id == orderLine.OrderSegmentId);
                orderLine.RepairItem = repairItems.FirstOrDefault(x => x.Id == orderLine.RepairItemId);
                orderLine.OrderLineStatus = orderLineStatuses.FirstOrDefault(x => x.Id == orderLine.OrderLineStatusId);
            }

            // Only lines with LineType "ServiceTech" are linked to entries, so entries on other
            // lines get a null OrderLine. This query is deferred and runs again on each
            // FirstOrDefault.
            var laborOrderLines = lines.Where(x => x.LineType == "ServiceTech");
            foreach (var at in actualTimes)
            {
                at.OrderLine = laborOrderLines.FirstOrDefault(x => x.Id == at.ActualOrderLineId);
                at.ServiceTech = serviceTechs.FirstOrDefault(x => x.Id == at.ServiceTechId);
                at.LaborType = laborTypes.FirstOrDefault(x => x.Id == at.LaborTypeId);
            }

            return actualTimes;
        }
        /// <summary>
        /// Works from order lines the caller already holds and keeps only those with LineType
        /// "ServiceTech". It matches entries by tech or creating user, and links each entry to the
        /// caller's own line objects, a tech and a labor type. Line statuses, segments and repair
        /// items are not loaded.
        /// </summary>
        public async Task<List<ActualTime>> GetActualTimesForOrderLines(List<OrderLine> ols, int techId, int userId)
        {
            var laborTypes = new List<LaborType>();

            var laborOrderLines = ols.Where(x => x.LineType == "ServiceTech");
            var actualTimes = await QueryAsync<ActualTime>(
                    $@"SELECT * FROM ActualTime
                                                    WHERE DeletedDateTime IS NULL AND (ServiceTechId = {techId} OR CreatedUserId = {userId}) 
                                                    AND ActualOrderLineId IN ({string.Join(", ", laborOrderLines.Select(x => x.Id))})");

            var serviceTechs = await QueryAsync<ServiceTech>($"SELECT * FROM {nameof(ServiceTech)} WHERE {nameof(ServiceTech.Id)} IN " +
                                                             $"({string.Join(", ", actualTimes?.WhereSelect(at => at.ServiceTechId.HasValue, at => at.ServiceTechId))}) ORDER BY Id");

            laborTypes = await QueryAsync<LaborType>($"SELECT * FROM {nameof(LaborType)} WHERE DeletedDateTime IS NULL AND {nameof(LaborType.Id)} IN " +
                                                     $"({string.Join(", ", actualTimes?.WhereSelect(at => at.LaborTypeId.HasValue, at => at.LaborTypeId))}) ORDER BY Id");

            // Each entry is matched against the filtered labor lines, which are re-enumerated for
            // every entry because the query is deferred.
            foreach (var at in actualTimes)
            {
                at.OrderLine = laborOrderLines.FirstOrDefault(x => x.Id == at.ActualOrderLineId);
                at.ServiceTech = serviceTechs.FirstOrDefault(x => x.Id == at.ServiceTechId);
                at.LaborType = laborTypes.FirstOrDefault(x => x.Id == at.LaborTypeId);
            }

            return actualTimes;
        }

        /// <summary>
        /// Returns the tech's non-deleted entries on any order that have both a start and an end,
        /// leaving out the entry with currentActualTimeId. Both IDs are written into the SQL.
        /// </summary>
        public Task<List<ActualTime>> GetOtherActualTimesForTech(int techId, int currentActualTimeId)
        {
            return QueryAsync<ActualTime>($"SELECT * FROM ActualTime WHERE ServiceTechId = {techId} " +
                                          $"AND DeletedDateTime IS NULL AND StartDateTime IS NOT NULL AND EndDateTime IS NOT NULL " +
                                          $"AND Id != {currentActualTimeId}");
        }
    }
}
