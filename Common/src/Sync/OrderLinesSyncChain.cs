/*
 * Assembles the sync chain for order lines and their actual times, and defines a component that
 * uploads locally created order notes. The constructor adds deletion senders first, then
 * new-entity and update senders, then retrieval components, and the inspection integration sender
 * last. OrderNoteNewEntitySendingComponent sends pending note attachments, selects notes that
 * still have a negative Id, posts them in parallel and replaces each Id with the one the server
 * returns.
 */
using System;
using Common.Models;
using Common.Helpers;
using Common.Database;
using Common.Models.Generated;
using Common.WebService;
using Pelravel.MobileServices;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace Common.Sync
{

  public class OrderLinesSyncChain : SyncChain
  {

    public override bool ContainsOrderData => true;

    public OrderLinesSyncChain(SyncChainIdentifier id = SyncChainIdentifier.OrderLines, bool usePostDelay = false)
        : base(id)
    {

      Add(new DeletionSendingComponent(typeof(ActualTime), "{0}/{1}"));
      Add(new DeletionSendingComponent(typeof(OrderLine), "{0}/{1}"));

      Add(new OrderLinesNewEntitySendingComponent(null, usePostDelay));
      Add(new OrderLineUpdateSendingComponent());
      Add(new ActualTimeNewEntitySendingComponent(null, usePostDelay));
      Add(new UpdateSendingComponent(typeof(ActualTime)));

      Add(new OrderLinesRetrieveDataComponent());
      Add(new ActualTimeRetrieveDataComponent());

      // Inspection results are retrieved only when the user may view inspections or checklists;
      // without either right, that component is never added.
      if (
        PermissionManager.Instance.HasRightAnyTarget<Inspection>(RightAction.View, RightState.Any)
        || PermissionManager.Instance.HasRight(RightAction.View, "Checklist", RightState.Any)
      )
        Add(new InspectionResultRetrieveDataComponent());


      Add(new OrderLineSendInspectionIntegrationComponent());
    }
  }

  public class OrderLineUpdateSendingComponent : UpdateSendingComponent
  {
    public OrderLineUpdateSendingComponent(Expression<Func<LocalChange, bool>> alternateFilter = null)
        : base(typeof(OrderLine), alternateFilter)
    {
    }
  }

  public class OrderNoteNewEntitySendingComponent : BaseSyncComponent
  {
    public OrderNoteNewEntitySendingComponent(bool usePostDelay = false)
        : base(usePostDelay)
    {
    }

    public override async Task Run(CancellationToken ct)
    {
      await AttachmentNewEntitySendingComponent.SendAttachmentsSingle("OrderNote").ConfigureAwait(false);

      try
      {
        List<OrderNote> list;
        if (postDelayMinutes > 0)
        {
          // The AttachmentId and OrderId checks skip notes whose attachment or order still has a
          // negative Id, so a note is posted only after its parents have server ids. With a post
          // delay, a note must also be older than postComparisonTime unless IgnorePostDelay is
          // set.
          list = await DM.CDB.GetAllWhereAsync<OrderNote>(
            x => x.Id < 0 
            && (x.AttachmentId == null || x.AttachmentId > 0) 
            && (x.OrderId == null || x.OrderId > 0) 
            && (x.LastUpdatedDateTime < postComparisonTime || x.IgnorePostDelay == true)
            ).ConfigureAwait(false);
        }
        else
        {
          list = await DM.CDB.GetAllWhereAsync<OrderNote>(
            x => x.Id < 0 
            && (x.AttachmentId == null || x.AttachmentId > 0) 
            && (x.OrderId == null || x.OrderId > 0)
            ).ConfigureAwait(false);
        }

        // All selected notes are posted concurrently. Each PostOrderNote catches its own
        // exceptions, so one failing note does not stop the others.
        await Task.WhenAll(list.Select(PostOrderNote)).ConfigureAwait(false);
      }
      catch (Exception e)
      {
        ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
      }
    }

    protected override async Task HandleExceptionWithDataAsyncOperation(Exception e, object obj)
    {
      if (!EntityHelpers.IsDebug)
      {
        var analyticsData = new AnalyticsDataCollection();
        var orderNote = obj as OrderNote;

        analyticsData.AddOrderNoteData(orderNote);

        // When the note references an order, that order is looked up by Id so its data is added to
        // the report too.
        if (orderNote?.OrderId != null)
        {
          var order = await DM.CDB.FindWithQueryAsync<Order>($"SELECT * FROM '{nameof(Order)}' WHERE {nameof(Order.Id)} = {orderNote.OrderId}").ConfigureAwait(false);

          analyticsData.AddOrderData(order);
          
        }

        CrossAnalytics.Current.Report(e, analyticsData, Pelravel.MobileServices.Abstractions.ExceptionLevel.Handled);
      }
    }

    async Task PostOrderNote(OrderNote o)
    {

      try
      {

        if (!o.NoteTypeId.HasValue || string.IsNullOrWhiteSpace(o.Contents))
          return;

        var post = o.GetPost();

        // These fields are dropped from the payload before posting.
        post.Remove("Id");
        post.Remove("CreatedDateTime");
        post.Remove("DeletedDateTime");
        post.Remove("IsDeleted");
        post.Remove("LastUpdatedDateTime");

        if (o.Contents == "summary_signature")
          return;

        var response = await RENTADEXService.Instance.PostItem(nameof(OrderNote), post, nameof(OrderNote)).ConfigureAwait(false);

        // On a general error the note keeps its negative Id, so the next run selects it again.
        if (response.HasGeneralErrors)
          return;

        var newId = response.Data.Results;

        // Swapping in the server Id takes the note out of the Id < 0 selection.
        await o.ReplaceIdAsync(newId).ConfigureAwait(false);
      }
      catch (Exception e)
      {
        await HandleExceptionWithDataAsync(e, o);
      }
    }
  }
}
