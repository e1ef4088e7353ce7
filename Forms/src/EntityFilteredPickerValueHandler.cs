/*
 * Narrows a picker's choices for order segment statuses to the statuses the current one may move
 * to, and defers to the base handler for every other item type.
 */
using Common.Models;
using System.Collections.Generic;
using System.Linq;
using Common.Models.Generated;
using Pelravel.Common.Models;

namespace Forms
{
    public class EntityFilteredPickerValueHandler<T> : EntityPickerValueHandler<T> where T : class, IIdentifiableObject
    {
        public EntityFilteredPickerValueHandler()
        {
        }

        public override bool CanPerformFiltering<TValue>(IEnumerable<TValue> items)
        {
            var result = true;
            // For order segment statuses, filtering is offered only when at least one status lists
            // a progression; other item types report true.
            if (typeof(TValue) == typeof(OrderSegmentStatus))
            {
                result = items.Cast<OrderSegmentStatus>().FirstOrDefault(x => x.OrderSegmentStatusProgression.Any()) != null;
            }

            return result;
        }

        public override IEnumerable<TValue> GetFilteredSet<TValue>(IEnumerable<TValue> items, int currentId)
        {
            if (typeof(TValue) == typeof(OrderSegmentStatus))
            {
                var currentStatus = items.FirstOrDefault(x => x.Id == currentId) as OrderSegmentStatus;
                if (currentStatus == null)
                {
                    return base.GetFilteredSet(items, currentId);
                }
                var nextIds = currentStatus.OrderSegmentStatusProgression.Select(x => x.NextOrderSegmentStatusId);
                // Example: status 3 with progressions to 4 and 5 leaves only items 4 and 5, so the
                // current status drops out unless it lists itself.
                return items.Where(x => nextIds.Contains(x.Id));
            }

            return base.GetFilteredSet(items, currentId);
        }
    }
}
