/*
 * Signs a user in through Auth0 and then walks them through choosing a company, then signs them
 * out and returns to the login page. LoginAsync first fetches the Auth0 domain and client ID from
 * the server, runs the Auth0 login and stores the tokens. It then points the shared
 * RENTADEXService singleton at the session. Next it confirms local database deletion if the user
 * or company changed, pushes the company picker and switches company on the server. Any decline,
 * empty pick or failed switch goes to LogoutAsync. CheckIfAuth0Enabled and AppVersionString supply
 * the login mode and the version reported to the server.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Forms.ViewModels;
using Common.Database;
using Common.Services;
using Common.WebService;
using Pelravel.MobileServices;
using Common.Helpers;
using Common.Extensions;
using Pelravel.CustomForms;

namespace Forms.Helpers
{
    public static class Auth0LoginHelper
    {
        public static async Task LoginAsync(IAuth0Service auth0Service = null, IAppSettings appSettings = null)
        {
            if (auth0Service == null) auth0Service = DependencyManager.GetService<IAuth0Service>();
            if (appSettings == null) appSettings = DependencyManager.GetService<IAppSettings>();

            // If the config call returns null, the Auth0 domain and client ID already saved in the
            // settings are used unchanged.
            var serviceConfigResult = await RENTADEXService.Instance.RENTADEXGetAuthConfig(appSettings.Url.SmartFormatUrl(), (int)ConnectType.MOBILE);
            if (serviceConfigResult != null)
            {
                // The app name decides which of the two mobile client IDs in the server config is
                // used.
                appSettings.Auth0ClientId = AppInfo.Name.Contains("PULSE") ? serviceConfigResult.Auth0Config.BrimetoConfigIds.MobileClientId : serviceConfigResult.Auth0Config.ServiceProConfigIds.MobileClientId;
                appSettings.Auth0Domain = serviceConfigResult.Auth0Config.Domain;
            }

            auth0Service.Initialize(appSettings.Auth0Domain, appSettings.Auth0ClientId);
            var loginResult = await auth0Service.Login();
            if (loginResult.IsError)
            {
                // A user cancel only shows a warning; any other error is reported to analytics and
                // ends the Auth0 session, without clearing user data or resetting the page.
                if (loginResult.Error == "UserCancel")
                {
                    await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning, LLR.Instance.UserCancelledAuthProcessError, LLR.Instance.Ok);
                }
                else
                {
                    CrossAnalytics.Current.Report(new Exception($"Auth0 Error: {loginResult.Error}"));
                    await auth0Service.Logout();
                }
            }
            else
            {
                appSettings.IdentityToken = loginResult.IdentityToken;
                // The stored access token carries the "Bearer " prefix, while the token parsing
                // below gets the raw value.
                appSettings.AccessToken = $"Bearer {loginResult.AccessToken}";
                appSettings.LoginMethod = "Auth0";

                IAccessToken aToken = LoginHelper.GetAccessToken(loginResult.AccessToken, true);
                IIdentityToken iToken = LoginHelper.GetIdentityToken(loginResult.IdentityToken, true);

                appSettings.SessionExpirationDate = aToken.ExpirationTime;

                // The session and authorization headers must be set before the databases, company
                // list and company switch below are used.
                InitializeRENTADEXService(appSettings.Url.SmartFormatUrl(), aToken.SessionToken, appSettings.AccessToken);

                bool hasPerformedDeletion = false;

                //make sure CDB is open before testing username
                if (DM.CDB == null && !string.IsNullOrWhiteSpace(appSettings.DatabaseFileName))
                    await DM.Instance.OpenCompanyConnectionAsync(appSettings.DatabaseFileName);

                // The user check is skipped when no earlier user ID or name is stored (ID of -1,
                // or a blank name).
                if (!string.IsNullOrWhiteSpace(appSettings.LastLoggedInUserName)
                    && iToken.Email != appSettings.LastLoggedInUserName
                    && appSettings.LastLoggedInUserId > -1)
                {
                    if (await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning, LLR.Instance.MobileLoginDifferentUserMessage, LLR.Instance.Ok, LLR.Instance.Cancel))
                    {
                        if (!CrossFileStorage.Current.Initialized)
                            MobileApp.CurrentApp.PerformInitalizeForFileStorage();

                        // The database helper is disposed before DeleteDatabases so no open handle
                        // remains on the files being deleted.
                        DatabaseHelper.Instance.Dispose();

                        await DM.DeleteDatabases();
                        hasPerformedDeletion = true;
                    }
                    else
                    {
                        await LogoutAsync(auth0Service, appSettings);
                        return;
                    }
                }

                // Company ID and version are cleared so the company list is requested without the
                // previous user's company context.
                RENTADEXService.Instance.CompanyId = null;
                RENTADEXService.Instance.CompanyVersionNumber = null;

                RENTADEXService.Instance.CreateClient(true);

                var selectCompanyVm = new CompanySelectViewModel();
                await FormsNavigator.Instance.PushAsync(ViewFactory.CreatePage<CompanySelectViewModel>(selectCompanyVm));
                // CollectData completes once the picker returns a company, or null when none was
                // chosen.
                var userCompany = await selectCompanyVm.CollectData();

                if (userCompany == null)
                {
                    await LogoutAsync(auth0Service, appSettings);
                    return;
                }

                RENTADEXService.Instance.CompanyId = userCompany.Id;

                // Skipped once databases were wiped for a new user, so the user is not asked a
                // second time.
                if (!hasPerformedDeletion
                    && appSettings.LastLoggedInCompanyId > -1
                    && userCompany.Id != appSettings.LastLoggedInCompanyId)
                {
                    if (await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning, LLR.Instance.MobileLoginDifferentCompanyMessage, LLR.Instance.Ok, LLR.Instance.Cancel))
                    {
                        if (!CrossFileStorage.Current.Initialized)
                            MobileApp.CurrentApp.PerformInitalizeForFileStorage();

                        DatabaseHelper.Instance.Dispose();

                        await DM.DeleteDatabases();
                        hasPerformedDeletion = true;
                    }
                    else
                    {
                        await LogoutAsync(auth0Service, appSettings);
                        return;
                    }
                }

                // A null response is treated as a failed switch and ends the session.
                Common.Models.SwitchCompany switchCompanyResponse = await RENTADEXService.Instance.SwitchCompany(userCompany.Id);
                if (switchCompanyResponse == null)
                {
                    await LogoutAsync(auth0Service, appSettings);
                    return;
                }

                appSettings.LastCompanyVersion = switchCompanyResponse.CompanyVersionNumber;

                await LoginHelper.InitializeCompanySelection(appSettings, userCompany.Id, aToken.SessionToken, aToken.UID, iToken.Email, "Test", "McTesterson", auth0Service);
            }
        }

        /// <summary>
        /// Parameters left null are resolved from DependencyManager, as in LoginAsync.
        /// </summary>
        public static async Task LogoutAsync(IAuth0Service auth0Service = null, IAppSettings appSettings = null)
        {
            if (appSettings == null) appSettings = DependencyManager.GetService<IAppSettings>();
            if (auth0Service == null) auth0Service = DependencyManager.GetService<IAuth0Service>();

            // Auth0 is initialized again with the stored domain and client ID, so logout works
            // even when called without a prior LoginAsync in this run.
            auth0Service.Initialize(appSettings.Auth0Domain, appSettings.Auth0ClientId);
            await auth0Service.Logout();

            MobileApp.CurrentApp.ClearUserData(appSettings);

            if (Device.RuntimePlatform == Device.UWP)
                RENTADEXService.Instance.RestartClient();

            var loginViewModel = new LoginPageViewModel(appSettings);
            // Replacing MainPage with a new navigation root discards the whole page stack, so back
            // navigation cannot return to pages of the signed-out session.
            MobileApp.CurrentApp.MainPage = new PelravelNavigationPage(ViewFactory.CreatePage<LoginPageViewModel>(loginViewModel));
        }

        public static void InitializeRENTADEXService(string url, string sessionToken, string authorizationToken)
        {
            //Note:  Cannot set the company ID or company version here because there could be old data in the settings
            RENTADEXService.Instance.SetUrlWithTimeout(url.SmartFormatUrl(), 60000);
            // These values stay on the shared singleton and are sent by every later
            // RENTADEXService call.
            RENTADEXService.Instance.SessionToken = sessionToken;
            RENTADEXService.Instance.AuthorizationToken = authorizationToken;
            RENTADEXService.Instance.MobileVersion = AppVersionString;
        }

        /// <summary>
        /// The server's answer is cached in UseNewAuthenticationProcess, so offline or failed
        /// lookups fall back to the last known setting.
        /// </summary>
        public static async Task<bool> CheckIfAuth0Enabled(IAppSettings appSettings)
        {

            // A session that is already logged in keeps the method it used, whatever the server
            // now reports.
            if (appSettings.IsLoggedIn())
                return appSettings.LoginMethod == "Auth0";

            if (Common.Helpers.ConnectivityHelper.Instance.CanSendAPIRequests)
            {
                var result = await RENTADEXService.Instance.RENTADEXGetAuthConfig(appSettings.Url.SmartFormatUrl(), (int)ConnectType.MOBILE);

                if (result == null || !result.Auth0Enabled.HasValue)
                    return appSettings.UseNewAuthenticationProcess;

                appSettings.UseNewAuthenticationProcess = result.Auth0Enabled.Value;
                return appSettings.UseNewAuthenticationProcess;
            }

            return appSettings.UseNewAuthenticationProcess;
        }

        public static string AppVersionString
        {
            get
            {
                return $"{AppInfo.Version}{(Device.RuntimePlatform.Equals(Device.UWP) ? "" : $".{AppInfo.BuildString}")}";
            }
        }
    }
}
