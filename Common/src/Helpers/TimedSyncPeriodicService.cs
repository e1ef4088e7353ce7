/*
 * Runs MainSync from a periodic service when API requests can be sent and the user is not inside
 * an inspection. When offline, it shows an optional sync-skipped notification instead. Before
 * syncing it requests the company system version and stops at a server error through
 * HandleUnauthorizedException. On start, if MainSync has no current tech, it is set up with the
 * last logged-in tech and user loaded from the local database by their stored ids.
 */
using Common.Extensions;
using Common.Models.Generated;
using Common.PeriodicServices;
using Common.Sync;
using Common.WebService;
using Pelravel.MobileServices;
using System;
using System.Threading.Tasks;

namespace Common.Helpers
{
    public class TimedSyncPeriodicService : PeriodicService
    {
        private static TimedSyncPeriodicService _instance;

        public TimedSyncPeriodicService() => ServiceName = "Timed Backgound Sync Service";

        public static TimedSyncPeriodicService Instance => _instance ?? (_instance = new TimedSyncPeriodicService());

        /// <summary>
        /// Set by the caller. While unset, RunAction treats the user as inside an inspection and
        /// skips the sync.
        /// </summary>
        public Func<bool> IsUserInsideInspection { get; set; }

        public override bool IsAbleToRun => true;

        protected async override Task RunAction()
        {
            if (!ConnectivityHelper.Instance.CanSendAPIRequests)
            {
                if (AppSettings.DisplayOnSyncSkipped)
                    CrossLocalNotifier.Current.ShowNotification(AppSettings.GeneratePELRAVELLocalNotification(LocalNotificationIds.AutoSyncSkipped, LLR.Instance.MobileAutoSyncSkippedTitle, LLR.Instance.MobileAutoSyncSkippedBody, androidLargeImage: ImagesHelper.Instance.SyncLocalNotificationIcon.TrimFileExtension()));
            }
            else if (!(IsUserInsideInspection?.Invoke() ?? true))
            {
                // Reached only when IsUserInsideInspection is set and returns false. Unlike the
                // SyncDataController services, this run does not wait for a running sync before
                // calling MainSync.
                var response = await RENTADEXService.Instance.GetCompanySystemVersion().ConfigureAwait(false);

                if (response.EncounteredInternalServerError)
                {
                    HandleUnauthorizedException();
                    return;
                }

                // Passes the mobile sync action setting, or true when SettingsAbstraction has no
                // instance or the setting is null.
                await MainSync.Instance.Run(SettingsAbstraction.Instance?.MobileSyncActionConfiguration ?? true).ConfigureAwait(false);
            }
        }

        protected async override Task<bool> StartAction()
        {
            // An existing tech is kept, so Setup only runs when MainSync has no current tech yet.
            if (MainSync.Instance?.CurrentTech != null)
                return true;

            var lastLoggedTechId = AppSettings.LastLoggedInTechId;
            var currentTech = await Database.DM.CDB.GetByIdAsync<ServiceTech>(lastLoggedTechId);
            var currentUser = await Database.DM.CDB.GetByIdAsync<User>(AppSettings.LastLoggedInUserId);
            MainSync.Instance.Setup(currentTech, currentUser);

            return true;
        }

        /// <summary>
        /// Returns true when nothing was running, otherwise SyncRunning as read right after
        /// StopSyncing, as the new sync's services do.
        /// </summary>
        protected override Task<bool> StopAction()
        {
            if (MainSync.Instance.SyncRunning)
            {
                MainSync.Instance.StopSyncing();
                return Task.FromResult(MainSync.Instance.SyncRunning);
            }

            return Task.FromResult(true);
        }
    }
}
