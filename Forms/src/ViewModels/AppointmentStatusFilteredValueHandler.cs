/*
 * Narrows appointment status choices to the statuses the current status may progress to, and
 * leaves other value types to the base handler. CanPerformFiltering tells whether statuses can be
 * filtered at all, and GetFilteredSet returns the allowed next statuses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Models.Generated;
using System.Linq;
using Pelravel.Common.Models;

namespace Forms.ViewModels
{
    public class AppointmentStatusFilteredValueHandler : AppointmentStatusValueHandler
    {
        public AppointmentStatusFilteredValueHandler()
        {
        }

        public override bool CanPerformFiltering<TValue>(IEnumerable<TValue> items)
        {
            var valueFound = true;

            if (typeof(TValue) == typeof(AppointmentStatus))
            {
                // Statuses are filterable only when at least one has progression entries; an empty
                // list gives false, while other types give true.
                valueFound = items.Cast<AppointmentStatus>().FirstOrDefault(x => x.AppointmentStatusProgression.Any()) != null;
            }

            return valueFound;
        }

        public override IEnumerable<TValue> GetFilteredSet<TValue>(IEnumerable<TValue> items, int currentId)
        {
            if (typeof(TValue) == typeof(AppointmentStatus))
            {
                // A currentId that matches no status in items leaves the base set.
                var match = items.FirstOrDefault(x => x.Id == currentId) as AppointmentStatus;
                if (match == null)
                {
                    return base.GetFilteredSet(items, currentId);
                }

                var nextIds = match.AppointmentStatusProgression.Select(x => x.NextAppointmentStatusId);

                // Example: current status 1 progressing to 2 and 3 yields only statuses 2 and 3; a
                // status with no progression entries yields an empty set.
                return items.Where(x => nextIds.Contains(x.Id));
            }

            return base.GetFilteredSet(items, currentId);
        }
    }
}
