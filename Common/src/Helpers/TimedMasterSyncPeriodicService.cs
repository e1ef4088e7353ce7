/*
 * Runs SyncDataController's master data sync from a periodic service. When API requests can't be
 * sent, it only shows an optional sync-skipped notification. Otherwise it first requests the
 * company system version and checks that reply only for a server error, which ends the run through
 * HandleUnauthorizedException. It then waits a bounded time for any sync already running and
 * starts the master sync only once the controller reports idle. StartAction reports success only
 * when AppSettings.UseNewSync is set.
 */
using Common.Extensions;
using Common.PeriodicServices;
using Common.Sync;
using Common.WebService;
using Pelravel.MobileServices;
using System.Threading.Tasks;

namespace Common.Helpers
{
    public class TimedMasterSyncPeriodicService : PeriodicService
    {
        private static TimedMasterSyncPeriodicService _instance;

        public TimedMasterSyncPeriodicService() => ServiceName = "Timed Master Data Backgound Sync Service";

        public static TimedMasterSyncPeriodicService Instance => _instance ?? (_instance = new TimedMasterSyncPeriodicService());

        public override bool IsAbleToRun => true;

        protected override async Task RunAction()
        {
            if (!ConnectivityHelper.Instance.CanSendAPIRequests)
            {
                ShowLocalNotification();
            }
            else
            {
                var response = await RENTADEXService.Instance.GetCompanySystemVersion().ConfigureAwait(false);

                if (response?.EncounteredInternalServerError == true)
                {
                    HandleUnauthorizedException();
                    return;
                }

                // Waits at most 5 × 15 s = 75 s for a running sync to end. If one is still running
                // after that, this run starts no sync.
                var tries = 5;
                while (SyncDataController.Instance.SyncRunning && tries > 0)
                {
                    await Task.Delay(15000);
                    tries--;
                }

                if (!SyncDataController.Instance.SyncRunning)
                {
                    await SyncDataController.Instance.RunMasterDataSync(CurrentServiceTechId, true, true);
                }
            }
        }

        protected override Task<bool> StartAction() => Task.FromResult(AppSettings.UseNewSync);

        /// <summary>
        /// When a sync is running it is told to stop, and the result is SyncRunning as read right
        /// after StopSyncing returns.
        /// </summary>
        protected override Task<bool> StopAction()
        {
            if (SyncDataController.Instance.SyncRunning)
            {
                SyncDataController.Instance.StopSyncing();
                return Task.FromResult(SyncDataController.Instance.SyncRunning);
            }
            return Task.FromResult(true);
        }

        private void ShowLocalNotification()
        {
            // This notification uses the master-data skipped title, while the transactional
            // service uses the general one.
            if (AppSettings.DisplayOnSyncSkipped)
                CrossLocalNotifier.Current.ShowNotification(AppSettings.GeneratePELRAVELLocalNotification(LocalNotificationIds.AutoSyncSkipped, LLR.Instance.MobileAutoSyncMasterDataSkippedTitle, LLR.Instance.MobileAutoSyncSkippedBody, androidLargeImage: ImagesHelper.Instance.SyncLocalNotificationIcon.TrimFileExtension()));
        }
    }
}
