using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Autofac.Core;
using Common;
using Common.Database;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.Services;
using Common.Sync;
using Common.WebService;
using Forms.ViewModels;
using IdentityModel.Client;
using Pelravel.CustomForms;
using Pelravel.Localization.Interfaces;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using Newtonsoft.Json.Linq;
using SQLite;
using Telerik.XamarinForms.Primitives;
using Xamarin.Essentials;
using Xamarin.Forms;


namespace Forms.Helpers
{
    public class LoginHelper
    {
        private static string _currentCSRFToken;
        private const string clientId = "spm";
        private const string scope = "openid profile email spprofile spapi";
        private const string responseType = "id_token token";
        public const string LoginMethod_IDS = "IDS";
        public const string LoginMethod_Auth0 = "Auth0";


        /// <summary>
        /// Prepares this class for usage.
        /// </summary>
        /// <param name="appSettings">Initalized App Settings.</param>
        /// <returns>Returns whether we are able to prepare the app in a usable fashion.</returns>
        public static async Task<bool> AttemptToAccessDatabases(IAppSettings appSettings, bool shouldBypassTechLoginCheck = false)
        {
            // Without a logged-in user this fails unless the caller asks to bypass the check. No
            // connection is opened in that case.
            if (!appSettings.IsLoggedIn() && !shouldBypassTechLoginCheck)
            {
                return false;
            }

            var retval = true;

            try
            {
                if (DM.CDB == null)
                {
                    await DM.Instance.OpenCompanyConnectionAsync(appSettings.DatabaseFileName);
                }

                DatabaseHelper.Instance.InitalizeConnection(DM.CDB);
            }
            catch (Exception)
            {
                retval = false;
                DM.Instance.CloseCompanyConnection();
            }

            return retval;
        }

        public static void InitializeRENTADEXService(string url, string companyVersion, string sessionToken, string authorizationToken, int? companyId)
        {
            RENTADEXService.Instance.CompanyVersionNumber = companyVersion;
            // The timeout is in milliseconds: 60000 is one minute.
            RENTADEXService.Instance.SetUrlWithTimeout(url.SmartFormatUrl(), 60000);
            RENTADEXService.Instance.SessionToken = sessionToken;
            RENTADEXService.Instance.AuthorizationToken = authorizationToken;
            RENTADEXService.Instance.MobileVersion = AppVersionString;
            RENTADEXService.Instance.CompanyId = companyId;
        }

        /// <summary>
        /// This will parse the integer minor version number j.n.n.x
        /// </summary>
        /// <param name="newCompanyVersionNumber"></param>
        /// <returns></returns>
        public static int GetMinorVersionNumberFromCompanyVersion(string newCompanyVersionNumber)
        {
            if (string.IsNullOrWhiteSpace(newCompanyVersionNumber))
            {
                return -1;
            }

            int.TryParse(newCompanyVersionNumber.Split('.')[2], out var minorVersion);

            return minorVersion;
        }

        /// <summary>
        /// Processes the url returned from the OpenIDConnect provider to grab the necessary parameters from the url.
        /// </summary>
        /// <param name="url">Redirect Url from provider.</param>
        /// <returns>Returns an awaitable task.</returns>
        public static async Task ProcessURL(string url)
        {
            var authorizeResponse = new AuthorizeResponse(url);

            // The returned state must equal the value generated in the last GenerateURL call. If
            // it differs, or if the app restarted and the static token is null, the response is
            // rejected and the user is logged out. A missing "state" key makes the indexer throw.
            if (authorizeResponse.IsError || authorizeResponse.Values["state"] != _currentCSRFToken)
            {
                await LogoutAsync();
                return;
            }

            var appSettings = DependencyManager.GetService<IAppSettings>();
            appSettings.LoginMethod = LoginMethod_IDS;

            await LoginAsync(appSettings, authorizeResponse.IdentityToken, authorizeResponse.AccessToken);
        }

        /// <summary>
        /// Generates a url needed to be delivered to OpenIDConnect providers in order to start an authorization session.
        /// </summary>
        /// <param name="appSettings">Application settings to use for generating the url.</param>
        /// <param name="shouldPrompt">Should the OpenIDConnect provider prompt the user to authenticate.</param>
        /// <returns>Returns an Url as a string.</returns>
        public static string GenerateURL(IAppSettings appSettings, bool shouldPrompt = false)
        {
            RequestUrl requestUrl;
            // The app name decides the branded identity path here and in LogoutAsync. Both places
            // must stay in step, or the logout goes to a different identity endpoint than the
            // login.
            var isAura = AppInfo.Name.Contains("PULSE");

            // Only one trailing slash is removed, and the change is written back into the
            // settings, so later code that adds "/identity/..." does not produce "//".
            if (appSettings.Url.EndsWith("/"))
            {
                appSettings.Url = appSettings.Url.Substring(0, appSettings.Url.Length - 1);
            }

            try
            {
                var identity = "";

                if (isAura)
                {
                    identity = appSettings.Url + "/identity/brand/brimetopulse/connect/authorize";
                }
                else
                {
                    identity = appSettings.Url + "/identity/connect/authorize";
                }

                requestUrl = new RequestUrl(identity);
            }
            catch (FormatException)
            {
                MobileApp.CurrentApp?.MainPage?.DisplayAlert(LLR.Instance.MobileAlert, LLR.Instance.MobileUrlInvalidError, LLR.Instance.Ok);
                return string.Empty;
            }

            var extraParameters = new Dictionary<string, string>
                                  {
                                      { "client_id", clientId },
                                      { "response_type", responseType },
                                      { "scope", scope },
                                      { "redirect_uri", appSettings.LoginRedirectURL },
                                      { "nonce", Guid.NewGuid().ToString("N") },
                                      { "lang", CrossGlobalization.Current.SystemLanguage.ToLower() }
                                  };

            // Aura has its own login branding and login hints are not supported
            if (!string.IsNullOrWhiteSpace(appSettings.LastLoggedInUserName) && !isAura)
            {
                extraParameters.Add("login_hint", appSettings.LastLoggedInUserName);
            }

            var acrBuilder = new StringBuilder("theme:");
            acrBuilder.Append(MobileApp.CurrentApp.Resources is DarkResourceDictionary ? "dark" : "light");
            acrBuilder.Append(" mobileVersion:" + AppVersionString);

            if (shouldPrompt)
            {
                extraParameters.Add("prompt", "login");
                acrBuilder.Append(" prompt:login");
            }

            extraParameters.Add("acr_values", acrBuilder.ToString());

            // A fresh state value is made for each generated URL, so only the most recent
            // authorization request can complete in ProcessURL.
            _currentCSRFToken = Guid.NewGuid().ToString("N");
            extraParameters.Add("state", _currentCSRFToken);

            var url = requestUrl.Create(extraParameters);

            return url;
        }

        /// <summary>
        /// Initializes company selection if only has access to one company.
        /// </summary>
        /// <param name="appSettings">IAppSettings to save for login.</param>
        /// <param name="companyId">Company id of company to initialize.</param>
        /// <param name="sessionToken">Session token received during login.</param>
        /// <param name="userId">User id of successfully logged in user.</param>
        /// <param name="userName">Username of successfully logged in user.</param>
        /// <param name="userFirstName">Firstname of successfully logged in user.</param>
        /// <param name="userLastName">LastName of successfully logged in user.</param>
        /// <param name="auth0Service">Auth0 service for login step.</param>
        /// <returns>Awaitable task.</returns>
        public static async Task InitializeCompanySelection(IAppSettings appSettings, int companyId, string sessionToken, int userId,
            string userName, string userFirstName, string userLastName, IAuth0Service auth0Service = null)
        {
            appSettings.LastLoggedInCompanyId = companyId;
            appSettings.LastLoggedInUserId = userId;
            appSettings.LastLoggedInUserName = userName;
            appSettings.SessionToken = sessionToken;
            appSettings.LoggedInVistaCompanyInfo = null;

            // The service must hold the new company id and tokens before the company and
            // company-user lookups below are sent.
            InitializeRENTADEXService(appSettings.Url, appSettings.LastCompanyVersion, appSettings.SessionToken, appSettings.AccessToken, appSettings.LastLoggedInCompanyId);
            RENTADEXService.Instance.CreateClient(true);

            try
            {
                var user = new User
                           {
                               Id = userId,
                               FirstName = userFirstName,
                               LastName = userLastName,
                               EmailAddress = userName
                           };
                var companies = await RENTADEXService.Instance.GetAllFilteredFromServer<Company>($"Id eq {companyId}");
                var company = companies.FirstOrDefault();
                var hostUrl = appSettings.Url.ToLower().Replace("http://", string.Empty).Replace("https://", string.Empty);

                if (company != null)
                {
                    company.HostUrl = hostUrl;
                }
                else
                {
                    CrossAnalytics.Current.Report(new Exception("The company was not able to be found from the server."), ExceptionLevel.Normal);
                    return;
                }

                appSettings.DatabaseFileName = hostUrl;

                // The connection is reopened only when the current database path does not belong
                // to this host. A connection that is already correct is kept open.
                if (DM.CDB == null || !DM.CDB.DatabasePath.Contains(hostUrl))
                {
                    DM.Instance.CloseCompanyConnection();
                    await DM.Instance.OpenCompanyConnectionAsync(hostUrl);
                    DatabaseHelper.Instance.InitalizeConnection(DM.CDB);
                }

                // The local Company and User tables are cleared before the single current row is
                // inserted, so each table holds at most one row afterward.
                await DM.CDB.RunInTransactionAsync(c =>
                                       {
                                           c.DeleteAll<Company>();
                                           c.DeleteAll<User>();
                                           c.Insert(user);
                                           c.Insert(company);
                                       });

                var filters = new List<Filter>
                              {
                                  new Filter("CompanyId", "eq", company.Id.ToString()),
                                  new Filter("UserId", "eq", userId.ToString())
                              };

                var companyUsers = await RENTADEXService.Instance.GetAllFromServer<CompanyUser>(filters);
                var companyUser = companyUsers.FirstOrDefault();

                if (companyUser == null)
                {
                    CrossAnalytics.Current.Report(new Exception("The company user was not able to be found from the server."), ExceptionLevel.Normal);
                    return;
                }

                await DM.CDB.RunInTransactionAsync(c =>
                                       {
                                           c.DeleteAll<CompanyUser>();
                                           c.Insert(companyUser);
                                       });

                var techList = await GetTechsOnline(userId);
                ServiceTech tech = null;

                // A tech is chosen automatically only when exactly one active tech matches. With
                // several techs the user picks one from a list. With none the user is logged out.
                if (techList.Count == 1)
                {
                    tech = techList.First();
                }

                if (tech != null)
                {
                    var techId = tech.Id;

                    MobileApp.CurrentApp.CurrentTechId = techId;
                    RENTADEXService.Instance.LoggedInTechId = techId;
                    RENTADEXService.Instance.LoggedInUserId = userId;
                    RENTADEXService.Instance.DeveloperModeIsEnabled = appSettings.DisplayAdditionalSettingsOptions;

                    if (auth0Service == null)
                    {
                        await LoginAsync(appSettings, companyId);
                    }
                    else
                    {
                        await LoginAsync(appSettings, companyId, false, auth0Service);
                    }
                }
                else if (techList.Count > 1)
                {
                    var viewModel = new ServiceTechListViewModel(userId, companyId, techList);
                    MobileApp.CurrentApp.MainPage = new PelravelNavigationPage(ViewFactory.CreatePage(viewModel));
                }
                else
                {
                    if (auth0Service == null)
                    {
                        await LogoutAsync(appSettings);
                    }
                    else
                    {
                        await Auth0LoginHelper.LogoutAsync(auth0Service, appSettings);
                    }

                    await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning, LLR.Instance.MobileNoTechsMessage, LLR.Instance.Dismiss);
                }
            }
            catch (Exception e)
            {
                CrossAnalytics.Current.Report(e);
                try
                {
                    await LogoutAsync();
                }
                catch (Exception ignore)
                {
                    CrossAnalytics.Current.Report(ignore);
                }
            }
        }

        /// <summary>
        /// Login user with rawIdentityToken and rawAuthenticationToken after decoding and deserializing them.
        /// </summary>
        /// <param name="appSettings">App Settings to initialize for this session login.</param>
        /// <param name="rawIdentityToken">Raw encoded Identity Token.</param>
        /// <param name="rawAuthenticationToken">Raw encoded Access Token.</param>
        /// <returns>Awaitable task.</returns>
        public static async Task LoginAsync(IAppSettings appSettings, string rawIdentityToken, string rawAuthenticationToken)
        {
            // These direct casts assume IdentityServer tokens. Auth0 tokens must not come through
            // this overload.
            var iToken = (IdentityToken)GetIdentityToken(rawIdentityToken);
            var aToken = (AccessToken)GetAccessToken(rawAuthenticationToken);

            RENTADEXService.Instance.CompanyVersionNumber = iToken.CompanyVersion;
            appSettings.IdentityToken = rawIdentityToken;
            // The "Bearer " prefix is stored with the token and sent as-is for authorization.
            // GoOnline later decodes this stored string.
            appSettings.AccessToken = "Bearer " + rawAuthenticationToken;
            appSettings.SessionExpirationDate = aToken.ExpirationTime;
            var hasPerformedDeletion = false;

            if (DM.CDB == null && !string.IsNullOrWhiteSpace(appSettings.DatabaseFileName))
            {
                await DM.Instance.OpenCompanyConnectionAsync(appSettings.DatabaseFileName);
            }

            // We have had a situation where the user has logged in with a different user account and they would
            // still have the old user's tech and potentially old timesheets not associated with anyone.  
            // This checks to see if they've logged in with a different user account than what was previously signed in.
            if (!string.IsNullOrWhiteSpace(appSettings.LastLoggedInUserName) &&
                iToken.Email != appSettings.LastLoggedInUserName &&
                appSettings.LastLoggedInUserId > -1)
            {
                if (await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning, LLR.Instance.MobileLoginDifferentUserMessage,
                    LLR.Instance.Ok, LLR.Instance.Cancel))
                {
                    if (!CrossFileStorage.Current.Initialized)
                    {
                        MobileApp.CurrentApp.PerformInitalizeForFileStorage();
                    }

                    // The database helper is disposed before the databases are deleted, so no open
                    // handle remains on the files being removed.
                    DatabaseHelper.Instance.Dispose();

                    await DM.DeleteDatabases();

                    hasPerformedDeletion = true;
                }
                else
                {
                    // Logging out of SSO service and just returning.
                    await LogoutAsync();
                    return;
                }
            }

            // Similar to changing users but organizational wise
            if (!hasPerformedDeletion && appSettings.LastLoggedInCompanyId > -1 &&
                iToken.CID != appSettings.LastLoggedInCompanyId)
            {
                if (await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning, LLR.Instance.MobileLoginDifferentCompanyMessage,
                    LLR.Instance.Ok, LLR.Instance.Cancel))
                {
                    if (!CrossFileStorage.Current.Initialized)
                    {
                        MobileApp.CurrentApp.PerformInitalizeForFileStorage();
                    }

                    DatabaseHelper.Instance.Dispose();

                    await DM.DeleteDatabases();

                    hasPerformedDeletion = true;
                }
                else
                {
                    // Logging out of SSO service and just returning.
                    await LogoutAsync();
                    return;
                }
            }

            appSettings.LastCompanyVersion = iToken.CompanyVersion;
            await InitializeCompanySelection(appSettings, iToken.CID, aToken.SessionToken, iToken.UID, iToken.Email, iToken.FirstName,
                iToken.LastName);
        }

        /// <summary>
        /// Logs the user onto their selected tech and company.
        /// </summary>
        /// <param name="appSettings">IAppSettings to initialize for the user.</param>
        /// <param name="companyId">Company id of the tech to log in.</param>
        /// <param name="forceSync">Whether to force a sync.</param>
        /// <param name="auth0Service">Auth0 service used for login.</param>
        public static async Task LoginAsync(IAppSettings appSettings, int companyId, bool forceSync = false, IAuth0Service auth0Service = null)
        {
            // -1 stands for "no tech" when no tech id is set.
            var haveCollectedSettingsRightsUdfs = await CollectSettingsRightsAndUDFs(RENTADEXService.Instance.LoggedInTechId ?? -1, appSettings);

            if (haveCollectedSettingsRightsUdfs)
            {
                // A full sync is needed when the tech or company differs from the last login. The
                // comparison must run before those values are overwritten just below.
                var shouldPerformFullSync = forceSync || ((appSettings.LastLoggedInTechId != RENTADEXService.Instance.LoggedInTechId ||
                                                           appSettings.LastLoggedInCompanyId != companyId));

                RENTADEXService.Instance.ServiceTechId = RENTADEXService.Instance.LoggedInTechId;
                appSettings.LastLoggedInTechId = RENTADEXService.Instance.LoggedInTechId ?? -1;
                appSettings.LastLoggedInCompanyId = companyId;
                appSettings.LastCompanyVersion = RENTADEXService.Instance.CompanyVersionNumber;
                appSettings.LastLoggedInUserId = RENTADEXService.Instance.LoggedInUserId;

                await MobileApp.CurrentApp.LogInUser(appSettings, shouldPerformFullSync);
            }
            else
            {
                if (appSettings.LoginMethod == LoginMethod_Auth0)
                {
                    await Auth0LoginHelper.LogoutAsync(auth0Service, appSettings);
                }
                else
                {
                    await LogoutAsync(appSettings);
                }
            }
        }

        /// <summary>
        /// Switch the company of the current user.
        /// </summary>
        /// <param name="userCompany">The user company indicating which company you want to switch to.</param>
        /// <param name="appSettings">Optional appSettings if already available.</param>
        /// <returns></returns>
        public static async Task SwitchCompany(UserCompany userCompany, IAppSettings appSettings = null)
        {
            if (appSettings == null)
            {
                appSettings = DependencyManager.GetService<IAppSettings>();
            }

            // A null result means the server refused the switch. In that case local data is left
            // untouched.
            var swappedCompanyId = await RENTADEXService.Instance.SwitchCompany(userCompany.Id);

            if (swappedCompanyId == null)
            {
                return;
            }

            // The local User row is needed to rebuild the login after the databases are deleted,
            // so the lookup must happen before DeleteDatabases.
            var userInfo = await DM.CDB.FindAsync<User>(appSettings.LastLoggedInUserId);

            if (userInfo == null)
            {
                return;
            }

            if (!CrossFileStorage.Current.Initialized)
            {
                MobileApp.CurrentApp.PerformInitalizeForFileStorage();
            }

            DatabaseHelper.Instance.Dispose();

            await DM.DeleteDatabases();
            // The new company's version, which the deletion cleared, as the Auth0 login stores it.
            appSettings.LastCompanyVersion = swappedCompanyId.CompanyVersionNumber;
            await InitializeCompanySelection(appSettings, userCompany.Id, appSettings.SessionToken, userInfo.Id, userInfo.EmailAddress,
                userInfo.FirstName, userInfo.LastName);
        }

        private static async Task<List<ServiceTech>> GetTechsOnline(int employeeId)
        {
            // Only active, non-deleted techs for this employee are fetched.
            var test = $"{nameof(ServiceTech)}?$filter={nameof(ServiceTech.EmployeeId)} eq {employeeId} and {nameof(ServiceTech.IsActive)} eq true and {nameof(ServiceTech.IsDeleted)} eq false";

            var response = await RENTADEXService.Instance.RENTADEXGetAll<ServiceTech>(test);

            var techs = response.SelectMany(x => x.Data.Results).ToList();

            // Only the local techs of this employee are replaced. Techs stored for other employees
            // are kept.
            await DM.CDB.RunInTransactionAsync(c =>
                                   {
                                       c.Execute($"DELETE FROM {nameof(ServiceTech)} WHERE {nameof(ServiceTech.EmployeeId)} = {employeeId}");
                                       c.InsertOrReplaceAll(techs);
                                   });

            return techs;
        }

        /// <summary>
        /// Goes online via the last logged in tech, company, and user by performing the proper steps to verify if the users token can be used.
        /// </summary>
        /// <param name="appSettings">IAppSettings with valid logged in data.</param>
        /// <returns>True if the token and url still works, false if not.</returns>
        public static async Task<bool> GoOnline(IAppSettings appSettings)
        {
            if (string.IsNullOrEmpty(appSettings.IdentityToken) || string.IsNullOrEmpty(appSettings.AccessToken))
            {
                return false;
            }

            var isAuth0Enabled = await Auth0LoginHelper.CheckIfAuth0Enabled(appSettings);
            var iToken = GetIdentityToken(appSettings.IdentityToken, isAuth0Enabled);
            var aToken = GetAccessToken(appSettings.AccessToken, isAuth0Enabled);

            appSettings.SessionExpirationDate = aToken.ExpirationTime;

            // Auth0 tokens carry no company version or company id, so the values saved at the last
            // login are used instead.
            var version = isAuth0Enabled ? appSettings.LastCompanyVersion : ((IdentityToken)iToken).CompanyVersion;
            var companyId = isAuth0Enabled ? appSettings.LastLoggedInCompanyId : ((IdentityToken)iToken).CID;

            InitializeRENTADEXService(appSettings.Url, version, aToken.SessionToken, appSettings.AccessToken, companyId);
            RENTADEXService.Instance.ServiceTechId = appSettings.LastLoggedInTechId;
            var response = await RENTADEXService.Instance.GetCompanySystemVersion();

            // The token counts as usable only if the server answers this version request with no
            // general errors.
            return response != null && response.HasGeneralErrors == false;
        }

        /// <summary>
        /// Logs out the current user by clearing user data and navigate back to login page.
        /// </summary>
        /// <param name="appSettings">IAppSettings to use for clear user data, will be set if null.</param>
        /// <returns>Async task.</returns>
        public static async Task LogoutAsync(IAppSettings appSettings = null)
        {
            if (appSettings == null)
            {
                appSettings = DependencyManager.GetService<IAppSettings>();
            }

            if (await Auth0LoginHelper.CheckIfAuth0Enabled(appSettings))
            {
                await Auth0LoginHelper.LogoutAsync(null, appSettings);
                return;
            }

            var prefix = "identity";

            if (AppInfo.Name.Contains("PULSE"))
            {
                prefix = @"identity/brand/brimetopulse";
            }
            
            // The end-session URL is built only when the device is online and an identity token
            // exists. Otherwise the login page receives an empty URL and skips the server logout.
            var logoutUrl = ConnectivityHelper.Instance.IsOnline && !string.IsNullOrWhiteSpace(appSettings.IdentityToken)
                                ? $"{appSettings.Url.SmartFormatUrl()}/{prefix}/connect/endsession?id_token_hint={appSettings.IdentityToken}" +
                                  $"&post_logout_redirect_uri={appSettings.LogoutRedirectURL}"
                                : string.Empty;

            var viewModel = new SSOLoginViewModel(appSettings, logoutUrl);

            // User data is cleared after the logout URL is built, because the URL needs the
            // identity token that this call may remove.
            MobileApp.CurrentApp.ClearUserData(appSettings, false);

            if (Device.RuntimePlatform == Device.UWP)
            {
                RENTADEXService.Instance.RestartClient();
            }

            MobileApp.CurrentApp.MainPage = new PelravelNavigationPage(ViewFactory.CreatePage(viewModel));
        }

        /// <summary>
        /// Decodes the passed in web token.
        /// </summary>
        /// <param name="rawToken">Raw token to decode.</param>
        /// <returns>String with decoded raw web token.</returns>
        public static string DecodeToken(string rawToken)
        {
            // Only the second dot-separated segment (the payload) is decoded; a token with no dot
            // throws IndexOutOfRangeException here, which GetAccessToken catches but
            // GetIdentityToken does not.
            var encodedToken = rawToken.Split('.')[1];
            // JWT segments use base64url, so '-' and '_' are mapped back to '+' and '/' before
            // Convert.FromBase64String can read them.
            encodedToken = encodedToken.Replace('-', '+');
            encodedToken = encodedToken.Replace('_', '/');

            // Base64url drops the '=' padding, so the length is restored to a multiple of 4. For
            // example, a 10-character payload (10 % 4 = 2) gets "==", and an 11-character one gets
            // "=".
            switch (encodedToken.Length % 4)
            {
                case 0:
                    break;

                // A remainder of 1 cannot come from valid base64, so nothing is added and
                // FromBase64String throws FormatException.
                case 1:
                    break;

                case 2:
                    encodedToken += "==";
                    break;

                case 3:
                    encodedToken += "=";
                    break;
            }

            var decodedBytes = Convert.FromBase64String(encodedToken);
            // Parsing through JObject rejects a payload that is not JSON and re-serializes it into
            // the indented text that the Deserialize methods receive.
            return JObject.Parse(Encoding.UTF8.GetString(decodedBytes, 0, decodedBytes.Count())).ToString();
        }

        /// <summary>
        /// Deserializes and returns the encoded identity token into an IdentityToken object.
        /// </summary>
        /// <param name="encryptedToken">Web token to decode and deserialize.</param>
        public static IIdentityToken GetIdentityToken(string encryptedToken, bool isAuth0Enabled = false)
        {
            if (string.IsNullOrWhiteSpace(encryptedToken))
            {
                return null;
            }

            var decodedRawToken = DecodeToken(encryptedToken);

            if (isAuth0Enabled)
            {
                return Auth0IdentityToken.Deserialize(decodedRawToken);
            }

            return IdentityToken.Deserialize(decodedRawToken);
        }

        /// <summary>
        /// Deserializes and returns the encoded access token into an AccessToken object.
        /// </summary>
        /// <param name="encryptedToken">Web token to decode and deserialize.</param>
        public static IAccessToken GetAccessToken(string encryptedToken, bool isAuth0Enabled = false)
        {
            if (string.IsNullOrWhiteSpace(encryptedToken))
            {
                return null;
            }

            try
            {
                var decodedRawToken = DecodeToken(encryptedToken);
                var token = isAuth0Enabled ? (IAccessToken)Auth0AccessToken.Deserialize(decodedRawToken) : AccessToken.Deserialize(decodedRawToken);
                return token;
            }
            catch
            {
                // If the value cannot be decoded as a JWT, the whole raw string becomes the
                // session token. So GetAccessToken never throws for non-empty input. Note that a
                // stored access token starts with "Bearer ", and that whole string is what gets
                // split here.
                return new AccessToken
                       {
                           SessionToken = encryptedToken
                       };
            }
        }

        public static async Task<bool> CollectSettingsRightsAndUDFs(int techId, IAppSettings appSettings, CancellationToken token = default)
        {
            var haveCollectedSettings = appSettings.UseNewSync ?
                await NewSyncCollectSettingsRightsAndUDFs(techId, appSettings, token) :
                await PreNewSyncCollectSettingsRightsAndUDFs(techId, appSettings, token);

            return haveCollectedSettings;
        }

        /// <summary>
        /// Collect settings, rights, and UDFs after logging in.
        /// </summary>
        /// <param name="techId">Id of tech to sync information for.</param>
        /// <param name="appSettings">App settings to determine vista status.</param>
        /// <returns>Whether or not we were able to sync successfully.</returns>
        public static async Task<bool> NewSyncCollectSettingsRightsAndUDFs(int techId, IAppSettings appSettings, CancellationToken token = default)
        {
            var retval = true;

            try
            {
                // Get UDFs on our login.
                await SyncDataController.Instance.CollectAndSaveUserDefinedFieldsAndValues(token);
                await SyncDataController.Instance.SyncFieldVisibilitySettings(token);
                await SyncDataController.Instance.SyncOptionsAndSettings(token);
                await SyncDataController.Instance.GetAndSaveTechEventTypes();

                // If the company is using options
                await SettingsAbstraction.ReloadSettings();

                // The server settings can turn off the new sync. The local flag and the request
                // header are then switched back to the old sync for later requests.
                if (appSettings.UseNewSync && !SettingsAbstraction.Instance.MobileEnableNewSync)
                {
                    appSettings.UseNewSync = false;
                    RENTADEXService.Instance.ResetNewSyncHeader(appSettings);
                }

                // If no CompanyUser row exists, compUser is null and the roles branch throws. The
                // catch below then turns that into a failed login.
                var compUser = await DM.CDB.FindWithQueryAsync<CompanyUser>(
                               $"SELECT {nameof(CompanyUser.Id)} FROM {nameof(CompanyUser)} WHERE {nameof(CompanyUser.UserId)} = {RENTADEXService.Instance.LoggedInUserId}");
                PermissionManager.Instance.ShouldUseOptions = !SettingsAbstraction.Instance.UseRolesAndRightsConfiguration;

                // If the company is using roles and rights
                if (!PermissionManager.Instance.ShouldUseOptions)
                {
                    await SyncDataController.Instance.CollectAndSaveCompanyUserRole(compUser.Id, token);
                    await SyncDataController.Instance.CollectAndSaveRolesRights(RENTADEXService.Instance.CompanyId.GetValueOrDefault(), token);
                }

                // Immediately grab vista SM Co now for if this user is using vista smco as its source of truth,
                // the app won't work without it, so we need to mess with the user now
                if (SettingsAbstraction.Instance.IsVista)
                {
                    retval = await SyncDataController.Instance.RefreshVistaCompanyInfo(appSettings, techId);

                    if (retval == false)
                    {
                        await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning, LLR.Instance.MobileLoginFailedNoVistaSMCoMessage, LLR.Instance.Ok);
                    }
                }
            }
            catch (Exception ex)
            {
                CrossAnalytics.Current.Report(ex, ExceptionLevel.Normal);
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning, LLR.Instance.MobileLoginFailedTryAgainMessage, LLR.Instance.Ok);
                retval = false;
            }

            return retval;
        }

        /// <summary>
        /// Collect settings, rights, and UDFs after logging in.
        /// </summary>
        /// <param name="techId">Id of tech to sync information for.</param>
        /// <param name="appSettings">App settings to determine vista status.</param>
        /// <returns>Whether or not we were able to sync successfully.</returns>
        public static async Task<bool> PreNewSyncCollectSettingsRightsAndUDFs(int techId, IAppSettings appSettings, CancellationToken token = default)
        {
            try
            {
                // Get UDFs on our login.
                var udfTask = RENTADEXService.Instance.RENTADEXGetAll<UserDefinedField>("UserDefinedField?$select=*,UserDefinedType/CodeNumber&$expand=UserDefinedType&$filter=ShowOnMobile eq true");
                var listTask = RENTADEXService.Instance.RENTADEXGetAll<UserDefinedList>("UserDefinedList?$expand=UserDefinedListValue");

                var optionsChain = new OptionsAndSettingsSyncChain(SyncChainIdentifier.OptionsAndSettings);
                var rolesChain = new RolesAndRightsSyncChain(SyncChainIdentifier.RolesAndRights);

                // The options chain and both UDF requests run together. The roles chain runs only
                // after they finish.
                await Task.WhenAll(optionsChain.Execute(token), udfTask, listTask);
                await rolesChain.Execute(token);

                var userDefinedFields = (await udfTask).SelectMany(x => x.Data.Results).ToList();

                foreach (var udf in userDefinedFields)
                {
                    udf.Type = udf.UserDefinedType?.CodeNumber;
                }

                // Failure is returned only when both the list responses and the field responses
                // are all empty. If only one of them is empty, the next SelectMany throws on a
                // null Data value, and the catch handles it.
                if ((await listTask).All(x => x.Data == null))
                {
                    if ((await udfTask).All(x => x.Data == null))
                    {
                        return false;
                    }
                }

                var userDefinedLists = (await listTask).SelectMany(x => x.Data.Results).ToList();
                var userDefinedListValues = userDefinedLists.SelectMany(x => x.UserDefinedListValue);

                void UdfRunInTransaction(SQLiteConnection c)
                {
                    c.DeleteAll<UserDefinedField>();
                    c.InsertOrReplaceAll(userDefinedFields);
                    c.InsertOrReplaceAll(userDefinedLists);
                    c.InsertOrReplaceAll(userDefinedListValues);
                    // The IsDeleted rows are removed after the insert, so deleted fields sent by
                    // the server are never stored.
                    c.Execute($"DELETE FROM {nameof(UserDefinedField)} WHERE {nameof(UserDefinedField.IsDeleted)} = 1");
                }

                await DM.CDB.RunInTransactionAsync(UdfRunInTransaction);

                await SettingsAbstraction.ReloadSettings();
                PermissionManager.Instance.ShouldUseOptions = !SettingsAbstraction.Instance.UseRolesAndRightsConfiguration;

                // Immediately grab vista SM Co now for if this user is using vista smco as its source of truth,
                // the app won't work without it, so we need to mess with the user now
                if (SettingsAbstraction.Instance.IsVista)
                {
                    var allVistaCompanyInfo = new List<VistaCompanyInfo>();
                    var vciOds = await RENTADEXService.Instance.RENTADEXGetAll<VistaCompanyInfo>("VistaCompanyInfo");

                    foreach (var vistaCompanyInfo in vciOds)
                    {
                        if (vistaCompanyInfo.HasRequestFailed(out var vciResults))
                        {
                            return false;
                        }

                        allVistaCompanyInfo.AddRange(vciResults);
                    }

                    // When the server returns no company info rows, the stored rows and the login
                    // company info stay as they were, and the login continues.
                    if (allVistaCompanyInfo?.Count > 0)
                    {
                        await DM.CDB.DeleteAllAsync<VistaCompanyInfo>();
                        await DM.CDB.InsertOrReplaceAllAsync(allVistaCompanyInfo);

                        // The current SM company is found by joining on the local ServiceTech row
                        // for this tech, so GetTechsOnline must already have stored the tech.
                        var currentSmCo = await DM.CDB.FindWithQueryAsync<VistaCompanyInfo>(string.Format(
                                              @"SELECT vci.* FROM {0} AS vci INNER JOIN {1} AS st ON vci.{2} = st.{3}
                            WHERE st.{4} = {5}", nameof(VistaCompanyInfo), nameof(ServiceTech), nameof(VistaCompanyInfo.VistaSMCo),
                                              nameof(ServiceTech.VistaSMCo), nameof(ServiceTech.Id), techId));

                        if (currentSmCo == null)
                        {
                            await
                                FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning, LLR.Instance.MobileLoginFailedNoVistaSMCoMessage,
                                    LLR.Instance.Ok);
                            return false;
                        }

                        appSettings.LoggedInVistaCompanyInfo = currentSmCo;
                    }
                }
            }
            catch (Exception ex)
            {
                CrossAnalytics.Current.Report(ex, ExceptionLevel.Normal);
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning, LLR.Instance.MobileLoginFailedTryAgainMessage, LLR.Instance.Ok);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Shortened version of available string to include the build string in the tile for the mobile app view and login.
        /// </summary>
        public static string AppVersionString => AppInfo.Version.ToString() + (Device.RuntimePlatform == Device.UWP ? "" : "." + AppInfo.BuildString);
    }
}
