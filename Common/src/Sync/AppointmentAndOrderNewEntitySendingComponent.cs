/*
 * Sends orders and appointments created on the device, marked by negative ids, to the web service,
 * then moves each local record and the rows pointing to it onto the id the server returns. Run
 * reloads the signature field lists and sends the matching orders concurrently through SendOrder,
 * and only then builds the appointment query and sends those through SendAppointment. Because
 * orders go first, their appointments already carry the server order id when the appointment
 * filter runs. SendOrder also releases queued local changes, runs an order update pass and merges
 * the server's default segment into the local one.
 */
using Common.Database;
using static Common.Database.DM;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.WebService;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace Common.Sync
{
    public class AppointmentAndOrderNewEntitySendingComponent : BaseSyncComponent
    {
        /// <summary>
        /// Null means every pending entity is sent. With a value, only that order and its
        /// appointments are sent, and a successful SendOrder overwrites the value with the server
        /// id.
        /// </summary>
        public int? OrderId 
        {
            get 
            {
                return _orderId;
            }
            private set
            {
                _orderId = value;
            }
        }
        /// <summary>
        /// These static lists are shared by every instance and reloaded at the start of each Run.
        /// SendOrder and SendAppointment read them to limit which Signature rows are moved to the
        /// new id.
        /// </summary>
        static List<UserDefinedField> _orderSignatureFields = new List<UserDefinedField>();
        static List<UserDefinedField> _appointmentSignatureField = new List<UserDefinedField>();

        /// <summary>
        /// usePostDelay goes to the base class, which supplies postDelayMinutes and
        /// postComparisonTime to the filters in Run.
        /// </summary>
        public AppointmentAndOrderNewEntitySendingComponent(int? orderId = null, bool usePostDelay = false) : base(usePostDelay)
        {
            OrderId = orderId;
        }

        public async override Task Run(CancellationToken ct)
        {
            try
            {
                // The lists are filled before any entity is sent, so the signature id lists built
                // later reflect the current field definitions.
                _orderSignatureFields = await CDB.Table<UserDefinedField>().Where(x => x.Type == "SIGNATURE" && x.TableName == "Order").ToListAsync();
                _appointmentSignatureField = await CDB.Table<UserDefinedField>().Where(x => x.Type == "SIGNATURE" && x.TableName == "Appointment").ToListAsync();

                Expression<Func<Order, bool>> ordExp;
                // A negative Id marks an order that exists only on the device.
                if (OrderId == null)
                {
                    //If we have post delay time, only post the order if it hasn't been touched since the comparison time
                    if (postDelayMinutes > 0)
                    {
                        ordExp = x => x.Id < 0 && ((DateTime?)x.LastUpdatedDateTime < postComparisonTime);
                    }
                    else
                    {
                        ordExp = x => x.Id < 0;
                    }
                }
                else
                {
                    ordExp = x => x.Id == OrderId;
                }
                // Every matching order is sent at once, and WhenAll waits for all of them.
                // SendOrder catches its own exceptions, so one failed order does not stop the
                // others.
                await Task.WhenAll((await CDB.Table<Order>().Where(ordExp).ToListAsync()).Select(SendOrder));

                Expression<Func<Appointment, bool>> apptExp;
                if (OrderId == null)
                {
                    //If we have post delay time, only post the appointment if it hasn't been touched since the comparison time
                    if (postDelayMinutes > 0)
                    {
                        // Appointments whose order is still local (negative OrderId) are skipped
                        // until that order is sent. For example, an appointment with OrderId -3
                        // waits, and once SendOrder rewrites -3 to 1200 it qualifies on the next
                        // run.
                        apptExp = x => x.Id < 0 && (x.OrderId == null || x.OrderId > 0) && ((DateTime?)x.LastUpdatedDateTime < postComparisonTime);
                    }
                    else
                    {
                        apptExp = x => x.Id < 0 && (x.OrderId == null || x.OrderId > 0);
                    }
                }
                else
                {
                    // Built after the orders are sent, so OrderId already holds the server id
                    // here, matching the Appointment rows that SendOrder rewrote.
                    apptExp = x => x.Id < 0 && x.OrderId == OrderId;
                }
				await Task.WhenAll((await CDB.Table<Appointment>().Where(apptExp).ToListAsync()).Select(SendAppointment));
            }
            catch (Exception ex)
            {
                // Catches only failures outside the per-entity handlers, such as a failing query,
                // and reports them with the base class's _entityType.
                ExceptionHandler.Instance.HandleSyncComponentException(ex, _entityType);
            }
        }

        /// <summary>
        /// Picks the analytics data by the runtime type name of the failing entity. For
        /// appointments and segments it also loads the parent order, and objects of any other type
        /// are not reported.
        /// </summary>
        protected override async Task HandleExceptionWithDataAsyncOperation(Exception e, object obj)
        {
            var data = new AnalyticsDataCollection();
            Order order = null;
            switch (obj.GetType().Name)
            {
                case "Appointment":
                    var appointment = obj as Appointment;
                    data.AddAppointmentData(appointment);
                    if (appointment != null && appointment.OrderId != null)
                    {
                        order = await CDB.FindWithQueryAsync<Order>(string.Format("SELECT * FROM '{0}' WHERE {1} = {2}", "Order", "Id", appointment?.OrderId));
                        data.AddOrderData(order);
                    }
                    CrossAnalytics.Current.Report(e, data, default(ExceptionLevel));
                    break;
                case "Order":
                    order = obj as Order;
                    data.AddOrderData(order);
                    CrossAnalytics.Current.Report(e, data, default(ExceptionLevel));
                    break;
                case "OrderSegment":
                    var segment = obj as OrderSegment;
                    data.AddOrderSegmentData(segment);
                    order = await CDB.FindWithQueryAsync<Order>(string.Format("SELECT *FROM '{0}' WHERE {1} = {2}", "Order", "Id", segment?.OrderId));
                    data.AddOrderData(order);
                    CrossAnalytics.Current.Report(e, data, default(ExceptionLevel));
                    break;
            }
        }

        private async Task SendOrder(Order order)
        {
            try
            {
                // Both values are captured before sending, because after the call the rows that
                // point to oldId still have to be found and moved.
                var oldId = order.Id;
                var oldSelectedRepairitemId = order.SelectedRepairItemId;

                if (order.OrderDate != null)
                {
                    var od = order.OrderDate.Value;
                    // Drops the time of day, so 14:35 on a given day becomes midnight of that day
                    // with an Unspecified kind.
                    order.OrderDate = new DateTime(od.Year, od.Month, od.Day, 0, 0, 0, DateTimeKind.Unspecified);
                }

                OpenDataResponse<Order> orderPromise = await RENTADEXService.Instance.AddOrder(order);
                // On general errors the order keeps its negative id, so the Run filter picks it up
                // again next time.
                if (orderPromise.HasGeneralErrors) return;

                var newOrder = orderPromise.Data.Results;
                var newId = newOrder.Id;
                if (OrderId != null)
                    OrderId = newId;
                order.OrderNumber = newOrder.OrderNumber;

                var desc = $"{LLR.Instance.OrderNumber}: {order.OrderNumber}";

                // Builds the comma list for the SQL IN clause, so field ids 4 and 9 give "4,9".
                var signatureFieldIds = string.Join(",", _orderSignatureFields.Select(x => x.Id));

                // The callback receives a connection and moves every child table from the old id
                // to the server id.
                await order.ReplaceIdAsync(newId, c =>
                {
                    c.Execute("UPDATE OrderSegment SET OrderId = ? WHERE OrderId = ?", newId, oldId);
                    c.Execute("UPDATE Appointment SET OrderId = ? WHERE OrderId = ?", newId, oldId);
                    c.Execute("UPDATE RepairItem SET OrderId = ? WHERE OrderId = ?", newId, oldId);
                    // Punch clock entries also get a description carrying the server-assigned
                    // order number.
                    c.Execute("UPDATE PunchClock SET OrderId = ?, Description = ? WHERE OrderId = ?", newId, desc, oldId);
                    c.Execute("UPDATE TechLocation SET OrderId = ? WHERE OrderId = ?", newId, oldId);
                    c.Execute("UPDATE OrderNote SET OrderId = ? WHERE OrderId = ?", newId, oldId);
                    c.Execute("UPDATE EquipmentMeterReading SET OrderId = ? WHERE OrderId = ?", newId, oldId);
                    c.Execute("UPDATE PurchaseOrder SET OrderId = ? WHERE OrderId = ?", newId, oldId);
                    c.Execute($"UPDATE Signature SET RecordId = ? WHERE RecordId = ? AND UserDefinedFieldId IN ({signatureFieldIds})", newId, oldId);
                    if (oldSelectedRepairitemId != null)
                    {
                        // The selected repair item is queued as a change against the new id, and
                        // the statement that follows releases it for sending.
                        c.Insert(CreateLocalChangeForRepairItemId(newId, oldSelectedRepairitemId.Value, "Order", "SelectedRepairItemId"));
                    }

                    // Changes recorded against the order, the repair item's included, are released
                    // for sending now that the entity exists on the server.
                    c.Execute("UPDATE LocalChange SET IsReadyToSend = ? WHERE EntityId = ?", 1, newId);
                });

                await RENTADEXService.Instance.GetOrderStandardFieldChanges(order);

                // Runs an order update pass right away, so the changes just released are sent in
                // this same pass.
                var updateSend = new UpdateSendingComponent("Order", null);
                await updateSend.Run(default);

                //Make sure we don't wipe local segments in MergeDefaultSegment()
                var newSegment = newOrder.OrderSegment.FirstOrDefault();
                // The server returns a default segment for the new order, which is merged with the
                // local one.
                await MergeDefaultSegment(newSegment);
            }
            catch (Exception ex)
            {
				await HandleExceptionWithDataAsync(ex, order);
            }
		}

        private async Task SendAppointment(Appointment appointment)
        {
            try 
            {
                // Appointments with a default or blank name are named after their order. If that
                // order is still local, the appointment is left unsent until the order has a
                // server id.
                if(appointment.AppointmentName == LLR.Instance.Appointment || String.IsNullOrWhiteSpace(appointment.AppointmentName))
                {
                    var order = await CDB.GetByIdAsync<Order>(appointment.OrderId);
                    if (order == null || order.Id >= 0)
                    {
                        // An order still showing the new-order placeholder number gives no name,
                        // so the appointment name stays as it was.
                        if (order != null && order.OrderNumber != LLR.Instance.MobileNewOrder)
                        {
                            appointment.AppointmentName = $"Order Number: {order.OrderNumber}";
                        }

                        // The renamed appointment is saved locally with IsCreatedOnMobile cleared
                        // before it is posted.
                        appointment.IsCreatedOnMobile = false;
                        await CDB.InsertOrUpdateAsync(appointment);
                    }
                    else return;
                }

                var oldId = appointment.Id;

                // The server answers with only the new appointment id.
                OpenDataResponse<int> promise = await RENTADEXService.Instance.AddAppointment(appointment);
                if (promise.HasGeneralErrors) return;

                var newId = promise.Data.Results;

                var signatureFieldIds = string.Join(",", _appointmentSignatureField.Select(x => x.Id));

                // Moves the tech locations, punch clocks and appointment signatures from the local
                // id to the server id.
                await appointment.ReplaceIdAsync(newId, c =>
                {
                    c.Execute(@"UPDATE TechLocation SET AppointmentId = ? WHERE AppointmentId = ?", newId, oldId);
                    c.Execute(@"UPDATE PunchClock SET AppointmentId = ? WHERE AppointmentId = ?", newId, oldId);
                    c.Execute($"UPDATE Signature SET RecordId = ? WHERE RecordId = ? AND UserDefinedFieldId IN ({signatureFieldIds})", newId, oldId);
                });
            }
            catch (Exception ex)
            {
				await HandleExceptionWithDataAsync(ex, appointment);
			}
        }

        async Task MergeDefaultSegment(OrderSegment newSegment)
        {
            // With no server segment there is nothing to merge.
            if (newSegment == null) return;
            var localSegment = new OrderSegment();
            try
            {
                // Local segments were already moved to the server order id in SendOrder, so
                // querying by newSegment.OrderId finds them.
                var segments = await CDB.QueryAsync<OrderSegment>("SELECT * FROM 'OrderSegment' WHERE IsDeleted = 0 AND OrderId = ?", newSegment.OrderId);

                // The earliest non-deleted local segment is taken as the match for the server's
                // default segment. Any other local segments keep their ids.
                localSegment = segments.OrderBy(x => x.CreatedDateTime).FirstOrDefault();
                if (localSegment == null) //We created an order but didn't edit... not sure if this is possible but just in case
                    return;

                var oldSegId = localSegment.Id;
                var newId = newSegment.Id;

                var repairItemId = localSegment.RepairItemId;

                await localSegment.ReplaceIdAsync(newId, c =>
                {
                    c.Execute("UPDATE OrderLine SET OrderSegmentId = ? WHERE OrderSegmentId = ?", newId, oldSegId);
                    // Removes the queued SegmentNumber changes with a null value recorded against
                    // the new segment id.
                    c.Execute("DELETE FROM LocalChange WHERE EntityId = ? AND EntityType = 'OrderSegment' AND EntityField = 'SegmentNumber' AND NewValue IS NULL", newId);
                    c.Execute("UPDATE PunchClock SET OrderSegmentId = ? WHERE OrderSegmentId = ?", newId, oldSegId);
                    // Changes that set an OrderSegmentId to the old local segment id are pointed
                    // at the server id.
                    c.Execute("UPDATE LocalChange SET NewValue = ? WHERE EntityField = ? AND NewValue = ?", newId, "OrderSegmentId", oldSegId);
                    // Both ids are integers, so they are written directly into the SQL text.
                    c.Execute($"UPDATE {nameof(PurchaseOrderItem)} SET {nameof(PurchaseOrderItem.OrderSegmentId)} = {newId} WHERE {nameof(PurchaseOrderItem.OrderSegmentId)} = {oldSegId}");
					if (repairItemId != null)
					{
						// As with orders, the segment's repair item link is queued as a change
						// that is not yet ready to send.
						c.Insert(CreateLocalChangeForRepairItemId(newId, repairItemId.Value, "OrderSegment", "RepairItemId"));
					}
				});

                //We just deleted all the local changes, so we need to manually push this through to the web service
				JObject json = await localSegment.GetPostAsync();
				// The payload carries the server id in place of the local one. OrderId and
				// RepairItemId are removed, so the patch sends only the segment's other fields.
				json.Remove("Id");
				json.Add("Id", newId);
				json.Remove("OrderId");
                json.Remove("RepairItemId");
                
				await RENTADEXService.Instance.PatchItem("OrderSegment", json);
			}
            catch (Exception ex)
            {
				// If the query fails, localSegment is still the empty placeholder, so the report
				// carries blank segment data.
				await HandleExceptionWithDataAsync(ex, localSegment);
			}
        }

		/// <summary>
		/// Builds a queued change with no old value and the value written as text. For entityId
		/// 1200 and newValue 57 it records NewValue "57". IsReadyToSend is false, so the change
		/// waits until a later update releases it.
		/// </summary>
		private LocalChange CreateLocalChangeForRepairItemId(int entityId, int newValue, string entityType, string entityField)
		{
			return new LocalChange
			{
				EntityId = entityId,
				EntityType = entityType,
				EntityField = entityField,
				ValueType = EntityHelpers.GetValueType(entityType, entityField),
				OldValue = null,
				NewValue = newValue.ToString(),
				IsReadyToSend = false
			};
		}
	}
}
