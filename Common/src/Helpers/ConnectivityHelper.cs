using System;
using Xamarin.Essentials;

namespace Common.Helpers
{
    public class ConnectivityHelper : IConnectivityHelper
    {
        private static ConnectivityHelper _instance;

        public static ConnectivityHelper Instance => _instance ?? (_instance = new ConnectivityHelper());

        /// <summary>
        /// Determines if the device has an internet connection that allows it to reach anything external.
        /// </summary>
        public bool IsOnline => Connectivity.NetworkAccess == NetworkAccess.Internet;

        /// <summary>
        /// Determines if the device has a valid internet connection and whether API requests can be sent.
        /// Requests are blocked during a downtime window and when a logged in user's session has expired.
        /// </summary>
        public bool CanSendAPIRequests => IsOnline && !IsDuringDownTime() &&
                                          (!DependencyManager.GetSetting<bool>(x => x.IsLoggedIn()) ||
                                           DependencyManager.GetSetting<bool>(x => x.SessionExpirationDate.Ticks >= DateTime.Now.Ticks));

        /// <summary>
        /// Determines if the user is able to manually start a sync during a downtime window. If the app is
        /// in tester mode, they can be allowed to sync.
        /// </summary>
        public bool EnableManualSyncDuringDownTime => IsOnline && (DependencyManager.GetSetting<bool>(x => x.TesterMode) || !IsDuringDownTime());

        /// <summary>
        /// Determines if the current time is within the downtime window.
        /// </summary>
        public bool IsDuringDownTime()
        {
            // Without both bounds no downtime is configured, so nothing is blocked or warned
            // about.
            if (!AreDatesValid())
            {
                return false;
            }

            // Half-open window: true from the start instant inclusive up to the end instant
            // exclusive, both in UTC.
            return DateTime.UtcNow is var date
                   && date >= SettingsAbstraction.Instance.DownTimeWindowStartUtc
                   && date < SettingsAbstraction.Instance.DownTimeWindowEndUtc;
        }

        /// <summary>
        /// Determines if today is the day of downtime.
        /// </summary>
        public bool IsDayOfDownTime()
        {
            if (!AreDatesValid())
            {
                return false;
            }

            // Compares UTC calendar dates, so the day flips at UTC midnight, not local midnight;
            // stays false once the window has ended that day.
            return SettingsAbstraction.Instance.DownTimeWindowStartUtc.Value.Date == DateTime.UtcNow.Date &&
                   DateTime.UtcNow < SettingsAbstraction.Instance.DownTimeWindowEndUtc;
        }

        /// <summary>
        /// Determines if the current day is the day before downtime.
        /// </summary>
        public bool IsDayBeforeDowntime()
        {
            if (!AreDatesValid())
            {
                return false;
            }

            // A window starting at 02:00 UTC makes this true for the whole preceding UTC day.
            return SettingsAbstraction.Instance.DownTimeWindowStartUtc.Value.AddDays(-1).Date == DateTime.UtcNow.Date;
        }

        /// <summary>
        /// Determines if the current time is 15 minutes before downtime.
        /// </summary>
        public bool Is15MinUntilDownTime()
        {
            if (!AreDatesValid())
            {
                return false;
            }

            // Read the clock once so both comparisons use the same instant.
            var now = DateTime.UtcNow;

            // A start of 10:00 gives true from 09:45 inclusive until just before 10:00, where
            // IsDuringDownTime takes over.
            return SettingsAbstraction.Instance.DownTimeWindowStartUtc.Value.AddMinutes(-15) <= now && 
                   SettingsAbstraction.Instance.DownTimeWindowStartUtc > now;
        }

        /// <summary>
        /// Determines if a downtime warning should be displayed.
        /// </summary>
        public bool ShouldDisplayDownTimeWarning()
        {
            return IsDayBeforeDowntime() || IsDayOfDownTime() || Is15MinUntilDownTime() || IsDuringDownTime();
        }

        /// <summary>
        /// Determines if the current down time configurations are valid.
        /// </summary>
        private bool AreDatesValid()
        {
            // The .Value reads in the checks above rely on this guaranteeing both bounds are set.
            return SettingsAbstraction.Instance?.DownTimeWindowStartUtc != null && SettingsAbstraction.Instance?.DownTimeWindowEndUtc != null;
        }
    }
}
