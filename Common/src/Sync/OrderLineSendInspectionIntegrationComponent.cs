using Common.Helpers;
using Common.Models;
using Common.WebService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common.Database;
using Common.Extensions;

namespace Common.Sync
{
    /// <summary>
    /// Sends one integration message per queued inspection-result notification, then removes the
    /// notifications whose message went through.
    /// </summary>
    public class OrderLineSendInspectionIntegrationComponent : BaseSyncComponent
    {
        #region override


        public override async Task Run(CancellationToken ct)
        {
            var operation = SettingsAbstraction.Instance.MobileCompletedInspectionIntegrationMessageConfig;

            // Without a configured integration operation the queue is kept, so notifications wait
            // until one is set.
            if (operation == null)
                return;

            // get all OrderLineInspectionResultNotification rows
            var olirns = await DM.CDB.Table<OrderLineInspectionResultNotification>().ToListAsync().ConfigureAwait(false);

            if (!olirns.Any())
                return;

            var tasks = new List<Task<OpenDataResponse<IntegrationResult<bool, int>>>>();

            foreach (var item in olirns)
            {
                // Each sent operation gets its own copy because the clone below keeps the next Id
                // from overwriting one still being sent.
                operation.Id = item.InspectionResultId;

                // enqueue task for send integration message
                tasks.Add(RENTADEXService.Instance.SendIntegrationUpdateEntity(operation));

                // Clone for replacing item instead recreation.
                operation = operation.Clone() as IntegrationOperation;

                // wait before sending next request
                var delay = (SettingsAbstraction.Instance?.MobileDelayBetweenSameRequestsInSeconds ?? 0.05);
                // A missing, zero or negative delay falls back to 0.05 s, so each send is followed
                // by a wait of at least 50 ms.
                if (delay <= 0)
                {
                    delay = 0.05;
                }
                await Task.Delay((int)(1000 * delay)).ConfigureAwait(false);
            }

            // The rows are deleted only after every send has completed, and only for sends the
            // server accepted, so a failed send keeps its notification for retry.
            var responses = await Task.WhenAll(tasks).ConfigureAwait(false);

            // remove the OrderLineInspectionResultNotification rows that were sent
            await DM.CDB.DeleteAllAsync(olirns.Where((x, i) => responses[i] != null && !responses[i].HasGeneralErrors)).ConfigureAwait(false);
        }

        #endregion
    }
}
