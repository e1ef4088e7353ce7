/*
 * Drives a web-view sign-in page: CurrentURL is the address the web view shows, and the view's
 * navigation events come back through NavigationCommand. A navigation to the configured login
 * redirect is cancelled and handed to the login helper, while logout addresses reset the view to a
 * freshly generated login URL. UpdateVisibility chooses between the web view and a go-online
 * button from connectivity; it runs when the page appears and on each connectivity change while
 * the page is visible. Pressing back marks the app as logged in offline.
 */
using Common.Attributes;
using Common.Extensions;
using Common.Helpers;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using ViewModels;
using ViewModels.Infos;
using Xamarin.Essentials;
using Xamarin.Forms;
using Forms.Helpers;

namespace Forms.ViewModels
{
    /// <summary>
    /// Represents a page that enables users to login.
    /// </summary>
    [ViewType(typeof(Views.SSOLoginPage))]
    public class SSOLoginViewModel : PageViewModel<PageInfo>
    {
        private string _currentURL;
        private bool _isGoOnlineButtonVisible;
        private ICommand _pushSettingsCommand;

        public IAppSettings AppSettings { get; }

        /// <summary>
        /// An empty url makes the main constructor generate the default login URL.
        /// </summary>
        public SSOLoginViewModel(IAppSettings appSettings) : this(appSettings, String.Empty) { }

        /// <summary>
        /// Starts visible; UpdateVisibility switches it opposite to the go-online button.
        /// </summary>
        private bool _isWebViewVisible = true;

        /// <summary>
        /// A null or whitespace url is replaced with the generated login URL. The navigation and
        /// go-online commands are created here, while SettingsCommand is created on first access.
        /// </summary>
        public SSOLoginViewModel(IAppSettings appSettings, string url) : base(DependencyManager.GetInfo(x => x.CreatePage()))
        {
            AppSettings = appSettings;

            if (String.IsNullOrWhiteSpace(url))
            {
                url = LoginHelper.GenerateURL(appSettings);
            }

            SetTitle(AppInfo.Name);
            CurrentURL = url;
            NavigationCommand = new AsyncRelayCommand(ExecuteNavigationCommandAsync);
            GoOnlineCommand = new AsyncRelayCommand(ExecuteGoOnlineCommandAsync);
        }

        public string CurrentURL
        {
            get => _currentURL;
            set => SetProperty(ref _currentURL, value);
        }

        public bool IsWebViewVisible
        {
            get => _isWebViewVisible;
            set => SetProperty(ref _isWebViewVisible, value);
        }

        public bool IsGoOnlineButtonVisible
        {
            get => _isGoOnlineButtonVisible;
            set => SetProperty(ref _isGoOnlineButtonVisible, value);
        }

        public ICommand NavigationCommand { get; }
        /// <summary>
        /// Receives both navigating and navigated arguments; candidate is non-null only for
        /// navigating ones, the only kind that can be cancelled.
        /// </summary>
        public async Task ExecuteNavigationCommandAsync(object parameter, CancellationToken token = default)
        {
            if (!(parameter is WebNavigationEventArgs args)) return;

            string url = args.Url;

            var candidate = args as WebNavigatingEventArgs;

            // Prefix match, so any URL beginning with the configured redirect, including appended
            // parameters, is treated as a sign-in result.
            if (url.StartsWith(AppSettings.LoginRedirectURL))
            {
                //If this is a WebNavigationEvent we want to cancel the event and process our URL

                if (candidate != null)
                    candidate.Cancel = true;

                await LoginHelper.ProcessURL(url);
            }
            else if (candidate != null && url.Contains("Mobile/Logout") && !url.Contains("endsession") || candidate == null && url.StartsWith(AppSettings.LogoutRedirectURL) || (Device.RuntimePlatform == "UWP" && url.EndsWith(@"connect/undefined/Mobile/Logout")))
            {
                // Reached in three cases, since && binds tighter than ||: a pending navigation to
                // a Mobile/Logout path that is not an endsession call, a completed navigation
                // starting with the logout redirect, or on UWP a URL ending in the undefined
                // Mobile/Logout path.
                CurrentURL = LoginHelper.GenerateURL(AppSettings, true);
            }
        }

        public ICommand GoOnlineCommand { get; }

        /// <summary>
        /// Same token-gated online check as the login page, but with no IsLoading guard; on success
        /// a fresh URL is generated with true and the web view is shown, otherwise an alert is
        /// displayed.
        /// </summary>
        public async Task ExecuteGoOnlineCommandAsync(object parameter, CancellationToken token = default)
        {
            var isOnline = ConnectivityHelper.Instance.IsOnline;

            if (!string.IsNullOrEmpty( AppSettings.IdentityToken) && !string.IsNullOrEmpty( AppSettings.AccessToken))
            {
                isOnline = await MobileApp.CurrentApp.GoOnline(false);
            }

            if (isOnline)
            {
                CurrentURL = LoginHelper.GenerateURL(AppSettings, true);
                await UpdateVisibility(true);
            }
            else
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileCannotComplete, LLR.Instance.MobileCannotAccessServer, LLR.Instance.Ok);
            }
        }


        public ICommand SettingsCommand => _pushSettingsCommand ?? (_pushSettingsCommand = new AsyncRelayCommand(PushSettingsAsync));


        /// <summary>
        /// Same flow as the login page's settings command: reload settings when not logged in, then
        /// push the settings page.
        /// </summary>
        private async Task PushSettingsAsync(CancellationToken token = default)
        {
            if (IsLoading) return;

            IsLoading = true;

            var vm = new SettingsViewModel();

            if (!vm.IsLoggedIn)
            {
                var appSettings = DependencyManager.GetService<IAppSettings>();
                if (!string.IsNullOrWhiteSpace(appSettings.DatabaseFileName))
                {
                    await LoginHelper.AttemptToAccessDatabases(appSettings, true);
                }


                await SettingsAbstraction.ReloadSettings();
            }


            await FormsNavigator.Instance.PushAsync(ViewFactory.CreatePage(vm));
            IsLoading = false;
        }


        public override async Task OnViewAppearing()
        {
            await base.OnViewAppearing();

            // Visibility is set from the cached connectivity state before subscribing, so the page
            // starts consistent with the network.
            await UpdateVisibility(ConnectivityHelper.Instance.IsOnline);

            Connectivity.ConnectivityChanged += OnConnectivityChanged;


            if (AppSettings.DisplayAdditionalSettingsOptions)
            {
                // A URL is kept only if it contains endsession and starts with the configured Url;
                // otherwise it is regenerated, passing true when no access token is stored. A null
                // CurrentURL compares as null, not false, so it is left as is.
                if (CurrentURL?.Contains("endsession") == false || CurrentURL?.StartsWith(AppSettings.Url) == false)
                {
                    CurrentURL = LoginHelper.GenerateURL(AppSettings, String.IsNullOrEmpty(AppSettings.AccessToken));
                }
            }
        }

        /// <summary>
        /// async void because it is an event handler; it awaits the visibility update, including
        /// its half-second delay.
        /// </summary>
        private async void OnConnectivityChanged(object sender, ConnectivityChangedEventArgs args)
        {
            await UpdateVisibility(args.NetworkAccess == NetworkAccess.Internet);
        }

        private async Task UpdateVisibility(bool isConnected)
        {
            if (isConnected)
            {
                // Unlike OnViewAppearing, a null CurrentURL is regenerated here because null !=
                // true; the URL survives only if it contains endsession and starts with the
                // configured Url.
                if (CurrentURL?.Contains("endsession") != true || CurrentURL?.StartsWith(AppSettings.Url) != true)
                {
                    CurrentURL = LoginHelper.GenerateURL(AppSettings);
                }
                await Task.Delay(500); //Give the page just a little more time to navigate to the login page.
                IsWebViewVisible = true;
                IsGoOnlineButtonVisible = false;
            }
            else
            {
                // Offline, the URL is cleared and the go-online button replaces the web view.
                CurrentURL = null;
                IsWebViewVisible = false;
                IsGoOnlineButtonVisible = true;
            }
        }

        public override Task OnViewDisappearing()
        {
            Connectivity.ConnectivityChanged -= OnConnectivityChanged;

            return base.OnViewDisappearing();
        }

        public override Task OnBackPressed()
        {
            // Leaving with back flags the app as logged in offline before the base handling runs.
            MobileApp.CurrentApp.LoggedInOffline = true;
            return base.OnBackPressed();
        }
    }
}
