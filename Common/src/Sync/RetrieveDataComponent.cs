/*
 * Runs three injected delegates in order: fetch a batch of T, pass it to the processor, then call
 * the optional completion. Exceptions from any of them go to the sync exception handler, so a
 * failed fetch or process skips the completion step.
 */
using Common.Helpers;
using Common.Models;
using Common.WebService;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Common.Sync
{
    public class RetrieveDataComponent<T> : BaseSyncComponent
    {
        protected Func<Task<IEnumerable<T>>> _getData;
        protected Func<IEnumerable<T>, Task> _processData;
        protected Func<Task> _completion;

        public RetrieveDataComponent(Func<Task<IEnumerable<T>>> getData, Func<IEnumerable<T>, Task> processData, Func<Task> completion = null)
            : base(false)
        {
            _getData = getData;
            _processData = processData;
            _completion = completion;
        }

        protected override void ReleaseManagedResources()
        {
            // Clearing the delegates drops references to the objects they capture.
            _getData = null;
            _processData = null;
            _completion = null;
            base.ReleaseManagedResources();
        }

        public override async Task Run(CancellationToken ct)
        {
            try
            {
                var data = await _getData().ConfigureAwait(false);
                await _processData(data).ConfigureAwait(false);

                if (_completion != null)
                    await _completion().ConfigureAwait(false);
            }
            catch (Exception e)
            {
                ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
            }
        }
    }
}
