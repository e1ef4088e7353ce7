/*
 * Backs the login page: three lazily created async commands open settings, start a sign-in and
 * re-check the server connection, while IsOnlineAvailable tracks network state for the view. Each
 * command returns at once if IsLoading is already set, sets it while it works and clears it when
 * done, so only one of them runs at a time. OnViewAppearing seeds IsOnlineAvailable from the
 * connectivity helper and subscribes to platform connectivity changes, and OnViewDisappearing
 * unsubscribes, so the handler only updates the flag while the page is shown.
 */
using Common.Attributes;
using Common.Extensions;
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
    /// Represents a page that enables users to login
    /// as well as view the app version.
    /// </summary>
    [ViewType(typeof(Views.LoginPage))]
    class LoginPageViewModel : PageViewModel<PageInfo>
    {
        #region Private Fields

        /// <summary>
        /// Read once when the type is first used and appended after the localized version label in
        /// CurrentVersion.
        /// </summary>
        static readonly string CurrentAppVersion = LoginHelper.AppVersionString;

        static readonly int DelayInMillis = 5000;

        private bool _isOnlineAvailable;
        private ICommand _viewSettingsCommand;
        private ICommand _loginCommand;
        private ICommand _goOnlineCommand;

        #endregion Private Fields

        #region Public Properties

        public Common.Helpers.IAppSettings AppSettings { get; set; }
        public string FullUrl { get; set; }
        public bool IsOnlineAvailable
        {
            get => _isOnlineAvailable;
            set => SetProperty(ref _isOnlineAvailable, value);
        }
        
        /// <summary>
        /// Created on first access and cached, so bindings keep getting the same command instance.
        /// </summary>
        public ICommand ViewSettingsCommand => _viewSettingsCommand ?? (_viewSettingsCommand = new AsyncRelayCommand(PushSettingsAsync));

        public ICommand LoginCommand => _loginCommand ?? (_loginCommand = new AsyncRelayCommand(Login));

        public ICommand GoOnlineCommand => _goOnlineCommand ?? (_goOnlineCommand = new AsyncRelayCommand(GoOnline));

        /// <summary>
        /// Built once per instance as the localized version label, a space, then the app version
        /// string.
        /// </summary>
        public string CurrentVersion { get; } =
            $"{Common.Helpers.LLR.Instance.Version} {CurrentAppVersion}";

        #endregion Public Properties

        #region Protected Constructors

        /// <summary>
        /// The base page info comes from the dependency manager; IsLoading is cleared so the
        /// commands are usable from the start.
        /// </summary>
        public LoginPageViewModel(Common.Helpers.IAppSettings appSettings) : base(Common.Helpers.DependencyManager.GetInfo(x => x.CreatePage()))
        {
            AppSettings = appSettings;

            SetTitle(AppInfo.Name);
            IsLoading = false;
        }

        #endregion Protected Constructors

        #region Private Methods

        /// <summary>
        /// When no user is logged in, this first tries to open the configured database (only if a
        /// file name is set) and reloads settings, so the settings page it pushes shows current
        /// values.
        /// </summary>
        private async Task PushSettingsAsync(CancellationToken token = default)
        {
            if (IsLoading) return;

            IsLoading = true;

            var vm = new SettingsViewModel();

            if (!vm.IsLoggedIn)
            {
                // Resolved from the dependency manager here rather than taken from the AppSettings
                // property.
                var appSettings = Common.Helpers.DependencyManager.GetService<Common.Helpers.IAppSettings>();
                if (!String.IsNullOrWhiteSpace(appSettings.DatabaseFileName))
                {
                    await LoginHelper.AttemptToAccessDatabases(appSettings, true);
                }

                await Common.Helpers.SettingsAbstraction.ReloadSettings();
            }

            await FormsNavigator.Instance.PushAsync(ViewFactory.CreatePage(vm));
            IsLoading = false;
        }


        /// <summary>
        /// Starts from the cached connectivity flag, and only when both identity and access tokens
        /// are present asks the app to go online and uses that result instead. Success sets
        /// IsOnlineAvailable; failure shows a cannot-reach-server alert. The flag is never cleared
        /// here.
        /// </summary>
        public async Task GoOnline(object parameter, CancellationToken token = default)
        {
            if (IsLoading) return;

            IsLoading = true;

            var isOnline = Common.Helpers.ConnectivityHelper.Instance.IsOnline;

            if (!string.IsNullOrEmpty( AppSettings.IdentityToken) && !string.IsNullOrEmpty( AppSettings.AccessToken))
            {
                isOnline = await MobileApp.CurrentApp.GoOnline(false);
            }


            if (isOnline)
            {
                IsOnlineAvailable = true;
            }
            else
            {
                await FormsDialoger.Instance.DisplayAlert(Common.Helpers.LLR.Instance.MobileCannotComplete, Common.Helpers.LLR.Instance.MobileCannotAccessServer, Common.Helpers.LLR.Instance.Ok);
            }
            IsLoading = false;
        }

        #endregion Private Methods

        #region Protected Methods
        /// <summary>
        /// Hands the whole sign-in to the login helper with two null arguments, behind the same
        /// IsLoading guard as the other commands.
        /// </summary>
        private async Task Login(CancellationToken token = default)
        {
            if (IsLoading) return;

            IsLoading = true;

            await Auth0LoginHelper.LoginAsync(null, null);

            IsLoading = false;
        }

        #endregion Protected Methods

        #region Public Methods

        public override async Task OnViewAppearing()
        {
            await base.OnViewAppearing();

            // Seeded here because the change event only reports later transitions.
            IsOnlineAvailable = Common.Helpers.ConnectivityHelper.Instance.IsOnline;

            Connectivity.ConnectivityChanged += OnConnectivityChanged;

            // Raised explicitly so the view re-reads IsLoading when the page reappears.
            OnPropertyChanged(nameof(IsLoading));
        }

        public override Task OnViewDisappearing()
        {
            // Pairs with the subscription in OnViewAppearing; without it each appearance would add
            // another handler.
            Connectivity.ConnectivityChanged -= OnConnectivityChanged;

            return base.OnViewDisappearing();
        }

        private void OnConnectivityChanged(object sender, ConnectivityChangedEventArgs args)
        {
            // Only full internet access counts, so constrained, local-only or unknown access sets
            // the flag to false.
            IsOnlineAvailable = args.NetworkAccess == NetworkAccess.Internet;
        }
        #endregion Public Methods
    }
}
