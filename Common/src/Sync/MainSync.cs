using System.Threading;
using System.Threading.Tasks;
using Common.Models.Generated;
using Common.WebService;

namespace Common.Sync
{
    /// <summary>
    /// The sync used while the new sync is off: every chain that settings and rights allow, for
    /// the technician it was set up with.
    /// </summary>
    public class MainSync : SyncEngine
    {
        private static MainSync _instance;

        public static MainSync Instance => _instance ?? (_instance = new MainSync());

        private MainSync()
        {
        }

        public ServiceTech CurrentTech { get; private set; }

        public User CurrentUser { get; private set; }

        public void Setup(ServiceTech currentTech, User currentUser)
        {
            CurrentTech = currentTech;
            CurrentUser = currentUser;

            if (currentUser != null)
                RENTADEXService.Instance.LoggedInUserId = currentUser.Id;
        }

        public Task Run(CancellationToken ct) => Run(false, ct);

        public Task Run(bool hideNotification = false, CancellationToken ct = default) =>
            RunChains(r => r.GetChain(), CurrentTech?.Id, hideNotification, false, ct);
    }
}
