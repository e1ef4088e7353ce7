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
    /// Notes written on the device go up, then notes deleted on the server are removed and the
    /// notes of the device's orders are downloaded.
    /// </summary>
    public class OrderNoteSyncChain : SyncChain
    {
        public override bool ContainsOrderData => true;

        public OrderNoteSyncChain(SyncChainIdentifier id = SyncChainIdentifier.OrderNote, bool usePostDelay = false) : base(id)
        {
            Add(new OrderNoteNewEntitySendingComponent(usePostDelay));
            Add(new UpdateSendingComponent(typeof(OrderNote)));
            Add(new DeletedItemRemovingComponent(typeof(OrderNote)));
            Add(new RetrieveDataComponent<OrderNote>(GetOrderNotes, x => CDB.InsertOrReplaceAllAsync(x), null));
        }

        private static async Task<IEnumerable<OrderNote>> GetOrderNotes()
        {
            var orders = await CDB.QueryAsync<SingleColumnSelector<int>>("SELECT Id AS Result FROM `Order` WHERE Id > 0 AND IsDeleted = 0").ConfigureAwait(false);
            var orderIds = orders.SelectDistinct(x => x.Result).ToArray();

            return orderIds.Any()
                ? await RENTADEXService.Instance.GetItems<OrderNote>(orderIds, nameof(OrderNote.OrderId)).ConfigureAwait(false)
                : Enumerable.Empty<OrderNote>();
        }
    }
}
