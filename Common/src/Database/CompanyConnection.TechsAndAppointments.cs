/*
 * Reads order, appointment, technician, right and attachment data from the local SQLite company
 * database for the mobile app. Every query is built as a string, using nameof for table and column
 * names and interpolating ids directly, so a renamed model member renames the SQL column.
 * GetServiceTechLines fetches lines first, then loads each related table in one batch using IN
 * lists built from the earlier results, and stitches the rows together in memory.
 * OrderHasIncompleteItems runs a series of permission-gated checks in a fixed order and stops at
 * the first one that finds unfinished work. Some methods query through DM.CDB instead of this
 * instance.
 */
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Common.Database
{
    public partial class CompanyConnection : MobileSQLiteAsyncConnection
    {
		/// <summary>
		/// Gets OrderLines with details on them
		/// </summary>
		public async Task<List<OrderLine>> GetServiceTechLines(int orderId, int techId, int userId)
		{
			//Get OrderLines with these params and details
			List<OrderLine> lines = await this.QueryAsync<OrderLine>(
				$"SELECT * FROM {nameof(OrderLine)} WHERE {nameof(OrderLine.LineType)} = '{nameof(ServiceTech)}' AND {nameof(OrderLine.IsDeleted)} = 0 " +
				$"AND ({nameof(OrderLine.ServiceTechId)} = {techId} OR {nameof(OrderLine.CreatedUserId)} = {userId}) " +
				$"AND {nameof(OrderLine.OrderSegmentId)} IN (SELECT {nameof(OrderSegment.Id)} FROM {nameof(OrderSegment)} WHERE {nameof(OrderSegment.OrderId)} = {orderId})"
			);

			// Every table here keys on a column named Id, so this one name serves both the IN
			// filters and the ORDER BY of each batch query below.
			string idName = nameof(OrderSegment.Id);
			// The segment ids come from the lines that have an OrderSegmentId. Deleted segments
			// are excluded here, so a line on a deleted segment ends up with a null OrderSegment.
			List<OrderSegment> orderSegments = await this.QueryAsync<OrderSegment>(
				$"SELECT * FROM {nameof(OrderSegment)} WHERE {nameof(OrderSegment.IsDeleted)} = 0 AND {idName} IN ({string.Join(", ", lines.WhereSelect(l => l.OrderSegmentId.HasValue, l => l.OrderSegmentId))}) ORDER BY {idName}");


			// Second hop: statuses are found through the segments just loaded, not through the
			// lines.
			List<OrderSegmentStatus> orderSegmentStatuses = await this.QueryAsync<OrderSegmentStatus>(
				$"SELECT * FROM {nameof(OrderSegmentStatus)} WHERE {idName} IN ({string.Join(", ", orderSegments.WhereSelect(s => s.OrderSegmentStatusId.HasValue, s => s.OrderSegmentStatusId))}) ORDER BY {idName}");

			// Repair items are loaded in one batch from the RepairItemId values on the lines.
			List<RepairItem> repairItems = await this.QueryAsync<RepairItem>(
				$"SELECT * FROM {nameof(RepairItem)} WHERE {idName} IN ({string.Join(", ", lines.WhereSelect(l => l.RepairItemId.HasValue, l => l.RepairItemId))}) ORDER BY {idName}");

			// Technicians are matched by the lines' ServiceTechId. This can include techs the
			// lines reached only through CreatedUserId.
			List<ServiceTech> techs = await this.QueryAsync<ServiceTech>(
				$"SELECT * FROM {nameof(ServiceTech)} WHERE {nameof(ServiceTech.Id)} IN ({string.Join(", ", lines.WhereSelect(x => x.ServiceTechId.HasValue, x => x.ServiceTechId))}) ORDER BY {idName}");

			// Actual times point back at lines by ActualOrderLineId, so one line can own many of
			// them.
			List<ActualTime> actualTimes = await this.QueryAsync<ActualTime>(
				$"SELECT * FROM {nameof(ActualTime)} WHERE {nameof(ActualTime.ActualOrderLineId)} IN ({string.Join(", ", lines.Select(x => x.Id))}) ORDER BY {idName}");



			// Statuses are attached before the lines get their segments, so each line's
			// OrderSegment already carries its status.
			foreach (OrderSegment orderSegment in orderSegments)
			{
				// Null when the segment has no status id or no status row matches.
				orderSegment.OrderSegmentStatus = orderSegmentStatuses.FirstOrDefault(x => x.Id == orderSegment.OrderSegmentStatusId);
			}

			// Each lookup scans the loaded list, so the cost grows with lines times related rows.
			// A missing match leaves the navigation property null.
			foreach (OrderLine orderLine in lines)
			{
				orderLine.OrderSegment = orderSegments.FirstOrDefault(x => x.Id == orderLine.OrderSegmentId);
				orderLine.RepairItem = repairItems.FirstOrDefault(x => x.Id == orderLine.RepairItemId);
				orderLine.ServiceTech = techs.FirstOrDefault(x => x.Id == orderLine.ServiceTechId);
				// This is an empty list, not null, when a line has no recorded actual time.
				orderLine.OrderLineActualTime = actualTimes.Where(x => x.ActualOrderLineId == orderLine.Id).ToList();
			}

			// The returned lines carry their segments, repair items, techs and actual times
			// already filled in.
			return lines;
		}

		/// <summary>
		/// The service tech names that are connected to a punchclock labor entry
		/// </summary>
		public async Task<string> GetServiceTechNamesOnPunchClockLaborEntry(long punchClockId)
		{
			//query all techs used on this labor entry to get their names
			List<ServiceTech> techs = await DM.CDB.QueryAsync<ServiceTech>($@"SELECT {nameof(ServiceTech.ServiceTechName)} FROM {nameof(ServiceTech)}
				WHERE {nameof(ServiceTech.IsDeleted)} = 0 AND {nameof(ServiceTech.IsActive)} = 1
				AND {nameof(ServiceTech.Id)} IN
				    (SELECT DISTINCT {nameof(PunchClockTechEntry.ServiceTechId)}
					FROM {nameof(PunchClockTechEntry)}
					WHERE {nameof(PunchClockTechEntry.PunchClockId)} = {punchClockId})
                ORDER BY {nameof(ServiceTech.ServiceTechName)}");

			// Only the name column is selected, so the other ServiceTech properties stay at their
			// defaults. For example, entries by techs Ann and Bob give "Ann, Bob" in name order.
			// No active, non-deleted tech gives an empty string.
			return techs.Any() ? string.Join(", ", techs.Select(x => x.ServiceTechName)) : string.Empty;
		}

		/// <summary>
		/// Returns true as soon as any enabled check finds unfinished work. The checks run in this
		/// order: segments, inspections, purchase orders, punch clocks, order signatures,
		/// appointment signatures. Each check is skipped when its setting or right is off.
		/// </summary>
		public async Task<bool> OrderHasIncompleteItems(Order order, Appointment appointment, int userId)
		{
			//Segments
			if (SettingsAbstraction.Instance.IsVista && SettingsAbstraction.Instance.OrderSegmentStatusEnabled && PermissionManager.Instance.CheckRightForWrapUp<OrderSegment>(RightAction.View, "ORDER_SEGMENT"))
			{
				// Because of the LEFT JOIN and IFNULL, a segment with no matching status row
				// counts as open. For example, a segment whose status is neither completed nor
				// closed gives a count of 1 and a result of true.
				if (await ExecuteScalarAsync<int>($@"SELECT COUNT(1) FROM {nameof(OrderSegment)} os LEFT JOIN {nameof(OrderSegmentStatus)} oss ON os.{nameof(OrderSegment.OrderSegmentStatusId)} = oss.{nameof(OrderSegmentStatus.Id)} 
                    WHERE os.{nameof(OrderSegment.OrderId)} = {order.Id} AND os.{nameof(OrderSegment.IsDeleted)} = 0 AND IFNULL(oss.{nameof(OrderSegmentStatus.IsCompletedStatus)}, 0) = 0 AND IFNULL(oss.{nameof(OrderSegmentStatus.IsClosedStatus)}, 0) = 0") > 0)
				{
					return true;
				}
			}
			//Inspections
			if (PermissionManager.Instance.CheckRightForWrapUp<Inspection>(RightAction.View, "INSPECTION"))
			{
				// An inspection line whose result row is missing has a null CompletedDateTime, so
				// it counts as incomplete. IFNULL on IsDeleted keeps such rows from being filtered
				// out.
				if (await ExecuteScalarAsync<int>($@"SELECT COUNT(1) FROM {nameof(OrderSegment)} os INNER JOIN {nameof(OrderLine)} ol ON os.{nameof(OrderSegment.Id)} = ol.{nameof(OrderLine.OrderSegmentId)}
                    LEFT JOIN {nameof(InspectionResult)} ir ON ol.{nameof(OrderLine.InspectionResultId)} = ir.{nameof(InspectionResult.Id)} 
                    WHERE ol.{nameof(OrderLine.InspectionId)} IS NOT NULL AND os.{nameof(OrderSegment.OrderId)} = {order.Id} AND ir.{nameof(InspectionResult.CompletedDateTime)} IS NULL 
                    AND os.{nameof(OrderSegment.IsDeleted)} = 0 AND ol.{nameof(OrderLine.IsDeleted)} = 0 AND IFNULL(ir.{nameof(InspectionResult.IsDeleted)}, 0) = 0") > 0)
				{
					return true;
				}
			}
			//PO
			if (PermissionManager.Instance.CheckRightForWrapUp<PurchaseOrder>(RightAction.View, "PURCHASE_ORDER"))
			{
				// Only purchase orders created by the given user count, not every open PO on the
				// order.
				if (await ExecuteScalarAsync<int>($@"SELECT COUNT(1) FROM {nameof(PurchaseOrder)} WHERE {nameof(PurchaseOrder.IsDeleted)} = 0 AND {nameof(PurchaseOrder.CreatedUserId)} = {userId} AND {nameof(PurchaseOrder.Completed)} = 0 AND {nameof(PurchaseOrder.OrderId)} = {order.Id}") > 0)
				{
					return true;
				}
			}
			//PunchClock
			if (PermissionManager.Instance.CheckRightForWrapUp<PunchClock>(RightAction.View, "PUNCHCLOCK"))
			{
				// A running timer counts only when StartedByStatusChange is 0, so timers started
				// that way do not block wrap-up.
				if (await ExecuteScalarAsync<int>($@"SELECT COUNT(1) FROM {nameof(PunchClock)} WHERE {nameof(PunchClock.OrderId)} = {order.Id} AND {nameof(PunchClock.TimerRunning)} = 1 
                    AND {nameof(PunchClock.IsDeleted)} = 0 AND {nameof(PunchClock.StartedByStatusChange)} = 0") > 0)
				{
					return true;
				}
			}
			//Signatures
			if (PermissionManager.Instance.CheckSignatureRightForWrapUp<Order>("SUMMARY"))
			{
				// This finds the required, writable signature fields on Order. A field counts as
				// required when it is marked required or its visibility setting is. When no
				// visibility row exists, ShowOnMobile and EditableOnMobile default to 1.
				List<UserDefinedField> fields = await this.QueryAsync<UserDefinedField>(
					$@"SELECT {nameof(UserDefinedField.BindName)} 
                    FROM {nameof(UserDefinedField)} udf
                        INNER JOIN {nameof(UserDefinedType)} udt ON udf.{nameof(UserDefinedField.UserDefinedTypeId)} = udt.Id
                        LEFT JOIN FieldVisibilitySettings fvs ON udf.BindName = fvs.FieldName 
                                AND udf.TableName = fvs.EntityType
                                AND fvs.IsDeleted = 0 
                    WHERE udf.TableName = 'Order' AND udf.IsDeleted = 0
                            AND udf.ReadOnly = 0 AND udt.CodeNumber = 'SIGNATURE'
                            AND (udf.Required = 1 OR fvs.Required = 1)
                            AND IFNULL(fvs.ShowOnMobile, 1) = 1
                            AND IFNULL(fvs.EditableOnMobile, 1) = 1"
				);
				// When there are no required signature fields, the order signature check passes.
				List<string> signatureUdfs = fields.Select(x => x.BindName).ToList();
				if (signatureUdfs?.Count > 0)
				{
					// Only keys naming a required signature field are kept. Example: required Sig1
					// and Sig2 with stored values {"Sig1": 5} keep one pair, so Sig2 is missing
					// and the order counts as incomplete.
					List<KeyValuePair<string, object>> signaturesOnOrder = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(order.SerializedUserDefinedValues)
						.Where(x => signatureUdfs.Contains(x.Key)).ToList();
					// A required field with no stored value, or with a null value, already counts
					// as incomplete without touching the Signature table.
					if (signaturesOnOrder.Count == 0 || signatureUdfs.Any(u => !signaturesOnOrder.Any(x => x.Key == u)) || signaturesOnOrder.Any(x => x.Value == null))
					{
						return true;
					}
					// The stored values are used as Signature ids and bound as parameters, one ?
					// per id.
					object[] signatureIds = signaturesOnOrder.Select(x => x.Value).ToArray();
					// A referenced signature that is not deleted but has no AttachmentId still
					// counts as incomplete.
					if (await ExecuteScalarAsync<int>(
						$@"SELECT COUNT(1) FROM {nameof(Signature)} WHERE {nameof(Signature.IsDeleted)} = 0 
                        AND {nameof(Signature.AttachmentId)} IS NULL AND {nameof(Signature.Id)} IN ({string.Join(", ", signatureIds.Select(x => "?"))})", signatureIds) > 0)
					{
						return true;
					}
				}
			}

			// Signatures on Appointment Summary Tab
			if (SettingsAbstraction.Instance.AllowToCaptureSignatureOnAppointmentSummary && PermissionManager.Instance.CheckSignatureRightForWrapUp<Appointment>("SUMMARY"))
			{
				// This is the same field lookup as the order check, but for Appointment fields.
				List<UserDefinedField> fields = await this.QueryAsync<UserDefinedField>(
					$@"SELECT {nameof(UserDefinedField.BindName)} 
                    FROM {nameof(UserDefinedField)} udf
                        INNER JOIN {nameof(UserDefinedType)} udt ON udf.{nameof(UserDefinedField.UserDefinedTypeId)} = udt.Id
                        LEFT JOIN FieldVisibilitySettings fvs ON udf.BindName = fvs.FieldName 
                                AND udf.TableName = fvs.EntityType
                                AND fvs.IsDeleted = 0 
                    WHERE udf.TableName = 'Appointment' AND udf.IsDeleted = 0
                            AND udf.ReadOnly = 0 AND udt.CodeNumber = 'SIGNATURE'
                            AND (udf.Required = 1 OR fvs.Required = 1)
                            AND IFNULL(fvs.ShowOnMobile, 1) = 1
                            AND IFNULL(fvs.EditableOnMobile, 1) = 1"
				);
				List<string> signatureUdfs = fields.Select(x => x.BindName).ToList();
				if (signatureUdfs?.Count > 0)
				{
					// A null appointment or null values string is read as "{}". With required
					// fields present, that yields no pairs, and the method returns true.
					List<KeyValuePair<string, object>> signaturesOnOrder = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(appointment?.SerializedUserDefinedValues ?? "{}")
						.Where(x => signatureUdfs.Contains(x.Key)).ToList();
					// The rules match the order check: any missing key, a null value, or no pairs
					// at all counts as incomplete.
					if (signaturesOnOrder.Count == 0 || signatureUdfs.Any(u => !signaturesOnOrder.Any(x => x.Key == u)) || signaturesOnOrder.Any(x => x.Value == null))
					{
						return true;
					}
					object[] signatureIds = signaturesOnOrder.Select(x => x.Value).ToArray();
					// As with the order check, referenced signatures without an AttachmentId count
					// as incomplete.
					if (await ExecuteScalarAsync<int>(
						$@"SELECT COUNT(1) FROM {nameof(Signature)} WHERE {nameof(Signature.IsDeleted)} = 0 
                        AND {nameof(Signature.AttachmentId)} IS NULL AND {nameof(Signature.Id)} IN ({string.Join(", ", signatureIds.Select(x => "?"))})", signatureIds) > 0)
					{
						return true;
					}
				}
			}

			// This is reached only when every enabled check found nothing outstanding.
			return false;
		}

		/// <summary>
		/// gets the count of active appointment for a service tech or "scheduler".
		/// </summary>
		/// <returns>amount of appointment records for given tech Id where appointment status
		/// is not Closed</returns>
		public Task<int> GetCountOfActiveAppointments(int techId)
		{
			// Only the status's Closed flag is checked here. Deleted appointments or statuses
			// still count. An appointment whose status id matches no status row is not counted.
			return DM.CDB.ExecuteScalarAsync<int>(
				$"SELECT COUNT(1) FROM {nameof(Appointment)} WHERE " +
				$"{nameof(Appointment.AssignedTechId)} = {techId} AND {nameof(Appointment.AppointmentStatusId)} IN " +
				$"(SELECT {nameof(AppointmentStatus.Id)} FROM {nameof(AppointmentStatus)} WHERE {nameof(AppointmentStatus.Closed)} <> 1)");

		}

		/// <summary>
		/// gives a list of appointment ids for ones that are active. This includes statuses that are 
		/// showOnMobile or not deleted
		/// </summary>
		public async Task<IEnumerable<int>> GetActiveAppointmentIds(int techId)
		{
			// Only Id is selected, so the other Appointment properties stay at their defaults.
			// Statuses must be open, shown on mobile and not deleted by either flag. Ids of 0 or
			// below are left out.
			var appointments = await DM.CDB.QueryAsync<Appointment>(
				$"SELECT {nameof(Appointment.Id)} FROM '{nameof(Appointment)}' WHERE " +
				$"{nameof(Appointment.AssignedTechId)} = {techId} AND {nameof(Appointment.AppointmentStatusId)} IN " +
				$"(SELECT {nameof(AppointmentStatus.Id)} FROM {nameof(AppointmentStatus)} " +
				$"WHERE {nameof(AppointmentStatus.Closed)} <> 1 AND {nameof(AppointmentStatus.ShowOnMobile)} = 1 AND {nameof(AppointmentStatus.IsDeleted)} <> 1 AND {nameof(AppointmentStatus.DeletedDateTime)} IS NULL) AND {nameof(Appointment.Id)} > 0 ORDER BY {nameof(Appointment.Id)}");
			return appointments.Select(x => x.Id);
		}

		/// <summary>
		/// gives a list of appointment ids for ones that are active. This includes statuses that are 
		/// showOnMobile or not deleted
		/// </summary>
		public async Task<IEnumerable<int>> GetAllAppointmentIds(int techId)
		{
			// The status filter matches GetActiveAppointmentIds, but without Id > 0, so ids of 0
			// or below are included.
			var appointments = await DM.CDB.QueryAsync<Appointment>(
				$"SELECT {nameof(Appointment.Id)} FROM '{nameof(Appointment)}' WHERE " +
				$"{nameof(Appointment.AssignedTechId)} = {techId} AND {nameof(Appointment.AppointmentStatusId)} IN " +
				$"(SELECT {nameof(AppointmentStatus.Id)} FROM {nameof(AppointmentStatus)} " +
				$"WHERE {nameof(AppointmentStatus.Closed)} <> 1 AND {nameof(AppointmentStatus.ShowOnMobile)} = 1 AND {nameof(AppointmentStatus.IsDeleted)} <> 1 AND {nameof(AppointmentStatus.DeletedDateTime)} IS NULL) ORDER BY {nameof(Appointment.Id)}");
			return appointments.Select(x => x.Id);
		}

		/// <summary>
		/// inserts a <see cref="OrderLineInspectionResultNotification"/> record into the db - to be retrieved
		/// by a message subscriber later
		/// </summary>
		public Task AddInspectionLineAssociation(int inspectionResultId, int orderLineId)
		{
			// Without the integration message config, nothing is inserted and a completed task is
			// returned.
			if (SettingsAbstraction.Instance.MobileCompletedInspectionIntegrationMessageConfig == null)
			{
				return Task.CompletedTask;
			}
			// The new model is obtained through DependencyManager.GetModel before its two ids are
			// set.
			OrderLineInspectionResultNotification obj = DependencyManager.GetModel<OrderLineInspectionResultNotification>(x => x.CreateNew<OrderLineInspectionResultNotification>(-1, true));
			obj.InspectionResultId = inspectionResultId;
			obj.OrderLineId = orderLineId;
			return InsertAsync(obj);
		}

		/// <summary>
		/// Retrieves a list of Right objects for the input user
		/// </summary>
		/// <param name="id">CompanyUserId or UserId for the rights to be returned</param>
		/// <param name="isCompanyUserId">true if <paramref name="id"/> is a CompanyUserId, false if it is a UserId</param>
		/// <returns>The list of not-deleted Rights for the user</returns>
		public Task<List<Right>> GetRightsForUser(int id, bool isCompanyUserId, params string[] desiredProperties)
		{
			// This alias prefixes both the selected columns and the Right columns in the joins and
			// filters.
			string rightShortName = "rt";
			var stringDP = "*";
			// For example, desiredProperties "Id" and "Name" give "rt.Id,rt.Name". Null or empty
			// falls back to "*", which selects every column of all joined tables.
			if (desiredProperties != null && desiredProperties.Any())
			{
				stringDP = string.Join(",", desiredProperties.Select(x => rightShortName + "." + x));
			}

			// Rights reach users through RoleRight, then CompanyUserRole.
			var sb = new System.Text.StringBuilder("SELECT " + stringDP + " FROM Right AS " + rightShortName + " ");

			sb.Append("LEFT JOIN RoleRight AS rr ON rr.RightId = " + rightShortName + ".Id ");

			sb.Append("LEFT JOIN CompanyUserRole AS cur ON cur.RoleId = rr.RoleId ");


			// A plain UserId needs the extra CompanyUser join to map it to company user roles.
			if (!isCompanyUserId)
			{
				sb.Append("LEFT JOIN CompanyUser AS cu ON cu.Id = cur.CompanyUserId ");

				sb.Append("WHERE cu.UserId = " + id.ToString() + " ");
			}
			else
			{
				sb.Append("WHERE cur.CompanyUserId = " + id.ToString() + " ");
			}

			// These conditions on the left-joined tables drop rows with no role or user link, so
			// the joins act as inner joins. There is no DISTINCT, so a right granted through two
			// roles comes back twice.
			sb.Append("AND cur.IsDeleted = 0 AND rr.IsDeleted = 0 ");
			sb.Append("AND " + rightShortName + ".IsDeleted = 0 ");

			return DM.CDB.QueryAsync<Right>(sb.ToString());
		}

		/// <summary>
		/// Retrieves a list of attachmentIds for a given order.
		/// </summary>
		/// <param name="orderId">the given order ID</param>
		public async Task<IEnumerable<int>> GetAttachmentIdsForOrder(int orderId)
		{
			// These lists are reassigned below. signatures stays empty when the order holds no
			// signature values.
			var allOrderSegments = new List<OrderSegment>();
			var allInspectionResults = new List<OrderLine>();
			var inspectionAttachmentIds = new List<InspectionQuestionResult>();
			var orderNoteAttachmentIds = new List<OrderNote>();
			var callNoteAttachmentIds = new List<CallNote>();
			var signatures = new List<Signature>();

			// Deleted segments are included, since IsDeleted is not filtered here.
			allOrderSegments = await this.QueryAsync<OrderSegment>(
				$"SELECT {nameof(OrderSegment.Id)} FROM {nameof(OrderSegment)} WHERE {nameof(OrderSegment.OrderId)} = {orderId}");

			// Only lines with an inspection result are kept, and only their result ids are read.
			allInspectionResults = await this.QueryAsync<OrderLine>(
				$"SELECT {nameof(OrderLine.InspectionResultId)} FROM {nameof(OrderLine)} WHERE {nameof(OrderLine.OrderSegmentId)} IN " +
				$"({string.Join(", ", allOrderSegments.Select(x => x.Id))}) AND {nameof(OrderLine.InspectionResultId)} IS NOT NULL"
			);

			// Attachment ids of 0 or below are excluded from inspection answers.
			inspectionAttachmentIds = await this.QueryAsync<InspectionQuestionResult>(
				$"SELECT {nameof(InspectionQuestionResult.Id)}, {nameof(InspectionQuestionResult.AttachmentId)} FROM {nameof(InspectionQuestionResult)} WHERE {nameof(InspectionQuestionResult.AttachmentId)} > 0 AND " +
				$"{nameof(InspectionQuestionResult.InspectionResultId)} IN ({string.Join(", ", allInspectionResults.Select(x => x.InspectionResultId))})");


			// Order notes with an AttachmentId above 0 are included.
			orderNoteAttachmentIds = await this.QueryAsync<OrderNote>(
				$"SELECT {nameof(OrderNote.Id)}, {nameof(OrderNote.AttachmentId)} FROM {nameof(OrderNote)} WHERE {nameof(OrderNote.AttachmentId)} > 0 AND" +
				$" {nameof(OrderNote.OrderId)} = {orderId}");

			// Call notes are read the same way as order notes.
			callNoteAttachmentIds = await this.QueryAsync<CallNote>(
				$"SELECT {nameof(CallNote.Id)}, {nameof(CallNote.AttachmentId)} FROM {nameof(CallNote)} WHERE {nameof(CallNote.AttachmentId)} > 0 AND" +
				$" {nameof(CallNote.OrderId)} = {orderId}");

			// Order is quoted with backticks because it is an SQL keyword.
			var order = (await this.QueryAsync<Order>(
			$@"SELECT * FROM `{nameof(Order)}` WHERE {nameof(Order.Id)} = {orderId}")).FirstOrDefault();
			// Any key containing "signature" in any letter case counts, for example
			// "CustomerSignature". Null values are skipped.
			var signaturesOnOrder = order.UserDefinedValuesFromServer
				.Where(x => x.Key.ToLowerInvariant().Contains(nameof(Signature).ToLowerInvariant()) && x.Value != null);
			if (signaturesOnOrder.Any())
			{
				// Values are turned into strings before they are bound as query parameters.
				object[] signatureIds = signaturesOnOrder.Select(x => (object)x.Value?.ToString()).ToArray();
				signatures = await this.QueryAsync<Signature>(
					$"SELECT {nameof(Signature.AttachmentId)} FROM {nameof(Signature)} WHERE {nameof(Signature.Id)} IN " +
					$"({string.Join(", ", signatureIds.Select(x => "?"))})", signatureIds);
			}

			// Union removes duplicates across the four sources. A signature with a null
			// AttachmentId contributes 0 through GetValueOrDefault. The sequence is lazy, but
			// every query above has already run.
			return inspectionAttachmentIds
				.Select(x => x.AttachmentId.GetValueOrDefault())
				.Union(orderNoteAttachmentIds.Select(x => x.AttachmentId.GetValueOrDefault()))
				.Union(callNoteAttachmentIds.Select(x => x.AttachmentId.GetValueOrDefault()))
				.Union(signatures.Select(x => x.AttachmentId.GetValueOrDefault()));
		}
    }
}
