/*
 * Pushes locally recorded deletions of one entity type to the server, then removes the local
 * records. Run loads the DeletedItem rows for the component's entity type and sends them all at
 * once. For "OrderLine" it instead splits the rows by SubEntityType into five groups, and a
 * setting decides whether each group is sent one by one or concurrently. SendDeletedItem issues
 * the delete request and, only when it succeeds, removes both the DeletedItem row and the entity's
 * own local row in one transaction. A failure on one item is reported with that item's data and
 * does not stop the others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static Common.Database.DM;
using Common.Helpers;
using Common.Models;
using Common.WebService;
using Pelravel.MobileServices;

namespace Common.Sync
{
    public class DeletionSendingComponent : BaseSyncComponent
    {
        /// <summary>
        /// Receives EntityType as {0} and EntityId as {1}; with the default "{0}/{1}", type
        /// "OrderLine" and id 42 give "OrderLine/42".
        /// </summary>
        protected string _urlRequestFormat = string.Empty;

        public DeletionSendingComponent(Type t, string format = "{0}/{1}")
            : this(t.Name, format)
        {
        }

        public DeletionSendingComponent(string entityType, string format)
            : base(false)
        {
            this._entityType = entityType;
            this._urlRequestFormat = format;
        }

        public override async Task Run(CancellationToken ct)
        {
            try
            {
                // Order lines take the grouped path so that the per-subtype sequential settings
                // apply.
                if (this._entityType != "OrderLine")
                {
                    var deleteItems = await CDB.QueryAsync<DeletedItem>("SELECT * FROM DeletedItem WHERE EntityType = ?", new object[] { this._entityType });
                    // SendDeletedItem catches its own exceptions, so WhenAll here only faults if
                    // the query or the reporting itself throws.
                    await Task.WhenAll(deleteItems.Select(this.SendDeletedItem)).ConfigureAwait(false);
                }
                else
                {
                    await this.DeleteOrderLines().ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.Instance.HandleSyncComponentException(e, this._entityType);
            }
        }

        protected override void HandleSyncExceptionWithData(Exception e, object obj)
        {
            ExceptionHandler.Instance.ReportException(
                e,
                (ex) =>
                {
                    var c = new AnalyticsDataCollection();
                    // If obj is not a DeletedItem this is null, and that null is passed on to the
                    // analytics data.
                    var deletedItem = obj as DeletedItem;
                    c.AddDeletedItemData(deletedItem);
                    CrossAnalytics.Current.Report(e, c, Pelravel.MobileServices.Abstractions.ExceptionLevel.Error);
                });
        }

        private async Task SendDeletedItem(DeletedItem deletedItem)
        {
            try
            {
                var m = this._urlRequestFormat;
                string str = string.Format(m, deletedItem.EntityType, deletedItem.EntityId);
                // The checkDelete flag is added only for order lines, and only when a
                // PaymentPartner is set and is not the text "null" in any letter case.
                if (deletedItem.EntityType == "OrderLine"
                    && !string.IsNullOrWhiteSpace(SettingsAbstraction.Instance.PaymentPartner)
                    && SettingsAbstraction.Instance.PaymentPartner.ToLower() != "null")
                {
                    str += "?checkDelete=false";
                }

                var request = new RENTADEXRequest(str);
                await RENTADEXService.Instance.RENTADEXDelete<int>(request).ConfigureAwait(false);
                // Local cleanup runs only after the server delete returned without throwing;
                // otherwise the DeletedItem row stays and a later Run picks it up again.
                await CDB.RunInTransactionAsync(
                    (conn) =>
                    {
                        conn.Delete(deletedItem);
                        // The table name comes from EntityType with single quotes doubled; both
                        // deletes share the transaction, so they succeed or fail together.
                        conn.Execute($"DELETE FROM '{deletedItem.EntityType?.Replace("'", "''")}' WHERE {"Id"} = ?", deletedItem.EntityId);
                    }).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // Not rethrown, so concurrent or sequential siblings keep going.
                this.HandleSyncExceptionWithData(e, deletedItem);
            }
        }

        private async Task DeleteOrderLines()
        {
            var allItemsToDelete = await CDB.QueryAsync<DeletedItem>(
                $"SELECT * FROM {nameof(DeletedItem)} WHERE {nameof(DeletedItem.EntityType)} = ?", new object[] { this._entityType });

            List<Task> deleteTasks = new List<Task>();

            // Groups go in order: Inspection, Inventory, Task, ServiceTech, Resource. A sequential
            // group finishes before the next group starts, but a concurrent group's sends start
            // when AddRange enumerates them and keep running during later groups. Order lines with
            // any other SubEntityType are not sent.
            deleteTasks.AddRange(await PerformDeletionOfOrderLines(
                                    SettingsAbstraction.Instance.MobilePostInspectionLineSequentially,
                                    allItemsToDelete.Where(x => x.SubEntityType == "Inspection").ToList())
                                     .ConfigureAwait(false));

            deleteTasks.AddRange(await PerformDeletionOfOrderLines(
                                    SettingsAbstraction.Instance.MobilePostInventoryLineSequentially,
                                    allItemsToDelete.Where(x => x.SubEntityType == "Inventory").ToList())
                                     .ConfigureAwait(false));

            deleteTasks.AddRange(await PerformDeletionOfOrderLines(
                                    SettingsAbstraction.Instance.MobilePostTaskLineSequentially,
                                    allItemsToDelete.Where(x => x.SubEntityType == "Task").ToList())
                                     .ConfigureAwait(false));

            deleteTasks.AddRange(await PerformDeletionOfOrderLines(
                                    SettingsAbstraction.Instance.MobilePostServiceTechLineSequentially,
                                    allItemsToDelete.Where(x => x.SubEntityType == "ServiceTech").ToList())
                                     .ConfigureAwait(false));

            deleteTasks.AddRange(await PerformDeletionOfOrderLines(
                                    SettingsAbstraction.Instance.MobilePostResourceLineSequentially,
                                    allItemsToDelete.Where(x => x.SubEntityType == "Resource").ToList())
                                     .ConfigureAwait(false));

            // Holds only the tasks of groups sent concurrently; sequential groups have already
            // finished.
            if (deleteTasks.Any())
            {
                await Task.WhenAll(deleteTasks).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Returns either an empty sequence, when the items were already awaited one by one, or a
        /// lazy projection whose sends start only when the caller enumerates it.
        /// </summary>
        private async Task<IEnumerable<Task>> PerformDeletionOfOrderLines(bool shouldSendSequentially, IEnumerable<DeletedItem> orderLinesToDelete)
        {
            if (shouldSendSequentially)
            {
                foreach (var orderLineToDelete in orderLinesToDelete)
                {
                    await this.SendDeletedItem(orderLineToDelete).ConfigureAwait(false);
                }

                return Enumerable.Empty<Task>();
            }

            return orderLinesToDelete.Select(this.SendDeletedItem);
        }
    }
}
