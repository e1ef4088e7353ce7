/*
 * Pulls a technician's open, mobile-visible appointments, or those of one order, from
 * RENTADEXService, then the orders they reference and, unless limited to those two, the related
 * repair items, calls, customers with contacts, and sites with ship-tos. Before writing anything,
 * Run reapplies unsent local appointment status changes and, for a full sync, deletes positive-id
 * appointments and orders the server no longer returns. It also rebinds references from locally
 * created repair items to their server copies. Finally it upserts each non-empty result into the
 * local database CDB.
 */
using static Common.Database.DM;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.WebService;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Common.Sync
{
    public class AppointmentAndOrderRetrieveDataComponent : BaseSyncComponent
    {
        /// <summary>
        /// When true, Run stops after orders and appointments, so every other collection stays null
        /// and is never written.
        /// </summary>
        private bool OrderAndAppointmentOnly;
        public AppointmentAndOrderRetrieveDataComponent(int? orderId = null, bool orderAndAppointmentOnly = false) : base(false)
        {
            OrderAndAppointmentOnly = orderAndAppointmentOnly;
            _orderId = orderId;
        }

        /// <summary>
        /// Any failure outside the stale-row cleanup aborts the rest of the sync and goes to
        /// ExceptionHandler, so tables written before the failure keep their new rows.
        /// </summary>
        public override async Task Run(System.Threading.CancellationToken ct)
        {
            try
            {
                IEnumerable<RepairItem> repairItems = null;
                IEnumerable<Call> calls = null;
                IEnumerable<Customer> customers = null;
                IEnumerable<Site> sites = null;
                IEnumerable<CustomerContact> customerContacts = null;
                IEnumerable<ContactInfo> customerContactInfos = null;
                IEnumerable<ShipTo> shipTos = null;
                var currentTechId = RENTADEXService.Instance.LoggedInTechId;

                // With _orderId 12 the query reads "Appointment?$filter=OrderId eq 12 and
                // AppointmentStatus/Closed eq false and AppointmentStatus/ShowOnMobile eq
                // true&$select=*". Without it, the first clause matches AssignedTechId against the
                // logged-in tech.
                var appointmentData = await RENTADEXService.Instance.RENTADEXGetAll<Appointment>(
                $"Appointment?$filter=" + (
                    (_orderId.HasValue ?
                    $"{nameof(Appointment.OrderId)} eq {_orderId}" :
                    $"{nameof(Appointment.AssignedTechId)} eq {currentTechId}")) + // filtered off techid
                         $" and {nameof(AppointmentStatus)}/{nameof(AppointmentStatus.Closed)} eq false" + // filtered by not closed
                         $" and {nameof(AppointmentStatus)}/{nameof(AppointmentStatus.ShowOnMobile)} eq true" +
                         $"&$select=*"
                ).ConfigureAwait(false);

                // Results are flattened across every returned batch into one sequence.
                var appointments = appointmentData.SelectMany(x => x.Data.Results);

                // Appointments without an order are skipped, and each order id is requested once.
                var orderIds = appointments.WhereSelect(x => x.OrderId.HasValue, x => x.OrderId.Value).Distinct();

                var getOrders = await RENTADEXService.Instance.GetItems<Order>(orderIds).ConfigureAwait(false);

                var orders = getOrders.ToList();

                if (!OrderAndAppointmentOnly) // we only want orders and appts to refresh the appt screen
                {
                    var customerIds = orders.WhereSelect(x => x.CustomerId.HasValue, x => x.CustomerId.Value).Distinct();


                    var siteIds = orders.WhereSelect(x => x.SiteId.HasValue, x => x.SiteId.Value).Distinct();

                    // Repair items and calls are fetched by order id through the given foreign key
                    // fields, so they are tied to the orders found above and not to customers or
                    // sites.
                    var repairItemDataTask = RENTADEXService.Instance.GetItems<RepairItem>(orderIds, "OrderId", new List<string> { "*" });

                    var callDataTask = RENTADEXService.Instance.GetItems<Call>(orderIds, "RelatedOrderId");

                    // Customers come with their contacts and each contact's info expanded, which
                    // the two flattening steps below rely on.
                    var customerDataTask = RENTADEXService.Instance.GetItems<Customer>(customerIds, new List<string> { "*,CustomerContact/*,CustomerContact/ContactInfo" }, new List<string> { "CustomerContact/ContactInfo" });

                    // Sites are requested only when the user lacks the Add right on any Order.
                    // Otherwise the task is null, and sites and shipTos stay null and are skipped
                    // at save time.
                    var siteDataTask = PermissionManager.Instance.HasRightAnyTarget<Order>(RightAction.Add) ? null : RENTADEXService.Instance.GetItems<Site>(siteIds, new List<string> { "*,ShipTo/*" }, new List<string> { "ShipTo" });

                    var tasks = new List<Task> { repairItemDataTask, callDataTask, customerDataTask };
                    if (siteDataTask != null)
                    {
                        tasks.Add(siteDataTask);
                    }

                    // The requests run concurrently. The awaits below only collect the finished
                    // results.
                    await Task.WhenAll(tasks).ConfigureAwait(false);

                    repairItems = await repairItemDataTask;
                    calls = await callDataTask;
                    customers = await customerDataTask;
                    if (siteDataTask != null)
                    {
                        sites = await siteDataTask;
                        shipTos = sites.SelectNonNull(x => x?.ShipTo);
                    }
                    // Contacts are flattened across all customers, then contact infos across all
                    // contacts. Null navigation values are dropped at each level.
                    customerContacts = customers.SelectNonNull(x => x?.CustomerContact).SelectMany(x => x);
                    customerContactInfos = customerContacts.SelectNonNull(x => x?.ContactInfo).SelectMany(x => x);
                }
                //localchanges
                var localChanges = await CDB.Table<LocalChange>().Where(x => x.EntityType == nameof(Appointment) && x.EntityField == nameof(Appointment.AppointmentStatusId)).ToListAsync();
                // A pending status change recorded locally overrides the server's status, so an
                // unsent edit is not overwritten by the save below. A NewValue that is not an
                // integer leaves the server value in place.
                foreach (var change in localChanges)
                {
                    var ea = appointments.FirstOrDefault(x => x.Id == change.EntityId);
                    if (ea != null)
                    {
                        ea.AppointmentStatusId = int.TryParse(change.NewValue, out int newValue) ? newValue : ea.AppointmentStatusId;
                    }
                }

                // Stale-row cleanup runs only for the full technician sync, since a single-order
                // fetch returns just a subset and would otherwise delete everything else.
                if (_orderId == null)
                {
                    try
                    {
                        // Positive-id orders that still have an undeleted appointment with a
                        // negative, local id are added to the keep list, so orders with
                        // appointments created offline survive cleanup.
                        var localAppointments = await CDB.QueryAsync<Order>("SELECT o.Id FROM `Order` o INNER JOIN Appointment a ON o.Id = a.OrderId WHERE a.IsDeleted = 0 AND a.Id < 0 AND o.Id > 0");
                        await RemoveOldAppointmentsAndOrders(appointments, orders.Union(localAppointments)).ConfigureAwait(false);
                    }
                    catch (System.Exception e)
                    {
                        // Cleanup failures are reported to analytics outside debug builds and do
                        // not stop the save.
                        if (!EntityHelpers.IsDebug)
                        {
                            var eventData = new AnalyticsDataCollection();
                            CrossAnalytics.Current.Report(e, eventData, ExceptionLevel.Normal);
                        }
                    }
                }
                // This must run before repair items are upserted. A local item with a negative id,
                // matching a server item on OrderId and EquipmentId, has its references moved to
                // the server id before the local row is removed.
                if (repairItems?.Any() == true)
                {
                    foreach (var repairItem in repairItems)
                    {
                        var existingRepairItem = await CDB.FindWithQueryAsync<RepairItem>($"SELECT {nameof(RepairItem.Id)} FROM {nameof(RepairItem)} WHERE {nameof(RepairItem.Id)} < 0 AND {nameof(RepairItem.OrderId)} = ? AND {nameof(RepairItem.EquipmentId)} = ? AND {nameof(RepairItem.IsDeleted)} = 0", repairItem.OrderId, repairItem.EquipmentId);
                        if (existingRepairItem != null)
                        {
                            // For example, local -7 matched by server 42: punch clocks, segments,
                            // lines, the order's selected item, and pending OrderLine.RepairItemId
                            // changes pointing at -7 now point at 42, then row -7 is deleted.
                            await CDB.ExecuteAsync($"UPDATE `PunchClock` SET RepairItemId = ? WHERE RepairItemId = ?", repairItem.Id, existingRepairItem.Id);
                            await CDB.ExecuteAsync($"UPDATE `OrderSegment` SET RepairItemId = ? WHERE RepairItemId = ?", repairItem.Id, existingRepairItem.Id);
                            await CDB.ExecuteAsync($"UPDATE `OrderLine` SET RepairItemId = ? WHERE RepairItemId = ?", repairItem.Id, existingRepairItem.Id);
                            await CDB.ExecuteAsync($"UPDATE `Order` SET SelectedRepairItemId = ? WHERE SelectedRepairItemId = ?", repairItem.Id, existingRepairItem.Id);
                            await CDB.ExecuteAsync($"UPDATE `LocalChange` SET NewValue = ? WHERE EntityField = ? AND NewValue = ?", repairItem.Id, nameof(OrderLine.RepairItemId), existingRepairItem.Id);
                            await CDB.ExecuteAsync($"DELETE FROM `{nameof(RepairItem)}` WHERE {nameof(RepairItem.Id)} = ?", existingRepairItem.Id);

                        }
                    }
                }
                // Each table is written only when its collection is non-null and non-empty.
                // Collections skipped by OrderAndAppointmentOnly or by the site permission are
                // left untouched locally.
                if (orders?.Any() == true)
                {
                    await CDB.InsertOrReplaceAllAsync(orders);
                }
                if (appointments?.Any() == true)
                {
                    await CDB.InsertOrReplaceAllAsync(appointments);
                }
                if (customers?.Any() == true)
                {
                    await CDB.InsertOrReplaceAllAsync(customers);
                }
                if (sites?.Any() == true)
                {
                    await CDB.InsertOrReplaceAllAsync(sites);
                }
                if (repairItems?.Any() == true)
                {
                    await CDB.InsertOrReplaceAllAsync(repairItems);
                }
                if (calls?.Any() == true)
                {
                    await CDB.InsertOrReplaceAllAsync(calls);
                }
                if (customerContacts?.Any() == true)
                {
                    await CDB.InsertOrReplaceAllAsync(customerContacts);
                }
                if (customerContactInfos?.Any() == true)
                {
                    await CDB.InsertOrReplaceAllAsync(customerContactInfos);
                }
                if (shipTos?.Any() == true)
                {
                    await CDB.InsertOrReplaceAllAsync(shipTos);
                }
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
            }
        }

        /// <summary>
        /// Negative ids mark local rows, so only positive ids are ever removed. An empty keep list
        /// skips that table's delete entirely, so an empty server answer clears nothing.
        /// </summary>
        async Task RemoveOldAppointmentsAndOrders(IEnumerable<Appointment> remoteAppts, IEnumerable<Order> remoteOrders)
        {
            var apptIdsToKeep = remoteAppts.Select(x => x.Id);
            if (apptIdsToKeep.Count() > 0)
            {
                // Keeping ids 5 and 9 yields "DELETE FROM Appointment WHERE Id > 0 AND Id NOT IN
                // (5,9)", which leaves local row -3 and server rows 5 and 9.
                await CDB.ExecuteAsync($"DELETE FROM Appointment WHERE Id > 0 AND Id NOT IN ({string.Join(",", apptIdsToKeep)})");
            }
            var orderIdsToKeep = remoteOrders.Select(x => x.Id);
            if (orderIdsToKeep.Count() > 0)
            {
                await CDB.ExecuteAsync($"DELETE FROM `Order` WHERE Id > 0 AND Id NOT IN ({string.Join(",", orderIdsToKeep)})");
            }
        }

        /// <summary>
        /// Deletes server-side order data for orders outside the given set, walking from orders to
        /// segments, lines, inspection results, and their page and question results.
        /// </summary>
        async Task RemoveOldOrderData(IEnumerable<Appointment> remoteAppts, IEnumerable<Order> orders)
        {
            orders = orders.Where(x => x.Id > 0); //avoid removing the local orders if we're offline

            var orderIdsToKeep = orders.Select(x => x.Id);

            // All ids are gathered before any delete, because each lookup reads rows that the
            // later deletes remove.
            var orderSegments = await CDB.QueryAsync<OrderSegment>($"SELECT Id FROM OrderSegment WHERE OrderId NOT IN ({string.Join(",", orderIdsToKeep.ToList())}) AND Id > 0");
            var orderSegmentIdsToDelete = orderSegments.Select(x => x.Id).ToList();

            var orderLines = await CDB.QueryAsync<OrderLine>($"SELECT Id FROM OrderLine WHERE OrderSegmentId IN ({string.Join(",", orderSegmentIdsToDelete)}) AND Id > 0");
            var orderLineIdsToDelete = orderLines.Select(x => x.Id).ToList();

            // IFNULL maps missing inspection links to -1, so lines without an inspection, or
            // linked to a local one, are excluded.
            orderLines = await CDB.QueryAsync<OrderLine>($"SELECT InspectionResultId FROM OrderLine WHERE OrderSegmentId IN ({string.Join(",", orderSegmentIdsToDelete)}) AND IFNULL(InspectionResultId, -1) > 0");
            var inspectionResultIdsToDelete = orderLines.Select(x => x.InspectionResultId).ToList();

            var inspectionPageResults = await CDB.QueryAsync<InspectionPageResult>($"SELECT Id FROM InspectionPageResult WHERE InspectionResultId IN ({string.Join(",", inspectionResultIdsToDelete)}) AND Id > 0");
            var inspectionPageResultIdsToDelete = inspectionPageResults.Select(x => x.Id).ToList();

            var inspectionQuestionResults = await CDB.QueryAsync<InspectionQuestionResult>($"SELECT Id FROM InspectionQuestionResult WHERE InspectionResultId IN ({string.Join(",", inspectionResultIdsToDelete)}) AND Id > 0");
            var inspectionQuestionResultIdsToDelete = inspectionQuestionResults.Select(x => x.Id).ToList();



            if (orderIdsToKeep != null)
            {
                // Notes, repair items and purchase orders of dropped orders are removed by
                // OrderId, so no collected id list is needed for them.
                await CDB.ExecuteAsync($"DELETE FROM `Order` WHERE Id NOT IN ({string.Join(",", orderIdsToKeep)}) AND Id > 0");
                await CDB.ExecuteAsync($"DELETE FROM OrderNote WHERE OrderId NOT IN ({string.Join(",", orderIdsToKeep)}) AND Id > 0");
                await CDB.ExecuteAsync($"DELETE FROM RepairItem WHERE OrderId NOT IN ({string.Join(",", orderIdsToKeep)}) AND Id > 0");
                await CDB.ExecuteAsync($"DELETE FROM PurchaseOrder WHERE OrderId NOT IN ({string.Join(",", orderIdsToKeep)}) AND Id > 0");
            }
            // Each group of deletes runs only when its collected id list is non-empty.
            if (orderSegmentIdsToDelete != null && orderSegmentIdsToDelete.Count > 0)
            {
                await CDB.ExecuteAsync($"DELETE FROM OrderSegment WHERE Id IN ({string.Join(",", orderSegmentIdsToDelete)}) AND Id > 0");
                await CDB.ExecuteAsync($"DELETE FROM PurchaseOrderItem WHERE OrderSegmentId IN ({string.Join(",", orderSegmentIdsToDelete)}) AND Id > 0");
                await CDB.ExecuteAsync($"DELETE FROM OrderSegmentTask WHERE OrderSegmentId IN ({string.Join(",", orderSegmentIdsToDelete)}) AND Id > 0");
            }
            if (orderLineIdsToDelete != null && orderLineIdsToDelete.Count > 0)
            {
                await CDB.ExecuteAsync($"DELETE FROM OrderLine WHERE Id IN ({string.Join(",", orderLineIdsToDelete)}) AND Id > 0");
                await CDB.ExecuteAsync($"DELETE FROM ActualTime WHERE ActualOrderLineId IN ({string.Join(",", orderLineIdsToDelete)}) AND Id > 0");
            }
            if (inspectionResultIdsToDelete != null && inspectionResultIdsToDelete.Count > 0)
            {
                await CDB.ExecuteAsync($"DELETE FROM InspectionResult WHERE Id IN ({string.Join(",", inspectionResultIdsToDelete)}) AND Id > 0");
                await CDB.ExecuteAsync($"DELETE FROM InspectionPageResult WHERE InspectionResultId IN ({string.Join(",", inspectionResultIdsToDelete)}) AND Id > 0");
                await CDB.ExecuteAsync($"DELETE FROM InspectionQuestionResult WHERE InspectionResultId IN ({string.Join(",", inspectionResultIdsToDelete)}) AND Id > 0");
            }
            // Section results hang off page results and choice results off question results, so
            // they are removed through the ids collected from those parents.
            if (inspectionPageResultIdsToDelete != null && inspectionPageResultIdsToDelete.Count > 0)
            {
                await CDB.ExecuteAsync($"DELETE FROM InspectionSectionResult WHERE InspectionPageResultId IN ({string.Join(",", inspectionPageResultIdsToDelete)}) AND Id > 0");
            }
            if (inspectionQuestionResultIdsToDelete != null && inspectionQuestionResultIdsToDelete.Count > 0)
            {
                await CDB.ExecuteAsync($"DELETE FROM InspectionQuestionChoiceResult WHERE InspectionQuestionResultId IN ({string.Join(",", inspectionQuestionResultIdsToDelete)}) AND Id > 0");
            }
        }
    }

}
