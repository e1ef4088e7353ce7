using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common.Extensions;
using Common.Models;
using Common.Models.Generated;
using Common.WebService;
using static Common.Database.DM;

namespace Common.Sync
{
    /// <summary>
    /// Collected payments go up as patches, then the payments of the device's orders are
    /// downloaded.
    /// </summary>
    public class PaymentSyncChain : SyncChain
    {
        public override bool ContainsOrderData => true;

        public PaymentSyncChain(SyncChainIdentifier id = SyncChainIdentifier.Payment) : base(id)
        {
            Add(new UpdateSendingComponent(typeof(Payment)));
            Add(new RetrieveDataComponent<Payment>(GetPayments, x => CDB.InsertOrReplaceAllAsync(x), null));
        }

        private static async Task<IEnumerable<Payment>> GetPayments()
        {
            var orders = await CDB.QueryAsync<SingleColumnSelector<int>>("SELECT Id AS Result FROM `Order` WHERE Id > 0 AND IsDeleted = 0").ConfigureAwait(false);
            var orderIds = orders.SelectDistinct(x => x.Result).ToArray();

            return orderIds.Any()
                ? await RENTADEXService.Instance.GetItems<Payment>(orderIds, nameof(Payment.OrderId)).ConfigureAwait(false)
                : Enumerable.Empty<Payment>();
        }
    }
}
