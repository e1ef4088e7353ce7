/*
 * Drives the app's side menu and the sync status shown in it. LoadData builds the menu cells from
 * permissions and settings, and OnMenuCellViewModelSelected turns a tap into a detail page or a
 * flow such as creating an order or appointment, opening the map, opening a URL or logging out.
 * The class subscribes itself to whichever sync engine AppSettings.UseNewSync selects, and the
 * engine's callbacks update the status text, color, local notifications and the sync-errors cell.
 * The start and finish times and the two failure flags are shared state: the callbacks set them
 * and GetSyncStatus reads them to build the status line. The subscriptions made in the constructor
 * are undone in ReleaseManagedResources.
 */
using Common;
using Common.Attributes;
using Common.Database;
using Common.Extensions;
using Common.Factory;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.Sync;
using Forms.Helpers;
using Forms.Providers;
using Forms.Views;
using Pelravel.CustomForms;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using Pelravel.Localization.Interfaces;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using ViewModels.Infos;
using System.Text;

namespace Forms.ViewModels
{
    /// <summary>
    /// Subscribing as ISyncSubscriber is what makes StartedSync, EndedSync, SyncFailed,
    /// FailedInvalidToken, FailedRequest, SyncException and the app lifecycle handlers below
    /// receive sync events once the constructor registers the instance.
    /// </summary>
    [ViewType(typeof(MenuPage))]
    public class MenuListViewModel : ListViewModel<ICellViewModel>, ISyncSubscriber
    {
        #region Fields

        /// <summary>
        /// The constructor subscribes and ReleaseManagedResources unsubscribes with this name, so
        /// both use the same constant.
        /// </summary>
        private const string NewDataAvailableEventName = "NewDataAvailable";

        /// <summary>
        /// Ids passed to the constructor. LoadData uses them to look up the tech and company names,
        /// the new engine's full sync uses the tech id, and so do the map view model and ShowMap.
        /// </summary>
        private int _currentTechId;
        private int _currentCompanyId;
        /// <summary>
        /// Set by the periodic service message and cleared when a manual sync goes ahead.
        /// </summary>
        private bool _newDataAvailabe;
        private ICommand _syncCommand;
        /// <summary>
        /// Set when a manual sync starts from an offline login. EndedSync, SyncException and the
        /// offline and maintenance exits clear it. While it is set, ExecuteSyncCommand returns
        /// without doing anything.
        /// </summary>
        private bool _attemptingLogin;
        private bool _isSyncing;
        /// <summary>
        /// Created on first need by UpdateSyncErrorCell and kept so later calls can retitle or
        /// remove the same cell.
        /// </summary>
        private MenuCellViewModel _syncErrorsCell;
        /// <summary>
        /// Set by FailedInvalidToken and SyncFailed just before they call EndedSync, and reset by
        /// StartedSync. GetSyncStatus checks the token flag before the request flag.
        /// </summary>
        private bool _failedBadToken;
        private bool _failedBadRequest;

        private string _syncStatus = LLR.Instance.TapToSync;
        private Color _syncColor = (Color)MobileApp.CurrentApp.Resources["ServiceProBlue"];
        /// <summary>
        /// Re-entrancy guard for ExecuteSyncCommand. It is separate from the bindable
        /// SyncButtonEnabled and is reset in that method's finally block.
        /// </summary>
        private bool _canExecute = true;
        private bool _syncButtonEnabled = true;
        /// <summary>
        /// DateTime.MinValue means "not yet" for both times. GetSyncStatus relies on that to pick
        /// the never-synced text.
        /// </summary>
        private DateTime _syncDate = DateTime.MinValue;
        private DateTime _finishedDate = DateTime.MinValue;
        /// <summary>
        /// Static, so all instances share it. It is keyed by the readable type name from
        /// GetReadableTypeName, and an entry stays true while a warning for that type is on screen.
        /// </summary>
        private static Dictionary<string, bool> _isDisplayingEntityDialog = new Dictionary<string, bool>();

        private Command _logoutCommand;
        /// <summary>
        /// Navigation stack depth recorded by ShowMap before the map is pushed. CurrentPage_Popped
        /// compares against it.
        /// </summary>
        private int _currentNavigationPageCount;
        private string _currentTech = string.Empty;
        private string _currentComp = string.Empty;
        private Command _aboutCommand;
        private ICommand _goHomeCommand;

        #endregion

        #region Constructor

        /// <summary>
        /// The base list gets its page info from DependencyManager. The constructor then subscribes
        /// to the new-data message and to the sync engine chosen by AppSettings.UseNewSync.
        /// </summary>
        public MenuListViewModel(int currentTechId, int currentCompanyId) : base(
            DependencyManager.GetInfo<CollectionPageInfo<ICellViewModel>>(x => x.CreateCollectionPage<ICellViewModel>()))
        {
            _currentTechId = currentTechId;
            _currentCompanyId = currentCompanyId;

            // The handler only changes the status text and flag. It does not start a sync, so the
            // user still has to tap.
            MessagingCenter.Subscribe<NewWorkPeriodicService>(this, NewDataAvailableEventName, nwps =>
            {
                SyncStatus = LLR.Instance.MobileNewData;
                NewDataIsAvailable = true;
            });

            _shouldByPassUWPThreadingOverride = true;

            // ReleaseManagedResources reads the same setting to choose which engine to unsubscribe
            // from.
            if (AppSettings.UseNewSync)
            {
                SyncDataController.Instance.Subscribe(this);
            }
            else
            {
                MainSync.Instance.Subscribe(this);
            }
        }

        /// <summary>
        /// Removes the message and engine subscriptions taken in the constructor, then lets the
        /// base release its own resources.
        /// </summary>
        protected override void ReleaseManagedResources()
        {
            MessagingCenter.Unsubscribe<NewWorkPeriodicService>(this, NewDataAvailableEventName);

            if (AppSettings.UseNewSync)
            {
                SyncDataController.Instance.Unsubscribe(this);
            }
            else
            {
                MainSync.Instance.Unsubscribe(this);
            }

            base.ReleaseManagedResources();
        }

        #endregion


        #region Properties

        public string SyncStatus
        {
            get => _syncStatus;
            set => SetProperty(ref _syncStatus, value);
        }

        public Color SyncColor
        {
            get => _syncColor;
            set => SetProperty(ref _syncColor, value);
        }

        public bool NewDataIsAvailable
        {
            get { return _newDataAvailabe; }
            set { SetProperty(ref _newDataAvailabe, value); }
        }

        /// <summary>
        /// Created once on first access and reused. AsyncRelayCommand runs ExecuteSyncCommand with
        /// a cancellation token.
        /// </summary>
        public ICommand SyncCommand => _syncCommand ?? (_syncCommand = new AsyncRelayCommand(ExecuteSyncCommand));

        /// <summary>
        /// Handles a manual sync tap. The checks run in order: the re-entrancy guard, the enabled
        /// flag, a login or sync already running, offline login or no connection, maintenance
        /// downtime. Only then does the selected engine run. Status changes during the run come
        /// back through StartedSync and EndedSync rather than from this method.
        /// </summary>
        public async Task ExecuteSyncCommand(CancellationToken token)
        {
            // A tap that arrives while an earlier invocation is still inside the try block is
            // dropped silently.
            if (!_canExecute)
            {
                return;
            }

            // When the button is disabled, the user gets an explanatory alert rather than a silent
            // ignore. _canExecute is still untouched at this point.
            if (!SyncButtonEnabled)
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.UnableToSync, LLR.Instance.UnableToSyncRightNow, LLR.Instance.Ok);
                return;
            }

            // Cleared before the try, so the finally block re-arms the command on every return
            // path and on exceptions.
            _canExecute = false;

            try
            {
                // Asks whichever engine is active whether it is already running, so a tap during
                // an automatic sync does nothing.
                var isSyncRunning = AppSettings.UseNewSync ? SyncDataController.Instance.SyncRunning : MainSync.Instance.SyncRunning;
                if (_attemptingLogin || isSyncRunning)
                {
                    return;
                }

                // After an offline login, a manual sync first has to log in. The flag blocks
                // further taps until the attempt ends or fails.
                if (MobileApp.CurrentApp.LoggedInOffline)
                {
                    _attemptingLogin = true;

                    SyncStatus = LLR.Instance.MobileAttemptLogin;
                    SyncColor = (Color)MobileApp.CurrentApp.Resources["ServiceProOrange"];
                }
                else if (!ConnectivityHelper.Instance.IsOnline)
                {
                    // Reached only when the session did not start offline. An offline-login
                    // session goes on to the sync attempt even while IsOnline is false.
                    await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileCannotAccessServer, LLR.Instance.MobileCannotSync, LLR.Instance.Ok);
                    _attemptingLogin = false;

                    SyncStatus = LLR.Instance.TapToSync;
                    SyncColor = (Color)MobileApp.CurrentApp.Resources["ServiceProBlue"];
                    return;
                }

                // Checked after the login and connectivity branches, so an offline-login session
                // also hits the maintenance alert when manual sync is disabled during downtime.
                if (!ConnectivityHelper.Instance.EnableManualSyncDuringDownTime)
                {
                    await FormsDialoger.Instance.DisplayMaintenanceAlert().ConfigureAwait(false);
                    _attemptingLogin = false;
                    return;
                }

                // Clears the new-data flag because this sync will fetch that data.
                if (NewDataIsAvailable)
                {
                    NewDataIsAvailable = false;
                }

                // The new engine gets the current tech id. The old engine's Run takes no
                // arguments.
                if (AppSettings.UseNewSync)
                {
                    await SyncDataController.Instance.RunFullSync(syncTechId: _currentTechId).ConfigureAwait(false);
                }
                else
                {
                    await MainSync.Instance.Run().ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
            }
            finally
            {
                _canExecute = true;
            }
        }

        /// <summary>
        /// Set by StartedSync, cleared by EndedSync and SyncException. GetSyncStatus reads it to
        /// choose the in-progress text.
        /// </summary>
        public bool IsSyncing
        {
            get => _isSyncing;
            set => SetProperty(ref _isSyncing, value);
        }

        /// <summary>
        /// Only read in this class. When it is false, ExecuteSyncCommand shows the unable-to-sync
        /// alert instead of syncing.
        /// </summary>
        public bool SyncButtonEnabled
        {
            get => _syncButtonEnabled;
            set => SetProperty(ref _syncButtonEnabled, value);
        }

        /// <summary>
        /// The sync engine calls this back when a run starts. The failure flags are reset here,
        /// so only a failure in this run marks the status as failed.
        /// </summary>
        public void StartedSync()
        {
            IsSyncing = true;
            _failedBadRequest = false;
            _failedBadToken = false;

            // Stored in UTC and converted to local time only when formatted by GetSyncStatus.
            _syncDate = DateTime.UtcNow;

            SyncColor = (Color)MobileApp.CurrentApp.Resources["ServiceProOrange"];

            // IsSyncing is already true, so this yields the started text with the local start time
            // in "h:mm tt" form, such as "2:05 PM".
            SyncStatus = GetSyncStatus();
        }

        /// <summary>
        /// Counts the rows in the SyncError table, or uses 0 when DM.CDB is null. It then removes
        /// the sync-errors cell, retitles it or adds it. Changes to Contents go through the main
        /// thread because the list is bound to the UI. LoadData, FailedRequest and the cell's own
        /// page can all call it.
        /// </summary>
        public async Task UpdateSyncErrorCell()
        {
            int count = DM.CDB != null ? await DM.CDB.ExecuteScalarAsync<int>("SELECT COUNT(*) FROM SyncError") : 0;

            // Taken on the calling thread, before any queued main-thread add or remove has run.
            var contained = _syncErrorsCell != null && Contents.Contains(_syncErrorsCell);

            // If no errors are found, and we have a cell, remove it. Don't even bother trying to add it back as it above wouldn't find it
            if (count <= 0)
            {
                if (!contained)
                {
                    return;
                }
                // Removal is queued to the main thread.
                Device.BeginInvokeOnMainThread(() => { Contents.Remove(_syncErrorsCell); });
                return;
            }

            if (count > 0)
            {
                // With 3 rows the title is the localized sync-errors text followed by " - 3".
                string title = $"{LLR.Instance.MobileSyncErrors} - {count}";
                if (contained)
                {
                    // Retitles the existing cell in place, so its position in the menu stays the
                    // same.
                    _syncErrorsCell.SetTitle(title);
                }
                else
                {
                    // Reached when there is no cell yet, or when an earlier one was removed. A
                    // fresh cell replaces the field's reference and opens
                    // SyncFailureListViewModel.
                    _syncErrorsCell =
                        CreateCell(ImagesHelper.Instance.SyncTab, title, () => new SyncFailureListViewModel());
                }

                // This is checked on the main thread, after any pending add or remove has run, so
                // the cell is added once and a queued removal doesn't leave it out.
                Device.BeginInvokeOnMainThread(() => { if (!Contents.Contains(_syncErrorsCell)) Contents.Add(_syncErrorsCell); });
            }
        }

        /// <summary>
        /// Uses the injected settings when given, otherwise resolves IAppSettings. It resets
        /// UseNewSync only when the app is set to the new engine but the MobileEnableNewSync
        /// setting is off.
        /// </summary>
        private async Task CheckIfNewSyncIsEnabled(IAppSettings appSettings = null)
        {
            if (appSettings == null)
            {
                appSettings = DependencyManager.GetService<IAppSettings>();
            }

            if (appSettings.UseNewSync && !SettingsAbstraction.Instance.MobileEnableNewSync)
            {
                await MobileApp.CurrentApp.ResetUseNewSyncValue(appSettings).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Finishing callback, also called by SyncFailed and FailedInvalidToken after they set
        /// their flags. It records the finish time, sets the gray status and raises SyncEnded. If
        /// no failure flag is set and the caller did not ask to hide it, it shows the completed
        /// notification and moves the reminder forward. Finally it refreshes the cached order
        /// context when an order page is on screen.
        /// </summary>
        public void EndedSync(bool hideNotification = false)
        {
            IsSyncing = false;
            _attemptingLogin = false;
            _finishedDate = DateTime.UtcNow;

            SyncColor = (Color)MobileApp.CurrentApp.Resources["ServiceProLabelGray"];

            // Any failure flag set by the caller takes priority here, so the status shows the
            // login-again or try-again text instead of the duration.
            SyncStatus = GetSyncStatus();

            OnSyncEnded();
            // Started without awaiting, so EndedSync continues while the setting check runs.
            CheckIfNewSyncIsEnabled(AppSettings).ConfigureAwait(false);

            // The completed notification is considered when DisplayOnCompletedSync is on, or when
            // the status-change setting is on and SyncingViewModel still has its one-shot flag
            // set.
            if (AppSettings.DisplayOnCompletedSync || (SettingsAbstraction.Instance.DisplaySyncPageOnStatusChangeSync && SyncingViewModel.ShouldDisplayCompleteNotification))
            {
                if (!_failedBadRequest && !_failedBadToken && !hideNotification)
                {
                    if (SettingsAbstraction.Instance.DisplaySyncPageOnStatusChangeSync)
                    {
                        // Consumes the one-shot flag, so later syncs under that setting do not
                        // notify until something sets it again.
                        SyncingViewModel.ShouldDisplayCompleteNotification = false;
                    }

                    // On UWP the previous completed notification with the same id is cancelled
                    // before the new one is shown.
                    if (Device.RuntimePlatform == Device.UWP)
                    {
                        CrossLocalNotifier.Current.CancelNotification(LocalNotificationIds.SyncCompleted);
                    }

                    CrossLocalNotifier.Current.ShowNotification(AppSettings.GeneratePELRAVELLocalNotification(LocalNotificationIds.SyncCompleted,
                        LLR.Instance.MobileSyncingCompletedTitle,
                        $"{AppInfo.Name} - {LLR.Instance.MobileSyncingCompletedBody}",
                        ImagesHelper.Instance.SyncLocalNotificationIcon.TrimFileExtension()));

                    // Cancel the reminder after we sync the forst time
                    CrossLocalNotifier.Current.CancelNotification(LocalNotificationIds.SyncReminder);

                    // The reminder uses the SyncReminder id, the same id cancelled just above. At
                    // most one reminder is scheduled at a time, and each completed sync moves it
                    // forward.
                    if (AppSettings.DisplayOnSyncReminder)
                    {
                        // The reminder is scheduled only for SyncDuration values 0 and 8. Any
                        // other value skips it, and the reminder cancelled above stays cancelled.
                        if (AppSettings.SyncDuration == 0 || AppSettings.SyncDuration == 8)
                        {
                            // Clamped to at least one hour. A setting of 0.5 schedules the
                            // reminder one hour out, while 24 stays 24, added to local
                            // DateTime.Now.
                            double hoursFromNow = SettingsAbstraction.Instance.MobileSyncReminderDurationInHours;

                            // Min support 1 hr
                            if (hoursFromNow < 1)
                            {
                                hoursFromNow = 1;
                            }

                            CrossLocalNotifier.Current.ScheduleNotification(AppSettings.GeneratePELRAVELLocalNotification(
                                LocalNotificationIds.SyncReminder,
                                LLR.Instance.MobileSyncReminderTitle,
                                $"{AppInfo.Name} - {LLR.Instance.MobileSyncReminderBody}",
                                DateTime.Now.AddHours(hoursFromNow),
                                ImagesHelper.Instance.SyncLocalNotificationIcon.TrimFileExtension()));
                        }
                    }
                }
            }

            // The rest of the method runs only when the navigator's current page is bound to an
            // OrderViewModel.
            if (!(FormsNavigator.Instance.CurrentPage?.BindingContext is OrderViewModel)) return;

            // Reset the orderId and appointmentId so that progression and toolbars refresh correctly
            ViewModelCache.Instance.Initialize(ViewModelCache.Instance.OrderId, ViewModelCache.Instance.AppointmentId).ConfigureAwait(false);
        }

        /// <summary>
        /// Treats backgrounding as the end of a sync for listeners of SyncEnded and the "SyncEnded"
        /// message. IsSyncing, the status and the times are left as they are.
        /// </summary>
        public void AppBackgrounding()
        {
            OnSyncEnded();
        }

        public void AppResuming()
        {

        }

        /// <summary>
        /// Unlike EndedSync, this records no finish time, checks no failure flags and applies no
        /// notification settings. It always shows the generic sync-error notification and returns
        /// the status to the blue tap-to-sync text.
        /// </summary>
        public void SyncException(Exception e)
        {
            IsSyncing = false;

            CrossLocalNotifier.Current.ShowNotification(AppSettings.GeneratePELRAVELLocalNotification(LocalNotificationIds.SyncException, LLR.Instance.GenericSyncErrorTitle, $"{AppInfo.Name} - {LLR.Instance.GenericSyncErrorBody}", ImagesHelper.Instance.SyncLocalNotificationIcon.TrimFileExtension()));

            _attemptingLogin = false;
            SyncStatus = LLR.Instance.TapToSync;
            SyncColor = (Color)MobileApp.CurrentApp.Resources["ServiceProBlue"];

            OnSyncEnded();
        }

        /// <summary>
        /// The flag is set before EndedSync so GetSyncStatus shows the try-again text and the
        /// completed notification is skipped. The failure alert or notification is then queued on
        /// the main thread.
        /// </summary>
        public void SyncFailed()
        {
            _failedBadRequest = true;
            EndedSync();

            Device.BeginInvokeOnMainThread(DislaySyncFailedAlert);
        }

        /// <summary>
        /// Runs for a single failed request inside a sync. It reports the exception with a text
        /// block naming the component and request to analytics, refreshes the sync-errors cell
        /// without awaiting, and may show one warning per readable data type.
        /// </summary>
        public void FailedRequest(FailedRequestException e)
        {
            // Each link may be null, so fixed placeholder texts stand in and the report is still
            // built.
            string componentName = e?.SyncComponent?.GetType()?.Name ?? "Unknown component";
            string requestAttempt = e?.RequestAttempt?.ToString() ?? "Unknown request info";

            StringBuilder sbError = new StringBuilder("####################");
            sbError.AppendLine("The following component had a problem " + componentName);
            sbError.AppendLine("Here is some info about the request attempted:\n" + requestAttempt);
            sbError.AppendLine("####################");

            var message = sbError.ToString();
            var analyticsData = new AnalyticsDataCollection { { "Error Message", message } };
            CrossAnalytics.Current.Report(e, analyticsData);

            // With no request attempt there is no type name, so no dialog is shown below.
            var dataType = e?.RequestAttempt == null ? null : GetReadableTypeName(e.RequestAttempt);

            AsyncHelper.RunAsync(UpdateSyncErrorCell);

            // If its one of the noted entities we should show a warning, otherwise it wont bug 'em.
            if (dataType == null || (_isDisplayingEntityDialog.TryGetValue(dataType, out var displaying) && displaying))
            {
                return;
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                // The flag is set on the main thread before the alert opens. The continuation
                // removes it after the alert finishes, so a later failure of that type can warn
                // again.
                _isDisplayingEntityDialog[dataType] = true;

                FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning, $"There was a problem syncing some of the {dataType} data.", LLR.Instance.Ok)
                    .ContinueWith(t => _isDisplayingEntityDialog.Remove(dataType));
            });
        }

        /// <summary>
        /// Folds sync entity names into the groups shown to the user. "InspectionQuestionChoice"
        /// becomes "Inspection", "Attachment" becomes "Image", and unlisted names pass through
        /// unchanged. Null means FailedRequest shows no dialog.
        /// </summary>
        private string GetReadableTypeName(IFailedRequestAttempt requestAttempt)
        {
            var entityType = requestAttempt.EntityType;
            // Only attempts that are SyncError instances carry an order line type. For any other
            // attempt lineType is null.
            var lineType = (requestAttempt as SyncError)?.OrderLineType;

            // If they're equal then its fine, however some types are grouped together and so can't be
            switch (requestAttempt.EntityType)
            {
                case "OrderLine":
                    if (!string.IsNullOrWhiteSpace(lineType))
                    {
                        // An "OrderLine" whose line type is "ServiceTech" is reported as "Labor".
                        // Any other non-blank line type is used as the name, and a blank one falls
                        // back to "OrderLine".
                        return lineType == "ServiceTech" ? "Labor" : lineType;
                    }
                    return "OrderLine";
                case "Inspection":
                case "InspectionResult":
                case "InspectionPage":
                case "InspectionPageResult":
                case "InspectionSection":
                case "InspectionSectionResult":
                case "InspectionQuestion":
                case "InspectionQuestionResult":
                case "InspectionQuestionChoice":
                case "InspectionQuestionChoiceResult":
                case "InspectionQuestionChoiceList":
                    return "Inspection";
                case "Inventory":
                case "InventoryWarehouse":
                case "Warehouse":
                    return "Inventory";
                case "ActualTime":
                    return "Labor";
                case "Attachment":
                    return "Image";
                case "OrderSegment":
                    return "Order";
                case "Options":
                case "Settings":
                case "FieldVisibilitySettings":
                case "LocalizedLanguage":
                case "AppointmentStatusProgression":
                case "SerialNumber":
                case "UserDefinedField":
                case "UserDefinedType":
                case "UserDefinedList":
                case "UserDefinedListValue":
                    // These configuration-style entities return null, so their failures update the
                    // error cell but never raise a dialog.
                    return null;
                case "Equipment":
                case "EquipmentMeter":
                    return "RepairItem";
                case "OrderNote":
                case "CallNote":
                    return "Notes";
                default:
                    return entityType;
            }
        }

        /// <summary>
        /// Queued to the main thread by SyncFailed, after EndedSync has updated the status.
        /// </summary>
        private void DislaySyncFailedAlert()
        {
            // When either setting asks for notifications, failure is reported as a local
            // notification with the SyncFailed id. Otherwise a blocking dialog is shown.
            if (AppSettings.DisplayOnFailedSync ||
                SettingsAbstraction.Instance.DisplaySyncPageOnStatusChangeSync)
            {
                CrossLocalNotifier.Current.ShowNotification(AppSettings.GeneratePELRAVELLocalNotification(
                    LocalNotificationIds.SyncFailed,
                    LLR.Instance.MobileCannotAccessServer,
                    $"{AppInfo.Name} - {LLR.Instance.MobileCannotSync}",
                    ImagesHelper.Instance.SyncLocalNotificationIcon.TrimFileExtension()));
            }
            else
            {
                // Not awaited. The dialog runs through AsyncHelper, so this method returns before
                // the user dismisses it.
                AsyncHelper.RunAsync(DislaySyncFailedAlertAsync);
            }
        }

        public async Task DislaySyncFailedAlertAsync()
        {
            await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileCannotAccessServer, LLR.Instance.MobileCannotSync, LLR.Instance.Ok);
        }

        /// <summary>
        /// Marks the token failure before ending the sync, so the status asks the user to log in
        /// again. Unlike SyncFailed, no alert or notification follows.
        /// </summary>
        public void FailedInvalidToken()
        {
            _failedBadToken = true;
            EndedSync();
        }

        /// <summary>
        /// Publishes the end of a sync two ways, through the "SyncEnded" message from this instance
        /// and through the SyncEnded event. EndedSync, SyncException and AppBackgrounding all call
        /// it.
        /// </summary>
        protected void OnSyncEnded()
        {
            MessagingCenter.Send(this, "SyncEnded");
            SyncEnded?.Invoke(this, new EventArgs());
        }

        public event EventHandler SyncEnded;

        #endregion

        #region Helpers

        /// <summary>
        /// The checks go in order: never started, then syncing, then the token failure, then the
        /// request failure, then the last-sync summary. The first match wins, so a token failure
        /// hides a request failure from the same run.
        /// </summary>
        private string GetSyncStatus()
        {
            // No start was recorded on this instance. If no finish was recorded either, the
            // never-synced text is used. A finish without a start, as when FailedInvalidToken
            // arrives first, shows tap-to-sync.
            if (_syncDate == DateTime.MinValue)
            {
                return _finishedDate == DateTime.MinValue ? LLR.Instance.NoSyncMessage : LLR.Instance.TapToSync;
            }

            if (IsSyncing)
            {
                return $"{LLR.Instance.SyncingStarted} {_syncDate.ToLocalTime().ToString("h:mm tt")}";
            }

            if (_failedBadToken)
            {
                return LLR.Instance.MobileSyncFailedLoginAgain;
            }

            if (_failedBadRequest)
            {
                return LLR.Instance.MobileSyncFailedTryAgain;
            }

            // Whole seconds, rounded down. A start at 14:05:10.0 and a finish at 14:06:52.7 give
            // 102.7 seconds, which shows as "102s" after the "MM/dd h:mmtt" finish time.
            var duration = Math.Floor((_finishedDate - _syncDate).TotalSeconds).ToString();

            return $"{LLR.Instance.LastSync}: {_finishedDate.ToLocalTime().ToString("MM/dd h:mmtt")} {duration}s";
        }

        /// <summary>
        /// Filled by LoadData from the tech record, or the unknown-tech text when the record is
        /// missing.
        /// </summary>
        public string CurrentTech
        {
            get => _currentTech;
            set => SetProperty(ref _currentTech, value);
        }

        public string CurrentComp
        {
            get => _currentComp;
            set => SetProperty(ref _currentComp, value);
        }

        /// <summary>
        /// Builds cells that carry only a key and an optional view model.
        /// OnMenuCellViewModelSelected matches the key to run actions such as new order, new
        /// appointment, logout and the custom URL. The key also becomes the visible title.
        /// </summary>
        private MenuCellViewModel CreateCell(string icon, string key, IPageViewModel vm = null)
        {
            var cell = CellProvider.Instance.GetCellViewModel<MenuCellViewModel>(args => new MenuCellViewModel(AppSettings, true), icon: icon);
            cell.LocalizationKey = key;
            cell.SetTitle(key);
            cell.ViewModel = vm;
            return cell;
        }

        /// <summary>
        /// Stores a factory for the page view model instead of an instance. The key is set as
        /// LocalizationKey but SetTitle is not called here.
        /// </summary>
        private MenuCellViewModel<TPage> CreateCell<TPage>(string icon, string key, Func<TPage> getVMOperation) where TPage : class, IPageViewModel
        {
            var cell = CellProvider.Instance.GetCellViewModel<MenuCellViewModel<TPage>>(args => new MenuCellViewModel<TPage>(AppSettings, true), icon: icon);
            cell.LocalizationKey = key;
            cell.GetViewModel = getVMOperation;
            return cell;
        }


        /// <summary>
        /// Same as the factory overload, plus a page factory for screens that need a specific page.
        /// The About cell uses it with ViewFactory.CreateAboutPage.
        /// </summary>
        private MenuCellViewModel<TPage> CreateCell<TPage>(string icon, string key, Func<TPage> getVMOperation, Func<TPage, Page> getPageOperation) where TPage : class, IPageViewModel
        {
            var cell = CellProvider.Instance.GetCellViewModel<MenuCellViewModel<TPage>>(args => new MenuCellViewModel<TPage>(AppSettings, true), icon: icon);
            cell.LocalizationKey = key;
            cell.GetViewModel = getVMOperation;
            cell.CreatePage = getPageOperation;
            return cell;
        }

        #endregion

        #region Base ListViewModel

        /// <summary>
        /// Loads the tech and company names, then builds the cells in a fixed order based on
        /// permissions and settings. ResetAsync replaces the list, and the sync-errors cell, if
        /// any, is appended after it.
        /// </summary>
        public override async Task LoadData()
        {
            if (DM.CDB != null)
            {
                var tech = await DM.CDB.FindAsync<ServiceTech>(_currentTechId);
                var comp = await DM.CDB.FindAsync<Company>(_currentCompanyId);
                
                CurrentTech = tech != null ? tech.ServiceTechName : LLR.Instance.MobileUnknownTech;
                CurrentComp = comp != null ? comp.CompanyName : LLR.Instance.MobileUnknownCompany;
            }

            List<MenuCellViewModel> tempCells = new List<MenuCellViewModel>();

            var hasAppointmentsPermission = PermissionManager.Instance.HasRight<Appointment>(RightAction.View, "MAIN_MENU");
            var hasOrdersPermission = PermissionManager.Instance.HasRight<Order>(RightAction.View, "MAIN_MENU");

            // With neither view right the appointments cell is still added. The first cell is
            // therefore always appointments or orders, and GoToHomePage falls back to it.
            if (!hasOrdersPermission && !hasAppointmentsPermission)
            {
                tempCells.Add(CreateCell(ImagesHelper.Instance.AppointmentTab, LLR.Instance.MyAppointmentsKey, () => new AppointmentListViewModel()));
            }
            else
            {
                if (hasAppointmentsPermission)
                {
                    tempCells.Add(CreateCell(ImagesHelper.Instance.AppointmentTab, LLR.Instance.MyAppointmentsKey, () => new AppointmentListViewModel()));
                }

                if (hasOrdersPermission)
                {
                    tempCells.Add(CreateCell(ImagesHelper.Instance.OrderTab, LLR.Instance.MyOrdersKey, () => new OrderListViewModel()));
                }
            }

            #region Create AppointmentOrders

            // These action cells have no view model. Taps on them are routed by matching the key
            // text in OnMenuCellViewModelSelected.
            if (PermissionManager.Instance.HasRight<Order>(RightAction.Add))
            {
                tempCells.Add(CreateCell(ImagesHelper.Instance.OrderTab, LLR.Instance.NewOrder));
            }

            if (PermissionManager.Instance.HasRight<Appointment>(RightAction.Add))
            {
                tempCells.Add(CreateCell(ImagesHelper.Instance.AppointmentTab, LLR.Instance.NewAppointment));
            }

            #endregion

            // Inspections appear only when ShouldUseOptions is off and the user holds the
            // main-menu view right for them.
            if (!PermissionManager.Instance.ShouldUseOptions && PermissionManager.Instance.HasRight<Inspection>(RightAction.View, "MAIN_MENU"))
            {
                tempCells.Add(CreateCell(ImagesHelper.Instance.InspectionTab, LLR.Instance.PreviewInspections, () => new InspectionPreviewListViewModel()));
            }

            #region PunchClock

            if (PermissionManager.Instance.HasRight<PunchClock>(RightAction.View))
            {
                tempCells.Add(CreateCell(ImagesHelper.Instance.Timer, LLR.Instance.MobilePunchClocksKey, () => new GlobalPunchClockListViewModel()));
            }

            #endregion

            #region Custom URL

            // All three settings must be present. The display text becomes the cell key, and
            // OnMenuCellViewModelSelected compares it against the same setting to open the URL.
            if (SettingsAbstraction.Instance.MobileMainMenuURLEnabled
                && !string.IsNullOrWhiteSpace(SettingsAbstraction.Instance.MobileMainMenuURLDisplayText)
                && !string.IsNullOrWhiteSpace(SettingsAbstraction.Instance.MobileMainMenuURL))
            {   
                tempCells.Add(CreateCell(ImagesHelper.Instance.Web, SettingsAbstraction.Instance.MobileMainMenuURLDisplayText));
            }

            #endregion

            // The map is left out on UWP. The right is checked with no entity type and the "MAP"
            // scope.
            if (Device.RuntimePlatform != "UWP" && PermissionManager.Instance.HasRight(RightAction.View, null, "MAP"))
            {
                tempCells.Add(CreateCell(ImagesHelper.Instance.Location, LLR.Instance.MyMap, () => new TechLocationListViewModel(_currentTechId)));
            }

            // In tester mode this cell holds a ready-made view model. Selecting it shows an alert
            // and then falls through to open its page.
            if (AppSettings.TesterMode)
            {
                tempCells.Add(CreateCell(ImagesHelper.Instance.AlertTab, "Generate AppCenter Error", new SyncErrorTestViewModel()));
            }

            // These four cells always close the menu, in this order, after any permission-based
            // entries.
            tempCells.Add(CreateCell(ImagesHelper.Instance.AboutMenu, LLR.Instance.AboutServicePro, () => new AboutViewModel(), vm => ViewFactory.CreateAboutPage(vm)));
            tempCells.Add(CreateCell(ImagesHelper.Instance.SettingTab, LLR.Instance.SettingsKey, () => new SettingsViewModel()));
            tempCells.Add(CreateCell(ImagesHelper.Instance.Company, LLR.Instance.SwitchCompany, () => new SwitchCompanyViewModel()));
            tempCells.Add(CreateCell(ImagesHelper.Instance.Logout, LLR.Instance.LogOut));

            // The error cell is added only after the reset, so ResetAsync cannot drop it and it
            // ends up last.
            await ResetAsync(tempCells);

            await UpdateSyncErrorCell();
        }

        /// <summary>
        /// Logging out is delegated to the app's confirmation flow, so the user must confirm first.
        /// </summary>
        public Command LogoutCommand => _logoutCommand ?? (_logoutCommand = new Command(MobileApp.CurrentApp.ConfirmLogout));

        /// <summary>
        /// Stops with an alert when required data for adding is missing. The
        /// MobileAddingAppointmentOption setting decides linking: the "both" value asks the user,
        /// the work-order value always links, and anything else creates an appointment without an
        /// order.
        /// </summary>
        private async Task NewAppointment()
        {
            if (await MissingDataHelper.IsAppointmentMissingDataForAdd())
            {
                await FormsDialoger.Instance.AlertMissingDataOnAdd();
                return;
            }

            var orderLinkPreference = SettingsAbstraction.Instance.MobileAddingAppointmentOption;

            bool shouldLinkOrder = false;

            // Both comparisons are against localized strings, so the stored setting must match the
            // current language's text exactly.
            if (orderLinkPreference.Equals(LLR.Instance.BothUpperCase))
            {
                shouldLinkOrder = await FormsDialoger.Instance.DisplayAlert(LLR.Instance.LinkOrderToAppointmentTitle,
                                  LLR.Instance.LinkOrderToAppointmentBody, LLR.Instance.Yes, LLR.Instance.No);
            }
            else if (orderLinkPreference.Equals(LLR.Instance.WorkOrderAcronym))
            {
                shouldLinkOrder = true;
            }

            if (shouldLinkOrder)
            {
                await CreateNewAppointmentLinkedToOrder();
            }
            else
            {
                await CreateNewAppointmentWithoutOrder();
            }
        }

        /// <summary>
        /// Creates the appointment with no order, pushes its page, then trims the stack so only the
        /// root and the new page remain.
        /// </summary>
        private async Task CreateNewAppointmentWithoutOrder()
        {
            var currentPage = MobileApp.CurrentApp.GetDetailPage();

            var appointmentId = await EntityCreator.CreateAppointment(null, true);
            AppointmentViewModel vm = new AppointmentViewModel(appointmentId);

            await currentPage.Navigation.PushAsync(ViewFactory.CreatePage(vm));

            // Walks from the page just under the new one down to index 1, so removals never shift
            // an index still to be visited. With [root, A, B, new], it removes B and then A.
            for (int i = currentPage.Navigation.NavigationStack.Count - 2; i >= 1; i--)
            {
                currentPage.Navigation.RemovePage(currentPage.Navigation.NavigationStack[i]);
            }
        }

        /// <summary>
        /// On a tabbed page the app's current order id is used and the stack is trimmed afterwards.
        /// Elsewhere an order selector is pushed and its CollectData result is awaited. An id of 0
        /// means no order was chosen, and nothing is created.
        /// </summary>
        private async Task CreateNewAppointmentLinkedToOrder()
        {
            var currentPage = MobileApp.CurrentApp.GetDetailPage();
            var orderId = 0;

            bool shouldCleanupNavigation = false;

            //if we are on tabbed page, makes sure we insert order to the appointment if it is still null
            if (currentPage.Navigation.NavigationStack.Any(x => x is PelravelTabbedPage))
            {
                orderId = MobileApp.CurrentApp.CurrentOrderId;
                shouldCleanupNavigation = true;
            }
            else
            {
                var vm = new OrderSelectViewModel("appointment", true);
                await currentPage.Navigation.PushAsync(ViewFactory.CreatePage(vm));
                orderId = await vm.CollectData();
                vm.Dispose();
            }

            if (orderId == 0)
            {
                //none was selected
                return;
            }

            var appointmentId = await EntityCreator.CreateAppointment(orderId, SettingsAbstraction.Instance.IsVista, 4);
            await OrderListViewModel.BuildOrderPage(orderId, appointmentId, true);

            // Trimmed only in the tabbed-page case. The selector path leaves the stack as
            // BuildOrderPage arranged it.
            if (shouldCleanupNavigation)
            {
                for (int i = currentPage.Navigation.NavigationStack.Count - 2; i >= 1; i--)
                {
                    currentPage.Navigation.RemovePage(currentPage.Navigation.NavigationStack[i]);
                }
            }
        }

        /// <summary>
        /// Records the stack depth before pushing, subscribes to Popped and turns off the app
        /// gesture. CurrentPage_Popped turns it back on once the stack returns to the recorded
        /// depth.
        /// </summary>
        private async Task ShowMap()
        {
            var currentPage = MobileApp.CurrentApp.GetDetailPage() as PelravelNavigationPage;

            _currentNavigationPageCount = currentPage.Navigation.NavigationStack.Count;
            currentPage.Popped += CurrentPage_Popped;

            MobileApp.CurrentApp.SetIsGestureEnabled(false);

            TechLocationListViewModel vm = new TechLocationListViewModel(_currentTechId);

            await currentPage.Navigation.PushAsync(ViewFactory.CreatePage(vm));
        }

        /// <summary>
        /// With depth 1 recorded, pushing the map gives 2. Pops from deeper pages opened over the
        /// map do not match, and the pop back to 1 re-enables the gesture and unsubscribes the
        /// handler.
        /// </summary>
        private void CurrentPage_Popped(object sender, NavigationEventArgs e)
        {
            var currentPage = sender as PelravelNavigationPage;

            if (currentPage.Navigation.NavigationStack.Count == _currentNavigationPageCount)
            {
                MobileApp.CurrentApp.SetIsGestureEnabled(true);
                currentPage.Popped -= CurrentPage_Popped;
            }
        }
        /// <summary>
        /// Checks for missing add data, then pushes the customer, site or equipment selector with
        /// three permission flags. The selector returns a site id and equipment id pair, or null
        /// when nothing was chosen.
        /// </summary>
        private async Task NewOrder()
        {
            if (await MissingDataHelper.IsOrderMissingDataForAdd())
            {
                await FormsDialoger.Instance.AlertMissingDataOnAdd();
                return;
            }

            var currentPage = MobileApp.CurrentApp.GetDetailPage();

            OrderCustomerAndSiteOrEquipmentSelectViewModel vm = new OrderCustomerAndSiteOrEquipmentSelectViewModel(
                PermissionManager.Instance.HasRight<Order>(RightAction.Add, "CUSTOMER"),
                !PermissionManager.Instance.ShouldUseOptions && PermissionManager.Instance.HasRight<Customer>(RightAction.Add),
                PermissionManager.Instance.HasRight<Order>(RightAction.Add, "EQUIPMENT"));

            await currentPage.Navigation.PushAsync(ViewFactory.CreatePage(vm));

            var result = await vm.CollectData();
            vm.Dispose();

            if (result != null)
            {
                await CreateNewOrder(result.Item1, result.Item2);
            }
        }

        /// <summary>
        /// The list's add command always starts the new-order flow.
        /// </summary>
        protected override async Task ExecuteAddCommand(CancellationToken token = new CancellationToken())
        {
            await NewOrder().ConfigureAwait(false);
        }

        /// <summary>
        /// Builds a new order, its appointment and its first segment, and saves them all in one
        /// call. The location step and the ship-to check can abort before anything is written. It
        /// ends by opening the order page.
        /// </summary>
        private async Task CreateNewOrder(int siteId, int equipmentId)
        {
            DateTime now = DateTime.Now;

            Order order = DependencyManager.GetModel<Order>(x => x.CreateNew<Order>());

            var equipment = await DM.CDB.GetByIdAsync<Equipment>(equipmentId);

            // A non-zero site id wins. Otherwise the equipment's site is used, so site 0 with
            // equipment on site 12 gives 12, or null when there is no equipment.
            var chosenSiteId = siteId != 0 ? siteId : equipment?.SiteId;

            var site = await DM.CDB.GetByIdAsync<Site>(chosenSiteId);

            List<ISQLiteModel> saveList = new List<ISQLiteModel>();

            // May show a dialog or prompt. A false result means the user could not give a
            // location, and the order is dropped unsaved.
            var updateLatLongResult = await UpdateLatLong(order, site);
            if (!updateLatLongResult)
                return;

            ShipTo shipTo = null;
            if (chosenSiteId != null)
            {
                //site inside single-site account, site has ship to information
                shipTo = await MissingDataHelper.CheckSiteShipToIdMissingDataForOrderAdd(chosenSiteId);
            }
            // A null ship-to, including when no site id was found, shows the missing-data alert
            // and aborts before saving.
            if (shipTo == null)
            {
                //site from site finder, shipto missing, show alert
                await FormsDialoger.Instance.AlertMissingDataOnAdd();
                return;
            }

            order.CustomerId = site?.OwningCustomerId;
            order.OrderNumber = LLR.Instance.MobileNewOrder;
            order.AssignedDate = DateTime.UtcNow;
            order.AssignedToId = MobileApp.CurrentApp.CurrentTechId;
            // Local calendar date at midnight, while AssignedDate is the exact UTC time.
            order.OrderDate = new DateTime(now.Year, now.Month, now.Day);
            order.SiteId = chosenSiteId;
            order.ShipToName = shipTo.ShipToName;
            order.ShipToAddress1 = shipTo.Address1;
            order.ShipToCity = shipTo.City;
            order.ShipToRegion = shipTo.Region;
            order.ShipToPostalCode = shipTo.PostalCode;

            // On that path the company comes from IVistaCompanyFinder, and a result of 0 falls
            // back to the current tech's company. The appointment copies the value below.
            if (SettingsAbstraction.Instance.IsVista)
            {
               var vistaCompanyFinder =  DependencyManager.GetService<IVistaCompanyFinder>();
               order.VistaSMCo = vistaCompanyFinder.GetSMCo();
                var vistaSMCo = order.VistaSMCo;
                if (vistaSMCo == 0)
                {
                    order.VistaSMCo = MobileApp.CurrentApp.CurrentTechVistaSMCo;
                }
            }
            saveList.Add(order);

            var appointment = DependencyManager.GetModel<Appointment>(x => x.CreateNew<Appointment>());

            var appointmentStatuses = await DM.CDB.Table<AppointmentStatus>().ToListAsync();

            appointment.OrderId = order.Id;
            appointment.VistaSMCo = order.VistaSMCo;
            // Uses RoundToNearestInterval with a 15-minute interval on the current UTC time.
            appointment.ScheduledDateTime = DateTime.UtcNow.RoundToNearestInterval((TimeSpan.FromMinutes(15)));
            appointment.AppointmentName = LLR.Instance.NewAppointment;
            // Picks among statuses shown on mobile and not deleted. Statuses flagged New come
            // first, then those with the lowest SortOrder. The result is null if none qualify.
            var appointmentStatus = appointmentStatuses?.Where(x => (x.ShowOnMobile ?? false) && !x.IsDeleted).OrderByDescending(x => x.New ?? false).ThenBy(x => x.SortOrder).FirstOrDefault();
            appointment.AppointmentStatusId = appointmentStatus?.Id;
            appointment.AssignedTechId = MobileApp.CurrentApp.CurrentTechId;
            appointment.AppointmentNumber = LLR.Instance.NewAppointment;
            appointment.ScheduledDuration = 4;
            appointment.PreferredTechId = MobileApp.CurrentApp.CurrentTechId;
            saveList.Add(appointment);

            // A repair item is attached only when adding orders by equipment is enabled and
            // equipment was actually found.
            if ((SettingsAbstraction.Instance?.MobileAddOrderByEquipment ?? false) && equipment != null)
            {
                order.SelectedRepairItemId = await EntityCreator.AddRepairItemToOrder(order.Id, equipment);
            }

            var newOrderSegment = await EntityCreator.CreateNewOrderSegment(order, LLR.Instance.NewSegment, null, true);
            saveList.Add(newOrderSegment);


            // Order, appointment and segment are written in a single call after every check has
            // passed.
            await DM.CDB.InsertOrReplaceAllAsync(saveList);

            // The tech tracker starts only when the setting is on and the chosen status has
            // TechEnRoute set.
            if (SettingsAbstraction.Instance.TechTrackerEnabled
                && appointment.AssignedTechId == MobileApp.CurrentApp.CurrentTechId && appointmentStatus?.TechEnRoute == true)
            {
                await ViewModelCache.Instance.TurnTechTrackerOn(appointment.Id);
            }

            await OrderListViewModel.BuildOrderPage(order.Id, appointment.Id, true);
        }

        /// <summary>
        /// Reads the order-location setting from the first Settings row. A missing location entry
        /// falls back to "Ask". Only the location-based branches can return false. An unrecognized
        /// code leaves the order's position unchanged and continues.
        /// </summary>
        private async Task<bool> UpdateLatLong(Order order, Site site)
        {
            bool cont = true;

            Settings settings = await DM.CDB.Table<Settings>().FirstOrDefaultAsync();
            // Get the loc item or if null make it for backwords compat
            OrderLocation location = (await DM.CDB.Table<OrderLocation>().ToListAsync()).FirstOrDefault(x => x.Id == settings.OrderLocationId);

            if (location == null)
            {
                location = new OrderLocation
                {
                    CodeNumber = "Ask"
                };
            }

            switch (location.CodeNumber)
            {
                case "Site Location":
                    await order.UpdateLatLong(site);
                    break;
                case "Always":
                     cont = await UpdateOrderFromLocation(order, site);
                    break;
                case "Ask":
                     cont = await AskUser(order, site);
                    break;
                default:
                    break;
            }

            return cont;
        }

        /// <summary>
        /// Only checks the location permission, it does not request it. A missing position or a
        /// missing permission each show their own alert and return false, which stops order
        /// creation.
        /// </summary>
        private async Task<bool> UpdateOrderFromLocation(Order order, Site site)
        {
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);

            if (status == PermissionStatus.Granted)
            {
                var position = await LocationHelper.Instance.GetPosition(GeolocationAccuracy.Best);

                if (position == null)
                {
                    await FormsDialoger.Instance.DisplayAlert(LLR.Instance.LocationNotFoundHeader, LLR.Instance.LocationNotFoundWarning, LLR.Instance.Ok);
                    return false;
                }

                await order.UpdateLatLong(position);
                return true;
            }

            await FormsDialoger.Instance.DisplayPermissionAlert(AppInfo.Name, LLR.Instance.OrderCouldNotBeCreatedError, LLR.Instance.SinglePermissionBody, LLR.Instance, Permission.Location.ToString());
            return false;
        }

        /// <summary>
        /// Only the current-location choice uses the device position. Any other result, including
        /// Cancel, takes the site's position and returns true.
        /// </summary>
        private async Task<bool> AskUser(Order order, Site site)
        {
            var orderLocFromSite = LLR.Instance.MobileUseSiteLocation;
            var orderLocFromPhone = LLR.Instance.MobileUseCurrentLocation;
            var result = await FormsDialoger.Instance.DisplayActionSheet(LLR.Instance.MobileAskAssignOrderLocation, LLR.Instance.Cancel, null, orderLocFromSite, orderLocFromPhone);

            if (result == orderLocFromPhone)
            {
                return await UpdateOrderFromLocation(order, site);
            }
            else
            {
                await order.UpdateLatLong(site);
                return true;
            }
        }

        public Command AboutCommand => _aboutCommand ?? (_aboutCommand = new Command(PushAbout));

        /// <summary>
        /// Replaces the detail page with a new About page rather than pushing onto the stack.
        /// </summary>
        public void PushAbout()
        {
            AboutViewModel vm = new AboutViewModel();
            MobileApp.CurrentApp.ReplaceDetailPage(ViewFactory.CreateAboutPage(vm));
        }

        public ICommand GoHomeCommand => _goHomeCommand ?? (_goHomeCommand = new RelayCommand(GoToHomePage));

        /// <summary>
        /// A numeric MainPageSlotConfiguration opens that dashboard. "3" opens config 3, while
        /// blank or non-numeric text selects the first menu cell, which is appointments or orders.
        /// </summary>
        private void GoToHomePage()
        {
            if (!string.IsNullOrWhiteSpace(SettingsAbstraction.Instance.MainPageSlotConfiguration)
             && int.TryParse(SettingsAbstraction.Instance.MainPageSlotConfiguration, out int configId))
            {
                var page = ViewFactory.CreatePage(new DashboardPageViewModel(configId));
                MobileApp.CurrentApp.ReplaceDetailPage(page);
            }
            else
            {
                this.SetSelectedItem(Contents.FirstOrDefault());
            }
        }

        /// <summary>
        /// Runs the base selection handling first, then the menu-specific routing.
        /// </summary>
        protected override async Task OnBaseViewModelSelected(ICellViewModel o)
        {
            await base.OnBaseViewModelSelected(o);
            MenuCellViewModel cellVM = (MenuCellViewModel)o;

            await OnMenuCellViewModelSelected(cellVM);
        }

        /// <summary>
        /// Clears the selection before any branch runs, including the early returns. Built-in keys
        /// are checked before the custom URL text, so a URL label equal to a built-in key runs the
        /// built-in action.
        /// </summary>
        private async Task OnMenuCellViewModelSelected(MenuCellViewModel o)
        {
            SetSelectedItemToNull();

            if (o == null)
            {
                return;
            }

            // There is no return here, so after the alert this cell continues to GetPage and opens
            // its test view model.
            if (o.LocalizationKey == "Generate AppCenter Error")
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileSuccess, "Test error will now be generated. Check AppCenter to verify.", LLR.Instance.Ok);
            }

            if (o.LocalizationKey == LLR.Instance.LogOut)
            {
                LogoutCommand.Execute(null);
                return;
            }

            if (o.LocalizationKey == LLR.Instance.NewOrder)
            {
                MobileApp.CurrentApp.HideMasterPage();
                await NewOrder();
                return;

            }

            if (o.LocalizationKey == LLR.Instance.NewAppointment)
            {
                MobileApp.CurrentApp.HideMasterPage();
                await NewAppointment();
                return;
            }

            // Permission is checked, never requested. Granted opens the map, and denied, disabled
            // or unknown show the permission alert. Any other status only hides the menu.
            if (o.LocalizationKey == LLR.Instance.MyMap)
            {
                var currentLocationPermissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);

                MobileApp.CurrentApp.HideMasterPage();

                if (currentLocationPermissionStatus == PermissionStatus.Granted)
                {
                    await ShowMap();
                }
                else if (currentLocationPermissionStatus == PermissionStatus.Denied || currentLocationPermissionStatus == PermissionStatus.Disabled || currentLocationPermissionStatus == PermissionStatus.Unknown)
                {
                    SetSelectedItemToNull();
                    await FormsDialoger.Instance.DisplayPermissionAlert(AppInfo.Name, LLR.Instance, Permission.Location.ToString());
                }
                return;
            }

            if (o.LocalizationKey == SettingsAbstraction.Instance.MobileMainMenuURLDisplayText)
            {
                await OpenUrl(SettingsAbstraction.Instance.MobileMainMenuURL);
                return;
            }

            // Cells without a page, such as action cells not matched above, return null and leave
            // the current detail page in place.
            var page = o.GetPage();

            if (page == null)
            {
                return;
            }

            MobileApp.CurrentApp.ReplaceDetailPage(page);
        }

        public override async Task OnViewAppearing()
        {
            // Initializes only on the first appearance. Later appearances keep the existing cells.
            if (!Initialized)
            {
                await Initialize();
            }
        }

        private void SetSelectedItemToNull()
        {
            SelectedItem = null;
            // Raises the change notification explicitly in addition to the assignment.
            OnPropertyChanged(nameof(SelectedItem));
        }

        protected async Task OpenUrl(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning, LLR.Instance.MobileInvalidURLMessage, LLR.Instance.Cancel);
                return;
            }
            
            await Browser.OpenAsync(url.StartsWith("http") ? url : "https://" + url);
        }
        
        #endregion
    }
}
