using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common.Extensions;
using Common.Models;
using Common.WebService;
using static Common.Database.DM;

namespace Common.Sync
{
    /// <summary>
    /// One sync step: an ordered list of components that Execute runs one after another, so
    /// uploads added first finish before the downloads added after them.
    /// </summary>
    public abstract class SyncChain : IDisposable
    {
        private readonly List<BaseSyncComponent> _components = new List<BaseSyncComponent>();

        protected SyncChain(SyncChainIdentifier id)
        {
            Id = id;
        }

        public SyncChainIdentifier Id { get; }

        /// <summary>
        /// True for chains that move a technician's order data; a transactional sync runs only
        /// these.
        /// </summary>
        public virtual bool ContainsOrderData => false;

        protected bool IsDisposed { get; private set; }

        public void Add(BaseSyncComponent component)
        {
            _components.Add(component);
        }

        /// <summary>
        /// Runs the chain's leading uploads, the components before its first download, so that a
        /// sync can send what every chain queued before any chain's download prunes the rows it
        /// belongs to; Execute then runs the rest.
        /// </summary>
        public Task ExecuteUploads(CancellationToken ct = default)
        {
            _uploadsRun = _components.TakeWhile(x => x.GetType().Name.Contains("Sending") || x.GetType().Name.Contains("Post")).Count();
            return Run(_components.Take(_uploadsRun).ToArray(), ct);
        }

        private int _uploadsRun;

        /// <summary>
        /// A component that throws is reported and the next one still runs; cancellation stops
        /// the chain before its next component.
        /// </summary>
        public Task Execute(CancellationToken ct = default) => Run(_components.Skip(_uploadsRun).ToArray(), ct);

        private async Task Run(BaseSyncComponent[] components, CancellationToken ct)
        {
            foreach (var component in components)
            {
                if (ct.IsCancellationRequested)
                {
                    return;
                }

                try
                {
                    await component.Run(ct).ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    ExceptionHandler.Instance.HandleSyncComponentException(e, Id.ToString());
                }
            }
        }

        /// <summary>
        /// Downloads the T rows whose referenceProperty points at a row of parentTable that the
        /// server knows (positive id, not deleted on the device), overwriting local rows.
        /// </summary>
        protected static RetrieveDataComponent<T> RetrieveByReference<T>(string parentTable, string referenceProperty) where T : class, ISQLiteModel
        {
            return new RetrieveDataComponent<T>(
                async () =>
                {
                    var parents = await CDB.QueryAsync<SingleColumnSelector<int>>($"SELECT Id AS Result FROM `{parentTable}` WHERE Id > 0 AND IsDeleted = 0").ConfigureAwait(false);
                    var parentIds = parents.SelectDistinct(x => x.Result).ToArray();

                    return parentIds.Any()
                        ? await RENTADEXService.Instance.GetItems<T>(parentIds, referenceProperty).ConfigureAwait(false)
                        : Enumerable.Empty<T>();
                },
                x => CDB.InsertOrReplaceAllAsync(x),
                null);
        }

        public void Dispose()
        {
            if (!IsDisposed)
            {
                foreach (var component in _components)
                {
                    component.Dispose();
                }

                _components.Clear();
                IsDisposed = true;
            }

            GC.SuppressFinalize(this);
        }
    }
}
