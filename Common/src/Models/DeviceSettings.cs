/*
 * Takes a snapshot of application settings. The constructor reads each value from IAppSettings
 * once and stores it in a settable property of its own, so later changes on either side are not
 * seen by the other. DeviceSettingsWrapper builds one of these.
 */
using Common.Helpers;

namespace Common.Models
{
	public class DeviceSettings
	{
		/// <summary>
		/// appSettings must not be null, because the first read dereferences it. Each property
		/// below is assigned here from the setting with the same name, except
		/// DisplayPunchClockNotfications, which reads DisplayPunchClockNotifications.
		/// </summary>
		public DeviceSettings(IAppSettings appSettings)
		{
			SyncDuration = appSettings.SyncDuration;
			Url = appSettings.Url;
			DisplayAdditionalSettingsOptions = appSettings.DisplayAdditionalSettingsOptions;
			TesterMode = appSettings.TesterMode;
			UseAnalytics = appSettings.UseAnalytics;
			UseNewSync = appSettings.UseNewSync;
			LastCompanyVersion = appSettings.LastCompanyVersion;
			AppVersion = appSettings.AppVersion;
			LastLoggedInCompanyId = appSettings.LastLoggedInCompanyId;
			LastLoggedInUserId = appSettings.LastLoggedInUserId;
			DisplayOnDatabaseDeleted = appSettings.DisplayOnDatabaseDeleted;
			DisplayOnCompletedSync = appSettings.DisplayOnCompletedSync;
			DisplayOnFailedSync = appSettings.DisplayOnFailedSync;
			DisplayOnSyncReminder = appSettings.DisplayOnSyncReminder;
			DisplayOnSyncSkipped = appSettings.DisplayOnSyncSkipped;
			DisplayPunchClockNotfications = appSettings.DisplayPunchClockNotifications;
			DisplayOnNewData = appSettings.DisplayOnNewData;
			NotificationsShouldVibrateStrongly = appSettings.NotificationsShouldVibrateStrongly;
			NotificationsShouldMakeNoise = appSettings.NotificationsShouldMakeNoise;
			NotificationsShouldLightUp = appSettings.NotificationsShouldLightUp;
			SalesMode = appSettings.SalesMode;

		}
		/// <summary>
		/// These values are plain copies, and changing them does not write back to IAppSettings.
		/// The constructor above is the only one, so every instance starts from an IAppSettings.
		/// </summary>
		public int SyncDuration { get; set; }
		public string Url { get; set; }
		public bool DisplayAdditionalSettingsOptions { get; set; }
		public bool TesterMode { get; set; }
		public bool UseAnalytics { get; set; }
		public bool UseNewSync { get; set; }
		public string LastCompanyVersion { get; set; }
		public string AppVersion { get; set; }
		public int LastLoggedInCompanyId { get; set; }
		public int LastLoggedInUserId { get; set; }
		public bool DisplayOnDatabaseDeleted { get; set; }
		public bool DisplayOnCompletedSync { get; set; }
		public bool DisplayOnFailedSync { get; set; }
		public bool DisplayOnSyncReminder { get; set; }
		public bool DisplayOnSyncSkipped { get; set; }
		public bool DisplayPunchClockNotfications { get; set; }
		public bool DisplayOnNewData { get; set; }
		public bool NotificationsShouldVibrateStrongly { get; set; }
		public bool NotificationsShouldMakeNoise { get; set; }
		public bool NotificationsShouldLightUp { get; set; }
		public bool SalesMode { get; set; }
	}
}
