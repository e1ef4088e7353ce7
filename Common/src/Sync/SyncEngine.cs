using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common.WebService;
using ViewModels;

namespace Common.Sync
{
    /// <summary>
    /// What the two syncs (MainSync and SyncDataController) share: one run at a time over chains
    /// of SyncChainRepository, the subscribers told of its start, end and failures, and the
    /// upload of single changes.
    /// </summary>
    public abstract class SyncEngine
    {
        private readonly List<ISyncSubscriber> _subscribers = new List<ISyncSubscriber>();
        private CancellationTokenSource _cts;

        protected SyncEngine()
        {
            // The web service reports failed and refused requests; only the engine that is
            // running passes them on.
            RENTADEXService.Instance.SyncFailed += (s, e) => { if (SyncRunning) Notify(x => x.SyncFailed()); };
            RENTADEXService.Instance.Unauthorized += (s, e) => { if (SyncRunning) Notify(x => x.FailedInvalidToken()); };
        }

        public bool SyncRunning { get; set; }

        public void Subscribe(ISyncSubscriber subscriber)
        {
            lock (_subscribers)
            {
                if (!_subscribers.Contains(subscriber))
                    _subscribers.Add(subscriber);
            }
        }

        public void Unsubscribe(ISyncSubscriber subscriber)
        {
            lock (_subscribers)
            {
                _subscribers.Remove(subscriber);
            }
        }

        /// <summary>
        /// A failing subscriber does not keep the others from being told.
        /// </summary>
        protected void Notify(Action<ISyncSubscriber> action)
        {
            ISyncSubscriber[] subscribers;
            lock (_subscribers)
            {
                subscribers = _subscribers.ToArray();
            }

            foreach (var subscriber in subscribers)
            {
                try
                {
                    action(subscriber);
                }
                catch (Exception e)
                {
                    ExceptionHandler.Instance.ReportException(e);
                }
            }
        }

        public void NotifyFailedRequest(FailedRequestException e) => Notify(x => x.FailedRequest(e));

        public void StopSyncing() => _cts?.Cancel();

        /// <summary>
        /// Runs the chosen chains in the repository's order, every chain's uploads before the rest
        /// of any chain, unless a sync is already running; StopSyncing ends it before the next chain.
        /// </summary>
        protected async Task RunChains(Func<SyncChainRepository, IEnumerable<SyncChain>> select, int? techId, bool hideNotification, bool isBackgroundSync, CancellationToken ct = default)
        {
            if (SyncRunning)
                return;

            SyncRunning = true;
            _cts = CancellationTokenSource.CreateLinkedTokenSource(ct);
            try
            {
                SetTech(techId);
                if (!isBackgroundSync)
                    Notify(x => x.StartedSync());

                using (var repository = new SyncChainRepository())
                {
                    var chains = select(repository).ToList();
                    // What the device queued goes up first: a download prunes what the server no
                    // longer gives the technician, such as a completed appointment's order, and a
                    // later chain's upload would find its parent gone.
                    foreach (var run in new Func<SyncChain, Task>[] { x => x.ExecuteUploads(_cts.Token), x => x.Execute(_cts.Token) })
                    {
                        foreach (var chain in chains)
                        {
                            if (_cts.IsCancellationRequested)
                                break;

                            await run(chain).ConfigureAwait(false);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Notify(x => x.SyncException(e));
            }
            finally
            {
                SyncRunning = false;
                Notify(x => x.EndedSync(hideNotification));
            }
        }

        /// <summary>
        /// Chains a screen asks for by identifier, within what settings and rights allow.
        /// </summary>
        internal Task RunChainsById(SyncChainIdentifier[] ids) => RunChains(r => r.GetChain(false, ids), null, false, false);

        protected static void SetTech(int? techId)
        {
            if (techId > 0)
                RENTADEXService.Instance.LoggedInTechId = techId;
        }

        public Task UploadChange(params ILocalChange[] changes) => UploadChanges(changes);

        /// <summary>
        /// Sends at once the saved changes of the entities these changes belong to; changes of
        /// records that the server doesn't know yet wait for a sync.
        /// </summary>
        public async Task UploadChanges(IEnumerable<ILocalChange> changes)
        {
            foreach (var byType in changes.Where(x => x.EntityId > 0).GroupBy(x => x.EntityType))
            {
                var entityIds = byType.Select(x => x.EntityId).Distinct().ToList();
                await new UpdateSendingComponent(byType.Key, x => entityIds.Contains(x.EntityId) && x.IsReadyToSend).Run(CancellationToken.None).ConfigureAwait(false);
            }
        }
    }
}
