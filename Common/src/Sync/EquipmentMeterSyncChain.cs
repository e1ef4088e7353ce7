/*
 * Assembles the equipment meter chain from deletions, new-meter posts with the optional post
 * delay, updates, and retrieval of server changes, all keyed to the EquipmentMeter type.
 * ContainsOrderData reports true.
 */
namespace Common.Sync
{
    using Common.Models.Generated;

    public class EquipmentMeterSyncChain : SyncChain
    {
        public override bool ContainsOrderData => true;

        public EquipmentMeterSyncChain(
            SyncChainIdentifier id = SyncChainIdentifier.EquipmentMeter,
            bool usePostDelay = false)
            : base(id)
        {
            Add(new DeletionSendingComponent(typeof(EquipmentMeter), "{0}/{1}"));
            Add(new EquipmentMeterNewEntitySendingComponent(usePostDelay));
            Add(new UpdateSendingComponent(typeof(EquipmentMeter)));
            Add(new EquipmentMeterRetrieveDataComponent());
        }
    }
}
