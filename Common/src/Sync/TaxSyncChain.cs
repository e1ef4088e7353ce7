/*
 * Builds the tax sync chain. Its components depend on the payment partner setting and user rights,
 * which are checked once at construction.
 */
using Common.Helpers;
using Common.Models.Generated;

namespace Common.Sync
{
    public class TaxSyncChain : SyncChain
    {
        public TaxSyncChain(SyncChainIdentifier id = SyncChainIdentifier.Tax) 
            : base(id)
        {
            // The outer test also admits users who may add customers when options are not in use.
            // They get only the tax retrieval step.
            if ((!string.IsNullOrEmpty(SettingsAbstraction.Instance?.PaymentPartner) 
                && SettingsAbstraction.Instance?.PaymentPartner.ToLower() != "null")
                || PermissionManager.Instance.HasRight<Order>(RightAction.Pricing, "SUMMARY", RightState.Any)
                || (!PermissionManager.Instance.ShouldUseOptions && 
                    PermissionManager.Instance.HasRight<Customer>(RightAction.Add, RightState.Any)))
            {
                // Removing deleted OrderTaxCode rows is added only under the same
                // partner-or-pricing test that the retrieval step uses to fetch order tax codes.
                if ((!string.IsNullOrEmpty(SettingsAbstraction.Instance?.PaymentPartner)
                && SettingsAbstraction.Instance?.PaymentPartner.ToLower() != "null")
                || PermissionManager.Instance.HasRight<Order>(RightAction.Pricing, "SUMMARY", RightState.Any))
                {
                    Add(new DeletedItemRemovingComponent(typeof(OrderTaxCode)));
                }
                Add(new TaxRetrieveDataComponent());
            }
        }
    }
}
