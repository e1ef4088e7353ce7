/*
 * Shows alerts, action sheets, permission prompts, a maintenance notice and an app-update dialog,
 * forwarding every on-screen call to an IPage. The shared Instance wraps a PageProxy whose
 * resolver runs on each display, so each alert lands on the page showing at that moment. That page
 * is the Detail of a MasterDetailPage or else the main page, followed down through nested page
 * containers, then swapped for the first entry of its modal stack if that stack is not empty. When
 * a permission prompt's settings button is chosen, the app-settings screen is opened through
 * CrossOSSettings. Texts come from the LLR localization strings.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Common.Helpers;
using Common.Services;
using Pelravel.CustomForms.Dialogs;
using Pelravel.Localization.Interfaces;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Forms
{
    public class FormsDialoger : IExpandedDialoger
    {
        /// <summary>
        /// Multiplier from the seconds given to DisplayAppUpdateWarning to the milliseconds the
        /// timed dialog takes.
        /// </summary>
        private const int ConvertSecToMilli = 1000;

        private static IExpandedDialoger? _instance;
        /// <summary>
        /// Built on the first read of Instance and reused after that.
        /// </summary>
        public static IExpandedDialoger Instance => _instance ?? (_instance = new FormsDialoger(new PageProxy(PageResolver)));

        /// <summary>
        /// Example: MainPage is a MasterDetailPage whose Detail is a TabbedPage currently on page
        /// P, and P's navigation has modal M pushed; the result is M, and with no modals it would
        /// be P.
        /// </summary>
        private static Page PageResolver()
        {
            var master = Application.Current.MainPage as MasterDetailPage;
            var current = master != null ? master.Detail : Application.Current.MainPage;
            var child = GetChildPage(current) ?? current;
            return child.Navigation.ModalStack.Any() ? child.Navigation.ModalStack.FirstOrDefault() : child;
        }

        /// <summary>
        /// Follows CurrentPage through nested IPageContainer pages until it reaches one that is not
        /// a container and returns it; a null input returns null, which PageResolver then replaces
        /// with the starting page.
        /// </summary>
        private static Page GetChildPage(Page? currentPage)
        {
            var container = currentPage as IPageContainer<Page>;
            if (container == null)
            {
                return currentPage;
            }
            return GetChildPage(container.CurrentPage);
        }

        /// <summary>
        /// All dialog calls go through this; for Instance it is a PageProxy, so the target page is
        /// resolved again on every call.
        /// </summary>
        private readonly IPage _page;

        public FormsDialoger(IPage page)
        {
            this._page = page;
        }

        public async Task DisplayAlert(string title, string message, string cancel)
        {
            // ConfigureAwait(false) lets the code after the await resume off the UI thread.
            await _page.DisplayAlert(title, message, cancel).ConfigureAwait(false);
        }

        public async Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            return await _page.DisplayAlert(title, message, accept, cancel).ConfigureAwait(false);
        }

        /// <summary>
        /// Passes the title, cancel and destruction texts and extra buttons straight through and
        /// returns whatever the page returns.
        /// </summary>
        public async Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons)
        {
            return await _page.DisplayActionSheet(title, cancel, destruction, buttons).ConfigureAwait(false);
        }

        /// <summary>
        /// The title gets the permission as its first argument, the body gets the permission and
        /// then appName; choosing Close ends the method with nothing else done.
        /// </summary>
        public async Task DisplayPermissionAlert(string permission, string appName, IOSSettingsLocalization localization)
        {
            if (await _page.DisplayAlert(string.Format(localization.SinglePermissionTitle, permission), string.Format(localization.SinglePermissionBody, permission, appName), localization.Settings, localization.Close))
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    // On iOS the settings call is posted to the main thread and not awaited, so
                    // this method can finish before settings open and errors from that call do not
                    // reach the caller.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        OpenAppSettings(localization, appName, permission).ConfigureAwait(false);
                    });
                }
                else
                {
                    // Other platforms await the settings call directly.
                    await OpenAppSettings(localization, appName, permission).ConfigureAwait(false);
                }
            }
        }

        public async Task AlertMissingDataOnAdd()
        {
            await _page.DisplayAlert(LLR.Instance.BlockAddWhenMissingData, LLR.Instance.BlockAddWhenMissingDataDetails, LLR.Instance.Ok);
        }

        public async Task AlertNoOpenSegment()
        {
            await _page.DisplayAlert(LLR.Instance.NoOpenSegmentsTitle, LLR.Instance.NoOpenSegmentsBody, LLR.Instance.Ok);
        }

        public Task DisplayPermissionAlert(string appName, ILLR localization, params string[] permissions)
        {
            // A null body makes the full overload use the default multiple-permission body.
            return DisplayPermissionAlert(appName, null, localization, permissions);
        }

        public Task DisplayPermissionAlert(string appName, string body, ILLR localization, params string[] permissions)
        {
            // A null title makes the full overload use the default multiple-permission title.
            return DisplayPermissionAlert(appName, null, body, localization, permissions);
        }

        public async Task DisplayPermissionAlert(string appName, string title, string body, ILLR localization, params string[] permissions)
        {
            // Example: permissions "Camera" and "Location" give "Camera, Location", which fills
            // the first placeholder of the title and body, with appName as the body's second.
            var permissionList = string.Join(", ", permissions);
            // A blank or whitespace title or body falls back to the localization default; custom
            // text is formatted with the same arguments.
            var alertTitle = string.Format(string.IsNullOrWhiteSpace(title) ? localization.MultipleMissingPermissionTitle : title, permissionList);
            var alertBody = string.Format(string.IsNullOrWhiteSpace(body) ? localization.MultipleMissingPermissionBody : body, permissionList, appName);
            if (await _page.DisplayAlert(alertTitle, alertBody, localization.Settings, localization.Close))
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        OpenAppSettings(localization, appName, permissions).ConfigureAwait(false);
                    });
                }
                else
                {
                    await OpenAppSettings(localization, appName, permissions).ConfigureAwait(false);
                }
            }
        }

        public Task DisplayMaintenanceAlert()
        {
            var connectivity = ConnectivityHelper.Instance;
            var settings = SettingsAbstraction.Instance;
            var body = string.Empty;
            // Only the first matching check in this chain is used; if none matches, the alert
            // still shows, with an empty body.
            if (connectivity.IsDuringDownTime())
            {
                body = string.Format(LLR.Instance.MaintenanceDuringAlertMessage, LLR.Instance.MobileProductName, settings.DownTimeWindowEndLocal);
            }
            else if (connectivity.IsDayBeforeDowntime())
            {
                body = string.Format(LLR.Instance.MaintenanceDayBeforeAlertMessage, LLR.Instance.MobileProductName, settings.DownTimeWindowStartLocal, settings.DownTimeWindowEndLocal);
            }
            else if (connectivity.Is15MinUntilDownTime())
            {
                body = string.Format(LLR.Instance.Maintenance15MinUntilAlertMessage, LLR.Instance.MobileProductName, settings.DownTimeWindowStartLocal, settings.DownTimeWindowEndLocal);
            }
            else if (connectivity.IsDayOfDownTime())
            {
                body = string.Format(LLR.Instance.MaintenanceDayOfAlertMessage, LLR.Instance.MobileProductName, settings.DownTimeWindowStartLocal, settings.DownTimeWindowEndLocal);
            }
            return DisplayAlert(LLR.Instance.MaintenanceAlert, body, LLR.Instance.Ok);
        }

        private Task OpenAppSettings(IOSSettingsLocalization localization, string appName, params string[] permissions)
        {
            // The permission list, localization and app name travel in the request that the
            // settings service receives.
            var request = new SettingsRequest(true, null, permissions.ToList(), localization, appName, string.Empty);
            return CrossOSSettings.Current.OpenAppSettings(request);
        }

        /// <summary>
        /// Builds the dialog but does not show it, so the caller must present it. Durations under
        /// 10 seconds become 30, so 5 gives 30000 ms and 45 gives 45000 ms.
        /// </summary>
        public static PelravelTimedDialog? DisplayAppUpdateWarning(int seconds = 30)
        {
            if (seconds < 10)
            {
                seconds = 30;
            }
            // Neither cancel nor an outside touch can close the dialog; its body is formatted with
            // the app name from AppInfo.
            var dialog = new PelravelTimedDialog(seconds * ConvertSecToMilli, LLR.Instance.BehindVersionTitle, SettingsAbstraction.Instance.MobileDisplayAppStoreLink, false)
            {
                IsCancelable = false,
                IsCancelableOnOutsideTouch = false,
                Body = string.Format(LLR.Instance.BehindVersion, AppInfo.Name)
            };
            return dialog;
        }
    }
}
