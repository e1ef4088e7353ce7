using System;
using System.Linq;
using System.Threading.Tasks;
using Common.Helpers;
using Common.Sync;
using Common.WebService;
using Forms.Helpers;
using Forms.ViewModels;
using Forms.Views;
using Pelravel.CustomForms;
using Pelravel.MobileServices;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Forms
{
    /// <summary>
    /// The app (ServiceProApp derives from it): the theme, the signed-in user's ids, the login
    /// page or the menu and detail pages once logged in, and the periodic syncs.
    /// </summary>
    public class MobileApp : Application
    {
        /// <summary>
        /// Minutes between automatic syncs, by the SyncInterval stored in the settings.
        /// </summary>
        private static readonly int[] SyncIntervalMinutes = { 0, 10, 15, 30, 60, 120, 480, 1440, 0 };

        /// <summary>
        /// What the menu listens for from the new-work check.
        /// </summary>
        private const string NewDataAvailableMessage = "NewDataAvailable";

        public static MobileApp CurrentApp { get; private set; }

        public MobileApp()
        {
            CurrentApp = this;

            Resources = GetAppTheme() == AppTheme.Dark ? (ResourceDictionary)new DarkResourceDictionary() : new LightResourceDictionary();
        }

        /// <summary>
        /// The first page is the sign-in page of the way the user signs in, Auth0's or the web
        /// sign-in, as LoginHelper.LogoutAsync chooses it; the web service is pointed at the server
        /// to ask it. A user signed in on this device has their work beneath the web sign-in page,
        /// whose back continues offline.
        /// </summary>
        protected override async void OnStart()
        {
            var appSettings = DependencyManager.GetService<IAppSettings>();
            Auth0LoginHelper.InitializeRENTADEXService(appSettings.Url, appSettings.SessionToken, appSettings.AccessToken);
            RENTADEXService.Instance.CreateClient(true);

            if (await Auth0LoginHelper.CheckIfAuth0Enabled(appSettings))
            {
                MainPage = new PelravelNavigationPage(ViewFactory.CreatePage<LoginPageViewModel>(new LoginPageViewModel(appSettings)));
                return;
            }

            var signInPage = ViewFactory.CreatePage(new SSOLoginViewModel(appSettings));
            if (await LoginHelper.AttemptToAccessDatabases(appSettings))
            {
                // The company's settings from the device's database, as a sign-in collects them.
                await SettingsAbstraction.ReloadSettings();
                PermissionManager.Instance.ShouldUseOptions = !SettingsAbstraction.Instance.UseRolesAndRightsConfiguration;
                if (!PermissionManager.Instance.ShouldUseOptions)
                {
                    // The roles and rights a sign-in downloaded, from the device's database.
                    await PermissionManager.Instance.Initalize(await Common.Database.DM.CDB.GetRightsForUser(appSettings.LastLoggedInUserId, false,
                        nameof(Common.Models.Generated.Right.RightName), nameof(Common.Models.Generated.Right.Description)));
                }
                // The stored technician and user go to the web service, as a sign-in hands them on.
                RENTADEXService.Instance.LoggedInTechId = appSettings.LastLoggedInTechId;
                RENTADEXService.Instance.LoggedInUserId = appSettings.LastLoggedInUserId;
                await LogInUser(appSettings, false);
                await GetDetailPage().Navigation.PushAsync(signInPage);
            }
            else
            {
                MainPage = new PelravelNavigationPage(signInPage);
            }
        }

        public bool IsPickerScreenShowing { get; set; }
        public int CurrentTechId { get; set; }
        public int CurrentUserId { get; private set; }
        public int CurrentCompanyId { get; private set; }
        public byte? CurrentTechVistaSMCo => DependencyManager.GetService<IAppSettings>().LoggedInVistaCompanyInfo?.VistaSMCo;
        public int CurrentOrderId { get; set; }
        public int CurrentAppointmentId { get; set; }
        public bool LoggedInOffline { get; set; }
        public bool AppSleeping { get; private set; }
        public bool OrderHeaderCollapsed { get; set; }
        public bool ShowDeveloperModeSetting => DependencyManager.GetService<IAppSettings>().DisplayAdditionalSettingsOptions;
        public bool ShowTesterModeSetting => DependencyManager.GetService<IAppSettings>().TesterMode;

        public AppTheme GetAppTheme() => AppInfo.RequestedTheme;

        protected override void OnSleep() => AppSleeping = true;

        protected override void OnResume() => AppSleeping = false;

        #region Pages
        public Page GetDetailPage() => (MainPage as MasterDetailPage)?.Detail ?? MainPage;

        public Page GetMasterPage() => (MainPage as MasterDetailPage)?.Master;

        public void ReplaceDetailPage(Page page, bool keepMasterShown = false)
        {
            if (MainPage is MasterDetailPage masterDetail)
            {
                masterDetail.Detail = new PelravelNavigationPage(page);
                masterDetail.IsPresented = keepMasterShown;
            }
        }

        /// <summary>
        /// Rebuilds the menu (its entries follow the options or rights setting).
        /// </summary>
        public void ReplaceMasterPage(bool showMaster)
        {
            if (MainPage is MasterDetailPage masterDetail)
            {
                masterDetail.Master = CreateMenuPage();
                masterDetail.IsPresented = showMaster;
            }
        }

        public void HideMasterPage()
        {
            if (MainPage is MasterDetailPage masterDetail)
            {
                masterDetail.IsPresented = false;
            }
        }

        public void SetIsGestureEnabled(bool isEnabled)
        {
            if (MainPage is MasterDetailPage masterDetail)
            {
                masterDetail.IsGestureEnabled = isEnabled;
            }
        }

        public void ToggleMasterPageSyncButton(bool isEnabled)
        {
            if (GetMasterPage()?.BindingContext is MenuListViewModel menu)
            {
                menu.IsEnabled = isEnabled;
            }
        }

        private Page CreateMenuPage() => ViewFactory.CreatePage(new MenuListViewModel(CurrentTechId, CurrentCompanyId));
        #endregion

        #region Login and logout
        /// <summary>
        /// Ends every login: the user's ids are taken from the settings, the menu and an empty
        /// detail page are shown (the menu opens its home page), a full sync runs when the user or
        /// company changed, and the periodic services start.
        /// </summary>
        public async Task LogInUser(IAppSettings appSettings, bool shouldPerformFullSync)
        {
            CurrentTechId = appSettings.LastLoggedInTechId;
            CurrentUserId = appSettings.LastLoggedInUserId;
            CurrentCompanyId = appSettings.LastLoggedInCompanyId;

            var menuPage = CreateMenuPage();
            MainPage = new PelravelMasterDetailPage
            {
                Master = menuPage,
                Detail = new PelravelNavigationPage(new ContentPage())
            };

            if (shouldPerformFullSync)
            {
                await SyncDataController.Instance.RunFullSync(CurrentTechId);
            }

            // The menu's entries are loaded, with the synced data, before it opens its home page.
            var menu = (MenuListViewModel)menuPage.BindingContext;
            await menu.Reload();
            menu.GoHomeCommand.Execute(null);

            await StartPeriodicServices();
        }

        /// <summary>
        /// An offline login checks that its saved tokens and server still work; asked to, it tells
        /// the user when they don't.
        /// </summary>
        public async Task<bool> GoOnline(bool showAlert = false)
        {
            if (await LoginHelper.GoOnline(DependencyManager.GetService<IAppSettings>()))
            {
                LoggedInOffline = false;
            }
            else if (showAlert)
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning, LLR.Instance.MobileOnlineFunctionalityUnavailable, LLR.Instance.Ok);
            }

            return !LoggedInOffline;
        }

        /// <summary>
        /// Forgets the signed-in user: the tokens and ids are cleared, periodic services stop.
        /// </summary>
        public async void ClearUserData(IAppSettings appSettings, bool clearLastLoggedIn = true)
        {
            // Callers go on without waiting (the sign-in page may sign the user in again), so the
            // data is cleared at once and the services stopped after.
            appSettings.IdentityToken = string.Empty;
            appSettings.AccessToken = string.Empty;
            appSettings.SessionToken = string.Empty;

            if (clearLastLoggedIn)
            {
                appSettings.LastLoggedInTechId = 0;
                appSettings.LastLoggedInUserId = 0;
                appSettings.LastLoggedInCompanyId = 0;
            }

            CurrentTechId = 0;
            CurrentUserId = 0;
            CurrentCompanyId = 0;
            CurrentOrderId = 0;
            CurrentAppointmentId = 0;
            LoggedInOffline = false;

            await StopPeriodicServices();
        }

        public void ConfirmLogout() => ConfirmLogoutAsync().ConfigureAwait(false);

        public async Task ConfirmLogoutAsync()
        {
            if (await FormsDialoger.Instance.DisplayAlert(LLR.Instance.LogOut, LLR.Instance.MobileConfirmLogout, LLR.Instance.Yes, LLR.Instance.No))
            {
                var appSettings = DependencyManager.GetService<IAppSettings>();

                if (appSettings.LoginMethod == LoginHelper.LoginMethod_Auth0)
                {
                    await Auth0LoginHelper.LogoutAsync(null, appSettings);
                }
                else
                {
                    await LoginHelper.LogoutAsync(appSettings);
                }
            }
        }
        #endregion

        #region Periodic services
        /// <summary>
        /// Starts the automatic sync at the interval the settings hold (the company's, in seconds,
        /// unless it leaves the choice to the user: -1 none, 0 on appointment completion) for the
        /// new sync's transactional and master syncs and its new appointment and order fetch, or
        /// the full sync; and the new-work check, which tells the menu.
        /// </summary>
        public async Task StartPeriodicServices(int? secondsDelay = null)
        {
            var appSettings = DependencyManager.GetService<IAppSettings>();
            var configured = SettingsAbstraction.Instance.MobileSyncIntervalConfiguration;
            var seconds = secondsDelay ?? (configured > -2 ? (int)Math.Max(configured, 0) : SyncIntervalMinutes.ElementAtOrDefault(appSettings.SyncDuration) * 60);

            TimedSyncPeriodicService.Instance.IsUserInsideInspection = IsInspectionPageInFront;
            NewWorkPeriodicService.Instance.UpdateMenuPageAction = () =>
                Device.BeginInvokeOnMainThread(() => MessagingCenter.Send(NewWorkPeriodicService.Instance, NewDataAvailableMessage));

            if (appSettings.UseNewSync)
            {
                await TimedTransactionalSyncPeriodicService.Instance.Start(CurrentTechId, seconds, appSettings);
                await TimedMasterSyncPeriodicService.Instance.Start(CurrentTechId, seconds, appSettings);
                await NewAppointmentAndOrderGetService.Instance.Start(CurrentTechId, SettingsAbstraction.Instance.MobileNewAssignmentRetrievalInterval, appSettings);
            }
            else
            {
                await TimedSyncPeriodicService.Instance.Start(CurrentTechId, seconds, appSettings);
            }

            await NewWorkPeriodicService.Instance.Start(CurrentTechId, SettingsAbstraction.Instance.MobileNewDataCheckInterval, appSettings);
        }

        /// <summary>
        /// Whether the page in front is an inspection being filled in.
        /// </summary>
        private static bool IsInspectionPageInFront()
            => (FormsNavigator.Instance.ModalStack?.LastOrDefault() ?? FormsNavigator.Instance.CurrentPage) is InspectionResultPage;

        public async Task StopPeriodicServices()
        {
            await TimedSyncPeriodicService.Instance.Stop();
            await TimedTransactionalSyncPeriodicService.Instance.Stop();
            await TimedMasterSyncPeriodicService.Instance.Stop();
            await NewAppointmentAndOrderGetService.Instance.Stop();
            await NewWorkPeriodicService.Instance.Stop();
        }

        /// <summary>
        /// A status change may end the syncs that run "on appointment completion".
        /// </summary>
        public async Task StopPeriodicServicesOnStatusChange()
        {
            if (DependencyManager.GetService<IAppSettings>().SyncDuration == (int)SyncInterval.On_appointment_completion)
            {
                await StopPeriodicServices();
            }
        }

        /// <summary>
        /// The device setting follows the company's new-sync setting; the periodic services
        /// restart when it changes.
        /// </summary>
        public async Task ResetUseNewSyncValue(IAppSettings appSettings)
        {
            var useNewSync = SettingsAbstraction.Instance?.MobileEnableNewSync ?? false;

            if (appSettings.UseNewSync != useNewSync)
            {
                await StopPeriodicServices();
                appSettings.UseNewSync = useNewSync;
                await StartPeriodicServices();
            }
        }
        #endregion

        /// <summary>
        /// Sets up the attachment storage in the app's folder.
        /// </summary>
        public void PerformInitalizeForFileStorage()
            => CrossFileStorage.Current.Initialize("Attachments", "Thumbnails", Environment.SpecialFolder.LocalApplicationData, true);

        public async Task CheckLocationPermissions()
        {
            if (await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location) != PermissionStatus.Granted)
            {
                await CrossPermissions.Current.RequestPermissionsAsync(Permission.Location);
            }
        }
    }
}
