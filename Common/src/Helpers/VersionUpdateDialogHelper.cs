using System.Collections.Generic;
using System.Linq;
using Autofac;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Common.Helpers
{
    public static class VersionUpdateDialogHelper
    {
        public static bool DisplayWarning { get; private set; }

        public static int AppUpdateWarningDisplayInSeconds { get; private set; }

        private const int VersionListSize = 4;

        public const int AppUpdateWarningDisplayInSecondsMinVal = 10;

        public const int AppUpdateWarningDisplayInSecondsDefaultVal = 30;

        /// <summary>
        /// Runs once on first use; call the public method again to pick up changed settings.
        /// </summary>
        static VersionUpdateDialogHelper()
        {
            CompareVersionsAndSetDisplayWarning();
        }

        public static void CompareVersionsAndSetDisplayWarning()
        {
            var appSettings = new AppSettings();
            string appVersion = appSettings.AppVersion;
            string minVersion = SettingsAbstraction.Instance.MinimumMobileVersion;
            AppUpdateWarningDisplayInSeconds = SettingsAbstraction.Instance.AppUpdateWarningDisplayInSeconds;
            // Values below 10 seconds fall back to 30, not to the minimum. Example: 5 gives 30, 12
            // stays 12.
            AppUpdateWarningDisplayInSeconds = AppUpdateWarningDisplayInSeconds < AppUpdateWarningDisplayInSecondsMinVal
                ? AppUpdateWarningDisplayInSecondsDefaultVal
                : AppUpdateWarningDisplayInSeconds;
            
            // if no min version string is set no warning is displayed
            if (minVersion == null || minVersion == string.Empty)
            {
                DisplayWarning = false;
                return;
            }

            // Check app version but if it diverges from [MAJOR].[MINOR].[BUILD].[REV]
            // no warning is displayed
            List<string> appVersionSplit, minVersionSplit;

            // if the strings can't be split, no warning
            try
            {
                appVersionSplit = appVersion.Split('.').ToList();
                minVersionSplit = minVersion.Split('.').ToList();

                // Both conditions must hold to bail out, so a four-part app version with a shorter
                // minimum gets through. Short lists then throw inside the loop, and the catch
                // there yields no warning.
                if (appVersionSplit.Count != VersionListSize && appVersionSplit.Count != minVersionSplit.Count)
                {
                    DisplayWarning = false;
                    return;
                }
            }
            catch
            {
                DisplayWarning = false;
                return;
            }


            // Then process app version and display warning if appropriate
            for (var i = 0; i < VersionListSize; i++)
            {
                try
                {
                    // Since we are omitting building revisions on UWP, we don't need to check the last value
                    if (Device.RuntimePlatform == "UWP" && i > 1)
                    {
                        // On UWP, from the third part on, the app part is compared with the next
                        // minimum part and decides the result outright.
                        if (int.Parse(appVersionSplit[i]) >= int.Parse(minVersionSplit[i + 1]))
                        {
                            DisplayWarning = false;
                            return;
                        }

                        DisplayWarning = true;
                        return;
                    }

                    if (int.Parse(appVersionSplit[i]) > int.Parse(minVersionSplit[i]))
                    {
                        DisplayWarning = false;
                        return;
                    }

                    if (int.Parse(appVersionSplit[i]) < int.Parse(minVersionSplit[i]))
                    {
                        DisplayWarning = true;
                        return;
                    }
                }
                catch
                {
                    DisplayWarning = false;
                    return;
                }
            }

            //If it hasn't returned yet, the app version is the same as the min version
            DisplayWarning = false;
        }
    }
}
