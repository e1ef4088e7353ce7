/*
 * Extension methods that update an Order's coordinates and query rows tied to the order through
 * the CDB calls. The two UpdateLatLong overloads copy Latitude and Longitude from a Site or a
 * Location onto the order, then record the change as two LocalChange rows, one per coordinate; a
 * null source leaves the order untouched and records nothing. The other methods find the first
 * open segment, choose the next segment sort order and count appointments.
 */
using static Common.Database.DM;
using Common.Models.Generated;
using Xamarin.Essentials;
using System.Collections.Generic;
using System.Threading.Tasks;
using Common.Models;

namespace Common.Extensions
{
    /// <summary>
    /// Extension Methods for <see cref="Order"/>.
    /// </summary>
    public static class OrderExtensions
    {
        /// <summary>
        /// Update the Lat/Long of the order.
        /// </summary>
        /// <param name="site">The site to set the order's Lat/Long to.</param>
        public static async Task UpdateLatLong(this Order order, Site site)
        {
            // A null site is ignored rather than clearing the order's coordinates.
            if (site == null)
            {
                return;
            }

            order.Latitude = site.Latitude;
            order.Longitude = site.Longitude;
            // Recording must follow both assignments, because the LocalChange values are read back
            // from the order.
            await order.CreateLocalChangesForLatLong();
        }

        /// <summary>
        /// Update the Lat/Long of the order.
        /// </summary>
        public static async Task UpdateLatLong(this Order order, Location position)
        {
            // Same early return as the Site overload: no position means no change and no
            // LocalChange rows.
            if (position == null)
            {
                return;
            }

            order.Latitude = position.Latitude;
            order.Longitude = position.Longitude;
            await order.CreateLocalChangesForLatLong();
        }

        /// <summary>
        /// OldValue is left null, so each row carries only the new value as produced by ToString,
        /// and both rows are inserted in one call.
        /// </summary>
        private static async Task CreateLocalChangesForLatLong(this Order order)
        {
            var localChanges = new List<LocalChange>()
            {
                new LocalChange()
                {
                    EntityId = order.Id,
                    EntityType = "Order",
                    EntityField = "Latitude",
                    ValueType = EntityHelpers.GetValueType("Order", "Latitude"),
                    OldValue = null,
                    NewValue = order.Latitude.ToString(),
                },
                new LocalChange()
                {
                    EntityId = order.Id,
                    EntityType = "Order",
                    EntityField = "Longitude",
                    ValueType = EntityHelpers.GetValueType("Order", "Longitude"),
                    OldValue = null,
                    NewValue = order.Longitude.ToString(),
                },
            };

            await CDB.InsertAllAsync(localChanges, true);
        }

        /// <summary>
        /// Returns the first <see cref="OrderSegment"/> of the <see cref="Order"/> that can have <see cref="OrderLine"/> items added.
        /// </summary>
        /// <param name="order">The order from which to find the first open order segment.</param>
        /// <returns>A task that returns the first open order segment.</returns>
        public static async Task<OrderSegment> GetFirstOpenOrderSegment(this Order order)
        {
            // The query filters on the id returned by CDB.TranslateId, not on order.Id itself.
            var orderLocalId = await CDB.TranslateId("Order", order.Id);
            // The LEFT JOIN with IFNULL makes a segment without a status row count as open; only a
            // status marked closed or deleted excludes it. Ordering by SortOrder puts the
            // lowest-sorted open segment first.
            var result = await CDB.FindWithQueryAsync<OrderSegment>($"SELECT os.* FROM {nameof(OrderSegment)} os " +
                $"LEFT JOIN {nameof(OrderSegmentStatus)} oss ON os.{nameof(OrderSegment.OrderSegmentStatusId)} = oss.{nameof(OrderSegmentStatus.Id)}\n" +
                $"WHERE os.{nameof(OrderSegment.OrderId)} = {orderLocalId} " +
                $"AND os.{nameof(OrderSegment.IsDeleted)} = 0 " +
                $"AND IFNULL(oss.{nameof(OrderSegmentStatus.IsClosedStatus)}, 0) = 0 " +
                $"AND IFNULL(oss.{nameof(OrderSegmentStatus.IsDeleted)}, 0) = 0\n" +
                $"ORDER BY os.{nameof(OrderSegment.SortOrder)}").ConfigureAwait(false);
            return result;
        }

        public static async Task<int> GetNextSegmentSortOrder(this Order order)
        {
            // Descending order puts the highest SortOrder first, so despite its name this holds
            // the last non-deleted segment.
            var firstOrderSegment = await CDB.Table<OrderSegment>()
                .Where(x => x.OrderId == order.Id && !x.IsDeleted)
                .OrderByDescending(x => x.SortOrder)
                .FirstOrDefaultAsync();

            // An order with no non-deleted segments starts numbering at 1.
            if (firstOrderSegment == null)
            {
                return 1;
            }

            // Example: a highest SortOrder of 3 gives 4; a null SortOrder counts as 0 and gives 1.
            return firstOrderSegment.SortOrder.GetValueOrDefault() + 1;
        }

        public static async Task<int> GetNumberOfAppointments(this Order order)
        {
            // A null order yields 0 without querying.
            if (order == null)
            {
                return 0;
            }

            // Counts only this order's Appointment rows not flagged deleted, matching on order.Id
            // directly.
            var answer = await CDB.ExecuteScalarAsync<int>(
                $"SELECT COUNT(1) FROM {nameof(Appointment)} WHERE {nameof(Appointment.OrderId)} = {order.Id} AND {nameof(Appointment.IsDeleted)} = 0"
            );

            return answer;
        }
    }
}
