/*
 * Builds the customer sync chain. Locally created customers are posted first, and unless the new
 * sync is in use, a component that retrieves customer data from the server follows.
 */
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;

namespace Common.Sync
{
    public class CustomerSyncChain : SyncChain
    {
        public CustomerSyncChain(SyncChainIdentifier id = SyncChainIdentifier.Customer, bool usingNewSync = false, bool usePostDelay = false) : base(id)
        {
            Add(new CustomerNewEntitySendingComponent(usePostDelay: usePostDelay));  //New entities must be posted before any others

            if (!usingNewSync)
            {
                var _lastSyncDateRepo = new LastSyncDateRepo();
                var dataFactory = new RetrieveDataFactory(TechPathDictionary.Instance, _lastSyncDateRepo);
                Add(dataFactory.GetComponent<Customer>());
            }
        }
    }
}
