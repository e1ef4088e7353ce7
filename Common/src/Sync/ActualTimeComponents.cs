/*
 * Pushes locally created actual-time records to the server and pulls the server's records back
 * into the local database, bundling these steps with generic deletion and update components into
 * one sync chain. New records are recognised by a negative local Id; once the server assigns an
 * Id, the local row and any punch-clock entries that point at it are moved to the new Id.
 * Retrieval works the other way, collecting local order-line Ids and asking the server for the
 * actual times attached to them. A separate component removes deleted appointments and orders
 * concurrently.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Common.Models;
using Common.Database;
using Common.Extensions;
using Common.Models.Generated;
using Common.WebService;
using Common.Helpers;
using System;
using static Common.Database.DM;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;

namespace Common.Sync
{
    public class ActualTimeNewEntitySendingComponent : BaseSyncComponent
    {
        /// <summary>
        /// When orderId is given, only actual times belonging to that order are sent; usePostDelay
        /// is handed to the base class, which appears to supply postDelayMinutes and
        /// postComparisonTime.
        /// </summary>
        public ActualTimeNewEntitySendingComponent(int? orderId = null, bool usePostDelay = false ) : base(usePostDelay)
        {
            _orderId = orderId;
        }

        public override Task Run( CancellationToken ct )
        {
            return SendActualTimes();
        }

        public async Task SendActualTimes()
        {
            bool shouldSendServiceTechSequentially = SettingsAbstraction.Instance.MobilePostServiceTechLineSequentially;

            try
            {
                // Negative Ids mark rows not yet on the server. Without an order, rows whose
                // ActualOrderLineId is negative (an order line that is itself still local) are
                // skipped; the order-scoped query instead reaches the order through OrderLine and
                // OrderSegment.
                string sql = _orderId == null
                    ? $"SELECT * FROM ActualTime at WHERE Id < 0 AND (ActualOrderLineId IS NULL OR ActualOrderLineId > 0)"
                    : $@"SELECT at.* FROM {typeof( ActualTime ).Name} at INNER JOIN {typeof( OrderLine ).Name} ol ON at.{nameof( ActualTime.ActualOrderLineId )} = ol.{nameof( ActualTime.Id )}
                        INNER JOIN {typeof( OrderSegment ).Name} os ON ol.{nameof( OrderLine.OrderSegmentId )} = os.{nameof( ActualTime.Id )}
                        WHERE at.{nameof( ActualTime.Id )} < 0 AND os.{nameof( OrderSegment.OrderId )} = {_orderId} ";

                // With a post delay, a row is sent only once its last update is older than the
                // comparison time, unless it is flagged to ignore the delay.
                if( postDelayMinutes > 0 )
                {
                    sql += $@"AND (at.{nameof( ActualTime.LastUpdatedDateTime )} < {postComparisonTime.GetValueOrDefault().Ticks} OR at.{nameof( ActualTime.IgnorePostDelay )} = 1) ";
                }

                var actualTimes = await CDB.QueryAsync<ActualTime>( sql );
                // A setting decides between posting every row at once and posting them one after
                // another.
                if ( !shouldSendServiceTechSequentially )
                {
                    await Task.WhenAll( actualTimes.Select( SendActualTime ) );
                    return;
                }

                foreach ( var actualTime in actualTimes )
                {
                    await SendActualTime( actualTime );
                }

            }
            catch ( Exception ex )
            {
                ExceptionHandler.Instance.HandleSyncComponentException( ex, _entityType );
            }
        }

        public async Task SendActualTime( ActualTime actualTime )
        {
            try
            {
                // The local Id is captured first because ReplaceIdAsync changes actualTime.Id, and
                // the old value is still needed to re-point punch-clock entries.
                int localId = actualTime.Id;
                bool postSuccess = false;
                // Stamping the posting time here changes only the database row. The check below
                // reads the value loaded by the query, so a first attempt goes straight to
                // posting, while a row already stamped by an earlier attempt first looks for a
                // matching server copy.
                if( actualTime.PostedDateTime is null )
                {
                    await CDB.ExecuteAsync($"UPDATE {nameof(ActualTime)} SET {nameof(ActualTime.PostedDateTime)} = {DateTime.UtcNow.Ticks} WHERE {nameof(ActualTime.Id)} = {actualTime.Id}");
                }

                if( actualTime.PostedDateTime != null)
                {
                    // A server record counts as a match when its start time, service tech and
                    // creating user are all the same.
                    var items = await RENTADEXService.Instance.GetAllFilteredFromServer<ActualTime>( $"{nameof( ActualTime.StartDateTime )} eq {actualTime.StartDateTime.Value.GetZuluTimeForRequest()} and {nameof( ActualTime.ServiceTechId )} eq {actualTime.ServiceTechId} and {nameof( ActualTime.CreatedUserId )} eq {actualTime.CreatedUserId}" );

                    if ( items.Any() )
                    {
                        // If several matches come back, the lowest Id is adopted; with server Ids
                        // 120 and 118 and local Id -3, the row and its punch-clock entries move
                        // from -3 to 118.
                        var postiveId = items.OrderBy( x => x.Id ).First().Id;
                        await actualTime.ReplaceIdAsync( postiveId,
                            x =>
                            {
                                x.Execute(
                                    $"UPDATE PunchClockTechEntry SET ActualTimeId = ? WHERE ActualTimeId = ?",
                                    postiveId,
                                    localId
                                );
                            }
                            );

                        await actualTime.ClearChanges();
                        return;
                    }
                }

                var res = await RENTADEXService.Instance.PostItem( "ActualTime", actualTime );
                // With no Id returned, the row keeps its negative Id and is picked up again on the
                // next run.
                if ( res?.Data?.Results == null ) return;

                var newId = res.Data.Results;

                await actualTime.ReplaceIdAsync( newId,
                    x =>
                    {
                        x.Execute(
                            $"UPDATE PunchClockTechEntry SET ActualTimeId = ? WHERE ActualTimeId = ?",
                            newId,
                            localId
                        );
                    }
                    );

                await actualTime.ClearChanges();

            }
            catch ( Exception e )
            {
                HandleSyncExceptionWithData( e, actualTime );
            }
        }

        protected override void HandleSyncExceptionWithData( Exception e, object obj )
        {
            // The record is attached to the analytics report; a non-ActualTime argument passes
            // null.
            ExceptionHandler.Instance.ReportException( e, ex =>
            {
                var dataCollection = new AnalyticsDataCollection();
                dataCollection.AddActualTimeData( obj as ActualTime );

                CrossAnalytics.Current.Report( e, dataCollection, ExceptionLevel.Handled );
            } );
        }
    }

    public class ActualTimeRetrieveDataComponent : BaseSyncComponent
    {
        public ActualTimeRetrieveDataComponent( int? orderId = null) : base(false)
        {
            _orderId = orderId;
        }

        public override async Task Run( CancellationToken ct )
        {
            try
            {
                // Each value carries its own quotes so the joined list forms SQL string literals.
                var lineTypes = new List<string> { "'Inspection'", "'ServiceTech'", "'Task'" };

                // Only order lines already on the server and not deleted are used, since the
                // server is queried by their Ids.
                var sql = $"SELECT {nameof( OrderLine.Id )} AS Result FROM {nameof( OrderLine )} WHERE {nameof( ActualTime.Id )} > 0 AND {nameof( ActualTime.IsDeleted )} = 0 AND {nameof( OrderLine.LineType )} IN ({string.Join( ",", lineTypes )})";

                if ( _orderId != null )
                {
                    sql += $" AND {nameof( OrderLine.OrderSegmentId )} IN (SELECT {nameof( ActualTime.Id )} FROM {nameof( OrderSegment )} WHERE {nameof( OrderSegment.OrderId )} = {_orderId})";
                }

                var orderLines = await CDB.QueryAsync<SingleColumnSelector<int>>( sql ).ConfigureAwait( false );

                var orderLineIds = orderLines.SelectDistinct(x => x.Result);

                var actualTimes =
                    await RENTADEXService.Instance.GetItems<ActualTime>( orderLineIds, nameof(ActualTime.ActualOrderLineId) ).ConfigureAwait(false);

                // Server records overwrite local rows with the same key.
                await CDB.InsertOrReplaceAllAsync( actualTimes ).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                ExceptionHandler.Instance.HandleSyncComponentException( e, _entityType );
            }
        }
    }

    public class ActualTimeSyncChain : SyncChain
    {
        public override bool ContainsOrderData => true;

        public ActualTimeSyncChain( SyncChainIdentifier id = SyncChainIdentifier.ActualTime, bool usePostDelay = false ) : base(id)
        {
            // Components are added in this sequence: deletions are sent, then new records, then
            // updates, then deleted rows are removed locally, and finally server data is pulled.
            // The new-record sender has no order Id, so it sends every pending row.
            Add( new DeletionSendingComponent( typeof( Common.Models.Generated.ActualTime ), @"{0}/{1}" ) );
            Add( new ActualTimeNewEntitySendingComponent(usePostDelay: usePostDelay) );
            Add( new UpdateSendingComponent( typeof( Common.Models.Generated.ActualTime ) ) );
            Add( new DeletedItemRemovingComponent( typeof( Common.Models.Generated.ActualTime ) ) );
            Add( new ActualTimeRetrieveDataComponent() );
        }
    }

    public class AppointmentAndOrderDeletedItemRemovingComponent : BaseSyncComponent
    {
        /// <summary>
        /// Both removals run concurrently. The catch covers only exceptions thrown while starting
        /// them; failures inside the running tasks surface through the returned task.
        /// </summary>
        public override Task Run( CancellationToken ct )
        {
            try
            {
                var tasks = new List<Task>
                {
                    new DeletedItemRemovingComponent( typeof( Appointment ) ).Run(ct),
                    new DeletedItemRemovingComponent( typeof( Order ) ).Run(ct)
                };

                return Task.WhenAll( tasks );
            }
            catch ( Exception e )
            {
                ExceptionHandler.Instance.HandleSyncComponentException( e, _entityType );
                return Task.FromResult( false );
            }
        }

        public AppointmentAndOrderDeletedItemRemovingComponent() : base(false)
        {
        }
    }
}
