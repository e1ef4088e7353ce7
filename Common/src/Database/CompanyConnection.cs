/*
 * Sets up and queries the app's local SQLite store: creating or dropping every entity table,
 * deleting records along with their sync bookkeeping, and recording per-field local edits. It also
 * marks lines and records on finished orders, and runs list queries for crafts, labor classes,
 * codes, orders, statuses and contacts. Callers get an instance only through Build, which creates
 * the schema before returning it. Deletes write a DeletedItem tombstone and clear LocalChange and
 * IdChanges rows in the same transaction as the row removal. Several queries go through DM.CDB
 * rather than this instance, and the order-maintenance helpers swallow exceptions and return empty
 * results instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using SQLite;
using Common.Extensions;
using Common.Models;
using Common.Models.Generated;
using Common.Helpers;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;

namespace Common.Database
{
	public partial class CompanyConnection : MobileSQLiteAsyncConnection
	{
		/// <summary>
		/// The constructor is private, so this is the only way to get an instance, and the schema
		/// is created before the caller sees it.
		/// </summary>
		public static async Task<CompanyConnection> Build(SQLiteConnectionString s)
		{
			CompanyConnection retval = new CompanyConnection(s);
			await retval.Initialize().ConfigureAwait(false);
			return retval;
		}

		/// <summary>
		/// Format template: {0} is matched against SiteId, and {1} picks equipment referenced by
		/// live RepairItem rows of that order. {2} is appended inside the non-deleted group and {3}
		/// after it, so both must be empty or start with a SQL conjunction.
		/// </summary>
		private readonly string _repairItemPickerQuery = "SELECT * FROM Equipment WHERE ((SiteId = {0} OR Id IN (SELECT ri.EquipmentId FROM RepairItem ri WHERE ri.OrderId = {1} AND ri.IsDeleted = 0)) AND IsDeleted = 0 {2}) {3} ORDER BY SerialNumberId DESC";
		/// <summary>
		/// Format template whose {0} takes a comma-separated list of SerialNumber ids; results come
		/// newest id first.
		/// </summary>
		private readonly string _serialNumberPickerQuery = "SELECT * FROM SerialNumber WHERE Id IN ({0}) ORDER BY Id DESC";

		private CompanyConnection(SQLiteConnectionString s) : base(s)
		{
		}

		/// <summary>
		/// Uses the generated entity types plus ManualTypes, and Union drops any type listed in
		/// both. CreateTable in sqlite-net creates missing tables and adds missing columns, so
		/// running this on an existing database keeps its rows.
		/// </summary>
		private Task Initialize()
		{
			return RunInTransactionAsync(c =>
			{
				foreach (Type t in EntityHelpers.GetTypes().Union(ManualTypes))
				{
					c.CreateTable(t);
				}
			});
		}

		/// <summary>
		/// Drops the same set of tables that Initialize creates, in one transaction. Clearing
		/// sqlite_sequence resets AUTOINCREMENT counters, so ids start over after the tables are
		/// rebuilt.
		/// </summary>
		public Task DropAllTables()
		{
			return RunInTransactionAsync(c =>
			{
				foreach (Type t in EntityHelpers.GetTypes().Union(ManualTypes))
				{
					c.DropTable(c.GetMapping(t));
				}
				c.Execute("DELETE FROM sqlite_sequence");
			});
		}

		/// <summary>
		/// Types that get tables beside the generated ones; a new array is built on each access.
		/// </summary>
		private static IEnumerable<Type> ManualTypes =>
			new[]
			{
				typeof(CurrentlyExecuting),
				typeof(DeletedItem),
				typeof(Employee),
				typeof(IdChanges),
				typeof(KeyValueStore),
				typeof(LastSyncTime),
				typeof(LocalChange),
				typeof(LocalizedLanguage),
				typeof(SaveConflict),
				typeof(SyncInfo),
				typeof(MapSettings),
				typeof(PunchClock),
				typeof(PunchClockTechEntry),
				typeof(SyncError),
				typeof(InvalidInspectionPostAttempt),
				typeof(CompanyAppVersionInfo),
				typeof(OrderLineInspectionResultNotification),
				typeof(OrdersAndTimes),
				typeof(SystemLog),
				typeof(Company),
				typeof(User),
				typeof(AppointmentNotificationQueue)
			};

		/// <summary>
		/// Returns only crafts that have at least one non-deleted labor class. Rows sharing a
		/// CodeNumber collapse to the first one returned, so two Craft rows coded "EL" yield a
		/// single entry.
		/// </summary>
		public async Task<List<Craft>> GetCraftsForPunchClock()
		{
			return (await QueryAsync<Craft>(@"SELECT * 
                    FROM Craft 
                    WHERE IsDeleted = 0 AND Id IN (SELECT CraftId FROM LaborClass WHERE IsDeleted = 0)"))
                .GroupBy(x => x.CodeNumber)
                .Select(x => x.First())
                .ToList();
		}

        /// <summary>
        /// Single quotes in the code are doubled to form a SQL literal, so O'Neil becomes
        /// 'O''Neil'. A null code concatenates as an empty literal. Duplicate labor class codes are
        /// reduced to the first row, as with crafts.
        /// </summary>
        public async Task<List<LaborClass>> GetLaborClassesForPunchClock(string craftCodeNumber)
        {
            return (await QueryAsync<LaborClass>(@"SELECT lc.* 
                    FROM LaborClass lc INNER JOIN Craft c ON lc.CraftId = c.Id 
                    WHERE c.IsDeleted = 0 AND lc.IsDeleted = 0 AND c.CodeNumber = '" + craftCodeNumber?.Replace("'", "''") + "'"))
                .GroupBy(x => x.CodeNumber)
                .Select(x => x.First())
                .ToList();
        }

		/// <summary>
		/// The table name comes from the CLR type name, not the sqlite-net mapping. Rows deleted
		/// either by flag or by DeletedDateTime are excluded, and results follow SortOrder.
		/// </summary>
		public Task<List<T>> GetAllCodesForListAsync<T>(string additionalFilter = "", params object[] args) where T : Code, new()
		{
			string tableName = typeof(T).Name;
			// The filter is raw SQL, its ? marks taking args. For example, "Closed = 1" becomes
			// "AND Closed = 1", and an empty filter adds nothing.
			var af = additionalFilter == string.Empty ? string.Empty : $"AND {additionalFilter}";
			string query = @"SELECT * FROM `{0}` WHERE IsDeleted = 0 AND DeletedDateTime IS NULL " + af + " ORDER BY SortOrder";
			return QueryAsync<T>(query.Fmt(tableName), args);
		}

		/// <summary>
		/// Same deleted-row filtering as the code list, with no extra filter and no ordering.
		/// </summary>
		public Task<List<T>> GetAllForListAsync<T>() where T : ModelEntity, new()
		{
			string tableName = typeof(T).Name;
			string query = @"SELECT * FROM `{0}` WHERE IsDeleted = 0 AND DeletedDateTime IS NULL";
			return QueryAsync<T>(query.Fmt(tableName));
		}

		/// <summary>
		/// sqlite-net translates the expression into a SQL WHERE clause, so it may only use members
		/// and operations that sqlite-net can translate.
		/// </summary>
		public Task<List<T>> GetAllWhereAsync<T>(Expression<Func<T, bool>> f) where T : new()
		{
			return Table<T>().Where(f).ToListAsync();
		}

		/// <summary>
		/// Yields null when the connection or the mapping is null, which the private DeleteModel
		/// turns into an ArgumentNullException.
		/// </summary>
		public string GetTableNameFromMapping<T>(SQLiteConnection conn)
		{
			return conn?.GetMapping<T>()?.TableName;
		}

		/// <summary>
		/// Records V's type name as the tombstone's SubEntityType beside the mapped table of T.
		/// </summary>
		public void DeleteModel<T, V>(SQLiteConnection conn, int id)
		{
			var table = GetTableNameFromMapping<T>(conn);
			DeleteModel<T>(conn, table, id, subType: typeof(V).Name);
		}

		public void DeleteModel<T>(SQLiteConnection conn, int id)
		{
			var table = GetTableNameFromMapping<T>(conn);
			DeleteModel<T>(conn, table, id);
		}


		/// <summary>
		/// Looks up the table mapping once and reuses it for every model; runs on the caller's
		/// connection, so transaction scope belongs to the caller.
		/// </summary>
		public void DeleteModels<T>(SQLiteConnection c, IEnumerable<T> models)
			where T : ISPXModel
		{
			string table = GetTableNameFromMapping<T>(c);
			foreach (var m in models)
				DeleteModel<T>(c, table, m.Id);
		}

		public void DeleteModels<T, V>(SQLiteConnection c, IEnumerable<T> models)
			where T : ISPXModel
		{
			string table = GetTableNameFromMapping<T>(c);
			foreach (var m in models)
				DeleteModel<T>(c, table, m.Id, subType: typeof(V).Name);
		}

		/// <summary>
		/// Order of work: for ids above zero, insert a DeletedItem tombstone and remove IdChanges
		/// rows whose NewId is this id. For every id, clear its pending LocalChange rows, then
		/// delete the row itself. Zero or negative ids get no tombstone.
		/// </summary>
		private void DeleteModel<T>(SQLiteConnection conn, string table, int id, string subType = null)
		{
			if (conn == null || table == null)
			{
				// Thrown before anything is written, so a missing mapping leaves the database
				// untouched.
				throw new ArgumentNullException($"Unable to complete deletion of entity with ID of {id}");
			}

			if (id > 0)
			{
				var deletedItem = new DeletedItem
				{
					EntityId = id,
					EntityType = table
				};
				// A blank or whitespace subtype leaves SubEntityType unset.
				if (!string.IsNullOrWhiteSpace(subType))
				{
					deletedItem.SubEntityType = subType;
				}
				conn.Insert(deletedItem);

				var clearIdChanges = string.Format("DELETE FROM {0} WHERE {1} = '{2}' AND {3} = {4}"
					, "IdChanges", "EntityType", table, "NewId", id);
				conn.Execute(clearIdChanges);
			}

			// Runs even for non-positive ids, so unsent edits for a record are dropped along with
			// it.
			var clearLocalChanges = string.Format("DELETE FROM {0} WHERE {1} = '{2}' AND {3} = {4}",
				"LocalChange", "EntityType", table, "EntityId", id);
			conn.Execute(clearLocalChanges);

			conn.Delete<T>(id);
		}

		/// <summary>
		/// Each async delete wraps the tombstone, cleanup and row removal in one transaction, so
		/// they commit or roll back together.
		/// </summary>
		public Task DeleteModelAsync<T>(int id) where T : ISPXModel
		{
			return RunInTransactionAsync(c =>
			{
				DeleteModel<T>(c, id);
			});
		}

		public Task DeleteModelAsync<T, V>(int id) where T : ISPXModel
		{
			return RunInTransactionAsync(c =>
			{
				DeleteModel<T, V>(c, id);
			});
		}
		
		public Task DeleteModelAsync<T, V>(T model) where T : ISPXModel
		{
			return RunInTransactionAsync(c =>
			{
				DeleteModel<T, V>(c, model.Id);
			});
		}

		public Task DeleteModelAsync<T>(T model) where T : ISPXModel
		{
			return RunInTransactionAsync(c =>
			{
				DeleteModel<T>(c, model.Id);
			});
		}

		/// <summary>
		/// All models are deleted in one transaction; an exception on any of them rolls back every
		/// deletion in the batch.
		/// </summary>
		public Task DeleteModelsAsync<T>(IEnumerable<T> models) where T : ISPXModel
		{
			return RunInTransactionAsync(c =>
			{
				string table = GetTableNameFromMapping<T>(c);
				foreach (var m in models)
					DeleteModel<T>(c, table, m.Id);
			});
		}

		/// <summary>
		/// Upserts by the triple EntityType, EntityField and EntityId. On a match only NewValue
		/// changes, so the first recorded OldValue is kept across repeated edits. A null change is
		/// ignored.
		/// </summary>
		public async Task SaveLocalChangeAsync(LocalChange localChange)
		{
			if (localChange == null)
				return;

			var existing = await DM.CDB.FindAsync<LocalChange>(x => x.EntityType == localChange.EntityType &&
							  x.EntityField == localChange.EntityField &&
							  x.EntityId == localChange.EntityId);

			if (existing != null)
			{
				existing.NewValue = localChange.NewValue;
				await DM.CDB.UpdateAsync(existing);
			}
			else
			{
				await DM.CDB.InsertAsync(localChange);
			}
		}

		/// <summary>
		/// Synchronous form for use inside an open transaction. Unlike the async form, when the new
		/// value equals the stored OldValue, the stored row is deleted by id.
		/// </summary>
		public void SaveLocalChange(SQLiteConnection conn, LocalChange localChange)
		{
			if (localChange == null)
				return;

			var existing = conn.Find<LocalChange>(x => x.EntityType == localChange.EntityType &&
							  x.EntityField == localChange.EntityField &&
							  x.EntityId == localChange.EntityId);

			if (existing != null)
			{
				if (existing.OldValue == localChange.NewValue)
				{
					conn.Delete<LocalChange>(existing.Id);
				}
				existing.NewValue = localChange.NewValue;
				conn.Update(existing);
			}
			else
			{
				conn.Insert(localChange);
			}
		}

		/// <summary>
		/// Needs view rights on OrderLineStatus; otherwise nothing runs. The order list is fetched
		/// once and shared by the four line types, which update concurrently. Only inspection lines
		/// must also have a completed inspection result.
		/// </summary>
		public async Task SetOrderLineStatusesToCompleted()
		{
			if (!PermissionManager.Instance.HasRight<OrderLineStatus>(RightAction.View, RightState.Any))
				return;

			var ordersWithClosedAppointments = await GetAllOrdersWhoseAppointmentsAreCompleted().ConfigureAwait(false);
			await Task.WhenAll(
				SetOrderLineStatusesToCompleted("Inspection", ordersWithClosedAppointments, true),
				SetOrderLineStatusesToCompleted("ServiceTech", ordersWithClosedAppointments),
				SetOrderLineStatusesToCompleted("Task", ordersWithClosedAppointments),
				SetOrderLineStatusesToCompleted("Inventory", ordersWithClosedAppointments)
			).ConfigureAwait(false);
		}

		/// <summary>
		/// Finds orders whose appointments are closed or hidden on mobile, then sets
		/// IgnorePostDelay on negative-id records tied to them. The link runs directly through
		/// OrderId or through segments, lines, purchase orders, meters or repair items. Ids are
		/// joined as a plain list, so [12, 40] yields "IN (12,40)". A null or empty result skips
		/// every update.
		/// </summary>
		public async Task RemovePostDelayFromRecordsOnCompletedAppointments()
		{
			var ordersWithStaledCompleteAppt = await GetAllOrdersWithClosedAndHiddenAppointments();
			if (ordersWithStaledCompleteAppt?.Any() == true)
			{
				var orderIdsList = string.Join(",", ordersWithStaledCompleteAppt);
				var idName = nameof(ISPXModel.Id);

				await Task.WhenAll(
					ExecuteAsync($"UPDATE OrderSegment SET IgnorePostDelay = 1 WHERE {idName} < 0 AND OrderId IN ({orderIdsList})"),
					ExecuteAsync($"UPDATE OrderNote SET IgnorePostDelay = 1 WHERE {idName} < 0 AND OrderId IN ({orderIdsList})"),
					ExecuteAsync($"UPDATE PurchaseOrder SET IgnorePostDelay = 1 WHERE {idName} < 0 AND OrderId IN ({orderIdsList})"),
					ExecuteAsync($"UPDATE EquipmentMeterReading SET IgnorePostDelay = 1 WHERE {idName} < 0 AND OrderId IN ({orderIdsList})"),
					ExecuteAsync($"UPDATE EquipmentMeter SET IgnorePostDelay = 1 WHERE {idName} < 0 AND {idName} IN (SELECT em.{idName} FROM EquipmentMeter em INNER JOIN EquipmentMeterReading emr ON em.Id = emr.MeterId WHERE emr.OrderId IN ({orderIdsList}))"),
					ExecuteAsync($"UPDATE Equipment SET IgnorePostDelay = 1 WHERE {idName} < 0 AND {idName} IN (SELECT e.{idName} FROM Equipment e INNER JOIN RepairItem ri ON e.Id = ri.EquipmentId WHERE ri.OrderId IN ({orderIdsList}))"),
					ExecuteAsync($"UPDATE OrderLine SET IgnorePostDelay = 1 WHERE {idName} < 0 and {idName} IN (SELECT ol.{idName} FROM OrderLine ol INNER JOIN OrderSegment os ON ol.OrderSegmentId = os.Id WHERE os.OrderId IN ({orderIdsList}))"),
					ExecuteAsync($"UPDATE InspectionResult SET IgnorePostDelay = 1 WHERE {idName} < 0 AND {idName} IN (SELECT ir.{idName} FROM InspectionResult ir INNER JOIN OrderLine ol ON ir.Id = ol.InspectionResultId INNER JOIN OrderSegment os ON ol.OrderSegmentId = os.Id WHERE os.OrderId IN ({orderIdsList}))"),
					ExecuteAsync($"UPDATE ActualTime SET IgnorePostDelay = 1 WHERE {idName} < 0 AND {idName} IN (SELECT at.{idName} FROM ActualTime at INNER JOIN OrderLine ol ON at.ActualOrderLineId = ol.Id INNER JOIN OrderSegment os ON ol.OrderSegmentId = os.Id WHERE os.OrderId IN ({orderIdsList}))"),
					ExecuteAsync($"UPDATE PurchaseOrderItem SET IgnorePostDelay = 1 WHERE {idName} < 0 AND {idName} IN (SELECT poi.{idName} FROM PurchaseOrderItem poi INNER JOIN PurchaseOrder po ON poi.PurchaseOrderId = po.Id WHERE po.OrderId IN ({orderIdsList}))")
				);

				await ExecuteAsync($"UPDATE Equipment SET IgnorePostDelay = 1 WHERE {idName} < 0 AND {idName} IN (SELECT e.{idName} FROM Equipment e INNER JOIN EquipmentMeter em ON e.Id = em.EquipmentId INNER JOIN EquipmentMeterReading emr ON em.Id = emr.MeterId WHERE emr.OrderId IN ({orderIdsList}))"); //Needs to be ordered after previous batch
			}
		}

		/// <summary>
		/// Distinct positive order ids whose appointment status has Closed = 1; the aliases fill
		/// SingleColumnSelector.Result. Any exception yields an empty sequence, which callers treat
		/// as no orders.
		/// </summary>
		private async Task<IEnumerable<int>> GetAllOrdersWhoseAppointmentsAreCompleted()
		{
			try
			{
				string q = @"SELECT DISTINCT OrderId AS Result FROM Appointment WHERE AppointmentStatusId IS NOT NULL AND AppointmentStatusId IN (SELECT Id FROM AppointmentStatus WHERE Closed = 1) AND OrderId IS NOT NULL AND OrderId > 0 GROUP BY OrderId";
				return (await DM.CDB.QueryAsync<SingleColumnSelector<int>>(q)).Select(x => x.Result);
			}
			catch (Exception) { }
			return Enumerable.Empty<int>();
		}

		/// <summary>
		/// Widens the completed-order query to statuses with ShowOnMobile = 0; errors likewise give
		/// an empty sequence.
		/// </summary>
		private async Task<IEnumerable<int>> GetAllOrdersWithClosedAndHiddenAppointments()
		{
			try
			{
				string q = @"SELECT DISTINCT OrderId AS Result FROM Appointment WHERE AppointmentStatusId IS NOT NULL AND AppointmentStatusId IN (SELECT Id FROM AppointmentStatus WHERE Closed = 1 OR ShowOnMobile = 0) AND OrderId IS NOT NULL AND OrderId > 0 GROUP BY OrderId";
				return (await DM.CDB.QueryAsync<SingleColumnSelector<int>>(q)).Select(x => x.Result);
			}
			catch (Exception) { }
			return Enumerable.Empty<int>();
		}

		/// <summary>
		/// Picks every completed status for the line type by SortOrder and uses the first as the
		/// target. Only negative-id lines of that type in the given orders are touched. A line
		/// already holding any completed status is left alone. Example: completed statuses [7, 9]
		/// turn a line at 3 into 7 and leave one at 9. A null status counts as 0. Exceptions are
		/// swallowed, so lines updated before a failure keep their new status.
		/// </summary>
		private async Task SetOrderLineStatusesToCompleted(string type, IEnumerable<int> orderIds, bool checkInspectionCompletion = false)
		{
			try
			{
				if (orderIds == null || !orderIds.Any()) return;

				string statusIdsQuery = $"SELECT Id AS Result FROM OrderLineStatus WHERE LineType == '{type}' AND IsCompleted = 1 ORDER BY SortOrder";
				var statusIdsResult = await DM.CDB.QueryAsync<SingleColumnSelector<int>>(statusIdsQuery);
				var statusIds = statusIdsResult.Select(x => x.Result);
				if (statusIds.Any())
				{
					var lineQuery = $"SELECT Id, OrderLineStatusId, InspectionResultId FROM OrderLine WHERE Id < 0 AND LineType = '{type}' AND OrderSegmentId IN (SELECT Id FROM OrderSegment WHERE OrderId IN ({string.Join(", ", orderIds)}))";

					var lines = await DM.CDB.QueryAsync<OrderLine>(lineQuery);
					foreach (var line in lines)
					{
						if (!statusIds.Contains(line.OrderLineStatusId ?? 0) && (!checkInspectionCompletion || await CheckInspectionCompletion(line)))
						{
							await DM.CDB.ExecuteAsync("UPDATE OrderLine SET OrderLineStatusId = ? WHERE Id = ?", statusIds.First(), line.Id);
						}
					}
				}
			}
			catch (Exception) { }
		}

		/// <summary>
		/// False when the line has no inspection result id or the row is missing; true only once
		/// CompletedDateTime is set.
		/// </summary>
		private async Task<bool> CheckInspectionCompletion(OrderLine ol)
		{
			if (!ol.InspectionResultId.HasValue)
				return false;
			var insp = await DM.CDB
				.Table<InspectionResult>()
				.Where(x => x.Id == ol.InspectionResultId)
				.FirstOrDefaultAsync();
			return insp != null && insp.CompletedDateTime.HasValue;
		}

		/// <summary>
		/// Column aliases match OrderListCellData members, and SiteName is selected only when asked
		/// for. IFNULL lets appointments with no status row count as open, visible and not deleted.
		/// Only appointments of this tech, or unassigned ones created on mobile, are kept.
		/// </summary>
		public Task<List<OrderListCellData>> GetOrderListLines(int currentTechId, bool includeUnscheduledAppointments = false, bool includeSiteName = true)
		{
			try
			{
				string q = $@"SELECT
				    o.Id AS OrderId,
				    o.OrderNumber AS OrderNumber,
                    p.CodeNumber AS OrderPriority,

				a.Id AS AppointmentId,
				a.AppointmentName AS AppointmentName,
                a.AppointmentNumber AS AppointmentNumber,
                a.AppointmentStatusId AS AppointmentStatusId,
				a.ScheduledDateTime AS AppointmentScheduledDateTime,
                a.Description AS AppointmentDescription,
                a.IsCreatedOnMobile AS AppointmentIsCreatedOnMobile,
                a.AssignedTechId AS AppointmentAssignedTechId,
                a.Notes AS AppointmentNotes,
                a.OrderId AS AppointmentOrderId,
				ast.Value AS AppointmentStatus,
				ast.Color AS AppointmentColor,

				    c.CustomerName AS CustomerName,
                    c.CustomerNumber AS CustomerNumber,{(includeSiteName ? "s.SiteName AS SiteName," : string.Empty)}o.SiteAddress1 AS SiteAddress1,
				o.SiteCity AS SiteCity,
				o.SiteRegion AS SiteRegion,
				o.SitePostalCode AS SitePostalCode,
                o.Description AS OrderDescription,
                o.IsJobTypeWorkOrder AS IsJobTypeWorkOrder,
                o.LastIntegratedDateTime AS LastIntegratedDateTime";

				q += @"
				FROM Appointment a
				LEFT JOIN AppointmentStatus ast ON a.AppointmentStatusId = ast.Id
				LEFT JOIN `Order` o ON a.OrderId = o.Id
                LEFT JOIN CallPriority p ON o.PriorityId = p.Id
				LEFT JOIN Customer c ON o.CustomerId = c.Id
				LEFT JOIN Site s ON o.SiteId = s.Id
                WHERE IFNULL(ast.Closed, 0) = 0 
                AND IFNULL(ast.ShowOnMobile, 1) = 1 
                AND IFNULL(ast.IsDeleted, 0) = 0 
                AND a.IsDeleted = 0 
                AND (a.AssignedTechId = ? OR (a.AssignedTechId IS NULL AND a.IsCreatedOnMobile = 1))";

				// Without unscheduled appointments, unscheduled rows are dropped and GROUP BY o.Id
				// keeps one row per order. With them, no grouping is done and every matching
				// appointment is listed.
				q += (includeUnscheduledAppointments ? string.Empty : " AND a.ScheduledDateTime IS NOT NULL GROUP BY o.Id")
					+ " ORDER BY a.ScheduledDateTime" + (includeUnscheduledAppointments ? ", CASE WHEN a.ScheduledDateTime IS NULL THEN 1 ELSE 0 END" : string.Empty);

				// The catch covers only query building; a failing query faults the returned task
				// instead, and a caught exception makes the method return null rather than a task.
				return DM.CDB.QueryAsync<OrderListCellData>(q, currentTechId);
			}
			catch (Exception exc)
			{
				CrossAnalytics.Current.Report(exc);
			}

			return null;
		}

		/// <summary>
		/// Inner joins drop appointments lacking a status or order, unlike the order list query.
		/// Only Id and SiteId are filled on each Order, and an order appears once per qualifying
		/// appointment. Errors are reported and give an empty list.
		/// </summary>
		public async Task<List<Order>> GetActiveOrderIdsWithSiteIds()
		{
			try
			{
				string q = @"SELECT
				    o.Id,
                    o.SiteId

				    FROM Appointment a
				    INNER JOIN AppointmentStatus ast ON a.AppointmentStatusId = ast.Id
				    INNER JOIN `Order` o ON a.OrderId = o.Id

				    WHERE ast.Closed = 0
                    AND ast.ShowOnMobile = 1
                    AND ast.IsDeleted = 0
                    AND a.IsDeleted = 0
                    AND o.IsDeleted = 0 ";

				return await DM.CDB.QueryAsync<Order>(q);
			}
			catch (Exception exc)
			{
				CrossAnalytics.Current.Report(exc);
			}

			return new List<Order>();
		}

		/// <summary>
		/// A status whose IsTechDefault is set must have it equal 1; only when it is null does
		/// IsDefault decide. For example, IsTechDefault 0 with IsDefault 1 is excluded. Returns
		/// null when nothing matches.
		/// </summary>
		public Task<OrderLineStatus> GetDefaultOrderLineStatus(string lineType)
		{
			return FindWithQueryAsync<OrderLineStatus>($@"SELECT * FROM 'OrderLineStatus' 
                    WHERE (CASE WHEN IsTechDefault IS NULL THEN IsDefault = 1 ELSE IsTechDefault = 1 END) 
                        AND DeletedDateTime IS NULL 
                        AND LineType = '{lineType?.Replace("'", "''")}'");
		}

		/// <summary>
		/// Same lookup on a caller-supplied connection, so it can run inside that caller's
		/// transaction.
		/// </summary>
		public OrderLineStatus GetDefaultOrderLineStatus(SQLiteConnection conn, string lineType)
		{
			return conn.FindWithQuery<OrderLineStatus>($@"SELECT * FROM 'OrderLineStatus' 
                    WHERE (CASE WHEN IsTechDefault IS NULL THEN IsDefault = 1 ELSE IsTechDefault = 1 END) 
                        AND DeletedDateTime IS NULL 
                        AND LineType = '{lineType?.Replace("'", "''")}'");
		}

		/// <summary>
		/// Returns the id of the non-deleted code row with the lowest SortOrder, with any extra raw
		/// SQL filter ANDed on. ExecuteScalar gives 0 when no row matches, which maps to null, so
		/// an id of 0 also comes back as null.
		/// </summary>
		public async Task<int?> GetFirstCodeId(string codeName, string additionalWhereFilter = "")
		{
			var whereClause = $"WHERE {nameof(ISPXModel.IsDeleted)} = 0";
			if (!string.IsNullOrWhiteSpace(additionalWhereFilter))
			{
				whereClause += $" AND {additionalWhereFilter}";
			}

			int id = await ExecuteScalarAsync<int>($"SELECT Id FROM `{codeName}` {whereClause} ORDER BY SortOrder");
			return id == 0 ? null : (int?)id;
		}

		/// <summary>
		/// Contacts of the order's customer, with site and ship-to details when the contact has a
		/// ShipToId. GROUP BY cc.Id keeps one row per contact when several sites share a ship-to,
		/// and rows are sorted by first name.
		/// </summary>
		public Task<List<ContactData>> GetContactsForOrder(int orderId, int? orderedById)
		{
			var q = @"SELECT cc.Id AS Id, cc.FirstName AS FirstName, cc.LastName AS LastName, cc.Phone AS Phone, cc.Ext AS Ext, cc.Email AS Email, cc.IsDefault AS IsDefault, cc.CustomerId As CustomerId, s.Id As SiteId, s.SiteName AS SiteName, c.CustomerNumber AS CustomerNumber, c.CustomerName AS CustomerName, st.ShipToNumber AS ShipToNumber FROM CustomerContact as cc INNER JOIN 'Order' as o ON cc.CustomerId = o.CustomerId INNER JOIN 'Customer' as c ON cc.CustomerId = c.Id LEFT JOIN 'Site' as s ON cc.ShipToId = s.ShipToId LEFT JOIN 'ShipTo' as st ON cc.ShipToId = st.Id WHERE o.Id = ? GROUP BY cc.Id ORDER BY cc.FirstName";
			return DM.CDB.QueryAsync<ContactData>(q, orderId);
		}
	}
}
