using System.Linq;
using System.Threading.Tasks;

using Common.Attributes;
using Common.Database;
using Common.Extensions;
using Common.Models.Generated;

using Forms.Views;

namespace Forms.ViewModels
{
    /// <summary>
    /// Picks the order a new punch clock runs on: only orders with a segment that still takes
    /// lines, as the punch clock's labour goes on one.
    /// </summary>
    [ViewType(typeof(EntityListPage))]
    public class PunchClockOrderSelectViewModel : OrderSelectViewModel
    {
        public PunchClockOrderSelectViewModel(string itemTypeString, bool includeUnscheduledAppointments)
            : base(itemTypeString, includeUnscheduledAppointments)
        {
        }

        protected override async Task<bool> CanSelect(int orderId)
        {
            var segments = await DM.CDB.QueryAsync<OrderSegment>("SELECT * FROM OrderSegment WHERE OrderId = ? AND IsDeleted = 0", orderId);
            foreach (var segment in segments)
            {
                segment.OrderSegmentStatus = await DM.CDB.GetByIdAsync<OrderSegmentStatus>(segment.OrderSegmentStatusId);
            }

            return segments.Any(x => x.CanEditAndAddOrderLines());
        }
    }
}
