/*
 * Loads the cached order history for the site of a given order: the site's key is looked up in the
 * key-value table and its stored value deserialized into a list of orders.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.WebService;

namespace Common.Database.Repositories
{
    public class OrderHistoryListRepository : IOrderHistoryListRepository
    {
        private bool _isInitialized;

        public void Dirty()
        {
            _isInitialized = false;
        }

        public bool IsInitialized
        {
            get => _isInitialized;
            private set => _isInitialized = value;
        }

        public List<Order> Orders { get; private set; }

        public async Task Initialize(int orderId)
        {
            // Reset first so that, when no cache entry exists, Orders stays null rather than
            // keeping an earlier order's list.
            Orders = null;

            var order = await DM.CDB.GetByIdAsync<Order>(orderId);

            // An order without a site falls back to site id 0 through GetValueOrDefault.
            var key = HistoryHelper.GetKey(order.SiteId.GetValueOrDefault());
            var kGroup = await DM.CDB.Table<KeyValueStore>().Where(x => x.Key == key).FirstOrDefaultAsync();
            if (kGroup != null)
            {
                Orders = await RENTADEXService.Instance.Serializer.GetObjectAsync<List<Order>>(kGroup.Value);
            }

            // Set even when no entry was found, in which case Orders is null.
            _isInitialized = true;
        }
    }
}
