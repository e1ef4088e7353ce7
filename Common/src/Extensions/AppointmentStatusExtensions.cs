/*
 * Reads and changes which appointment statuses trigger sync, are hidden from selection, or start,
 * stop or hold the punch clock, using settings on SettingsAbstraction.Instance. Lookups match a
 * status by CodeNumber, and for the sync and hidden lists also by its Id as text. Each setter
 * changes the in-memory setting first, then writes it to the Options row named after the setting,
 * with list items joined by '|'. UpdateOption does the write and records a LocalChange when the
 * row already exists. Clearing the hold status instead deletes that Options row and its change
 * records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common.Database;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using SQLite;

namespace Common.Extensions
{
    public static class AppointmentStatusExtensions
    {
        public static bool CanStatusTriggerSync(this AppointmentStatus status)
        {
            return SettingsAbstraction.Instance.MobileStatusesTriggeringSync.Any(x => x.Equals(status.CodeNumber) ||
                                                                                      x.Equals(status.Id.ToString()));
        }

        /// <summary>
        /// Returns true when the hidden list is empty, since All holds for no elements. A status
        /// counts as hidden if either its CodeNumber or its Id text is listed.
        /// </summary>
        public static bool CanStatusBeSelected(this AppointmentStatus status)
        {
            return SettingsAbstraction.Instance.MobileStatusesHiddenFromSelection.All(x => !x.Equals(status.CodeNumber) &&
                                                                                           !x.Equals(status.Id.ToString()));
        }

        public static bool CanStatusStartPunchClock(this AppointmentStatus status)
        {
            return SettingsAbstraction.Instance.StartPunchClockStatuses.Contains(status.CodeNumber);
        }

        public static bool CanStatusStopPunchClock(this AppointmentStatus status)
        {
            return SettingsAbstraction.Instance.StopPunchClockStatuses.Contains(status.CodeNumber);
        }

        /// <summary>
        /// Only one status can hold the clock; the setting is a single string, compared by value.
        /// </summary>
        public static bool CanStatusHoldPunchClock(this AppointmentStatus status)
        {
            return SettingsAbstraction.Instance.HoldPunchClockStatus.Equals(status.CodeNumber);
        }

        /// <summary>
        /// Add does not check for an existing entry, so enabling twice stores the code twice and
        /// one disable removes only one copy. Disabling removes the CodeNumber entry and falls back
        /// to the Id text only when no CodeNumber entry was found. The returned Task completes when
        /// the option row is written.
        /// </summary>
        public static Task SetCanTriggerSync(this AppointmentStatus status, bool canTriggerSync)
        {
            if (canTriggerSync)
            {
                SettingsAbstraction.Instance.MobileStatusesTriggeringSync.Add(status.CodeNumber);
            }
            else
            {
                if (!SettingsAbstraction.Instance.MobileStatusesTriggeringSync.Remove(status.CodeNumber))
                {
                    SettingsAbstraction.Instance.MobileStatusesTriggeringSync.Remove(status.Id.ToString());
                }
            }

            return UpdateOption("MobileStatusesTriggeringSync", 
                                ConvertListToString(SettingsAbstraction.Instance.MobileStatusesTriggeringSync));
        }

        /// <summary>
        /// Works the opposite way to the list: passing false adds the code to the hidden list, and
        /// passing true removes it.
        /// </summary>
        public static Task SetCanStatusBeSelected(this AppointmentStatus status, bool canStatusBeSelected)
        {
            if (!canStatusBeSelected)
            {
                SettingsAbstraction.Instance.MobileStatusesHiddenFromSelection.Add(status.CodeNumber);
            }
            else
            {
                if (!SettingsAbstraction.Instance.MobileStatusesHiddenFromSelection.Remove(status.CodeNumber))
                {
                    SettingsAbstraction.Instance.MobileStatusesHiddenFromSelection.Remove(status.Id.ToString());
                }
            }

            return UpdateOption("MobileStatusesHiddenFromSelection", 
                                ConvertListToString(SettingsAbstraction.Instance.MobileStatusesHiddenFromSelection));
        }

        /// <summary>
        /// Only CodeNumber is added or removed; the Id text is not consulted here.
        /// </summary>
        public static Task SetCanStartPunchClock(this AppointmentStatus status, bool canStartPunchClock)
        {
            if (canStartPunchClock)
            {
                SettingsAbstraction.Instance.StartPunchClockStatuses.Add(status.CodeNumber);
            }
            else
            {
                SettingsAbstraction.Instance.StartPunchClockStatuses.Remove(status.CodeNumber);
            }

            return UpdateOption("StartPunchClockStatuses",
                                ConvertListToString(SettingsAbstraction.Instance.StartPunchClockStatuses));
        }

        public static Task SetCanStopPunchClock(this AppointmentStatus status, bool canStopPunchClock)
        {
            if (canStopPunchClock)
            {
                SettingsAbstraction.Instance.StopPunchClockStatuses.Add(status.CodeNumber);
            }
            else
            {
                SettingsAbstraction.Instance.StopPunchClockStatuses.Remove(status.CodeNumber);
            }

            return UpdateOption("StopPunchClockStatuses",
                                ConvertListToString(SettingsAbstraction.Instance.StopPunchClockStatuses));
        }

        /// <summary>
        /// Enabling replaces whichever status held the clock before, since the setting holds one
        /// code. Disabling empties the in-memory value and deletes the Options row instead of
        /// storing an empty value; if no row exists, nothing is written.
        /// </summary>
        public static async Task SetCanHoldPunchClock(this AppointmentStatus status, bool canHoldPunchClock)
        {
            if (canHoldPunchClock)
            {
                SettingsAbstraction.Instance.HoldPunchClockStatus = status.CodeNumber;
                await UpdateOption("HoldPunchClockStatus", status.CodeNumber);
            }
            else
            {
                const string optionName = "HoldPunchClockStatus";
                SettingsAbstraction.Instance.HoldPunchClockStatus = string.Empty;

                await DM.CDB.RunInTransactionAsync(conn =>
                {
                    var existingOption = conn.FindWithQuery<Options>("SELECT Id FROM Options " +
                                                                     "WHERE OptionNumber = ?", optionName);

                    if (existingOption != null)
                    {
                        DeleteOption(conn, existingOption.Id);
                        // DeleteOption has already removed the Options changes for this Id; this
                        // removes any Options changes for the Id that remain.
                        conn.Execute($"DELETE FROM {nameof(LocalChange)} WHERE {nameof(LocalChange.EntityType)} = '{nameof(Options)}' AND {nameof(LocalChange.EntityId)} = {existingOption.Id}");
                    }
                });
            }
        }

        /// <summary>
        /// An empty list gives an empty string.
        /// </summary>
        private static string ConvertListToString(List<string> items, string delimiter = "|")
        {
            return string.Join(delimiter, items);
        }

        /// <summary>
        /// Existing rows get a LocalChange recorded before Value is overwritten, because the change
        /// takes its OldValue from the row's current value. A missing row is created through
        /// DependencyManager and inserted with no LocalChange.
        /// </summary>
        private static async Task UpdateOption(string optionName, string newOptionValue)
        {
            await DM.CDB.RunInTransactionAsync(conn =>
            {
                var existingOption = conn.FindWithQuery<Options>("SELECT * FROM Options WHERE OptionNumber" +
                                                                 " = ?", optionName);

                if (existingOption != null)
                {
                    CreateLocalChangeForOption(conn, existingOption, newOptionValue);
                    existingOption.Value = newOptionValue;
                    conn.Update(existingOption);
                    return;
                }

                var newOption = DependencyManager.GetModel<Options>(x => x.CreateNew<Options>(-1, true));

                newOption.OptionNumber = optionName;
                newOption.Value = newOptionValue;
                conn.Insert(newOption);
            });
        }

        /// <summary>
        /// Keeps one LocalChange per option Id on the Value field, so later edits overwrite both
        /// OldValue and NewValue. Example: changing 'A' to 'B' creates old 'A', new 'B'; a later
        /// change to 'C' updates that same row to old 'B', new 'C'.
        /// </summary>
        private static void CreateLocalChangeForOption(SQLiteConnection conn, Options option, string newValue)
        {
            const string valueType = "string";
            const string valueField = "Value";

            var changeQuery = $"SELECT * FROM '{nameof(LocalChange)}' WHERE {nameof(LocalChange.EntityId)} = " +
                              $"{option.Id} AND {nameof(LocalChange.EntityType)} = '{nameof(Options)}' AND " +
                              $"{nameof(LocalChange.EntityField)} = '{valueField}'";

            var existingChange = conn.FindWithQuery<LocalChange>(changeQuery);
            if (existingChange == null)
            {
                existingChange = new LocalChange
                {
                    EntityId = option.Id,
                    EntityType = nameof(Options),
                    EntityField = valueField,
                    ValueType = valueType,
                    OldValue = option.Value,
                    NewValue = newValue
                };

                conn.Insert(existingChange);
            }
            else
            {
                existingChange.OldValue = option.Value;
                existingChange.NewValue = newValue;
                conn.Update(existingChange);
            }
        }

        /// <summary>
        /// Throws if conn is null. Only positive Ids get a DeletedItem record and have IdChanges
        /// rows with that NewId removed. LocalChange rows for the Id and the Options row itself are
        /// deleted for any Id.
        /// </summary>
        private static void DeleteOption(SQLiteConnection conn, int id)
        {
            if (conn == null)
            {
                throw new ArgumentNullException($"Unable to complete deletion of entity with ID of {id}");
            }

            const string entityType = "Options";

            // Delete from local change and item changes
            string deleteQuery;

            if(id > 0)
            {
                conn.Insert(new DeletedItem { EntityId = id, EntityType = entityType });
                deleteQuery = $"DELETE FROM IdChanges WHERE EntityType = '{entityType}' AND NewId = {id}";
                conn.Execute(deleteQuery);
            }

            deleteQuery = $"DELETE FROM {nameof(LocalChange)} WHERE {nameof(LocalChange.EntityType)} = '{entityType}' AND {nameof(LocalChange.EntityId)} = {id}";
            conn.Execute(deleteQuery);

            conn.Delete<Options>(id);
        }
    }
}
