/*
 * Stores app settings, tokens and login state as key/value entries in Xamarin.Essentials
 * Preferences. Each property reads its key with a default for when the key is absent, and writes
 * straight through. Nothing is cached in the instance, so every read sees the latest stored value.
 * The only field state is AppUrlIdentifier, which supplies Url's fallback. Company info is kept as
 * a JSON string, and IsLoggedIn combines several stored values into one login check.
 */
using Common.Models.Generated;
using Newtonsoft.Json;
using System;
using Xamarin.Essentials;

namespace Common.Helpers
{
	public class AppSettings : IAppSettings
	{
		/// <summary>
		/// Default for both DisplayAdditionalSettingsOptions and TesterMode when their keys have
		/// never been written.
		/// </summary>
		private readonly bool DefaultDevAndTestMode = false;
		/// <summary>
		/// Only code in the same assembly can set this. While it is null, Url falls back to an
		/// empty string.
		/// </summary>
		public IAppUrlIdentifier AppUrlIdentifier { get; internal set; }

		// Static Settings
		public string MobileToken
		{
			get
			{
				// The token is created lazily. On the first read with nothing stored, a new GUID
				// is generated and saved through the setter, so later reads return the same value.
				// If an empty string is stored, the next read replaces it with a fresh GUID.
				var mobileToken = Preferences.Get("MOBILE_TOKEN", string.Empty);
				if (string.IsNullOrEmpty(mobileToken))
				{
					mobileToken = Guid.NewGuid().ToString();
					MobileToken = mobileToken;
				}
				return mobileToken;
			}
			set { Preferences.Set("MOBILE_TOKEN", value); }
		}
		
		public string SessionToken
		{
			get { return Preferences.Get("SESSION_TOKEN", string.Empty); }
			set { Preferences.Set("SESSION_TOKEN", value); }
		}

		public string IdentityToken
		{
			get { return Preferences.Get("IDENTITY_TOKEN", string.Empty); }
			set { Preferences.Set("IDENTITY_TOKEN", value); }
		}

		public string AccessToken
		{
			get { return Preferences.Get("ACCESS_TOKEN", string.Empty); }
			set { Preferences.Set("ACCESS_TOKEN", value); }
		}

		public int SyncDuration
		{
			// Defaults to 0 when no sync duration has been saved.
			get { return Preferences.Get("SYNC_DURATION", 0); }
			set { Preferences.Set("SYNC_DURATION", value); }
		}

		public string Url
		{
			// The fallback is evaluated on every read, so a stored URL always wins. The DefaultURL
			// is used only until one is set.
			get { return Preferences.Get("URL", AppUrlIdentifier?.DefaultURL ?? string.Empty); }
			set { Preferences.Set("URL", value); }
		}

		public bool AllowProxy
		{
			get { return Preferences.Get("ALLOW_PROXY", false); }
			set { Preferences.Set("ALLOW_PROXY", value); }
		}

		public bool DisplayAdditionalSettingsOptions
		{
			get { return Preferences.Get("DISPLAY_ADDITIONAL_OPTIONS", DefaultDevAndTestMode); }
			set { Preferences.Set("DISPLAY_ADDITIONAL_OPTIONS", value); }
		}

		public bool TesterMode
		{
			get { return Preferences.Get("TESTER_MODE", DefaultDevAndTestMode); }
			set { Preferences.Set("TESTER_MODE", value); }
		}

		public bool UseAnalytics
		{
			// The stored key is "USE_INSIGHTS", not the property name. Renaming the key would drop
			// any value already saved on devices. Defaults to true.
			get { return Preferences.Get("USE_INSIGHTS", true); }
			set { Preferences.Set("USE_INSIGHTS", value); }
		}

		public bool UseNewSync
		{
			get { return Preferences.Get("USE_NEW_SYNC", false); }
			set { Preferences.Set("USE_NEW_SYNC", value); }
		}

		public string LastCompanyVersion
		{
			get { return Preferences.Get("LAST_COMPANY_VERSION", string.Empty); }
			set { Preferences.Set("LAST_COMPANY_VERSION", value); }
		}

		public string AppVersion
		{
			get { return Preferences.Get("APP_VERSION", string.Empty); }
			set { Preferences.Set("APP_VERSION", value); }
		}

		public int LastLoggedInCompanyId
		{
			// -1 means no login has been recorded. IsLoggedIn treats any id <= 0 as logged out,
			// and the same holds for the tech and user ids below.
			get { return Preferences.Get("LAST_LOGGED_IN_COMPANY_ID", -1); }
			set { Preferences.Set("LAST_LOGGED_IN_COMPANY_ID", value); }
		}

		public int LastLoggedInTechId
		{
			get { return Preferences.Get("LAST_LOGGED_IN_TECH_ID", -1); }
			set { Preferences.Set("LAST_LOGGED_IN_TECH_ID", value); }
		}

		public int LastLoggedInUserId
		{
			get { return Preferences.Get("LAST_LOGGED_IN_USER_ID", -1); }
			set { Preferences.Set("LAST_LOGGED_IN_USER_ID", value); }
		}

		public string LastLoggedInUserName
		{
			get { return Preferences.Get("LAST_LOGGED_IN_USER_NAME", string.Empty); }
			set { Preferences.Set("LAST_LOGGED_IN_USER_NAME", value); }
		}

		public DateTime LastDisplayedMaintenanceMessage
		{
			get { return Preferences.Get("LAST_DISPLAYED_MAINTENANCE_MESSAGE", DateTime.MinValue); }
			set { Preferences.Set("LAST_DISPLAYED_MAINTENANCE_MESSAGE", value); }
		}

		public DateTime SessionExpirationDate
		{
			// default(DateTime) equals DateTime.MinValue, so this defaults the same way as the
			// maintenance message date.
			get { return Preferences.Get("DATE_SESSION_EXPIRES", default(DateTime)); }
			set { Preferences.Set("DATE_SESSION_EXPIRES", value); }
		}

		public VistaCompanyInfo LoggedInVistaCompanyInfo
		{
			get
			{
				// An absent or empty entry returns null. Every read deserializes a new object, so
				// changes made to the returned instance are not persisted until it is assigned
				// back.
				var companyInfoJSON = Preferences.Get("LOGGED_IN_VISTA_COMPANY_INFO", string.Empty);

				if (string.IsNullOrEmpty(companyInfoJSON))
				{
					return null;
				}

				return JsonConvert.DeserializeObject<VistaCompanyInfo>(companyInfoJSON);
			}
			set
			{
				// Json.NET serializes a null value as the text "null". That text is not empty, so
				// the getter deserializes it back to null.
				var companyInfoJSON = JsonConvert.SerializeObject(value);
				Preferences.Set("LOGGED_IN_VISTA_COMPANY_INFO", companyInfoJSON);
			}
		}

		public bool SalesMode
		{
			get { return Preferences.Get("SALES_MODE", false); }
			set { Preferences.Set("SALES_MODE", value); }
		}

		public string DatabaseFileName
		{
			get { return Preferences.Get("DATABASE_FILE_NAME", string.Empty); }
			set { Preferences.Set("DATABASE_FILE_NAME", value); }
		}

		public int MobileAttachmentStorageSize
		{
			get { return Preferences.Get("MOBILE_ATTACHMENT_STORAGE_SIZE", 500); }
			set { Preferences.Set("MOBILE_ATTACHMENT_STORAGE_SIZE", value); }
		}

		public int MobileAttachmentStorageLength
		{
			// AttachmentCleanupHelper reads this as a number of days, with a default of 14.
			get { return Preferences.Get("MOBILE_ATTACHMENT_STORAGE_LENGTH", 14); }
			set { Preferences.Set("MOBILE_ATTACHMENT_STORAGE_LENGTH", value); }
		}

        public DateTime DateLastAttachmentCleanup
        {
            // The default is MinValue plus two days. AttachmentCleanupHelper compares DateTime.Now
            // with this value plus one day, so a device with no recorded cleanup is always due.
            get { return Preferences.Get("DATE_LAST_ATTACHMENT_CLEANUP", DateTime.MinValue.AddDays(2)); }
            set { Preferences.Set("DATE_LAST_ATTACHMENT_CLEANUP", value); }
        }

		// Auth0 New Login Settings

		public bool UseNewAuthenticationProcess
		{
			get { return Preferences.Get("USE_NEW_AUTHENTICATION_PROCESS", false); }
			set { Preferences.Set("USE_NEW_AUTHENTICATION_PROCESS", value); }
		}

		public string Auth0Domain
		{
			// These Auth0 strings and LoginMethod default to null rather than empty, so callers
			// must handle null. A null LoginMethod makes IsLoggedIn false.
			get { return Preferences.Get("AUTH0_DOMAIN", null); }
			set { Preferences.Set("AUTH0_DOMAIN", value); }
		}

		public string Auth0ClientId
		{
			get { return Preferences.Get("AUTH0_CLIENTID", null); }
			set { Preferences.Set("AUTH0_CLIENTID", value); }
		}

		public string LoginMethod
		{
			get { return Preferences.Get("LOGIN_METHOD", null); }
			set { Preferences.Set("LOGIN_METHOD", value); }
		}

		// Notification Variables
		public bool DisplayOnDatabaseDeleted
		{
			get { return Preferences.Get("DISPLAY_ON_DATABASE_DELETED", true); }
			set { Preferences.Set("DISPLAY_ON_DATABASE_DELETED", value); }
		}

		public bool DisplayOnCompletedSync
		{
			get { return Preferences.Get("DISPLAY_ON_COMPLETED_SYNC", true); }
			set { Preferences.Set("DISPLAY_ON_COMPLETED_SYNC", value); }
		}

		public bool DisplayOnFailedSync
		{
			get { return Preferences.Get("DISPLAY_ON_FAILED_SYNC", true); }
			set { Preferences.Set("DISPLAY_ON_FAILED_SYNC", value); }
		}

		public bool DisplayOnSyncReminder
		{
			get { return Preferences.Get("DISPLAY_ON_SYNC_REMINDER", true); }
			set { Preferences.Set("DISPLAY_ON_SYNC_REMINDER", value); }
		}

		public bool DisplayOnSyncSkipped
		{
			get { return Preferences.Get("DISPLAY_ON_SYNC_SKIPPED", true); }
			set { Preferences.Set("DISPLAY_ON_SYNC_SKIPPED", value); }
		}

		public bool DisplayPunchClockNotifications
		{
			get { return Preferences.Get("DISPLAY_PUNCH_CLOCK_NOTIFICATIONS", true); }
			set { Preferences.Set("DISPLAY_PUNCH_CLOCK_NOTIFICATIONS", value); }
		}

		public bool DisplayOnNewData
		{
			get { return Preferences.Get("DISPLAY_ON_NEW_DATA", true); }
			set { Preferences.Set("DISPLAY_ON_NEW_DATA", value); }
		}

		public bool NotificationsShouldVibrateStrongly
		{
			// The key "NOTIFICATIONS_SHOULD_VIBRATE" backs NotificationsShouldVibrateStrongly. The
			// key and the property name differ.
			get { return Preferences.Get("NOTIFICATIONS_SHOULD_VIBRATE", true); }
			set { Preferences.Set("NOTIFICATIONS_SHOULD_VIBRATE", value); }
		}

		public bool NotificationsShouldMakeNoise
		{
			get { return Preferences.Get("NOTIFICATIONS_SHOULD_MAKE_NOISE", true); }
			set { Preferences.Set("NOTIFICATIONS_SHOULD_MAKE_NOISE", value); }
		}

		public bool NotificationsShouldLightUp
		{
			get { return Preferences.Get("NOTIFICATIONS_SHOULD_LIGHT_UP", true); }
			set { Preferences.Set("NOTIFICATIONS_SHOULD_LIGHT_UP", value); }
		}

		// URL Constants
		public string LoginRedirectURL { get { return Url + "/Mobile/Login"; } }
		/// <summary>
		/// Built from Url on every read. With no URL stored and no AppUrlIdentifier, the result is
		/// just "/Mobile/Logout".
		/// </summary>
		public string LogoutRedirectURL { get { return Url + "/Mobile/Logout"; } }
		
		/// <summary>
		/// All eight conditions must hold. The user name and both tokens must contain
		/// non-whitespace text, the company version and login method only need to be non-empty, and
		/// all three ids must be positive. For example, after a fresh install LastLoggedInUserId is
		/// -1, so this returns false.
		/// </summary>
		public bool IsLoggedIn()
		{
			return !(string.IsNullOrWhiteSpace(LastLoggedInUserName) 
				|| string.IsNullOrWhiteSpace(AccessToken)
				|| string.IsNullOrWhiteSpace(SessionToken)
				|| string.IsNullOrEmpty(LastCompanyVersion)
				|| string.IsNullOrEmpty(LoginMethod)
				|| LastLoggedInUserId <= 0
				|| LastLoggedInCompanyId <= 0
				|| LastLoggedInTechId <= 0);
		}
	}
}
