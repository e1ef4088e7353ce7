/*
 * Builds the sync chain for appointments and orders by adding a fixed list of components when it
 * is constructed: a sender for new entities, a deletion sender for repair items, four update
 * senders, a deleted-item remover and a data retriever. ContainsOrderData reports true for this
 * chain.
 */
using Common.Constants;
using Common.Models;
using Common.Models.Generated;
using SQLite;

namespace Common.Sync
{
    public class AppointmentAndOrderSyncChain : SyncChain
    {
        public override bool ContainsOrderData => true;

        /// <summary>
        /// usePostDelay reaches only the new-entity sender; the other components are built the same
        /// way whatever it is.
        /// </summary>
        public AppointmentAndOrderSyncChain(SyncChainIdentifier id = SyncChainIdentifier.AppointmentAndOrder, bool usePostDelay = false) : base(id)
        {
            Add(new AppointmentAndOrderNewEntitySendingComponent(usePostDelay: usePostDelay));
            Add(new DeletionSendingComponent(typeof(RepairItem), "{0}/{1}"));
            // All four update senders use the same filter: an entity qualifies only with an
            // EntityId above zero and IsReadyToSend set.
            Add(new UpdateSendingComponent(typeof(Appointment), x => x.EntityId > 0 && x.IsReadyToSend));
            Add(new UpdateSendingComponent(typeof(Order), x => x.EntityId > 0 && x.IsReadyToSend));
            Add(new UpdateSendingComponent(typeof(OrderSegment), x => x.EntityId > 0 && x.IsReadyToSend));
            Add(new UpdateSendingComponent(typeof(Equipment), x => x.EntityId > 0 && x.IsReadyToSend));
            Add(new AppointmentAndOrderDeletedItemRemovingComponent());
            Add(new AppointmentAndOrderRetrieveDataComponent());
        }
    }
}
