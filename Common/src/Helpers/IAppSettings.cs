/*
 * Contract for the app's persisted settings. These are grouped as session and identity tokens with
 * an expiry date, server and sync options, the last logged-in company, tech and user, attachment
 * storage limits, mode switches, per-event notification toggles and Auth0 login values. Almost
 * every member can be both read and written. Only the two redirect URLs are read-only, and
 * IsLoggedIn is a method rather than a stored value.
 */
using Common.Models.Generated;
using System;
using Xamarin.Forms.Xaml;

namespace Common.Helpers
{
	public interface IAppSettings
	{
		string MobileToken { get; set; }
		string SessionToken { get; set; }

		string IdentityToken { get; set; }
		DateTime SessionExpirationDate { get; set; }

		string AccessToken { get; set; }

		/// <summary>
		/// Declared as a plain int; the unit isn't shown here.
		/// </summary>
		int SyncDuration { get; set; }
		string Url { get; set; }
		bool AllowProxy { get; set; }
		bool UseAnalytics { get; set; }
		bool UseNewSync { get; set; }
		string AppVersion { get; set; }
		int LastLoggedInCompanyId { get; set; }
		int LastLoggedInTechId { get; set; }
		int LastLoggedInUserId { get; set; }
		string LastLoggedInUserName { get; set; }
		string LastCompanyVersion { get; set; }
		int MobileAttachmentStorageSize { get; set; }
		int MobileAttachmentStorageLength { get; set; }
		DateTime DateLastAttachmentCleanup { get; set; }
		bool UseNewAuthenticationProcess { get; set; }
		DateTime LastDisplayedMaintenanceMessage { get; set; }
		string DatabaseFileName { get; set; }
		VistaCompanyInfo LoggedInVistaCompanyInfo { get; set; }
		bool DisplayAdditionalSettingsOptions { get; set; }
		bool TesterMode { get; set; }
		bool SalesMode { get; set; }
		bool DisplayOnDatabaseDeleted { get; set; }
		bool DisplayOnCompletedSync { get; set; }
		bool DisplayOnFailedSync { get; set; }
		bool DisplayOnSyncReminder { get; set; }
		bool DisplayOnSyncSkipped { get; set; }
		/// <summary>
		/// Each Display flag below is a separate switch for one kind of notification.
		/// </summary>
		bool DisplayPunchClockNotifications { get; set; }
		bool DisplayOnNewData { get; set; }
		bool NotificationsShouldVibrateStrongly { get; set; }
		bool NotificationsShouldMakeNoise { get; set; }
		bool NotificationsShouldLightUp { get; set; }

		/// <summary>
		/// A method rather than a property, so the logged-in state may be computed instead of
		/// stored.
		/// </summary>
		bool IsLoggedIn();

		/// <summary>
		/// Read-only, unlike the Auth0 domain and client id below, which can be set.
		/// </summary>
		string LoginRedirectURL { get; }

		string LogoutRedirectURL { get; }

		string Auth0Domain { get; set; }
		string Auth0ClientId { get; set; }
		string LoginMethod { get; set; }
	}
}
