/*
 * Drives a modal page that runs a data sync and reports its progress through a single status
 * string. Construction subscribes the view model to either the new or the old sync engine, based
 * on the UseNewSync setting. Release unsubscribes from the engine the same setting selects.
 * Showing the page runs RunSync: it awaits an optional preliminary task, runs the chosen sync, and
 * starts an optional after-sync task only if no failure was reported. The engine's subscriber
 * callbacks set the status text. Each text change recomputes the syncing and retry flags, and the
 * completion text may dismiss the page after two seconds. A shared success flag links the failure
 * callbacks, EndedSync and the after-sync start, and Retry resets that flag before syncing again.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Common;
using Common.Attributes;
using static Common.Database.DM;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.Sync;
using Forms.Views;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using Xamarin.Forms;

namespace Forms.ViewModels
{
    [ViewType(typeof(SyncingPage))]
    public class SyncingViewModel : global::ViewModels.PageViewModel<global::ViewModels.Infos.PageInfo>, ISyncSubscriber
    {
        Task _preliminaryTask;
        Task _afterSyncTask;
        private string _importantMessageToDisplay;
        private bool _isSyncing;
        private bool _isRetryAvailable;
        private Command _dismissCommand;
        private Command _retryCommand;
        private string _syncStatusText = string.Empty;
        private bool _isDismissVisible = true;
        /// <summary>
        /// Starts true. Failure callbacks set it to false, and only Retry sets it back to true.
        /// </summary>
        private bool _syncCompletedSuccessfully = true;

        public SyncingViewModel(System.Threading.Tasks.Task preliminaryTask = null) : base(DependencyManager.GetInfo((x) => x.CreatePage()))
        {
            _preliminaryTask = preliminaryTask;

            // Release reads the same setting to choose what to unsubscribe from, so the setting
            // must not change while this instance is alive.
            if (DependencyManager.GetService<IAppSettings>().UseNewSync)
            {
                SyncDataController.Instance.Subscribe(this);
            }
            else
            {
                MainSync.Instance.Subscribe(this);
            }
        }
        
        /// <summary>
        /// The after-sync task is started, not awaited, after a successful sync, so it must be
        /// passed in unstarted; a started task would throw on Start and be reported as a sync
        /// failure.
        /// </summary>
        public SyncingViewModel(Task afterSyncTask, bool isDismissAvailable, Task preliminaryTask = null, string message = null) : this(preliminaryTask)
        {
            _isDismissVisible = isDismissAvailable;
            _afterSyncTask = afterSyncTask;
            _importantMessageToDisplay = message;
        }

        protected override void ReleaseManagedResources()
        {
            if (DependencyManager.GetService<IAppSettings>().UseNewSync)
            {
                SyncDataController.Instance.Unsubscribe(this);
            }
            else
            {
                MainSync.Instance.Unsubscribe(this);
            }

            base.ReleaseManagedResources();
        }

        /// <summary>
        /// Static, so the value is shared by every instance: false while a syncing page is shown
        /// and true after one disappears.
        /// </summary>
        public static bool ShouldDisplayCompleteNotification { get; set; }

        public bool IsSyncing
        {
            get => _isSyncing;
            set => SetProperty(ref _isSyncing, value);
        }

        public bool IsRetryAvailable
        {
            get => _isRetryAvailable;
            set => SetProperty(ref _isRetryAvailable, value);
        }

        public string SyncStatusText
        {
            get => _syncStatusText;
            set => SetProperty(ref _syncStatusText, value, OnSyncStatusTextChanged);
        }

        private void OnSyncStatusTextChanged(string newValue)
        {
            // IsSyncing needs an exact match. Retry availability uses Contains, because the
            // no-internet message may be prefixed by the important message and a blank line.
            IsSyncing = newValue.Equals(LLR.Instance.MobileSyncing);
            IsRetryAvailable = newValue.Contains(LLR.Instance.MobileNoInternetForSyncMessage);
            if (newValue.Equals(LLR.Instance.MobileSyncingCompletedTitle))
            {
                OnPropertyChanged(nameof(SyncStatusText));
                if (IsDismissVisible)
                {
                    // The delay is not awaited. The dismiss runs on the main thread about 2000 ms
                    // later, and only when dismiss was allowed.
                    Task.Delay(2000).ContinueWith((arg) => Device.BeginInvokeOnMainThread(async () => await DismissSyncModal()));
                }
            }
        }

        public bool IsDismissVisible
        {
            get => _isDismissVisible;
            set => SetProperty(ref _isDismissVisible, value);
        }

        public Command DismissCommand => _dismissCommand ?? (_dismissCommand = new Command(ExecuteDismissCommand));

        private void ExecuteDismissCommand()
        {
            AsyncHelper.RunAsync(() => DismissSyncModal());
        }

        public Command RetryCommand => _retryCommand ?? (_retryCommand = new Command(ExecuteRetryCommand));

        private void ExecuteRetryCommand()
        {
            AsyncHelper.RunAsync(ExecuteRetryCommandAsync);
        }

        private async Task ExecuteRetryCommandAsync()
        {
            // Clearing a recorded failure lets this run report completion and start the after-sync
            // task again.
            _syncCompletedSuccessfully = true;
            await RunSync();
        }

        private async Task RunSync()
        {
            if (ConnectivityHelper.Instance.IsOnline)
            {
                try
                {
                    if (_preliminaryTask != null)
                    {
                        SyncStatusText = LLR.Instance.MobileSyncing;
                        // Awaiting a task that has already finished returns at once or rethrows
                        // its exception, so a retry does not run the preliminary work a second
                        // time.
                        await _preliminaryTask;
                    }

                    if (DependencyManager.GetService<IAppSettings>().UseNewSync)
                    {
                        await SyncDataController.Instance.RunTransactionalDataSync(MobileApp.CurrentApp.CurrentTechId);
                    }
                    else
                    {
                        await MainSync.Instance.Run(CancellationToken.None);
                    }

                    // Subscriber callbacks raised during the sync may have cleared this flag, even
                    // when the sync call itself returned normally.
                    if (_syncCompletedSuccessfully)
                    {
                        _afterSyncTask?.Start();
                    }
                }
                catch (Exception)
                {
                    // Exceptions from the preliminary task, the sync or the after-sync Start all
                    // end here as a failure status.
                    HandleSyncIssue();
                }
            }
            else
            {
                string astring = string.Empty;
                if (!string.IsNullOrWhiteSpace(_importantMessageToDisplay))
                {
                    astring = _importantMessageToDisplay + "\n\n";
                }

                // No sync is attempted. The text contains the no-internet message, so
                // OnSyncStatusTextChanged turns retry on.
                SyncStatusText = astring + LLR.Instance.MobileNoInternetForSyncMessage;
            }
        }

        private async Task DismissSyncModal()
        {
            // While the app is asleep nothing is popped, and IsDismissVisible keeps its value.
            if (!MobileApp.CurrentApp.AppSleeping)
            {
                if (Device.RuntimePlatform != Device.iOS)
                {
                    // Off iOS, the top page of the detail navigation stack is popped first, then
                    // the modal.
                    await (MobileApp.CurrentApp.GetDetailPage() as NavigationPage).Navigation.PopAsync();
                    await MobileApp.CurrentApp.MainPage.Navigation.PopModalAsync(false);
                }
                else
                {
                    await MobileApp.CurrentApp.MainPage.Navigation.PopModalAsync(false);
                    // iOS Does not support the pop to root async method that is required if it is using an internal rentadex navigation page
                    await MobileApp.CurrentApp.GetDetailPage().Navigation.PopToRootAsync(false);
                }

                // Hidden after dismissal, so later completion text does not schedule another
                // dismiss.
                IsDismissVisible = false;
            }
        }

        public override async Task OnViewAppearing()
        {
            ShouldDisplayCompleteNotification = false;
            await RunSync();
        }

        public override Task OnViewDisappearing()
        {
            ShouldDisplayCompleteNotification = true;
            return base.OnViewDisappearing();
        }

        #region ISyncSubscriber Implementation

        public void StartedSync()
        {
            SyncStatusText = LLR.Instance.MobileSyncing;
        }

        public void EndedSync(bool hideNotification = false)
        {
            // The completion title is shown only when no failure was reported; that text also
            // triggers the automatic dismiss.
            if (_syncCompletedSuccessfully)
            {
                SyncStatusText = LLR.Instance.MobileSyncingCompletedTitle;
            }
        }

        public void FailedInvalidToken()
        {
            // The text is set before the flags because setting the text recomputes
            // IsRetryAvailable as false here; SetFlagsToFailure then turns it back on.
            SyncStatusText = LLR.Instance.MobileSyncFailedInvalidToken;
            SetFlagsToFailure(false);
        }

        public void SyncException(Exception e)
        {
            HandleSyncIssue();
        }

        public void SyncFailed()
        {
            HandleSyncIssue();
        }

        private void HandleSyncIssue()
        {
            string astring = string.Empty;
            if (!string.IsNullOrWhiteSpace(_importantMessageToDisplay))
            {
                astring = _importantMessageToDisplay + "\n\n";
            }

            // Connectivity is checked again at failure time, so losing the network mid-sync shows
            // the no-internet text and its retry path.
            SyncStatusText = astring + (!ConnectivityHelper.Instance.IsOnline ? LLR.Instance.MobileNoInternetForSyncMessage : LLR.Instance.MobileUnableToCompleteSync);
            SetFlagsToFailure(false);
        }

        public void AppBackgrounding()
        {
        }

        public void AppResuming()
        {
        }

        /// <summary>
        /// A null argument leaves the success flag unchanged; the callers here all pass false.
        /// </summary>
        private void SetFlagsToFailure(bool? isSuccessful = null)
        {
            IsSyncing = false;
            IsRetryAvailable = true;

            if (isSuccessful != null)
            {
                _syncCompletedSuccessfully = isSuccessful.Value;
            }
        }

        public void FailedRequest(FailedRequestException e)
        {
            // Null-conditional access gives placeholder text when the exception, its component or
            // its request attempt is missing.
            string component = e?.SyncComponent?.GetType()?.Name ?? "Unknown component";
            string attemptDescription = e?.RequestAttempt?.ToString() ?? "Unknown request info";
            var sb = new StringBuilder("####################");
            // The builder starts with the hash line and no newline, so this text follows the
            // hashes on the same line.
            sb.AppendLine("The following component had a problem " + component);
            sb.AppendLine("Here is some info about the request attempted:\n" + attemptDescription);
            sb.AppendLine("####################");
            var errorMessage = sb.ToString();
            // The report goes to analytics only outside debug builds.
            if (!EntityHelpers.IsDebug)
            {
                var eventProperties = new AnalyticsDataCollection
                {
                    { "Error Message", errorMessage }
                };
                CrossAnalytics.Current.Report(e, eventProperties, ExceptionLevel.Error);
            }
            // The alert is not awaited, and the sync flags and status text are left unchanged.
            FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning, "There was a problem syncing some of the " + e?.RequestAttempt?.EntityType + " data.", LLR.Instance.Ok);
        }

        #endregion
    }
}
