/*
 * Keeps one LastSyncTime row per table name through DM.CDB. Reads create a MinValue row when none
 * exists and return the stored time moved back by an offset. Updates stamp the row with the
 * current UTC time.
 */
using Common.Database;
using Common.Models;
using System;
using System.Threading.Tasks;

namespace Common.Helpers
{
    public class LastSyncDateRepo
    {
        public Task<DateTime> GetOrCreateLastSyncDate<T>() => GetOrCreateLastSyncDate<T>(true);

        /// <summary>
        /// Keys by the type's simple name, so same-named types in different namespaces share one
        /// row.
        /// </summary>
        public Task<DateTime> GetOrCreateLastSyncDate<T>(bool useMobileSyncOffset) => GetOrCreateLastSyncDate(typeof(T).Name, useMobileSyncOffset);

        public Task<DateTime> GetOrCreateLastSyncDate(string tableName, bool useMobileSyncOffset = true)
        {
            // With the offset on, a missing settings instance or missing value falls back to 120
            // minutes; with it off, the offset is 0.
            int offset = useMobileSyncOffset ? SettingsAbstraction.Instance?.MobileSyncMinuteOffset ?? 120 : 0;
            return GetOrCreateLastSyncDateRecord(tableName, offset);
        }

        private async Task<DateTime> GetOrCreateLastSyncDateRecord(string tableName, int offset)
        {
            var time = DateTime.MinValue;
            var rec = await DM.CDB.FindAsync<LastSyncTime>(x => x.Name == tableName);

            if (rec == null)
            {
                rec = new LastSyncTime { Name = tableName, Time = time };
                await DM.CDB.InsertAsync(rec);
            }

            // Times read back with no kind are treated as UTC, matching the UtcNow values written
            // below.
            time = rec.Time.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(rec.Time, DateTimeKind.Utc) : rec.Time;

            // For example, a stored 10:00 with an offset of 120 returns 08:00; MinValue is
            // returned unshifted, since subtracting from it would throw.
            time = time == DateTime.MinValue ? time : time.AddMinutes(-offset);
            return time;
        }

        public Task UpdateLastSyncDateAsync<T>()
        {
            return UpdateLastSyncDateAsync(typeof(T).Name);
        }

        public async Task UpdateLastSyncDateAsync(string tableName)
        {
            var rec = await DM.CDB.FindAsync<LastSyncTime>(x => x.Name == tableName);

            if (rec == null)
            {
                rec = new LastSyncTime { Name = tableName, Time = DateTime.UtcNow };
                await DM.CDB.InsertAsync(rec);
                return;
            }
            rec.Time = DateTime.UtcNow;
            await DM.CDB.InsertOrReplaceAsync(rec);
        }
    }
}
