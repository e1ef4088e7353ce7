/*
 * Shows a sync-interval picker whose choices come from the SyncInterval enum names with
 * underscores turned into spaces. The choice lists are static and shared by every instance; they
 * are filled once and can gain one trailing custom entry. When the server supplies an interval in
 * seconds above -2, the cell selects the matching choice, or appends a custom "Every N minutes"
 * entry, and disables itself. Otherwise the cell removes any leftover custom entry and stays
 * editable, writing changes to AppSettings.SyncDuration.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;

namespace Forms.ViewModels
{
    public class SyncIntervalCellViewModel : SettingsCellViewModel
    {
        public static List<string> IntervalList = new List<string>();
        private static List<PickerItem> SyncIntervalList = new List<PickerItem>();

        public SyncIntervalCellViewModel(IAppSettings appSettings) : base(appSettings)
        {
            LocalizationKey = LLR.Instance.SyncIntervalKey;

            SortOrder = 1;
            IsEnabled = true;

            _selectedDuration = AppSettings.SyncDuration;
            var syncIntervalValues = ((SyncInterval[])Enum.GetValues(typeof(SyncInterval))).ToList();

            // Filled only on the first construction, because the lists outlive each instance.
            if (IntervalList.Count == 0 && SyncIntervalList.Count == 0)
            {
                foreach (var item in syncIntervalValues)
                {
                    var itemString = Enum.GetName(typeof(SyncInterval), item).Replace('_', ' ');
                    IntervalList.Add(itemString);
                    SyncIntervalList.Add(new PickerItem((int)item, itemString, string.Empty));
                }
            }

            // Nullable: a missing settings instance or a null value fails the comparison below and
            // takes the editable path.
            var syncInterval = SettingsAbstraction.Instance?.MobileSyncIntervalConfiguration;
            if (syncInterval > -2)
            {
                try
                {
                    //For a normal flow, and the end of a debug session where someone changed the settings they'd want to be returned to
                    var matchedItem = syncIntervalValues.First(x => GetSecondsFromInterval((int)x) == syncInterval);
                    _selectedDuration = (int) matchedItem;
                }
                catch (InvalidOperationException)
                {
                    //For the um experimental flow, and when developers using a value directly stored in mobile.config, who wants to test something kind of random
                    var syncIntervalInMinutes = syncInterval / 60;
                    // Drops a custom entry left by an earlier instance before adding this one, so
                    // at most one custom entry exists.
                    CleanupIntervalChoices(syncIntervalValues.Count);
                    var customSyncIntervalAsString = string.Format("Every {0} minutes", syncIntervalInMinutes < 1 ? 10 : syncIntervalInMinutes); //Can't sync every 0 min so set a min to 10 min
                    IntervalList.Add(customSyncIntervalAsString);
                    SyncIntervalList.Add(new PickerItem(SyncIntervalList.Count, customSyncIntervalAsString, string.Empty));
                    // The new entry's picker value and the selected index both equal its position
                    // at the end of the list.
                    _selectedDuration = SyncIntervalList.Count - 1;
                }
                
                // A server-supplied interval is shown but cannot be changed here.
                IsEnabled = false;
                return;
            }
            CleanupIntervalChoices(syncIntervalValues.Count);
        }

        /// <summary>
        /// Removes only the last entry, and only when the list is longer than the enum; one call
        /// clears one custom entry.
        /// </summary>
        private void CleanupIntervalChoices(int originalChoiceCount)
        {
            if (SyncIntervalList.Count > originalChoiceCount)
            {
                IntervalList.Remove(IntervalList.LastOrDefault());
                SyncIntervalList.Remove(SyncIntervalList.LastOrDefault());
            }
        }

        /// <summary>
        /// Converts an enum value to seconds to match the server value; "do not sync" maps to -1
        /// and any other value to 0.
        /// </summary>
        private int GetSecondsFromInterval(int intervalSettingValue)
        {
            int secondsInAMinute = 60;
            switch (intervalSettingValue)
            {
                case (int)Common.Helpers.SyncInterval.Every_10_minutes:
                    return secondsInAMinute * 10;
                case (int)Common.Helpers.SyncInterval.Every_15_minutes:
                    return secondsInAMinute * 15;
                case (int)Common.Helpers.SyncInterval.Every_30_minutes:
                    return secondsInAMinute * 30;
                case (int)Common.Helpers.SyncInterval.Every_hour:
                    return secondsInAMinute * 60;
                case (int)Common.Helpers.SyncInterval.Every_2_hours:
                    return secondsInAMinute * 60 * 2;
                case (int)Common.Helpers.SyncInterval.Every_8_hours:
                    return secondsInAMinute * 60 * 8;
                case (int)Common.Helpers.SyncInterval.Every_24_hours:
                    return secondsInAMinute * 60 * 24;
                case (int)Common.Helpers.SyncInterval.Do_not_sync_automatically:
                    return -1;
                default: return 0;
            }
        }

        private int _selectedDuration;
        public int SelectedDuration
        {
            get { return _selectedDuration; }
            set { SetProperty(ref _selectedDuration, value, OnSelectedDurationChanged); }
        }

        /// <summary>
        /// The constructor assigns the backing field directly, so only changes made after
        /// construction reach AppSettings.
        /// </summary>
        private void OnSelectedDurationChanged(int newValue)
        {
            AppSettings.SyncDuration = newValue;
        }
    }
}
