/*
 * Finds a technician's other labor entries whose time ranges overlap a given entry, and moves an
 * entry's start time forward past rows that share it exactly. The three overlap methods each load
 * the tech's other ActualTime rows through DM.CDB.GetOtherActualTimesForTech. They skip rows
 * lacking a start or an end, keep rows that meet their overlap tests, and return null when the
 * entry has no ServiceTechId. EnsureStartTimeDoesNotConflict runs GetNextAvailableStartTime inside
 * one transaction; that method steps the start forward by a fixed interval, recursing until a step
 * finds no match, and the entry is saved with the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common.Database;
using Common.Helpers;
using Common.Models.Generated;

namespace Common.Extensions
{
    public static class ActualTimeExtensions
    {
        /// <summary>
        /// Checks overlap from the start time's side. Returns an empty list when there is no start,
        /// or when a set end falls on another day; the year is compared on the stored values and
        /// the day of year on local times. Ranges that only touch, such as 9:00-10:00 against
        /// 10:00-11:00, are not counted, because every bound test is strict unless it tests
        /// equality.
        /// </summary>
        public static async Task<List<ActualTime>> GetOverlappingLaborStartTime(this ActualTime actualTime)
        {
            if (actualTime?.ServiceTechId == null)
            {
                return null;
            }

            var actualTimes = new List<ActualTime>();

            if(actualTime?.StartDateTime == null)
            {
                return actualTimes;
            }

            var currentStartTimeLocal = actualTime.StartDateTime.Value.ToLocalTime();
            var currentEndTimeLocal = actualTime.EndDateTime?.ToLocalTime() ?? currentStartTimeLocal;

            if (actualTime.EndDateTime != null && 
                (actualTime.StartDateTime.Value.Year != actualTime.EndDateTime.Value.Year ||
                currentStartTimeLocal.DayOfYear != currentEndTimeLocal.DayOfYear))
            {
                return actualTimes;
            }

            var otherActualTimes = await DM.CDB.GetOtherActualTimesForTech(actualTime.ServiceTechId.Value, actualTime.Id);

            var currentStartTime = actualTime.StartDateTime.Value;
            // A missing end becomes DateTime.MinValue, but every test that uses it also requires
            // EndDateTime to be set. An open entry therefore matches only when its start lies
            // strictly inside another entry.
            var currentEndTime = actualTime.EndDateTime ?? DateTime.MinValue;

            foreach (var otherActualTime in otherActualTimes)
            {
                if (otherActualTime.StartDateTime != null &&
                    otherActualTime.EndDateTime != null)
                {
                    var otherActualStartTime = otherActualTime.StartDateTime.Value;
                    var otherActualEndTime = otherActualTime.EndDateTime.Value;

                    // Example: this entry 9:00-10:00 against another 9:30-11:00 fails the start
                    // test, but its end 10:00 lies inside 9:30-11:00, so the other entry is added.
                    if ((currentStartTime > otherActualStartTime && currentStartTime < otherActualEndTime) ||
                        (actualTime.EndDateTime != null && 
                        currentEndTime > otherActualStartTime && 
                        currentEndTime < otherActualEndTime))
                    {
                        actualTimes.Add(otherActualTime);
                    }
                    else if (actualTime.EndDateTime != null &&
                        currentStartTime < otherActualStartTime && 
                        currentEndTime >= otherActualEndTime)
                    {
                        // Reached when this entry encloses the other: it starts earlier and ends
                        // at or after the other's end, e.g. 8:00-12:00 around 9:00-10:00.
                        actualTimes.Add(otherActualTime);
                    }
                    else if (actualTime.EndDateTime != null &&
                        currentStartTime == otherActualStartTime && 
                        currentEndTime == otherActualEndTime)
                    {
                        // Identical ranges, which the strict tests above do not catch.
                        actualTimes.Add(otherActualTime);
                    }
                    else if (currentStartTime == otherActualStartTime && 
                        (actualTime.EndDateTime != null && 
                        (currentEndTime < otherActualEndTime || otherActualEndTime < currentEndTime)))
                    {
                        // Same start with a different end, e.g. 9:00-10:00 against 9:00-11:00.
                        actualTimes.Add(otherActualTime);
                    }
                }
            }
           
            return actualTimes;
        }

        /// <summary>
        /// Checks overlap from the end time's side. Returns an empty list when there is no end, and
        /// with no start only an end strictly inside another entry matches. The other entries are
        /// loaded before the same-day check, so the query runs even when that check then returns an
        /// empty list.
        /// </summary>
        public static async Task<List<ActualTime>> GetOverlappingLaborEndTime(this ActualTime actualTime)
        {
            if (actualTime?.ServiceTechId == null)
            {
                return null;
            }

            var actualTimes = new List<ActualTime>();

            if (actualTime?.EndDateTime == null)
            {
                return actualTimes;
            }

            var otherActualTimes = await DM.CDB.GetOtherActualTimesForTech(actualTime.ServiceTechId.Value, actualTime.Id);

            var currentEndTimeLocal = actualTime.EndDateTime.Value.ToLocalTime();
            var currentStartTimeLocal = actualTime.StartDateTime?.ToLocalTime() ?? currentEndTimeLocal;

            if (actualTime.StartDateTime != null &&
                (actualTime.StartDateTime.Value.Year != actualTime.EndDateTime.Value.Year ||
                currentStartTimeLocal.DayOfYear != currentEndTimeLocal.DayOfYear))
            {
                return actualTimes;
            }

            var currentEndTime = actualTime.EndDateTime.Value;
            // MinValue fills in for a missing start; each test using it also requires
            // StartDateTime to be set.
            var currentStartTime = actualTime.StartDateTime ?? DateTime.MinValue;

            foreach (var otherActualTime in otherActualTimes)
            {
                if (otherActualTime.StartDateTime != null &&
                    otherActualTime.EndDateTime != null)
                {
                    var otherActualStartTime = otherActualTime.StartDateTime.Value;
                    var otherActualEndTime = otherActualTime.EndDateTime.Value;

                    if ((currentEndTime > otherActualStartTime && currentEndTime < otherActualEndTime) || 
                        (actualTime.StartDateTime != null && 
                        currentStartTime > otherActualStartTime && 
                        currentStartTime < otherActualEndTime))
                    {
                        actualTimes.Add(otherActualTime);
                    }
                    else if (actualTime.StartDateTime != null &&
                        currentEndTime > otherActualEndTime && 
                        currentStartTime <= otherActualStartTime)
                    {
                        // This entry encloses the other, ending after it and starting at or before
                        // it; an equal end is left to the later branches.
                        actualTimes.Add(otherActualTime);
                    }
                    else if (actualTime.StartDateTime != null && currentStartTime == otherActualStartTime && 
                        currentEndTime == otherActualEndTime)
                    {
                        actualTimes.Add(otherActualTime);
                    }
                    else if (currentEndTime == otherActualEndTime && 
                        (actualTime.StartDateTime != null && 
                        (currentStartTime < otherActualStartTime || otherActualStartTime < currentStartTime)))
                    {
                        // Same end with a different start, e.g. 8:00-10:00 against 9:00-10:00.
                        actualTimes.Add(otherActualTime);
                    }
                }
            }

            return actualTimes;
        }

        /// <summary>
        /// Applies no day or presence checks to this entry. Its nullable times are compared with
        /// lifted operators, which yield false when either side is null, so a missing start or end
        /// turns off only the tests that use it. The enclosure test here accepts equal bounds on
        /// both sides.
        /// </summary>
        public static async Task<List<ActualTime>> GetOverlappingLabor(this ActualTime actualTime)
        {
            if (actualTime?.ServiceTechId == null)
            {
                return null;
            }

            var actualTimes = new List<ActualTime>();

            var otherActualTimes = await DM.CDB.GetOtherActualTimesForTech(actualTime.ServiceTechId.Value, actualTime.Id);

            foreach (var otherActualTime in otherActualTimes)
            {
                if (otherActualTime.StartDateTime != null &&
                    otherActualTime.EndDateTime != null)
                {
                    var otherActualStartTime = otherActualTime.StartDateTime.Value;
                    var otherActualEndTime = otherActualTime.EndDateTime.Value;

                    if (actualTime.EndDateTime > otherActualStartTime && actualTime.EndDateTime < otherActualEndTime)
                    {
                        actualTimes.Add(otherActualTime);
                    }
                    else if (actualTime.StartDateTime > otherActualStartTime && actualTime.StartDateTime < otherActualEndTime)
                    {
                        actualTimes.Add(otherActualTime);
                    }
                    else if (actualTime.EndDateTime >= otherActualEndTime && actualTime.StartDateTime <= otherActualStartTime)
                    {
                        actualTimes.Add(otherActualTime);
                    }
                    else if (actualTime.StartDateTime == otherActualStartTime && actualTime.EndDateTime == otherActualEndTime)
                    {
                        actualTimes.Add(otherActualTime);
                    }
                }
            }

            return actualTimes;
        }

        /// <summary>
        /// Returns true for a null entry without touching the database; otherwise returns true only
        /// when the start was moved and saved. A missing start is treated as the current UTC time,
        /// and the search begins there. The query binds the joined Id list as its single NOT IN
        /// parameter and matches rows whose StartDateTime equals the candidate exactly.
        /// </summary>
        public static async Task<bool> EnsureStartTimeDoesNotConflict(this ActualTime actualTime, TimeSpan interval)
        {
            if (actualTime == null)
            {
                return true;
            }

            var startDateTime = actualTime.StartDateTime ?? DateTime.UtcNow;

            var conflictQuery = string.Format("SELECT Id, StartDateTime FROM ActualTime WHERE Id NOT IN " +
                                              "(?) AND StartDateTime = ? ORDER BY StartDateTime DESC");

            var retval = false;

            await DM.CDB.RunInTransactionAsync(conn =>
            {
                var nextAvailableStartTime = GetNextAvailableStartTime(conn, conflictQuery, interval,
                                                                       startDateTime,
                                                                       new ConflictedActualTime(actualTime.Id, startDateTime));
                // MinValue signals that the original start had no clash, so nothing is written.
                if (nextAvailableStartTime != DateTime.MinValue)
                { 
                    actualTime.StartDateTime = nextAvailableStartTime;
                    conn.Update(actualTime);
                    retval = true;
                }
            });

            return retval;
        }

        /// <summary>
        /// Queries for rows starting at currentStartTime that are not among identifiedConflicts; if
        /// any exist, they are appended and the search repeats one interval later. When a step
        /// finds nothing, a list longer than the seed entry means a clash was found. The result is
        /// then the last appended row's start plus the interval. Example with a 1-minute interval:
        /// start 9:00, other rows at 9:00 and 9:01; the 9:00 step adds one row, the 9:01 step adds
        /// one, and 9:02 is empty, so 9:01 + 1 = 9:02 is returned. With no clash at the first step
        /// it returns DateTime.MinValue.
        /// </summary>
        private static DateTime GetNextAvailableStartTime(SQLite.SQLiteConnection conn, string conflictQuery, 
                                                          TimeSpan interval, DateTime currentStartTime, 
                                                          params ConflictedActualTime[] identifiedConflicts)
        {
            var conflictingActualTimes = conn.Query<ConflictedActualTime>(conflictQuery, 
                string.Join(",", identifiedConflicts.Select(x => x.Id)), currentStartTime);

            if (conflictingActualTimes.Any())
            {
                var allConflicts = identifiedConflicts.ToList();
                allConflicts.AddRange(conflictingActualTimes);
                return GetNextAvailableStartTime(conn, conflictQuery, interval, currentStartTime.Add(interval),
                                                 allConflicts.ToArray());
            }
            else
            {
                if (identifiedConflicts.ElementAtOrDefault(1) != null)
                {
                    return identifiedConflicts.LastOrDefault().StartDateTime.Value.Add(interval);
                }
            }

            return DateTime.MinValue;
        }

        /// <summary>
        /// Row shape for the conflict query and the seed of the search. The parameterless
        /// constructor lets conn.Query create instances, and the other constructor sets the Id and
        /// optional times directly.
        /// </summary>
        class ConflictedActualTime
        {
            public ConflictedActualTime() {}

            public ConflictedActualTime(int id, DateTime? startDateTime = null, DateTime? endDateTime = null)
            {
                Id = id;
                StartDateTime = startDateTime;
                EndDateTime = endDateTime;
            }

            public int Id { get; set; }

            public DateTime? StartDateTime { get; set; }

            public DateTime? EndDateTime { get; set; }
        }
    }
}
