/*
 * Syncs one order identified by OrderId. SyncNewOrder runs the customer sender, the order sender
 * and the retriever directly, one after another, and can replace OrderId with the id the order
 * sender reports. AddSyncComponents then adds the per-order components, each built with the
 * OrderId current at that moment. So the new id reaches those components only if AddSyncComponents
 * is called after SyncNewOrder.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common.Models;
using Common.Models.Generated;
using Common.Helpers;
using System.Linq.Expressions;
using System;

namespace Common.Sync
{
    public class PricingRequestOrderSyncChain : SyncChain
    {        
        public override bool ContainsOrderData => true;
        /// <summary>
        /// Set by the constructor and overwritten in SyncNewOrder; it is read nowhere else in this
        /// class.
        /// </summary>
        public int OrderId { get; private set; }

        public PricingRequestOrderSyncChain(int orderId, SyncChainIdentifier id = SyncChainIdentifier.PricingRequestOrder) : base(id)
        {
            OrderId = orderId;
        }

        /// <summary>
        /// The steps are awaited in sequence with CancellationToken.None, so none of them can be
        /// cancelled. ConfigureAwait(false) means the code after each await need not resume on the
        /// caller's context.
        /// </summary>
        public async Task SyncNewOrder()
        {
            await new CustomerNewEntitySendingComponent(OrderId).Run(CancellationToken.None).ConfigureAwait(false);
            var newOrderComponent = new AppointmentAndOrderNewEntitySendingComponent(OrderId);
            await newOrderComponent.Run(CancellationToken.None).ConfigureAwait(false);
            // Example: with OrderId 5, a sender that reports 812 makes the retriever use 812. If
            // it reports null, OrderId becomes 0 and the retriever is built with 0.
            OrderId = newOrderComponent.OrderId ?? 0;
            await new AppointmentAndOrderRetrieveDataComponent(OrderId).Run(CancellationToken.None).ConfigureAwait(false);
        }

        /// <summary>
        /// Each component copies OrderId when it is created here, so a later change to OrderId does
        /// not reach components that were already added.
        /// </summary>
        public void AddSyncComponents()
        {
            Add(new OrderSegmentsNewEntitySendingComponent(OrderId));
            Add(new UpdateSendingComponent(typeof(OrderSegment), null));
            Add(new OrderSegmentRetrieveDataComponent(OrderId));
            Add(new SerialNumberNewEntitySendingComponent(OrderId));
            Add(new EquipmentNewEntitySendingComponent(OrderId));
            Add(new RepairItemNewEntitySendingComponent(OrderId));
            Add(new InspectionResultPostComponent(OrderId, false));
            Add(new InspectionResultUpdateSendingComponent());
            Add(new DeletionSendingComponent(typeof(ActualTime), "{0}/{1}"));
            Add(new DeletionSendingComponent(typeof(OrderLine), "{0}/{1}"));
            Add(new DeletedItemRemovingComponent(typeof(OrderLine)));
            Add(new OrderLinesNewEntitySendingComponent(OrderId, false));
            Add(new OrderLineUpdateSendingComponent());
            Add(new ActualTimeNewEntitySendingComponent(OrderId));
            Add(new UpdateSendingComponent(typeof(ActualTime), null));
            Add(new ActualTimeRetrieveDataComponent(OrderId));
            Add(new OrderLinesRetrieveDataComponent(OrderId));
            // Inspection results are retrieved only if the user may view Inspection on any target,
            // or may view "Checklist".
            if(PermissionManager.Instance.HasRightAnyTarget<Inspection>(RightAction.View, RightState.Any)
                || PermissionManager.Instance.HasRight(RightAction.View, "Checklist", RightState.Any))
                Add(new InspectionResultRetrieveDataComponent());
        }
    }
}
