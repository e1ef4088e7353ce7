/*
 * Builds new domain records for the mobile app, saves them to the local SQLite database
 * `Database.DM.CDB`, and often opens the page that edits or completes them. The records are
 * appointments, order lines of several kinds, labor times, equipment, repair items, punch clocks,
 * purchase orders, meters, order segments and customers. A typical add flow runs in a fixed order:
 * resolve the repair item from `ViewModelCache`, run a `MissingDataHelper` check that alerts and
 * stops, and log an analytics event. It then pushes a selection page, awaits the chosen ids, loads
 * those rows, maps each through a `Create*` helper, checks coverage, inserts, and may push
 * checklist pages. All methods share the singletons `SettingsAbstraction.Instance`,
 * `ViewModelCache.Instance` and `MobileApp.CurrentApp`. `IsVista` switches many branches to fill
 * company, cost type, pay type and craft fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Common;
using Common.Database;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.Views;
using Pelravel.Common.Visual;
using Pelravel.CustomForms;
using Pelravel.CustomForms.Dialogs;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using SQLite;
using Database = Common.Database;
using Xamarin.Forms;
using Forms.ViewModels;
using Resource = Common.Models.Generated.Resource;


namespace Forms.Helpers
{
	/// <summary>
	/// Static and without fields of its own. Every method reads state from the app-wide singletons,
	/// so results depend on the current tech, the current order in the cache and the settings
	/// loaded at that moment.
	/// </summary>
	public static class EntityCreator
	{
		/// <summary>
		/// Creates an appointment. Optionally set the scheduled duration. Always initializes the ViewModelCache.
		/// </summary>
		/// <returns>The appointment id.</returns>
		/// <param name="orderId">Order identifier.</param>
		/// <param name="shouldAssignCurrentTech">If set to <c>true</c> then the new appointment will assign current tech; otherwise will set the preferred tech to current tech.</param>
		/// <param name="scheduleDuration">Schedule duration. Will bew ignored if not using VISTA.</param>
		/// <param name="shouldInitializeViewModelCache">If to initialize ViewModelCache. New appointments will always do this.</param>
		public static async Task<int> CreateAppointment(
			int? orderId,
			bool shouldAssignCurrentTech,
			double scheduleDuration = 4d,
			bool shouldInitializeViewModelCache = true)
		{
			// The appointment is only an in-memory model until the `InsertAsync` below. Every
			// property must be set before that insert, because nothing here updates the row
			// afterwards.
			Appointment appointment = DependencyManager.GetModel<Appointment>(x => x.CreateNew<Appointment>());

			// The whole `AppointmentStatus` table is loaded, and the filtering and ordering below
			// run in memory.
			List<AppointmentStatus> list = await Database.DM.CDB.Table<AppointmentStatus>().ToListAsync().ConfigureAwait(false);
			// `OrderByDescending(New == true)` sorts `true` before `false`, so any status flagged
			// `New` wins, and `SortOrder` breaks ties. Example: A(`New`=false, Sort 1) and
			// B(`New`=true, Sort 5) gives B. If no status is shown on mobile and not deleted, the
			// result is null and the appointment gets a null status id.
			AppointmentStatus newapptStatus = list?
			.Where(x => x.ShowOnMobile == true && x.IsDeleted == false)
			.OrderByDescending(x => x.New == true)
			.ThenBy(x => x.SortOrder).FirstOrDefault();

			appointment.OrderId = orderId;
			// The name and the number both start as the same localized `NewAppointment` text.
			appointment.AppointmentName = LLR.Instance.NewAppointment;
			appointment.AppointmentStatusId = newapptStatus?.Id;
			appointment.AppointmentNumber = LLR.Instance.NewAppointment;
			// Defaults to 4 when the caller passes nothing. It is stored in both modes, not only
			// in the Vista branch.
			appointment.ScheduledDuration = scheduleDuration;
			// The Vista branch sets the company and leaves `ScheduledDateTime` unset. The other
			// branch sets a start time instead.
			if (SettingsAbstraction.Instance.IsVista)
			{
				var vci = DependencyManager.GetService<IVistaCompanyFinder>();
				appointment.VistaSMCo = vci.GetSMCo();
				// `GetSMCo` returning `default(int)` (0) counts as "no company found", and the
				// current tech's company fills in.
				if (appointment.VistaSMCo == default(int))
				{
					appointment.VistaSMCo = MobileApp.CurrentApp.CurrentTechVistaSMCo;
				}
			}
			else
			{
				// The current UTC time is rounded with `RoundToNearestInterval` to a 15-minute
				// step. The value stays in UTC.
				appointment.ScheduledDateTime = DateTime.UtcNow.RoundToNearestInterval(TimeSpan.FromMinutes(15));
			}
			// Exactly one of `AssignedTechId` or `PreferredTechId` receives the current tech. The
			// other is left as created.
			if (shouldAssignCurrentTech)
			{
				appointment.AssignedTechId = MobileApp.CurrentApp.CurrentTechId;
			}
			else
			{
				appointment.PreferredTechId = MobileApp.CurrentApp.CurrentTechId;
			}

			appointment.IsCreatedOnMobile = true;

			await Database.DM.CDB.InsertAsync(appointment).ConfigureAwait(false);

			// This runs after the insert, so `ViewModelCache` is initialized with the saved
			// appointment's id and the given `orderId`, which may be null.
			if (shouldInitializeViewModelCache)
			{
				await ViewModelCache.Instance.Initialize(orderId, appointment.Id).ConfigureAwait(false);
			}
			// Tech tracking starts only if four things hold: the feature is enabled, the tech was
			// assigned, an order id exists, and the status picked above has `TechEnRoute` set. A
			// null status makes the `?.` test false.
			if (SettingsAbstraction.Instance.TechTrackerEnabled && (shouldAssignCurrentTech && orderId.HasValue && newapptStatus?.TechEnRoute == true))
			{
				await ViewModelCache.Instance.TurnTechTrackerOn(appointment.Id).ConfigureAwait(false);
			}
			return appointment.Id;
		}

		/// <summary>
		/// Adds the inspections.
		/// </summary>
		/// <returns>The inspections.</returns>
		/// <param name="segmentId">Order segment identifier.</param>
		/// <param name="repairItemId">Repair item identifier.</param>
		public static async Task AddInspections(int segmentId, int? repairItemId = null)
		{
			// A null `repairItemId` is replaced by the repair item currently selected for the
			// order in `ViewModelCache`. An explicit id is kept.
			CheckIfSetForOrderSelectedRepairItemId(ref repairItemId);

			// The missing-data check runs before any page or analytics event. On failure the user
			// sees the alert and nothing is written.
			if(await Common.Helpers.MissingDataHelper.IsServiceItemOrderLineMissingDataForAdd(repairItemId: repairItemId).ConfigureAwait(false))
			{
				await FormsDialoger.Instance.AlertMissingDataOnAdd().ConfigureAwait(false);
				return;
			}

			// The event name comes from `GetTrackName`, here `"EntityCreator.AddInspections"`. A
			// null repair item is logged as an empty string rather than omitted.
			CrossAnalytics.Current.Track(GetTrackName(),
			                             new Dictionary<string, string>
			                             {
			                                     {
				                                     "OrderSegmentId", segmentId.ToString()
			                                     },
			                                     {
				                                     "RepairItemId", repairItemId == null
					                                     ? string.Empty
					                                     : repairItemId.ToString()
			                                     }
			                             });

			var ilvm = new InspectionListViewModel();

			// The selection page is pushed first. `CollectData` then completes only when the user
			// finishes on that page, and the view model is disposed once its ids are read.
			await
					FormsNavigator.Instance.PushPageAsync(ViewFactory.CreatePage(ilvm), false)
					              .ConfigureAwait(false);

			var ids = await ilvm.CollectData().ConfigureAwait(false);
			ilvm.Dispose();
			// An empty selection ends the flow with no database writes.
			if (!ids.Any()) return;
            IModelFactory factory = DependencyManager.GetService<IModelFactory>();
            // The ids are joined into an `IN` list, e.g. ids 3 and 7 give `WHERE Id in (3, 7)`.
            // Only the four listed columns are read, and one row comes back per distinct existing
            // id, so repeated ids do not repeat lines.
            var inspections = await Database.DM.CDB.QueryAsync<Inspection>($"SELECT Id, InspectionNumber, Description, Price FROM {nameof(Inspection)} WHERE Id in ({String.Join(", ", ids)})").ConfigureAwait(false);

			// A single default status is fetched for the `Inspection` line type and shared by
			// every new line. Null leaves the lines without a status.
			var defaultStatus = await
					                    Database.DM.CDB.GetDefaultOrderLineStatus(nameof(Inspection))
					                            .ConfigureAwait(false);

            // The Vista cost type here is the first `SMCostType` of the tech's company with no
            // category filter. Inventory uses category `'M'` and labor uses `'L'`.
            int? vistaDefaultSMCostTypeId = null;
            if (SettingsAbstraction.Instance.IsVista)
            {
                vistaDefaultSMCostTypeId = await 
                    Database.DM.CDB.GetFirstCodeId(nameof(SMCostType),$"{nameof(SMCostType.VistaSMCo)} = {MobileApp.CurrentApp.CurrentTechVistaSMCo}")
                    .ConfigureAwait(false);

            }


            // One order line per loaded inspection row, built through the factory overload.
            // `ToList` forces creation now, so the analytics events fire here rather than later.
            var ols = inspections.Select(x => CreateInspectionOrderLine(factory, segmentId, repairItemId, x, defaultStatus?.Id,vistaDefaultSMCostTypeId)).ToList();

			// Coverage runs before the insert, so the warranty and contract flags and any price
			// change it makes are part of the inserted rows.
			await CheckCoverage(ols, Coverage.Labor).ConfigureAwait(false);

			await Database.DM.CDB.InsertAllAsync(ols, false).ConfigureAwait(false);
		}

		/// <summary>
		/// The analytics event is logged even when `repairItem` is null. The method then returns
		/// null, as it also does when there is no open segment or required data is missing.
		/// </summary>
		public static async Task<OrderLine> AddInspectionToRepairItem(IModelFactory factory, Inspection inspection, RepairItem repairItem)
		{
			CrossAnalytics.Current.Track(GetTrackName(),
			                             new Dictionary<string, string>
			                             {
				                             {
					                             $"{nameof(Inspection)}Id", inspection.Id.ToString()
				                             },
				                             {
					                             "RepairItemId", repairItem == null
						                             ? string.Empty
						                             : repairItem.Id.ToString()
				                             }
			                             });
			
			if (repairItem == null) return null;

			// The segment is not supplied by the caller. It is the first open segment of the
			// repair item's order, looked up through `repairItem.OrderId`.
			var order = await Database.DM.CDB.GetByIdAsync<Order>(repairItem.OrderId).ConfigureAwait(false);
			var segment = await order.GetFirstOpenOrderSegment().ConfigureAwait(false);
			if (segment == null)
			{
				await FormsDialoger.Instance.AlertNoOpenSegment().ConfigureAwait(false);
				return null;
			}


			if(await Common.Helpers.MissingDataHelper.IsServiceItemOrderLineMissingDataForAdd(repairItemId: repairItem.Id).ConfigureAwait(false))
			{
				await FormsDialoger.Instance.AlertMissingDataOnAdd().ConfigureAwait(false);
				return null;
			}


			var defaultStatus = await
					                    Database.DM.CDB.GetDefaultOrderLineStatus(nameof(Inspection))
					                            .ConfigureAwait(false);

			int? vistaDefaultSMCostTypeId = null;
			if (SettingsAbstraction.Instance.IsVista) {
				vistaDefaultSMCostTypeId = await
	                    Database.DM.CDB.GetFirstCodeId(nameof(SMCostType), $"{nameof(SMCostType.VistaSMCo)} = {MobileApp.CurrentApp.CurrentTechVistaSMCo}")
	                    .ConfigureAwait(false);
            }

			// Unlike `AddInspections`, the repair item id comes straight from the argument, and
			// the line is built without the cache fallback ever changing it, since it is already
			// non-null.
			var ol = CreateInspectionOrderLine(factory, segment.Id, repairItem.Id, inspection, defaultStatus?.Id, vistaDefaultSMCostTypeId);
			await CheckCoverage(ol, Coverage.Labor).ConfigureAwait(false);
			// `InsertOrUpdateAsync` saves this single line and the saved line is returned to the
			// caller. No checklist page follows.
			await Database.DM.CDB.InsertOrUpdateAsync(ol).ConfigureAwait(false);
			return ol;
		}

		/// <summary>
		/// Creates an order line based on the Inspection entity.
		/// </summary>
		/// <returns>The inspection order line.</returns>
		/// <param name="segmentId">Order segment identifier.</param>
		/// <param name="repairItemId">Repair item identifier.</param>
		/// <param name="inspection">Inspection.</param>
		/// <param name="statusId">Order line status identifier.</param>
		public static OrderLine CreateInspectionOrderLine(
			int segmentId,
			int? repairItemId,
			Inspection inspection,
			int? statusId,
			int? defaultSMCostTypeId,
			bool shouldTrackAnalytics = true)
		{
			// Runs the cache fallback again, so callers that pass null still get the order's
			// selected repair item on the line.
			CheckIfSetForOrderSelectedRepairItemId(ref repairItemId);
			if (shouldTrackAnalytics)
			{
				CrossAnalytics.Current.Track(GetTrackName(),
											 new Dictionary<string, string>
											 {
												 {
													 "OrderSegmentId", segmentId.ToString()
												 },
												 {
													 "RepairItemId", repairItemId == null
														 ? string.Empty
														 : repairItemId.ToString()
												 },
												 {
													 "InspectionName", inspection.InspectionName
												 }
											 });
			}
			// This overload builds the line through `DependencyManager`, and the next overload
			// uses the caller's `IModelFactory`. The rest of the mapping is the same in both, so a
			// field change has to be made in both to keep them matching.
			var ol = CreateNewOrderLine(segmentId, statusId);
            ol.ItemNumber = inspection.InspectionNumber;
			ol.LineType = nameof(Inspection);
			ol.InspectionId = inspection.Id;
			ol.Description = inspection.Description;
			ol.RepairItemId = repairItemId;
			// A null inspection price becomes 0, and both `BasePrice` and `OriginalPrice` take the
			// same value. Example: `Price` null gives 0 and 0, and `Price` 85 gives 85 and 85.
			ol.BasePrice = inspection.Price ?? default(double);
			ol.OriginalPrice = inspection.Price ?? default(double);
			ol.Quantity = 1;
			// Only in Vista mode does the line get the tech's company, the cost type passed in,
			// and the localized default inspection notes.
			if (SettingsAbstraction.Instance.IsVista)
			{
				ol.VistaSMCo = MobileApp.CurrentApp.CurrentTechVistaSMCo;
				ol.SMCostTypeId = defaultSMCostTypeId;
				ol.Notes = LLR.Instance.VistaInspectionNotesDefaultValue;
			}
			// `UnitPrice` is copied from `BasePrice` after all other pricing fields are set.
			// `UnitCost` for an inspection line is fixed at 0.
			ol.UnitPrice = ol.BasePrice;
			ol.UnitCost = 0;
			return ol;
		}

        public static OrderLine CreateInspectionOrderLine(
            IModelFactory factory,
            int segmentId,
            int? repairItemId,
            Inspection inspection,
            int? statusId,
            int? defaultSMCostTypeId,
            bool shouldTrackAnalytics = true)
        {
            // Same repair-item fallback as the other overload, applied before the analytics event
            // so the logged id matches the line.
            CheckIfSetForOrderSelectedRepairItemId(ref repairItemId);
            if (shouldTrackAnalytics)
            {
                CrossAnalytics.Current.Track(GetTrackName(),
                                             new Dictionary<string, string>
                                             {
                                                 {
                                                     "OrderSegmentId", segmentId.ToString()
                                                 },
                                                 {
                                                     "RepairItemId", repairItemId == null
                                                         ? string.Empty
                                                         : repairItemId.ToString()
                                                 },
                                                 {
                                                     "InspectionName", inspection.InspectionName
                                                 }
                                             });
            }

            // The only difference from the overload above: the order line comes from the supplied
            // factory rather than `DependencyManager`.
            var ol = CreateNewOrderLine(factory,segmentId, statusId);
            ol.ItemNumber = inspection.InspectionNumber;
            ol.LineType = nameof(Inspection);
            ol.InspectionId = inspection.Id;
            ol.Description = inspection.Description;
            ol.RepairItemId = repairItemId;
            ol.BasePrice = inspection.Price ?? default(double);
            ol.OriginalPrice = inspection.Price ?? default(double);
            ol.Quantity = 1;
            if (SettingsAbstraction.Instance.IsVista)
            {
                ol.VistaSMCo = MobileApp.CurrentApp.CurrentTechVistaSMCo;
                ol.SMCostTypeId = defaultSMCostTypeId;
                ol.Notes = LLR.Instance.VistaInspectionNotesDefaultValue;
            }
            ol.UnitPrice = ol.BasePrice;
            ol.UnitCost = 0;
            return ol;
        }

        /// <summary>
        /// Adds the inventory options. Determines if inventory options will be either tech's inventory or the master inventory.
        /// </summary>
        /// <returns>The task.</returns>
        /// <param name="segmentId">Order segment identifier.</param>
        /// <param name="repairItemId">Repair item identifier.</param>
        /// <param name="searchText">Search text.</param>
        public static async Task AddInventoryOptions(
			int segmentId,
			int? repairItemId = null,
			string searchText = "")
		{
			// `AddInventory` and `AddWareHouseInventory` do no repair-item fallback or
			// missing-data check of their own. This method does both and passes the resolved id
			// on.
			CheckIfSetForOrderSelectedRepairItemId(ref repairItemId);
			if(await Common.Helpers.MissingDataHelper.IsInventoryOrderLineMissingDataForAdd(repairItemId: repairItemId).ConfigureAwait(false))
			{
				await FormsDialoger.Instance.AlertMissingDataOnAdd().ConfigureAwait(false);
				return;
			}

			// The setting picks the inventory source. `"io"` means master inventory and `"wo"`
			// means warehouse inventory, compared without regard to case. Any other value,
			// including null or empty, makes the user choose.
			var invSrc = SettingsAbstraction.Instance.MobileCanAddInventoryFrom;
			var isMasterInventory = string.Equals(invSrc, "io", StringComparison.InvariantCultureIgnoreCase);
			var isWarehouseInventory = string.Equals(invSrc, "wo", StringComparison.InvariantCultureIgnoreCase);

			if (!isMasterInventory && !isWarehouseInventory)
			{
				//Either
				var resp = await
						FormsDialoger.Instance.DisplayActionSheet(LLR.Instance.InventorySourceTitle, null,
													   LLR.Instance.Cancel,  LLR.Instance.TechInventory,
								                       LLR.Instance.MasterInventory).ConfigureAwait(false);
				// The reply is matched against the localized labels. Cancel or any other reply
				// matches neither, so both flags stay false and nothing is added.
				isMasterInventory = string.Equals(resp, LLR.Instance.MasterInventory, StringComparison.CurrentCultureIgnoreCase);
				isWarehouseInventory = string.Equals(resp, LLR.Instance.TechInventory, StringComparison.CurrentCultureIgnoreCase);
			}
            // Master inventory is tested first. At most one branch runs, and neither runs when the
            // user cancelled.
            if (isMasterInventory)
			{
				//Master Inventory
				await AddInventory(segmentId, repairItemId, searchText).ConfigureAwait(false);
			}
			else if (isWarehouseInventory)
			{
				//Tech's Warehouse Inventory
				await AddWareHouseInventory(segmentId, repairItemId, searchText).ConfigureAwait(false);
			}
		}

		/// <summary>
		/// Add plain Inventory(Master Inventory not technician's warehouse).
		/// </summary>
		/// <returns>The inventory.</returns>
		/// <param name="segmentId">Order segment identifier.</param>
		/// <param name="repairItemId">Repair item identifier.</param>
		/// <param name="searchText">Search text.</param>
		public static async Task AddInventory(
			int segmentId,
			int? repairItemId = null,
			string searchText = "")
		{
			// No missing-data check runs here. Direct callers get the analytics event and the
			// picker page without the checks `AddInventoryOptions` performs.
			CrossAnalytics.Current.Track(GetTrackName(),
										 new Dictionary<string, string>
										 {
											 {
												 "OrderSegmentId", segmentId.ToString()
											 },
											 {
												 "RepairItemId", repairItemId == null
													 ? string.Empty
													 : repairItemId.ToString()
											 }
										 });

			// The caller's search text is set before the page opens, so the list starts filtered.
			var ilvm = new InventoryListViewModel(showHeader: false)
			{
				SearchText = searchText
			};

			await FormsNavigator.Instance.PushPageAsync(ViewFactory.CreatePage(ilvm), false).ConfigureAwait(false);

			// Each selected item carries an `InventoryId` and a `Quantity`. The same inventory can
			// appear more than once.
			var ids = await ilvm.GetSelectedItems().ConfigureAwait(false);

			if (!ids.Any()) return;

			// `Distinct` only shortens the `IN` list. Lines are still built per selection below,
			// so two picks of one item with quantities 2 and 3 give two lines.
			var invIds = ids.Select(x => x.InventoryId).Distinct();

            // Full inventory rows are read, because the line mapping uses price, cost, unit of
            // measure and default checklist fields.
            var inventory = await Database.DM.CDB.QueryAsync<Inventory>("SELECT * FROM " + nameof(Inventory) + " WHERE " + nameof(Inventory.Id) + " IN (" + string.Join(", ", invIds) + ")").ConfigureAwait(false);
			IModelFactory factory = DependencyManager.GetService<IModelFactory>();

			var defaultStatus = await
					                    Database.DM.CDB.GetDefaultOrderLineStatus("Inventory")
					                            .ConfigureAwait(false);
			// The segment row is loaded and `segmentId` is taken from it, so the lines carry the
			// id of the stored segment.
			var order = await Database.DM.CDB.GetByIdAsync<OrderSegment>(segmentId).ConfigureAwait(false);
			segmentId = order.Id;

			// Material lines use the first cost type of the tech's company with category `'M'`. It
			// is looked up only in Vista mode.
			int? defaultSMCostTypeId = null;
			if (SettingsAbstraction.Instance.IsVista)
			{
				defaultSMCostTypeId = await
					Database.DM.CDB.GetFirstCodeId(nameof(SMCostType), $"{nameof(SMCostType.VistaSMCo)} = {MobileApp.CurrentApp.CurrentTechVistaSMCo} AND {nameof(SMCostType.Category)} = 'M'")
					.ConfigureAwait(false);

			}

			// Each selection is paired with its loaded inventory row by id. A selection whose row
			// was not found is passed as null.
			var ols = ids.Select(inv => CreateInventoryOrderLine(factory, segmentId, repairItemId, defaultStatus?.Id, inventory.FirstOrDefault(x => x.Id == inv.InventoryId), inv.Quantity, defaultSMCostTypeId)).ToList();
			// The steps run in a set order: coverage as `Parts` first, then the insert, then
			// checklists. The checklist pages open with the new order line ids, so they must come
			// after the insert.
			await CheckCoverage(ols, Coverage.Parts).ConfigureAwait(false);
			await Database.DM.CDB.InsertAllAsync(ols, false).ConfigureAwait(false);
			await DisplayChecklists(ols).ConfigureAwait(false);
		}

		/// <summary>
		/// Creates an order line based on the Inventory entity.
		/// </summary>
		/// <returns>The inventory order line.</returns>
		/// <param name="segmentId">Order segment identifier.</param>
		/// <param name="repairItemId">Repair item identifier.</param>
		/// <param name="statusId">Order line status identifier.</param>
		/// <param name="inv">Inventory.</param>
		/// <param name="quantity">Quantity.</param>
		private static OrderLine CreateInventoryOrderLine(
			IModelFactory factory,
			int segmentId,
			int? repairItemId,
			int? statusId,
			Inventory inv,
			double quantity,
			int? SMCostTypeId = null)
		{
			// The analytics event tolerates a null inventory by logging an empty inventory number.
			CrossAnalytics.Current.Track(GetTrackName(),
			                             new Dictionary<string, string>
			                             {
				                             {
					                             "OrderSegmentId", segmentId.ToString()
				                             },
				                             {
					                             "RepairItemId", repairItemId == null
						                             ? string.Empty
						                             : repairItemId.ToString()
				                             },
				                             {
					                             "InventoryNumber", inv?.InventoryNumber ?? string.Empty
				                             }
			                             });

			// Created through the factory passed down from the caller, with segment and status
			// already set.
			var ol = CreateNewOrderLine(factory, segmentId, statusId);
			ol.InventoryId = inv.Id;
			ol.Quantity = quantity;
			ol.LineType = nameof(Inventory);
			ol.ItemNumber = inv?.InventoryNumber;
			ol.Description = inv?.Description;
			ol.RepairItemId = repairItemId;
			ol.BasePrice = inv.Price ?? default(double);
			ol.OriginalPrice = inv.Price ?? default(double);
			// Every inventory line gets a fresh `MobileId`. The inspection lines above do not set
			// one.
			ol.MobileId = Guid.NewGuid();
			// The inventory's default checklist inspection is copied here, and `DisplayChecklists`
			// uses this field to decide which new lines open a checklist.
			ol.InspectionId = inv?.DefaultChecklistInspectionId;

			if (SettingsAbstraction.Instance.IsVista)
			{
				ol.VistaSMCo = MobileApp.CurrentApp.CurrentTechVistaSMCo;
				ol.SMCostTypeId = SMCostTypeId;
				// The promise date is today's local date at midnight, with its `Kind` relabelled
				// to `Utc`. The clock value is not shifted.
				ol.PromiseDate = DateTime.SpecifyKind(DateTime.Now.Date, DateTimeKind.Utc);
				ol.UnitOfMeasureId = inv.UnitOfMeasureId;
			}
			ol.UnitPrice = ol.BasePrice;
			// Cost comes from the inventory's `Cost`, while price comes from `Price`, with null
			// treated as 0.
			ol.UnitCost = inv.Cost;
			return ol;
		}

		/// <summary>
		/// Add Inventory from a technician's warehouse.
		/// </summary>
		/// <returns>The ware house inventory.</returns>
		/// <param name="segmentId">Order segment identifier.</param>
		/// <param name="repairItemId">Repair item identifier.</param>
		/// <param name="searchText">Search text.</param>
		public static async Task AddWareHouseInventory(
			int segmentId,
			int? repairItemId = null,
			string searchText = "")
		{
			// As with `AddInventory`, there is no repair-item fallback or missing-data check here.
			// Those run in `AddInventoryOptions`.
			CrossAnalytics.Current.Track(GetTrackName(),
			                             new Dictionary<string, string>
			                             {
				                             {
					                             "OrderSegmentId", segmentId.ToString()
				                             },
				                             {
					                             "RepairItemId", repairItemId == null
						                             ? string.Empty
						                             : repairItemId.ToString()
				                             }
			                             });

			var ilvm = new InventoryWarehouseListViewModel(showHeader: false)
			{
				SearchText = searchText
			};

			await FormsNavigator.Instance.PushPageAsync(ViewFactory.CreatePage(ilvm), false).ConfigureAwait(false);

			// Each selection carries an `InventoryWarehouseId`, an `InventoryId` and a `Quantity`.
			// Nothing is written if the list is empty.
			var ids = await ilvm.GetSelectedItems().ConfigureAwait(false);

			if(!ids.Any()) return;

			int? defaultSMCostTypeId = null;
			if (SettingsAbstraction.Instance.IsVista)
			{
				// The Vista material cost type is looked up the same way as in `AddInventory`: the
				// tech's company with category `'M'`.
				defaultSMCostTypeId = await
					Database.DM.CDB.GetFirstCodeId(nameof(SMCostType), $"{nameof(SMCostType.VistaSMCo)} = {MobileApp.CurrentApp.CurrentTechVistaSMCo} AND {nameof(SMCostType.Category)} = 'M'")
					.ConfigureAwait(false);

			}

			IModelFactory factory = DependencyManager.GetService<IModelFactory>();
            // Distinct warehouse-row ids for the query. Lines are still made per selection, not
            // per distinct id.
            var invWHIds = ids.Select(x => x.InventoryWarehouseId).Distinct();
            // Only the id, warehouse, inventory, price and the three cost columns are read.
            // `Environment.NewLine` only splits the SQL text across lines.
            var inventoryWareHouses = await Database.DM.CDB.QueryAsync<InventoryWarehouse>($"SELECT Id, WarehouseId, InventoryId, {Environment.NewLine}" +
                $"Price, StandardCost, AverageCost, LastCost{Environment.NewLine}" +
                $"FROM {nameof(InventoryWarehouse)} WHERE Id IN ({String.Join(", ", invWHIds)})"
            ).ConfigureAwait(false);
            var UsingVista = SettingsAbstraction.Instance.IsVista;
            // `UnitOfMeasureId` is added to the column list only in Vista mode, the only mode in
            // which the line mapping reads it.
            var modifiedQuery = UsingVista ? ", UnitOfMeasureId " : "";
            // The inventory ids come from the loaded warehouse rows rather than from the
            // selections. Descriptive fields and checklist defaults are read from these rows.
            var inventoryList = await Database.DM.CDB.QueryAsync<Inventory>($"SELECT Id, InventoryNumber, Description, DefaultChecklistInspectionId, IsChecklistInspectionRequired {modifiedQuery} FROM {nameof(Inventory)} WHERE Id IN ({String.Join(", ", inventoryWareHouses.Select(x => x.InventoryId))})").ConfigureAwait(false);

			var defaultStatus = await
					                    Database.DM.CDB.GetDefaultOrderLineStatus("Inventory")
					                            .ConfigureAwait(false);

			var order = await Database.DM.CDB.GetByIdAsync<OrderSegment>(segmentId).ConfigureAwait(false);
			segmentId = order.Id;
			// The cost basis named by the settings decides which warehouse cost becomes the line's
			// `UnitCost`.
			var inventoryCostBasis = await Database.DM.CDB.GetByIdAsync<InventoryCostBasis>(SettingsAbstraction.Instance.InventoryCostBasisId).ConfigureAwait(false);



			// Each selection is matched to its warehouse row by `InventoryWarehouseId` and to its
			// inventory row by `InventoryId`. Either may be null if not found.
			var ols = ids.Select(iw => CreateInventoryWarehouseOrderLine(factory, segmentId, repairItemId, defaultStatus?.Id, inventoryWareHouses.FirstOrDefault(x => x.Id == iw.InventoryWarehouseId), inventoryList.FirstOrDefault(i => i.Id == iw.InventoryId), iw.Quantity, inventoryCostBasis, defaultSMCostTypeId)).ToList();
			await CheckCoverage(ols, Coverage.Parts).ConfigureAwait(false);
			await Database.DM.CDB.InsertAllAsync(ols, false).ConfigureAwait(false);
			await DisplayChecklists(ols).ConfigureAwait(false);
		}

		/// <summary>
		/// Checks the coverage for the collection.
		/// </summary>
		/// <returns>The coverage.</returns>
		/// <param name="lines">Collection of Order Lines.s.</param>
		/// <param name="coverage">Labor or Parts</param>
		public static async Task CheckCoverage(List<OrderLine> lines, Coverage coverage)
		{
			// The lines are checked one after another, each awaited before the next. Each line is
			// changed in place.
			foreach (var line in lines)
			{
				await CheckCoverage(line, coverage).ConfigureAwait(false);
			}
		}

		/// <summary>
		/// Checks the coverage for a single Order Line.
		/// </summary>
		/// <returns>The coverage.</returns>
		/// <param name="line">Order Line</param>
		/// <param name="coverage">Labor or Parts</param>
		public static async Task CheckCoverage(OrderLine line, Coverage coverage)
		{
			// Lines with no repair item are left as they are: no coverage flags and no price
			// update.
			if (line.RepairItemId == null) return;

			// The chain is repair item, then its equipment. A missing link at either step leaves
			// the line unchanged.
			var ri = await Database.DM.CDB.GetByIdAsync<RepairItem>(line.RepairItemId)
			                       .ConfigureAwait(false);
			if (ri == null) return;

			var equipment = await Database.DM.CDB.GetByIdAsync<Equipment>(ri.EquipmentId.Value).ConfigureAwait(false);
			if (equipment == null) return;

			// The warranty and contract checks use the same equipment and coverage kind, and each
			// result is stored on the line.
			line.CoveredByWarranty =
					await
							EquipmentRepairItemHelper.Instance.CheckRepairItemWarrantyCoverageAsync(equipment,
							                                                                        coverage,
							                                                                        line.Id)
							                         .ConfigureAwait(false);
			line.CoveredByContract =
					await
							EquipmentRepairItemHelper.Instance.CheckRepairItemContractCoverageAsync(equipment,
							                                                                        coverage,
							                                                                        line.Id)
							                         .ConfigureAwait(false);

			// The line counts as covered if either flag is `true`. Null counts as not covered.
			var check = line.CoveredByContract == true || line.CoveredByWarranty == true;

			// The combined result is passed to the price update. `CheckCoverage` does not save the
			// line itself, so callers insert it afterwards.
			await EquipmentRepairItemHelper.Instance.UpdateCoveredOrderLinePrice(line, check).ConfigureAwait(false);

		}

		private static async Task DisplayChecklists(List<OrderLine> lines)
		{
			// Without the right to view in-progress checklists, no checklist page opens, even
			// though the lines were already inserted.
			if (!PermissionManager.Instance.HasRight(RightAction.View, ModelsFullName.Checklist, RightState.InProgress)) return;

			// Only lines with an `InspectionId` count. With none, nothing opens. With one, its
			// inspection line page opens. With two or more, a checklist list opens.
			var useableLines = lines.Count(ol => ol.InspectionId != null);
			if (useableLines == 1)
			{
				var checklistLine = lines.FirstOrDefault(ol => ol.InspectionId != null);
				var ilvm = new InspectionLineViewModel(checklistLine.Id, checklistLine.InspectionId, checklistLine.InspectionResultId, true, true);

				var inspectionLinePage = ViewFactory.CreatePage(ilvm);

				// When the landing page is bypassed, the inspection opens directly. The inspection
				// line page is then slotted in below the current top page
				// (`NavigationStack[Count-1]`), so going back lands on it, but not while a modal
				// is showing.
				if (SettingsAbstraction.Instance.MobileBypassInspectionLanding)
				{
					await ilvm.OpenInspectionAsync().ConfigureAwait(false);
					if (!FormsNavigator.Instance.ShowingModal)
					{
						FormsNavigator.Instance.InsertPageBefore(inspectionLinePage,FormsNavigator.Instance.NavigationStack[FormsNavigator.Instance.NavigationStack.Count-1]);
					}
				} 
				else
				{
					await FormsNavigator.Instance.PushPageAsync(inspectionLinePage, false);
				}
			}
			else if (useableLines > 1)
			{
				var orderLineIds = lines.Where(ol => ol.InspectionId != null).Select(ol => ol.Id);
				// The list is scoped to the cached order id and only the new lines that have
				// checklists. Non-required checklists are included.
				var ilvm = new ChecklistListViewModel(ViewModelCache.Instance.OrderId, orderLineIds)
				{
					IncludeNonRequiredChecklists = true
				};
				var clPage = ViewFactory.CreatePage(ilvm);
				await FormsNavigator.Instance.PushPageAsync(clPage, false).ConfigureAwait(false);
			}

		}

		/// <summary>
		/// Creates an order line based on the InventoryWarehouse and Inventory entities.
		/// </summary>
		/// <returns>The inventory warehouse order line.</returns>
		/// <param name="segmentId">Order segment identifier.</param>
		/// <param name="repairItemId">Repair item identifier.</param>
		/// <param name="statusId">Order line status identifier.</param>
		/// <param name="invWarehouse">Inventory warehouse.</param>
		/// <param name="inv">Inventory.</param>
		/// <param name="quantity">Quantity.</param>
		private static OrderLine CreateInventoryWarehouseOrderLine(
			IModelFactory factory,
			int segmentId,
			int? repairItemId,
			int? statusId,
			InventoryWarehouse invWarehouse,
			Inventory inv,
			double quantity, InventoryCostBasis inventoryCostBasis, int? SMCostTypeId =null)
		{
			// A missing warehouse row or warehouse id is logged as `"0"`.
			CrossAnalytics.Current.Track(GetTrackName(),
			                             new Dictionary<string, string>
			                             {
				                             {
					                             "OrderSegmentId", segmentId.ToString()
				                             },
				                             {
					                             "RepairItemId", repairItemId == null
						                             ? string.Empty
						                             : repairItemId.ToString()
				                             },
				                             {
					                             "InventoryNumber", inv?.InventoryNumber ?? string.Empty
				                             },
				                             {
					                             "WarehouseId",
					                             invWarehouse?.WarehouseId != null
						                             ? invWarehouse.WarehouseId.ToString()
						                             : 0.ToString()
				                             }
			                             });

			var ol = CreateNewOrderLine(factory, segmentId, statusId);
			// The inventory id comes from the warehouse row rather than from the inventory row.
			ol.InventoryId = invWarehouse.InventoryId;
			ol.Quantity = quantity;
			ol.LineType = nameof(Inventory);
			ol.ItemNumber = inv?.InventoryNumber;
			ol.Description = inv?.Description;
			ol.SourceWarehouseId = invWarehouse.WarehouseId;
			ol.RepairItemId = repairItemId;
			// Price comes from the warehouse row, not the master inventory, with null treated as
			// 0.
			ol.BasePrice = invWarehouse.Price ?? default(double);
			ol.OriginalPrice = invWarehouse.Price ?? default(double);
			ol.MobileId = Guid.NewGuid();
			// As in `CreateInventoryOrderLine`, the inventory's default checklist inspection marks
			// the line for `DisplayChecklists`.
			ol.InspectionId = inv?.DefaultChecklistInspectionId;

			if (SettingsAbstraction.Instance.IsVista)
			{
				ol.VistaSMCo = MobileApp.CurrentApp.CurrentTechVistaSMCo;
				ol.SMCostTypeId = SMCostTypeId;
				ol.PromiseDate = DateTime.SpecifyKind(DateTime.Now.Date, DateTimeKind.Utc);
				ol.UnitOfMeasureId = inv.UnitOfMeasureId;
			}
			ol.UnitPrice = ol.BasePrice;
			// Cost-basis code `"AVERAGE"` takes `AverageCost`, `"LAST"` takes `LastCost`, and
			// anything else, including a null basis, takes `StandardCost`. A null result becomes
			// 0. Example: basis `"LAST"` with `LastCost` 12.5 gives 12.5. The comparison is
			// case-sensitive.
			ol.UnitCost = (inventoryCostBasis?.CodeNumber == "AVERAGE" ? invWarehouse.AverageCost : inventoryCostBasis?.CodeNumber == "LAST" ? invWarehouse.LastCost : invWarehouse.StandardCost) ?? default(double);
			return ol;
		}

		/// <summary>
		/// Select Serial Numbers for Order Line.
		/// </summary>
		/// <returns>The serial numbers.</returns>
		/// <param name="inventoryId">Inventory identifier.</param>
		/// <param name="warehouseId">Warehouse identifier.</param>
		/// <param name="orderLineId">Order line identifier.</param>
		/// <param name="selectorLimit">Selector limit.</param>
		public static async Task SelectSerialNumbers(int inventoryId, int warehouseId, int orderLineId, int selectorLimit)
		{
			// The view model is limited to the given inventory and warehouse, and `selectorLimit`
			// is passed through to it.
			var snlvm = new SerialNumberListViewModel(inventoryId, warehouseId, selectorLimit);

			await FormsNavigator.Instance.PushPageAsync(ViewFactory.CreatePage(snlvm), false)
			              .ConfigureAwait(false);

			// The view model is disposed once its ids are read. An empty result leaves every
			// serial number untouched.
			var ids = await snlvm.CollectData().ConfigureAwait(false);
			snlvm.Dispose();
			if (!ids.Any()) return;

		    // The ids are joined with `","` into an `IN` list, and full rows are read so they can
		    // be updated and written back.
		    var serialNumbers = await Database.DM.CDB.QueryAsync<SerialNumber>("SELECT * FROM " + nameof(SerialNumber) + " WHERE " + nameof(SerialNumber.Id) + " IN (" + string.Join(",", ids) + ")").ConfigureAwait(false);

			if (serialNumbers != null)
			{
				// All change records and updates for the batch run in one transaction, so either
				// all of them are stored or none are.
				await Database.DM.CDB.RunInTransactionAsync(conn =>
				{
					foreach (var sn in serialNumbers)
					{
						// The change record is built before the serial number is reassigned, so it
						// holds the old `OrderLineId` next to the new one.
						conn.Insert(GenerateSerialNumberChange(sn.Id,sn.OrderLineId , orderLineId));


						// The serial number is moved to the new order line and stamped with the
						// current UTC time.
						sn.OrderLineId = orderLineId;
						sn.OrderlineAttachDateTime = DateTime.UtcNow;
						conn.Update(sn);
					}

				}).ConfigureAwait(false);
			}
		}

		/// <summary>
		/// Records a single field change: `SerialNumber.OrderLineId`. A null id becomes a null
		/// string value. The record is returned unsaved, and the caller inserts it.
		/// </summary>
		private static LocalChange GenerateSerialNumberChange(int serialNumberId, int? oldOrderLindId, int? newOrderLineId)
		{
			var entityType = nameof(SerialNumber);
				var entityField = nameof(Common.Models.Generated.SerialNumber.OrderLineId);

			return new LocalChange
			{
				EntityId = serialNumberId,
				EntityType = entityType,
				EntityField = entityField,
				ValueType = EntityHelpers.GetValueType(entityType, entityField),
				OldValue = oldOrderLindId?.ToString(),
				NewValue = newOrderLineId?.ToString(),
			};
		}

		/// <summary>
		/// Create a new actual time for labor.
		/// </summary>
		/// <returns>The new labor.</returns>
		/// <param name="segmentId">Segment identifier.</param>
		/// <param name="serviceTechId">Service tech identifier.</param>
		/// <param name="repairItemId">Repair item identifier.</param>
		public static async Task<ActualTime> CreateNewLabor(
			int segmentId,
			int serviceTechId,
			int? repairItemId = null)
		{
			// Same repair-item fallback as elsewhere. The resolved id decides which tech line is
			// reused or created.
			CheckIfSetForOrderSelectedRepairItemId(ref repairItemId);

			if(await Common.Helpers.MissingDataHelper.IsServiceTechOrderLineMissingDataForAdd(repairItemId: repairItemId).ConfigureAwait(false))
			{
				await FormsDialoger.Instance.AlertMissingDataOnAdd().ConfigureAwait(false);
				return null;
			}

			// Loads the whole `LaborType` table and picks the type coded `"RegularTime"`. If none
			// exists, the new time has a null labor type.
			var regTime = (await Database.DM.CDB.Table<LaborType>().ToListAsync().ConfigureAwait(false))
			                             .FirstOrDefault(x => x.CodeNumber == "RegularTime");

			// With this setting on, labor goes onto an existing tech line when one matches. With
			// it off, every call creates a new tech line.
			if (SettingsAbstraction.Instance.AllowManyActualTimesPerTechLine)
			{

				OrderLine existLine;

				if (repairItemId == null)
				{
					// A match needs the same tech, segment and repair item, type `ServiceTech`,
					// and not deleted. The null repair-item case is a separate query with a
					// literal null test.
					existLine = await Common.Database.DM.CDB.FindAsync<OrderLine>(x =>
						x.ServiceTechId == serviceTechId &&
						x.LineType == nameof(ServiceTech) &&
						x.OrderSegmentId == segmentId &&
						x.IsDeleted == false && x.RepairItemId == null).ConfigureAwait(false);
				}
				else
				{
					existLine = await Common.Database.DM.CDB.FindAsync<OrderLine>(x =>
						x.ServiceTechId == serviceTechId &&
						x.LineType == nameof(ServiceTech) &&
						x.OrderSegmentId == segmentId &&
						x.IsDeleted == false &&
						x.RepairItemId == repairItemId).ConfigureAwait(false);
				}


				// No matching line means one is created and saved now, so the new time always has
				// a line to attach to.
				if (existLine == null)
				{
					existLine = await CreateServiceTechLine(segmentId, serviceTechId, repairItemId).ConfigureAwait(false);
					if (existLine == null) return null;
				}

				// The new actual time starts with zero hours and zero repair time. Only its link
				// to the line, the tech and the labor type are set.
				var newActualTime = DependencyManager.GetModel<ActualTime>(x => x.CreateNew<ActualTime>());

				newActualTime.MobileId = Guid.NewGuid();
				newActualTime.LaborTypeId = regTime?.Id;
				newActualTime.ActualOrderLineId = existLine?.Id;
				newActualTime.ServiceTechId = serviceTechId;
				newActualTime.TotalHours = 0;
				newActualTime.RepairTime = 0;
				if (SettingsAbstraction.Instance.IsVista)
				{
					// In Vista mode the labor code is the first `LaborCode` of the company from
					// `IVistaCompanyFinder`.
					var smco = DependencyManager.GetService<IVistaCompanyFinder>().GetSMCo();
					newActualTime.LaborCodeId =  await
						Database.DM.CDB.GetFirstCodeId(nameof(LaborCode), $"{nameof(LaborCode.VistaSMCo)} = {smco}")
						.ConfigureAwait(false);

				}

				// Seconds are removed first, then the value is rounded to the punch-clock interval
				// from settings. Example: 10:07:42 becomes 10:07:00 before rounding. Milliseconds
				// are not removed.
				var current = DateTime.UtcNow;
				var interval = TimeSpan.FromMinutes(SettingsAbstraction.Instance.MobilePunchClockRoundingInterval);
				newActualTime.StartDateTime = current.AddSeconds(-current.Second)
				                                     .RoundToNearestInterval(interval);
				// When overlap checking is on, `EnsureStartTimeDoesNotConflict` runs on the start
				// time before the insert.
				if (SettingsAbstraction.Instance.MobileCheckLaborOverlap)
				{
					await newActualTime.EnsureStartTimeDoesNotConflict(interval).ConfigureAwait(false);
				}


				await Database.DM.CDB.InsertAllAsync(new List<ISQLiteModel>
				{
					newActualTime
				}, true).ConfigureAwait(false);

				return newActualTime;
			}
			else
			{
				// This branch never looks for an existing line. Each call adds a new `ServiceTech`
				// line and hangs the actual time on it. Otherwise it matches the branch above.
				var olt = await CreateServiceTechLine(segmentId, serviceTechId, repairItemId).ConfigureAwait(false);
				if (olt == null) return null;
				var newActualTime = DependencyManager.GetModel<ActualTime>(x => x.CreateNew<ActualTime>());

				newActualTime.MobileId = Guid.NewGuid();
				newActualTime.LaborTypeId = regTime?.Id;
				newActualTime.ActualOrderLineId = olt?.Id;
				newActualTime.ServiceTechId = serviceTechId;
				newActualTime.TotalHours = 0;
				newActualTime.RepairTime = 0;
				if (SettingsAbstraction.Instance.IsVista)
				{
					var smco = DependencyManager.GetService<IVistaCompanyFinder>().GetSMCo();
					newActualTime.LaborCodeId = await
						Database.DM.CDB.GetFirstCodeId(nameof(LaborCode), $"{nameof(LaborCode.VistaSMCo)} = {smco}")
						.ConfigureAwait(false);
				}


				var current = DateTime.UtcNow;
				var interval = TimeSpan.FromMinutes(SettingsAbstraction.Instance.MobilePunchClockRoundingInterval);
				newActualTime.StartDateTime = current.AddSeconds(-current.Second)
				                                     .RoundToNearestInterval(interval);
				if (SettingsAbstraction.Instance.MobileCheckLaborOverlap)
				{
					await newActualTime.EnsureStartTimeDoesNotConflict(interval).ConfigureAwait(false);
				}

				await Database.DM.CDB.InsertAllAsync(new List<ISQLiteModel>
				{
					newActualTime
				}, true).ConfigureAwait(false);

				return newActualTime;

			}

		}

		/// <summary>
		/// Creates the service tech order line.
		/// </summary>
		/// <returns>The service tech line.</returns>
		/// <param name="segmentId">Segment identifier.</param>
		/// <param name="serviceTechId">Service tech identifier.</param>
		/// <param name="repairItemId">Repair item identifier.</param>
		public static async Task<OrderLine> CreateServiceTechLine(
			int segmentId,
			int serviceTechId,
			int? repairItemId = null)
		{
			// The repair-item fallback also runs here, so a direct call with null picks up the
			// order's selected repair item.
			CheckIfSetForOrderSelectedRepairItemId(ref repairItemId);

			var defaultStatus = await
					                    Database.DM.CDB.GetDefaultOrderLineStatus("ServiceTech")
					                            .ConfigureAwait(false);

            // A missing tech is allowed. Number, name and rates then come out null or 0 through
            // the `?.` and `??` fallbacks.
            ServiceTech serviceTech = await Database.DM.CDB.FindAsync<ServiceTech>(x=> x.Id == serviceTechId).ConfigureAwait(false);

            var ol = CreateNewOrderLine(segmentId, defaultStatus?.Id);
			ol.MobileId = Guid.NewGuid();
			ol.LineType = nameof(ServiceTech);
			ol.ItemNumber = serviceTech?.ServiceTechNumber;
			ol.Description = serviceTech?.ServiceTechName;
			ol.ServiceTechId = serviceTechId;
			// A tech line starts with quantity 0. Its time is recorded through separate
			// actual-time records.
			ol.Quantity = 0;
			ol.RepairItemId = repairItemId;
			// The tech's standard rate sets price and original price, and `StandardCost` sets unit
			// cost. Any missing value is 0.
			ol.BasePrice = serviceTech?.StandardRate ?? default(double);
			ol.OriginalPrice = serviceTech?.StandardRate ?? default(double);
			ol.UnitPrice = ol.BasePrice;
			ol.UnitCost = serviceTech?.StandardCost ?? default(double);

			// Vista fields come from one company lookup. Pay type is the first code for the
			// company, cost type is the first with category `'L'`, and craft and labor class come
			// from the tech.
			if (SettingsAbstraction.Instance.IsVista)
			{
				ol.PromiseDate = DateTime.SpecifyKind(DateTime.Now.Date, DateTimeKind.Utc);
				var vci = DependencyManager.GetService<IVistaCompanyFinder>();
				var smco = vci.GetSMCo();
				ol.VistaSMCo = smco;
				ol.PayTypeId = await
					Database.DM.CDB.GetFirstCodeId(nameof(PayType), $"{nameof(PayType.VistaSMCo)} = {smco}")
					.ConfigureAwait(false);
				ol.SMCostTypeId = await
					Database.DM.CDB.GetFirstCodeId(nameof(SMCostType), $"{nameof(SMCostType.VistaSMCo)} = {smco} AND {nameof(SMCostType.Category)} = 'L'")
					.ConfigureAwait(false);
				ol.CraftId = serviceTech?.CraftId;
				ol.LaborClassId = serviceTech?.LaborClassId;
			}
			// Coverage is checked as labor before the insert, so flags and price are saved with
			// the row.
			await CheckCoverage(ol, Coverage.Labor).ConfigureAwait(false);

			await Database.DM.CDB.InsertAsync(ol).ConfigureAwait(false);

			return ol;
		}

		/// <summary>
		/// Adds tasks to the order.
		/// </summary>
		/// <returns>The tasks.</returns>
		/// <param name="segmentId">Segment identifier.</param>
		/// <param name="repairItemId">Repair item identifier.</param>
		public static async Task AddTasks(int segmentId, int? repairItemId = null)
		{
			// Same entry pattern as `AddInspections`: repair-item fallback, then the missing-data
			// check, then analytics and the picker.
			CheckIfSetForOrderSelectedRepairItemId(ref repairItemId);

			if(await Common.Helpers.MissingDataHelper.IsServiceItemOrderLineMissingDataForAdd(repairItemId: repairItemId).ConfigureAwait(false))
			{
				await FormsDialoger.Instance.AlertMissingDataOnAdd().ConfigureAwait(false);
				return;
			}

			CrossAnalytics.Current.Track(GetTrackName(),
			                             new Dictionary<string, string>
			                             {
				                             {
					                             "OrderSegmentId", segmentId.ToString()
				                             },
				                             {
					                             "RepairItemId", repairItemId == null
						                             ? string.Empty
						                             : repairItemId.ToString()
				                             }
			                             });

			var tlvm = new TaskListViewModel();

			await
					FormsNavigator.Instance.PushPageAsync(ViewFactory.CreatePage(tlvm), false)
					              .ConfigureAwait(false);

			var ids = await tlvm.CollectData().ConfigureAwait(false);
			tlvm.Dispose();
			if (!ids.Any()) return;

			IModelFactory factory = DependencyManager.GetService<IModelFactory>();
            // Only the listed task columns are read. These are the fields `CreateTaskOrderLine`
            // needs, including cost type and default checklist.
            var tasks = await Database.DM.CDB.QueryAsync<Common.Models.Generated.Task>($"SELECT Id, TaskNumber, Description, TaskRateStandard, Cost, SMCostTypeId, DefaultChecklistInspectionId FROM {nameof(Common.Models.Generated.Task)} WHERE Id IN ({String.Join(", ", ids)})").ConfigureAwait(false);

			var defaultStatus = await
					                    Database.DM.CDB.GetDefaultOrderLineStatus(nameof(Common.Models.Generated.Task))
					                            .ConfigureAwait(false);

			int? defaultSMCostTypeId = null;
			if (SettingsAbstraction.Instance.IsVista)
			{
				defaultSMCostTypeId = await
					Database.DM.CDB.GetFirstCodeId(nameof(SMCostType), $"{nameof(SMCostType.VistaSMCo)} = {MobileApp.CurrentApp.CurrentTechVistaSMCo}")
					.ConfigureAwait(false);
			}
			// One line per loaded task row, all sharing one default status and one Vista fallback
			// cost type.
			var ols = tasks.Select(task => CreateTaskOrderLine(factory, segmentId, repairItemId, task, defaultStatus?.Id, defaultSMCostTypeId)).ToList();
			await CheckCoverage(ols, Coverage.Labor).ConfigureAwait(false);

			// Inserted before `DisplayChecklists`, which uses the saved line ids.
			await Database.DM.CDB.InsertAllAsync(ols).ConfigureAwait(false);
			await DisplayChecklists(ols).ConfigureAwait(false);
		}

		/// <summary>
		/// Creats a new order line based on the Task entity.
		/// </summary>
		/// <returns>The task order line.</returns>
		/// <param name="segmentId">Segment identifier.</param>
		/// <param name="repairItemId">Repair item identifier.</param>
		/// <param name="task">Task.</param>
		/// <param name="statusId">Status identifier.</param>
		public static OrderLine CreateTaskOrderLine(
			IModelFactory factory,
			int segmentId,
			int? repairItemId,
			Common.Models.Generated.Task task,
			int? statusId,
			int? defaultSMCostTypeId)
		{
			// A null task logs a null `TaskNumber` value in the event.
			CrossAnalytics.Current.Track(GetTrackName(),
			                             new Dictionary<string, string>
			                             {
				                             {
					                             "OrderSegmentId", segmentId.ToString()
				                             },
				                             {
					                             "RepairItemId", repairItemId == null
						                             ? string.Empty
						                             : repairItemId.ToString()
				                             },
				                             {
					                             "TaskNumber", task?.TaskNumber
				                             }
			                             });

			var ol = CreateNewOrderLine(factory, segmentId, statusId);

			// Task lines take their quantity from a setting rather than a fixed 1.
			ol.Quantity = SettingsAbstraction.Instance.MobileDefaultTaskQuantity;
			ol.LineType = nameof(Common.Models.Generated.Task);
			ol.RepairItemId = repairItemId;
			ol.OrderLineStatusId = statusId;
			ol.InspectionId = task?.DefaultChecklistInspectionId;

			if (SettingsAbstraction.Instance.IsVista)
			{
				ol.VistaSMCo = MobileApp.CurrentApp.CurrentTechVistaSMCo;
				// A task's own cost type wins, and the company default is used only when the task
				// has none.
				ol.SMCostTypeId = task?.SMCostTypeId ?? defaultSMCostTypeId;
				ol.PromiseDate = DateTime.SpecifyKind(DateTime.Now.Date, DateTimeKind.Utc);
			}

			// With a null task, the line keeps only segment, status, quantity, type and repair
			// item. Number, description and prices stay unset.
			if (task != null)
			{
				ol.TaskId = task.Id;
				ol.ItemNumber = task.TaskNumber;
				ol.Description = task.Description;
				// The task's standard rate becomes base and original price, with null as 0.
				// `UnitCost` is the task's `Cost`.
				ol.BasePrice = task.TaskRateStandard ?? default(double);
				ol.OriginalPrice = task.TaskRateStandard ?? default(double);
				ol.UnitPrice = ol.BasePrice;
				ol.UnitCost = task.Cost;
			}

			return ol;
		}

		/// <summary>
		/// Adds resources to the order.
		/// </summary>
		/// <returns>The resource.</returns>
		/// <param name="segmentId">Segment identifier.</param>
		/// <param name="repairItemId">Repair item identifier.</param>
		public static async Task AddResource(int segmentId, int? repairItemId = null)
		{
			CheckIfSetForOrderSelectedRepairItemId(ref repairItemId);

			if(await Common.Helpers.MissingDataHelper.IsResourceOrderLineMissingDataForAdd(repairItemId: repairItemId).ConfigureAwait(false))
			{
				await FormsDialoger.Instance.AlertMissingDataOnAdd().ConfigureAwait(false);
				return;
			}

			var vm = new ResourceListViewModel();

			// This flow opens the picker with `PushAsync`, not `PushPageAsync`. No analytics event
			// is logged for resources.
			await FormsNavigator.Instance.PushAsync(ViewFactory.CreatePage(vm)).ConfigureAwait(false);

			var ids = await vm.CollectData().ConfigureAwait(false);
			if (!ids.Any()) return;

			// The company is resolved whatever the `IsVista` setting, and every resource line is
			// stamped with it.
			var vci = DependencyManager.GetService<IVistaCompanyFinder>();
			var smco = vci.GetSMCo();
			var emco = vci.GetEMCo(smco);
			IModelFactory factory = DependencyManager.GetService<IModelFactory>();
            var resources = await Database.DM.CDB.QueryAsync<Resource>($"SELECT * FROM {nameof(Resource)} WHERE Id IN ({String.Join(", ", ids)})").ConfigureAwait(false);

			var defaultStatus = await
					                    Database.DM.CDB.GetDefaultOrderLineStatus("Resource")
					                            .ConfigureAwait(false);
			// The resource cost type is the first with category `'E'`, with no company filter.
			int? defaultSMCostTypeId = await Database.DM.CDB.GetFirstCodeId(nameof(SMCostType), $"{nameof(SMCostType.Category)} = 'E'")
					.ConfigureAwait(false);
			// Lines are built asynchronously, since each may need a revenue-code lookup. No
			// coverage check or checklist step follows for resources.
			var ols = await resources.SelectAsync(resource => CreateResourceOrderLine(factory, segmentId, resource, repairItemId, defaultStatus?.Id, smco, defaultSMCostTypeId)).ConfigureAwait(false);

			await Database.DM.CDB.InsertAllAsync(ols).ConfigureAwait(false);
		}

		/// <summary>
		/// Creates a new order line based on a Resource entity.
		/// </summary>
		/// <returns>The resource order line.</returns>
		/// <param name="segmentId">Segment identifier.</param>
		/// <param name="resource">Resource.</param>
		/// <param name="repairItemId">Repair item identifier.</param>
		/// <param name="statusId">Status identifier.</param>
		public static async Task<OrderLine> CreateResourceOrderLine(
			IModelFactory factory,
			int segmentId,
			Resource resource,
			int? repairItemId,
			int? statusId,
			byte? smco,
			int? defaultSMCostTypeId)
		{
			// Starts from a factory-made line with segment and status already set.
			var resourceLine = CreateNewOrderLine(factory, segmentId, statusId);

			// The resource's own revenue code is used if set. Otherwise the first revenue code is
			// looked up from its id, category, equipment company and equipment group.
			resourceLine.RevenueCodeId = resource.RevenueCodeId ??
										 await Database.DM.CDB.GetFirstRevenueIdByResource(resourceId: resource.Id, resourceCategoryId: resource.ResourceCategoryId,
																														vistaEMCo: resource.VistaEMCo, vistaEMGroup: resource.VistaEMGroup).ConfigureAwait(false);
			resourceLine.LineType = nameof(Resource);
			resourceLine.VistaSMCo = smco;
			// `DateTime.Now` is already local, so `ToLocalTime` keeps it. The date part is then
			// relabelled as UTC without shifting it.
			resourceLine.PromiseDate = DateTime.SpecifyKind(DateTime.Now.ToLocalTime().Date, DateTimeKind.Utc);
			resourceLine.ResourceId = resource.Id;
			resourceLine.ItemNumber = resource.ResourceNumber;
			resourceLine.Description = resource.Description;
			// Quantity comes from a setting. No price or cost fields are set for resource lines.
			resourceLine.Quantity = SettingsAbstraction.Instance.MobileDefaultResourceQuantity;
			resourceLine.OrderSegmentId = segmentId;
			resourceLine.OrderLineStatusId = statusId;
			resourceLine.SMCostTypeId = defaultSMCostTypeId;
			resourceLine.RepairItemId = repairItemId;


			return resourceLine;
		}

		/// <summary>
		/// Adds VISTA equipment. Deprecated.
		/// </summary>
		/// <returns>The vista equipment.</returns>
		/// <param name="orderId">Order identifier.</param>
		/// <param name="parentEquipmentId">Parent equipment identifier.</param>
		/// <param name="showMakeRepairItemButton">set to <c>true</c> then the created equipment can be made into a repair item.</param>
		public static async Task AddVistaEquipment(int orderId, int? parentEqipmentId, bool showMakeRepairItemButton = true)
		{
			// The order is loaded to reach its site. A missing order passes a null site id to the
			// lookup.
			var db = Database.DM.CDB;
			var order = await db.GetByIdAsync<Order>(orderId)
			                    .ConfigureAwait(false);
       		var site = await db.GetByIdAsync<Site>(order?.SiteId)
			                     .ConfigureAwait(false);

			// The missing-data check gets the site, so site-dependent requirements are checked
			// before anything is built.
			if (await Common.Helpers.MissingDataHelper.IsEquipmentMissingDataForAdd(site: site).ConfigureAwait(false))
			{
				await FormsDialoger.Instance.AlertMissingDataOnAdd().ConfigureAwait(false);
				return;
			}

			// The equipment is built here but not inserted. It is handed to the requirements page
			// opened at the end.
			var equipment = DependencyManager.GetModel<Equipment>(x => x.CreateNew<Equipment>());

			var vci = DependencyManager.GetService<IVistaCompanyFinder>();

			var serviceRequestStatus = await Database.DM.CDB.GetDefaultEquipmentStatus().ConfigureAwait(false);
			equipment.VistaSMCo = vci.GetSMCo();
			equipment.SiteId = site.Id;
			equipment.EquipmentStatusId = serviceRequestStatus?.Id;


			// Active state follows the default equipment status. No status means active, and an
			// inactive status also stamps `DeactivatedDateTime` with the current UTC time.
			equipment.IsActive = serviceRequestStatus?.IsActive ?? true;
			if (equipment.IsActive == false)
			{
				equipment.DeactivatedDateTime = DateTime.UtcNow;
			}
			equipment.ParentEquipmentId = parentEqipmentId;
			equipment.IsCritical = false;
			equipment.ExtendedPartsPeriod = 0;
			equipment.ExtendedLaborPeriod = 0;

			await FormsNavigator.Instance.PushPageAsync(
					ViewFactory.CreatePage(new ServiceableItemRequirementsViewModels(equipment, shouldShowMakeRepairItemButton: showMakeRepairItemButton)),
					false,
					false,
					true)
			                    .ConfigureAwait(false);
		}

		/// <summary>
		/// Adds equipment, which may be either routes through the VISTA or ServicePro depending on the backend.
		/// </summary>
		/// <returns>The equipment.</returns>
		/// <param name="orderId">Order identifier.</param>
		/// <param name="parentEqipmentId">Parent equipment identifier.</param>
		/// <param name="showMakeRepairItemButton">Show make repair item button.</param>
		public static async Task AddEquipment(int orderId, int? parentEqipmentId, bool showMakeRepairItemButton = true)
		{
			// Dispatches on the backend setting: Vista goes to `AddVistaEquipment`, and anything
			// else goes to `AddServiceProEquipment`.
			if (SettingsAbstraction.Instance.IsVista)
			{
				await AddVistaEquipment(orderId, parentEqipmentId, showMakeRepairItemButton).ConfigureAwait(false);
			} 
			else
			{
				await AddServiceProEquipment(orderId, parentEqipmentId, showMakeRepairItemButton).ConfigureAwait(false);
			}


		}

		/// <summary>
		/// Adds ServicePro equipment.
		/// </summary>
		/// <returns>The service pro equipment.</returns>
		/// <param name="orderId">Order identifier.</param>
		/// <param name="parentEqipmentId">Parent eqipment identifier.</param>
		/// <param name="showMakeRepairItemButton">Show make repair item button.</param>
		public static async Task AddServiceProEquipment(int orderId, int? parentEqipmentId, bool showMakeRepairItemButton = true)
		{
			// With equipment transfer allowed, the user goes to a transfer lookup instead of the
			// create flow.
			if (SettingsAbstraction.Instance.MobileAllowEquipmentTransfer)
			{
				// Only the order's `SiteId` column is read. A missing order or site passes 0 to
				// the lookup view model.
				var ordersite = (await Database.DM.CDB.FindWithQueryAsync<Order>($"SELECT {nameof(Order.SiteId)} FROM `{nameof(Order)}` WHERE {nameof(Order.Id)} = {orderId}").ConfigureAwait(false))?.SiteId;
				await FormsNavigator.Instance.PushAsync(ViewFactory.CreatePage(new EquipmentTransferLookupViewModel(orderId, ordersite.GetValueOrDefault(0), showMakeRepairItemButton, parentEqipmentId))).ConfigureAwait(false);
			}
			else
			{


				var ilvm = new NewEquipmentInventorySelectViewModel();

				await FormsNavigator.Instance.PushAsync(
						ViewFactory.CreatePage(ilvm)).ConfigureAwait(false);

				// The picker returns one inventory id. 0 means nothing was chosen, and the flow
				// stops without creating equipment.
				var inventoryId = await ilvm.CollectData().ConfigureAwait(false);
				ilvm.Dispose();
				if (inventoryId == default(int)) return;

				// The equipment is built from the chosen inventory and inserted before the edit
				// page opens, so that page gets a saved id.
				var equipment = await CreateEquipment(orderId, inventoryId, parentEqipmentId).ConfigureAwait(false);
				await Database.DM.CDB.InsertAsync(equipment).ConfigureAwait(false);

				// The detail page opens only with the right to view in-progress equipment.
				// Otherwise the equipment is saved with no page shown.
				if (PermissionManager.Instance.HasRight<Equipment>(RightAction.View, RightState.InProgress))
				{
					await FormsNavigator.Instance.PushAsync(ViewFactory.CreatePage(new EquipmentViewModel(equipment.Id, showSave: true, showMakeRepairItemButton: showMakeRepairItemButton))).ConfigureAwait(false);
				}


			}
		}

		/// <summary>
		/// Creates equipment based on an inventory id and an order id.
		/// </summary>
		/// <returns>The equipment.</returns>
		/// <param name="orderId">Order identifier.</param>
		/// <param name="inventoryId">Inventory identifier.</param>
		/// <param name="parentEquipmentId">Parent equipment identifier.</param>
		public static async Task<Equipment> CreateEquipment(int orderId, int inventoryId, int? parentEquipmentId = null)
		{
			// Three targeted reads: the order's site, five inventory columns, and the inventory's
			// warranty periods.
			var order = await Database.DM.CDB.FindWithQueryAsync<Order>($"SELECT {nameof(Order.SiteId)} FROM `{nameof(Order)}` WHERE {nameof(Order.Id)} = {orderId}").ConfigureAwait(false);
			var siteId = order?.SiteId;
			var inventory = await Database.DM.CDB.FindWithQueryAsync<Inventory>($"SELECT {nameof(Inventory.Id)}, {nameof(Inventory.InventoryNumber)}, {nameof(Inventory.Description)}, {nameof(Inventory.EquipmentTypeId)}, {nameof(Inventory.WarrantyId)} FROM `{nameof(Inventory)}` WHERE {nameof(Inventory.Id)} = {inventoryId}").ConfigureAwait(false);
			// An inventory with no warranty queries `Id = 0`. The warranty is then whatever that
			// lookup returns, and a null warranty leaves the warranty fields unset.
			var warranty = await Database.DM.CDB.FindWithQueryAsync<Warranty>($"SELECT {nameof(Warranty.Id)}, {nameof(Warranty.PartsPeriod)}, {nameof(Warranty.LaborPeriod)} FROM {nameof(Warranty)} WHERE {nameof(Warranty.Id)} = {inventory?.WarrantyId ?? default(int)}").ConfigureAwait(false);
			var equipmentStatus = await Database.DM.CDB.GetDefaultEquipmentStatus().ConfigureAwait(false);
			// Delegates the field mapping to the synchronous overload, so both entry points build
			// equipment the same way.
			return CreateEquipment(inventory: inventory, warranty: warranty, equipmentStatus: equipmentStatus, siteId: siteId,parentEquipmentId:parentEquipmentId);
		}

		/// <summary>
		/// Creates the equipment.
		/// </summary>
		/// <returns>The equipment.</returns>
		/// <param name="inventory">Inventory.</param>
		/// <param name="warranty">Warranty.</param>
		/// <param name="equipmentStatus">Equipment status.</param>
		/// <param name="siteId">Site identifier.</param>
		/// <param name="serialNumberId">Serial number identifier.</param>
		/// <param name="serviceDate">Service date.</param>
		/// <param name="parentEquipmentId">Parent equipment identifier.</param>
		public static Equipment CreateEquipment(
			Inventory inventory,
			Warranty warranty,
			EquipmentStatus equipmentStatus,
			int? siteId,
			int? serialNumberId = null,
			DateTime? serviceDate = null,
			int? parentEquipmentId = null)
		{
			// `inventory` is dereferenced below, so a caller must pass one. `warranty` and
			// `equipmentStatus` may be null.
			var equipment = DependencyManager.GetModel<Equipment>(x => x.CreateNew<Equipment>());

			equipment.SerialNumberId = serialNumberId;
			equipment.ExtendedLaborPeriod = 0;
			equipment.ExtendedPartsPeriod = 0;
			equipment.EquipmentStatusId = equipmentStatus?.Id;
			// Same rule as in `AddVistaEquipment`: no status means active, and inactive equipment
			// gets `DeactivatedDateTime` set to the current UTC time.
			equipment.IsActive = equipmentStatus?.IsActive ?? true;
			if (equipment.IsActive == false)
			{
				equipment.DeactivatedDateTime = DateTime.UtcNow;
			}
			equipment.IsCritical = false;
			equipment.InServiceDate = serviceDate;
			equipment.InventoryId = inventory.Id;
			equipment.InventoryNumber = inventory.InventoryNumber;
			equipment.Description = inventory.Description;
			equipment.EquipmentTypeId = inventory.EquipmentTypeId;
			equipment.SiteId = siteId;
			equipment.ParentEquipmentId = parentEquipmentId;
			if (warranty != null)
			{
				equipment.WarrantyId = warranty.Id;
				// Coverage flags come from positive periods. Example: `PartsPeriod` 12 and
				// `LaborPeriod` 0 give parts covered and labor not covered. A null period compares
				// as false.
				equipment.WarrantyPartsCovered = warranty.PartsPeriod > 0;
				equipment.WarrantyLaborCovered = warranty.LaborPeriod > 0;
			}
			return equipment;
		}

		/// <summary>
		/// Adds the repair item to the equipment.
		/// </summary>
		/// <returns>The task.</returns>
		/// <param name="orderId">Order identifier.</param>
		/// <param name="equipment">Equipment.</param>
		public static async Task<int> AddRepairItemToOrder(int orderId, Equipment equipment)
		{
			// A null argument throws `ArgumentException` before any database access.
			if(equipment == null)
			{
				throw new ArgumentException("The provided piece of equipment was null!", nameof(equipment));
			}

			// If only the serial-number id is known, the `SerialNumber` record is loaded, so
			// `CreateRepairItem` can copy its `Serial`.
			if (equipment.SerialNumber == null && equipment.SerialNumberId.HasValue)
			{
				equipment.SerialNumber = await Database.DM.CDB.GetByIdAsync<SerialNumber>(equipment.SerialNumberId)
				    .ConfigureAwait(false);
			}

			var repairItem = CreateRepairItem(orderId, equipment);
			// The repair item is inserted here, and its id is read afterwards for the return
			// value.
			await Database.DM.CDB.InsertAsync(repairItem).ConfigureAwait(false);

			return repairItem.Id;
		}

		/// <summary>
		/// Creates a repair item based on the order, equipment.
		/// </summary>
		/// <returns>The repair item.</returns>
		/// <param name="orderId">Order identifier.</param>
		/// <param name="equipment">Equipment.</param>
		public static RepairItem CreateRepairItem(int orderId, Equipment equipment)
		{

			if (equipment == null)
			{
				throw new ArgumentException("The provided piece of equipment was null!", nameof(equipment));
			}

			var repairItem = DependencyManager.GetModel<RepairItem>(x => x.CreateNew<RepairItem>());

			// Contract and warranty coverage for labor and parts are copied from the equipment at
			// creation time and are not linked afterwards.
			repairItem.ContractLaborCoverage = equipment.ContractLaborCovered;
			repairItem.ContractPartsCoverage = equipment.ContractPartsCovered;
			repairItem.Description = equipment.Description;
			repairItem.EquipmentId = equipment.Id;
			repairItem.InventoryNumber = equipment.InventoryNumber;
			repairItem.Notes = equipment.Notes;
			repairItem.WarrantyLaborCoverage = equipment.WarrantyLaborCovered;
			repairItem.WarrantyPartsCoverage = equipment.WarrantyPartsCovered;
			repairItem.OrderId = orderId;
			// The serial text comes from the linked `SerialNumber` record when loaded, otherwise
			// from the equipment's own `Serial` field.
			repairItem.SerialNumber = equipment.SerialNumber?.Serial ?? equipment.Serial;

			return repairItem;
		}

		/// <summary>
		/// Adds a punch clock for appointment status. (Start a clock from an appointment status).
		/// </summary>
		/// <returns>The punch clock for appointment status.</returns>
		/// <param name="orderId">Order identifier.</param>
		/// <param name="appointmentId">Appointment identifier.</param>
		/// <param name="startDateTime">Start date time.</param>
		/// <param name="newStatus">New status.</param>
		public static async Task AddPunchClockForAppointmentStatus(int orderId, int appointmentId, DateTime? startDateTime,
		                                                           AppointmentStatus newStatus)
		{
			var order = await Database.DM.CDB.GetByIdAsync<Order>(orderId).ConfigureAwait(false);
			// The punch clock is tied to the first open segment of the order. Without one, the
			// user is alerted and nothing is created.
			var segment = await order.GetFirstOpenOrderSegment().ConfigureAwait(false);
			var repairItemId = default(int?);
			// The repair item is resolved from the cache for the missing-data check only.
			// `NewPunchClock` resolves it again for the record.
			CheckIfSetForOrderSelectedRepairItemId(ref repairItemId);
			if (segment == null)
			{
				await FormsDialoger.Instance.AlertNoOpenSegment().ConfigureAwait(false);
				return;
			}

			if(await Common.Helpers.MissingDataHelper.IsPunchClockMissingDataForAdd(repairItemId: repairItemId).ConfigureAwait(false))
			{
				await FormsDialoger.Instance.AlertMissingDataOnAdd().ConfigureAwait(false);
				return;
			}


			// Begins from the shared defaults in `NewPunchClock`, then marks the clock as started
			// by this status change and running.
			var pc = await NewPunchClock(order, appointmentId, segment).ConfigureAwait(false);

			pc.StartedByStatusChange = true;
			pc.StartedByStatusId = newStatus.Id;
			pc.PunchClockStartedDateTime = DateTime.UtcNow;
			// A supplied start time is kept. Otherwise both start stamps take the current UTC
			// time.
			pc.StartedTime = startDateTime ?? DateTime.UtcNow;
			pc.TimerRunning = true;
			// Outside Vista mode the labor code comes from the new status's default. In Vista mode
			// the company labor code from `NewPunchClock` stays.
			if (!SettingsAbstraction.Instance.IsVista)
			{
				pc.LaborCodeId = newStatus?.DefaultLaborCodeId;
			}


			// When `MobileIsEldetia` is set, the status code is stored as a user-defined value for
			// the actual time this clock later produces.
			if (SettingsAbstraction.Instance.MobileIsEldetia && newStatus != null)
			{
				pc.ActualTimeUserDefinedValues.Add("UDF_Start_Appointment_Status", newStatus.CodeNumber);
			}

			// The clock is inserted before the tech entry is built, because the entry copies
			// `pc.Id`.
			await Database.DM.CDB.InsertAsync(pc).ConfigureAwait(false);

			var tech = await Database.DM.CDB.GetByIdAsync<ServiceTech>(MobileApp.CurrentApp.CurrentTechId).ConfigureAwait(false);
			// The entry is for the current tech. Since the timer is running, the entry is created
			// active.
			var entry = CreatePunchClockServiceTechEntry(pc, tech);

			await Database.DM.CDB.InsertAsync(entry).ConfigureAwait(false);

			// The punch-clock GPS position is logged only after both records are saved.
			await PunchClockViewModel.LogPunchClockInGPS(pc).ConfigureAwait(false);
		}

		/// <summary>
		/// Adds the punch clock. (Create a new Clock).
		/// </summary>
		/// <returns>The punch clock.</returns>
		/// <param name="orderId">Order identifier.</param>
		/// <param name="hasRightToViewDetail">Has right to view detail.</param>
		public static async Task AddPunchClock(int orderId, bool hasRightToViewDetail)
		{
			var order = await Database.DM.CDB.GetByIdAsync<Order>(orderId).ConfigureAwait(false);
			var segment = await order.GetFirstOpenOrderSegment().ConfigureAwait(false);
			var repairItemId = default(int?);
			CheckIfSetForOrderSelectedRepairItemId(ref repairItemId);
			if (segment == null)
			{
				await FormsDialoger.Instance.AlertNoOpenSegment().ConfigureAwait(false);
				return;
			}

			if(await Common.Helpers.MissingDataHelper.IsPunchClockMissingDataForAdd(repairItemId: repairItemId).ConfigureAwait(false))
			{
				await FormsDialoger.Instance.AlertMissingDataOnAdd().ConfigureAwait(false);
				return;
			}

			// The appointment comes from the cache rather than a parameter. This clock is created
			// stopped, so the current tech's entry is inactive.
			var pc = await NewPunchClock(order, ViewModelCache.Instance.AppointmentId, segment).ConfigureAwait(false);
			pc.TimerRunning = false;
			await Database.DM.CDB.InsertAsync(pc).ConfigureAwait(false);

			var tech = await Database.DM.CDB.GetByIdAsync<ServiceTech>(MobileApp.CurrentApp.CurrentTechId).ConfigureAwait(false);
			var entry = CreatePunchClockServiceTechEntry(pc, tech);

			await Database.DM.CDB.InsertAsync(entry).ConfigureAwait(false);

			// The detail page with Cancel shown opens only when the caller reports the view right.
			// Otherwise the clock exists with no page.
			if (hasRightToViewDetail)
			{
				await FormsNavigator.Instance.PushAsync(ViewFactory.CreatePage(new PunchClockViewModel(pc.Id) {ShowCancel = true})).ConfigureAwait(false);
			}
		}

		/// <summary>
		/// Create a new punch clock. Prepopulates the fields with current data.
		/// </summary>
		/// <returns>The punch clock.</returns>
		/// <param name="order">Order.</param>
		/// <param name="appointmentId">Appointment identifier.</param>
		/// <param name="segment">Segment.</param>
		private static async Task<PunchClock> NewPunchClock(Order order, int? appointmentId, OrderSegment segment)
		{
			// The clock is returned unsaved. Both callers insert it after setting their own timer
			// state.
			var pc = DependencyManager.GetModel<PunchClock>(x => x.CreateNew<PunchClock>());

			// The repair item is resolved here from the cache alone. Callers cannot pass one in.
			int? repairItemId = default(int?);
			pc.OrderSegmentId = segment.Id;
			pc.SegmentNumber = segment.SegmentNumber;
			pc.OrderId = order.Id;
			pc.AppointmentId = appointmentId;
			// The description is the order-number label followed by the order number. A Vista
			// order with no `LastIntegratedDateTime` shows the localized new-order text instead.
			pc.Description = $"{LLR.Instance.OrderNumber}: {(SettingsAbstraction.Instance.IsVista && order.LastIntegratedDateTime == null ? LLR.Instance.MobileNewOrder : order.OrderNumber)}";
			pc.TimerRunning = false;
			pc.ResponsibleServiceTechId = MobileApp.CurrentApp.CurrentTechId;
			// The labor type is the first `LaborType` code, with no filter.
			pc.LaborTypeId = await Database.DM.CDB.GetFirstCodeId(nameof(LaborType)).ConfigureAwait(false);
			CheckIfSetForOrderSelectedRepairItemId(ref repairItemId);
			pc.RepairItemId = repairItemId;
			if (SettingsAbstraction.Instance.IsVista)
			{
				var vci = DependencyManager.GetService<IVistaCompanyFinder>();
				var smco = vci.GetSMCo();
				pc.VistaSMCo = smco;
				pc.LaborCodeId = await Database.DM.CDB.GetFirstCodeId(nameof(LaborCode), $"{nameof(LaborCode.VistaSMCo)} = {smco}")
					.ConfigureAwait(false);
				pc.PayTypeId = await Database.DM.CDB.GetFirstCodeId(nameof(PayType), $"{nameof(PayType.VistaSMCo)} = {smco}")
					.ConfigureAwait(false);
				pc.SMCostTypeId = await Database.DM.CDB.GetFirstCodeId(nameof(SMCostType), $"{nameof(SMCostType.VistaSMCo)} = {smco} AND {nameof(SMCostType.Category)} = 'L'")
					.ConfigureAwait(false);
				// Vista clocks start by using the tech's default craft and labor class.
				// `SetCraftAndLaborClassOnOrderLines` honours this flag when the clock becomes an
				// order line.
				pc.UseServiceTechDefaultCraftClass = true;
			}
			return pc;
		}

		/// <summary>
		/// Add a service tech entry to the punch clock. Used by the Tech Select page.
		/// </summary>
		/// <returns>The service tech entries.</returns>
		/// <param name="pc">Pc.</param>
		public static async Task AddServiceTechEntries(PunchClock pc)
		{
			// The picker is scoped to this clock's id. The view model is disposed once its ids are
			// read, and an empty list adds nothing.
			var stlvm = new ServiceTechSelectViewModel(pc.Id);
			await
					FormsNavigator.Instance.PushPageAsync(ViewFactory.CreatePage(stlvm), false)
					              .ConfigureAwait(false);

			var ids = await stlvm.CollectData().ConfigureAwait(false);
			stlvm.Dispose();
			if (!ids.Any()) return;

            // Only id, name and number are read, the three fields a tech entry copies.
            var tech = await Database.DM.CDB.QueryAsync<ServiceTech>($"SELECT Id, ServiceTechName, ServiceTechNumber FROM {nameof(ServiceTech)} WHERE Id IN ({String.Join(", ", ids)})").ConfigureAwait(false);
            // One entry per loaded tech row, each active or not to match the clock's current
            // `TimerRunning`.
            var entries = tech.Select(st => CreatePunchClockServiceTechEntry(pc, st));

			await Database.DM.CDB.InsertAllAsync(entries, false).ConfigureAwait(false);
		}

		/// <summary>
		/// Creates a punch clock tech entry.
		/// </summary>
		/// <returns>The punch clock service tech entry.</returns>
		/// <param name="pc">Pc.</param>
		/// <param name="st">St.</param>
		private static PunchClockTechEntry CreatePunchClockServiceTechEntry(PunchClock pc, ServiceTech st)
		{
			// Builds an unsaved entry that copies the clock id, the tech's id, name and number,
			// and the clock's running state.
			var entry = DependencyManager.GetModel<PunchClockTechEntry>(x => x.CreateNew<PunchClockTechEntry>());
			entry.PunchClockId = pc.Id;
			entry.ServiceTechId = st.Id;
			entry.ServiceTechName = st.ServiceTechName;
			entry.ServiceTechNumber = st.ServiceTechNumber;
			entry.Active = pc.TimerRunning;
			return entry;
		}

		/// <summary>
		/// Creates an order line of type ServiceTech for punch clock.
		/// </summary>
		/// <returns>The labor order line for punch clock.</returns>
		/// <param name="pc">Pc.</param>
		/// <param name="entry">Entry.</param>
		/// <param name="statusId">Status identifier.</param>
		public static async Task<OrderLine> CreateLaborOrderLineForPunchClock(IModelFactory factory, PunchClock pc,
		                                                                PunchClockTechEntry entry, int? statusId)
		{
			var ol = CreateNewOrderLine(factory, pc.OrderSegmentId, statusId);
			ol.LineType = nameof(ServiceTech);
			// The clock's duration in hours, rounded to two places, is added to the new line's
			// quantity (null as 0). Example: 1 h 20 m gives 1.3333, which rounds to 1.33.
			ol.Quantity = ol.Quantity.GetValueOrDefault(0) +
			              Math.Round(pc.GetDuration().TotalHours, 2);
			ol.RepairItemId = pc.RepairItemId;
			ol.Notes = pc.Comments; // Note - it's intentional to set it equal rather than append.
			ol.ServiceTechId = entry.ServiceTechId;
			ol.ItemNumber = entry.ServiceTechNumber;
			ol.Description = entry.ServiceTechName;
			// The tech is loaded for rates. A missing tech gives 0 price and cost.
			var serviceTech = await Database.DM.CDB
			                           .FindAsync<ServiceTech>(x => x.Id == entry.ServiceTechId)
			                           .ConfigureAwait(false);
			ol.BasePrice = serviceTech?.StandardRate ?? default(double);
			ol.OriginalPrice = serviceTech?.StandardRate ?? default(double);
			ol.UnitPrice = ol.BasePrice;
			ol.UnitCost = serviceTech?.StandardCost ?? default(double);

			if (SettingsAbstraction.Instance.IsVista)
			{
				var smco = DependencyManager.GetService<IVistaCompanyFinder>().GetSMCo();
				ol.VistaSMCo = smco;
				ol.PayTypeId = pc.PayTypeId;
				ol.SMCostTypeId = pc.SMCostTypeId;
				// The promise date is the local date of the clock start, relabelled as UTC. A null
				// start time uses `default(DateTime)`.
				ol.PromiseDate = DateTime.SpecifyKind(pc.StartedTime.GetValueOrDefault().ToLocalTime().Date, DateTimeKind.Utc);
				// In Vista mode this call also saves the line with `InsertOrReplaceAsync`. That
				// happens before the user-defined values below are set.
				await SetCraftAndLaborClassOnOrderLines(pc, ol).ConfigureAwait(false);
			}

			ol.UserDefinedValuesFromServer = pc.OrderLineUserDefinedValues;

			return ol;
		}


		public static async Task SetCraftAndLaborClassOnOrderLines(PunchClock pc, OrderLine ol)
		{
			// The tech on the line is the reference for all fallbacks below.
			var st = await Database.DM.CDB.GetByIdAsync<ServiceTech>(ol.ServiceTechId).ConfigureAwait(false);
			// When the clock asks for tech defaults, the tech's craft and labor class are copied
			// and the clock's own values are ignored.
			if (pc.UseServiceTechDefaultCraftClass == true)
			{
				ol.CraftId = st.CraftId;
				ol.LaborClassId = st.LaborClassId;
			}
			else
			{
				// If either the clock's craft or its labor class is missing, both are cleared on
				// the line.
				if (pc.CraftId == null || pc.LaborClassId == null)
				{
					ol.CraftId = null;
					ol.LaborClassId = null;
				}
				else
				{
					var useTechDefaultCraftAndLaborClass = false;
					var craft = await Database.DM.CDB.GetByIdAsync<Craft>(pc.CraftId).ConfigureAwait(false);
					var laborClass = await Database.DM.CDB.GetByIdAsync<LaborClass>(pc.LaborClassId).ConfigureAwait(false);
					var craftId = pc.CraftId;
					var laborClassId = pc.LaborClassId;
					// A craft from another payroll company is swapped for the same `CodeNumber` in
					// the tech's company. If no such craft exists, the tech defaults are used
					// instead.
					if (craft.VistaPRCo != st.VistaPRCo)
					{
						craft = await Database.DM.CDB.FindAsync<Craft>(x => !x.IsDeleted && x.VistaPRCo == st.VistaPRCo &&
						                                          x.CodeNumber == craft.CodeNumber).ConfigureAwait(false);

						if (craft == null)
						{
							useTechDefaultCraftAndLaborClass = true;
						}
						else
						{
							craftId = craft.Id;
						}
					}

					// The labor class must belong to the craft's payroll company. Otherwise the
					// same code is looked up under that craft, and a miss falls back to tech
					// defaults.
					if (!useTechDefaultCraftAndLaborClass && laborClass.VistaPRCo != craft.VistaPRCo)
					{
						laborClass =
								await
										Database.DM.CDB.FindAsync<LaborClass>(x => !x.IsDeleted &&
										                                    x.VistaPRCo == craft.VistaPRCo &&
										                                    x.CraftId == craft.Id &&
										                                    x.CodeNumber == laborClass.CodeNumber).ConfigureAwait(false);
						if (laborClass == null)
						{
							useTechDefaultCraftAndLaborClass = true;
						}
						else
						{
							laborClassId = laborClass.Id;
						}
					}


					// The fallback replaces both values together, even when only one lookup
					// failed, so the craft and labor class stay a matching pair from the tech.
					if (useTechDefaultCraftAndLaborClass)
					{
						craftId = st.CraftId;
						laborClassId = st.LaborClassId;
					}

					ol.CraftId = craftId;
					ol.LaborClassId = laborClassId;
				}
			}
			// The line is written here for every branch, so callers do not need to save it for
			// craft and class to stick.
			await Database.DM.CDB.InsertOrReplaceAsync(ol).ConfigureAwait(false);
		}

		/// <summary>
		/// Create a new actual time for this order line from the punch clock.
		/// </summary>
		/// <returns>The actual time for punch clock.</returns>
		/// <param name="pc">Pc.</param>
		/// <param name="ol">Ol.</param>
		/// <param name="entry">Entry.</param>
		public static ActualTime CreateActualTimeForPunchClock(IModelFactory factory, PunchClock pc, OrderLine ol,
		                                                    PunchClockTechEntry entry)
		{
			// Built for the last logged-in user with a new negative temporary id, and not saved.
			var at = factory.CreateNew<ActualTime>(-1, shouldUseNegativeId: true);
			// `pc.EndedTime` and `pc.StartedTime` are read with `.Value`, so the clock must be
			// stopped with both times set before this is called.
			at.ActualOrderLineId = ol.Id;
			at.ServiceTechId = entry.ServiceTechId;
			// Hours are rounded to two places and used for both `TotalHours` and `RepairTime`.
			// Example: 09:00 to 11:45 gives 2.75.
			var totalHours = Math.Round((pc.EndedTime.Value - pc.StartedTime.Value).TotalHours, 2);
			at.TotalHours = totalHours;
			at.RepairTime = totalHours;
			at.StartDateTime = pc.StartedTime;
			// GPS start and end points and distances are copied from the clock unchanged.
			at.StartLatitude = pc.StartLatitude;
			at.StartLongitude = pc.StartLongitude;
			at.StartDistance = pc.StartDistance;
			at.EndLatitude = pc.EndLatitude;
			at.EndLongitude = pc.EndLongitude;
			at.EndDistance = pc.EndDistance;
			at.EndDateTime = pc.EndedTime;
			at.LaborCodeId = pc.LaborCodeId;
			at.LaborTypeId = pc.LaborTypeId;
			at.UserDefinedValuesFromServer = pc.ActualTimeUserDefinedValues;
			return at;
		}

		/// <summary>
		/// Creates a new purchase order.
		/// </summary>
		/// <returns>The purchase order.</returns>
		/// <param name="orderId">Order identifier.</param>
		private static async Task<PurchaseOrder> CreatePurchaseOrder(int orderId)
		{
			// Open Vendor Select Page
			var vci = DependencyManager.GetService<IVistaCompanyFinder>();

			// The vendor picker is scoped to the vendor group of the company from
			// `IVistaCompanyFinder`.
			var smCo = vci.GetSMCo();


			var vendorGroup = vci.GetVendorGroup(smCo);
			var vm = new VendorSelectViewModel(true, vendorGroup, true);
			await FormsNavigator.Instance.PushAsync(ViewFactory.CreatePage(vm)).ConfigureAwait(false);

			var vendorId = await vm.CollectData().ConfigureAwait(false);

			// A vendor id of 0 means the user chose nothing. Null tells `AddPurchaseOrder` to
			// stop.
			if (vendorId == default(int)) return null;

			vm.Dispose();

			// The vendor is loaded only to copy its payment terms onto the order.
			var vendor = await Database.DM.CDB.GetByIdAsync<Vendor>(vendorId).ConfigureAwait(false);

			var po = DependencyManager.GetModel<PurchaseOrder>(x => x.CreateNew<PurchaseOrder>());

			po.VendorId = vendorId;
			po.OrderId = orderId;
			po.VistaSMCo = smCo;

			po.CreatedUserId = MobileApp.CurrentApp.CurrentUserId;
			// The order date and expected date are both today's local date at midnight, labelled
			// UTC. The order starts open with zero lines.
			po.PurchaseOrderDate = DateTime.SpecifyKind(DateTime.Now.Date, DateTimeKind.Utc);
			po.ExpectedDate = DateTime.SpecifyKind(DateTime.Now.Date, DateTimeKind.Utc);
			po.Completed = false;
			po.LineCount = 0;

			po.PurchaseOrderPayTermsId = vendor.PurchaseOrderPayTermsId;

			return po;
		}

		/// <summary>
		/// Adds the purchase order.
		/// </summary>
		/// <returns>The purchase order.</returns>
		/// <param name="orderId">Order identifier.</param>
		public static async Task AddPurchaseOrder(int orderId)
		{
			// The order is built but not saved. A cancelled vendor pick ends the flow here.
			var po = await CreatePurchaseOrder(orderId).ConfigureAwait(false);
			if (po == null) return;
			var order = await Database.DM.CDB.GetByIdAsync<Order>(orderId).ConfigureAwait(false);
			// The number format code is trimmed and upper-cased, so `" seq "` becomes `"SEQ"`. A
			// missing format record or code gives `"DEFAULT"`.
			var pattern = ((await Database.DM.CDB.GetByIdAsync<PONumberFormat>(SettingsAbstraction.Instance.PONumberFormat).ConfigureAwait(false))?.CodeNumber?.Trim().ToUpperInvariant() ?? "DEFAULT");
			// The number is generated before the insert from the order number, the pattern and the
			// current user id.
			po.GeneratePurchaseOrderNumber(order.OrderNumber, pattern, MobileApp.CurrentApp.CurrentUserId.ToString());
			await Database.DM.CDB.InsertAsync(po).ConfigureAwait(false);


			// The edit page opens only with the view right. Otherwise the order is saved with no
			// page shown.
			if (PermissionManager.Instance.HasRight<PurchaseOrder>(RightAction.View, RightState.InProgress))
			{
				await
						FormsNavigator.Instance.PushAsync(ViewFactory.CreatePage(new PurchaseOrderViewModel(po.Id)))
						              .ConfigureAwait(false);
			}
		}

		/// <summary>
		/// Adds a purchase order item.
		/// </summary>
		/// <returns>The purchase order item.</returns>
		/// <param name="purchaseOrder">Purchase order.</param>
		/// <param name="poItemLineNumber">Po item line number.</param>
		public static async Task AddPurchaseOrderItem(PurchaseOrder purchaseOrder, int poItemLineNumber)
		{
			// Items go on the first open segment of the order held in `ViewModelCache`. Without
			// one, the user is alerted.
			var orderSegment = await ViewModelCache.Instance.CurrentOrder.GetFirstOpenOrderSegment()
			                                       .ConfigureAwait(false);
			if (orderSegment == null)
			{
				await FormsDialoger.Instance.AlertNoOpenSegment().ConfigureAwait(false);
				return;
			}
			if(await Common.Helpers.MissingDataHelper.IsPurchaseOrderItemMissingDataForAdd().ConfigureAwait(false))
			{
				await FormsDialoger.Instance.AlertMissingDataOnAdd().ConfigureAwait(false);
				return;
			}

			var poi = CreateNewPurchaseOrderItem(purchaseOrder, orderSegment);
			
			// The caller supplies the line number. This method does not compute or check it.
			poi.LineNumber = poItemLineNumber;
			
			// Receiving comes from a setting, while unit cost and unit count start at zero.
			poi.Receiving = SettingsAbstraction.Instance.DefaultPoItemReceivingValue;

			poi.UnitCost = 0;

			poi.UnitCount = 0;

			poi.VistaSMCo = purchaseOrder.VistaSMCo;

			// All unit-of-measure codes are loaded to find the default one named in settings.
			var unitsOfMeasure = await Database.DM.CDB.GetAllCodesForListAsync<UnitOfMeasure>();

			// The first code whose `CodeNumber` equals the setting, ignoring case, is used.
			// Example: setting `"ea"` matches `"EA"`. With no match, the first code in the list is
			// used.
			if (!unitsOfMeasure.SelectWhere(
					x => x, x => x.CodeNumber.Equals(SettingsAbstraction.Instance.DefaultPoItemUnitOfMeasure, StringComparison.InvariantCultureIgnoreCase)).Any())
			{
                poi.UnitOfMeasureId = unitsOfMeasure.FirstOrDefault().Id;
			}
			else
			{
                poi.UnitOfMeasureId = unitsOfMeasure.SelectWhere(
					x => x, x => x.CodeNumber.Equals(SettingsAbstraction.Instance.DefaultPoItemUnitOfMeasure, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault().Id;
            }
			// In Vista mode the cost type is the first with category `'M'` for the tech's company.
			if(SettingsAbstraction.Instance.IsVista)
			{
				poi.SMCostTypeId = await Database.DM.CDB.GetFirstCodeId(nameof(SMCostType), $"{nameof(SMCostType.Category)} = 'M' AND {nameof(SMCostType.VistaSMCo)} = {MobileApp.CurrentApp.CurrentTechVistaSMCo}")
                    .ConfigureAwait(false);
			}

			var vci = DependencyManager.GetService<IVistaCompanyFinder>();
			// The material group is resolved whatever the `IsVista` setting, from the company
			// `IVistaCompanyFinder` returns.
			poi.VistaMatlGroup = vci.GetMatlGroup(vci.GetSMCo());

			// Saved before the item page opens, so the page loads it by its id.
			await Database.DM.CDB.InsertAsync(poi).ConfigureAwait(false);

			await FormsNavigator.Instance.PushPageAsync(ViewFactory.CreatePage(new PurchaseOrderItemViewModel(poi.Id)), false).ConfigureAwait(false);
		}

		/// <summary>
		/// Creates new Purchase Order Item.
		/// </summary>
		/// <returns>The new purchase order item.</returns>
		/// <param name="purchaseOrder">Purchase order.</param>
		/// <param name="orderSegment">Order segment.</param>
		private static PurchaseOrderItem CreateNewPurchaseOrderItem(PurchaseOrder purchaseOrder, OrderSegment orderSegment)
		{
			// Sets both the segment navigation property and its id. The item is returned unsaved.
			var poi = DependencyManager.GetModel<PurchaseOrderItem>(x => x.CreateNew<PurchaseOrderItem>());
			poi.PurchaseOrderId = purchaseOrder.Id;
			poi.OrderSegment = orderSegment;
			poi.OrderSegmentId = orderSegment.Id;
			return poi;
		}

		/// <summary>
		/// Add a meter to an equipment.
		/// </summary>
		/// <returns>The equipment meter.</returns>
		/// <param name="equipmentId">Equipment identifier.</param>
		public static async Task AddEquipmentMeter<T>(int equipmentId, MeterType meterType = null)
			where T : class, IMeterReading, new()
		{
			Expression<Func<MeterType, bool>> condition = x => x.IsDeleted == false;

			if (typeof(T) == typeof(EquipmentMeterLocationReading))
			{
				// Location readings only offer meter types flagged as locations. Other reading
				// types accept any meter type that is not deleted.
				condition = x => x.IsDeleted == false && x.Location == true;
			}

			if (meterType == null)
			{
				// Without a given type, the lowest-`SortOrder` match is used. The new meter is
				// then saved and opened in a page typed by `T`, with name from
				// `LLR.Instance.MobileNewMeter` and the type's default unit.
				meterType = await Database.DM.CDB.Table<MeterType>().Where(condition).OrderBy(x => x.SortOrder)
				                          .FirstOrDefaultAsync().ConfigureAwait(false);
			}

			var meter = DependencyManager.GetModel<EquipmentMeter>(x => x.CreateNew<EquipmentMeter>());
			meter.MeterTypeId = meterType.Id;
			meter.ReadDaysInterval = 0;
			meter.Required = false;
			meter.EquipmentId = equipmentId;
			meter.EquipmentMeterName = LLR.Instance.MobileNewMeter;
			meter.EquipmentMeterNumber = null;
			meter.UnitOfMeasureId = meterType.DefaultUnitOfMeasureId;

			await Database.DM.CDB.InsertOrUpdateAsync(meter).ConfigureAwait(false);

			await
					FormsNavigator.Instance.PushAsync(
							ViewFactory.CreatePage(new EquipmentMeterViewModel<T>(meter.Id))).ConfigureAwait(false);
		}

		/// <summary>
		/// Pick a meter type from available ones.
		/// </summary>
		/// <returns>The meter type.</returns>
		/// <param name="equipmentId">Equipment identifier.</param>
		public static async Task PickMeterType(int equipmentId)
		{
			// The missing-data check runs before the picker, and the user is alerted if it fails.
			if(await Common.Helpers.MissingDataHelper.IsEquipmentMeterMissingDataForAdd().ConfigureAwait(false))
			{
				await FormsDialoger.Instance.AlertMissingDataOnAdd().ConfigureAwait(false);
				return;
			}

			var eqmsvm = new NewEquipmentMeterSelectViewModel();

			await FormsNavigator.Instance.PushAsync(ViewFactory.CreatePage(eqmsvm)).ConfigureAwait(false);

			var result = await eqmsvm.CollectData().ConfigureAwait(false);

			// A result of 0 means no meter type was chosen, so nothing is created.
			if (result == 0) return;

			var meterType = await Database.DM.CDB.Table<MeterType>().Where(x => x.Id == result).FirstOrDefaultAsync()
			                              .ConfigureAwait(false);

			if (meterType == null) return;

			// `Location == true` picks location readings. `false` and null both pick ordinary
			// readings.
			if (meterType.Location == true)
			{
				await AddEquipmentMeter<EquipmentMeterLocationReading>(equipmentId, meterType: meterType).ConfigureAwait(false);
			}
			else
			{
				await AddEquipmentMeter<EquipmentMeterReading>(equipmentId, meterType: meterType).ConfigureAwait(false);
			}
		}

		/// <summary>
		/// creates a new order segment.
		/// </summary>
		/// <returns>The order segment.</returns>
		/// <param name="order">Order.</param>
		public static async Task<OrderSegment> CreateNewOrderSegment(Order order, string segmentNumber, double? segmentPercent, bool defaultNewOrderSegment)
		{

			// The segment is built and returned unsaved. Only the Vista branch may ask the user
			// for more values.
			var segment = DependencyManager.GetModel<OrderSegment>(x => x.CreateNew<OrderSegment>());
			segment.OrderId = order.Id;
			segment.SegmentPercent = segmentPercent;
			segment.SegmentNumber = segmentNumber;
			// The sort order comes from the order, which places the new segment after its existing
			// ones.
			segment.SortOrder = await order.GetNextSegmentSortOrder().ConfigureAwait(false);
			segment.VistaSMCo = order.VistaSMCo;
			// The status is the first `OrderSegmentStatus` code with `ShowOnMobile = 1`.
			segment.OrderSegmentStatusId =  await Database.DM.CDB.GetFirstCodeId(nameof(OrderSegmentStatus), $"{nameof(OrderSegmentStatus.ShowOnMobile)} = 1").ConfigureAwait(false);
			// The segment inherits the order's selected repair item.
			segment.RepairItemId = order.SelectedRepairItemId;

			if (SettingsAbstraction.Instance.IsVista )
			{
				// The modifier and call-type pickers appear for a non-default segment, or for a
				// default one when the user has edit rights on segments.
				if(!defaultNewOrderSegment || PermissionManager.Instance.HasRightAnyTarget<OrderSegment>(RightAction.Edit, RightState.InProgress))
				{
					var vci = DependencyManager.GetService<IVistaCompanyFinder>();
					var smCo = vci.GetSMCo();
					var modifiers = (await Database.DM.CDB.GetAllWhereAsync<Modifier>(x => !x.IsDeleted && x.VistaSMCo == smCo).ConfigureAwait(false)).OrderBy(x => x.CodeNumber);
					// Each list starts with a "none" item whose id is -1, followed by the
					// company's codes sorted by `CodeNumber`.
					var modifierDisplayItems = new List<DisplayItem>{new DisplayItem(-1, 0, DisplayStringHelper.Instance.NoneTitleText) };
					foreach (var mod in modifiers)
					{
						modifierDisplayItems.Add(new DisplayItem(mod.Id, mod.Id, mod.CodeNumber, mod.Value));
					}

					var callTypes =
							 (await Database.DM.CDB.GetAllWhereAsync<SegmentCallType>(x => !x.IsDeleted && x.VistaSMCo == smCo).ConfigureAwait(false)).OrderBy(x => x.CodeNumber);
					var callTypeDisplayItems = new List<DisplayItem>{new DisplayItem(-1, 0, DisplayStringHelper.Instance.NoneTitleText) };
					foreach (var ct in callTypes)
					{
						callTypeDisplayItems.Add(new DisplayItem(ct.Id, ct.Id, ct.CodeNumber, ct.Value));
					}




					// iOS uses modal awaitable pages. Other platforms use search dialogs that
					// cannot be cancelled and report the choice through a callback.
					if (Device.RuntimePlatform == Device.iOS)
					{
						var modifierPickerPage = new SearchablePickerListViewAwaitablePage(LLR.Instance.MobileSelectModifier,
						                                                                   true, false, true);
						modifierPickerPage.DisplayItemSource = modifierDisplayItems;
						await FormsNavigator.Instance.PushModalAsync(modifierPickerPage).ConfigureAwait(false);
						await modifierPickerPage.PageClosedTask.ConfigureAwait(false);
						var mod = modifierPickerPage.SelectedItems.FirstOrDefault();
						// Only a positive id is applied, so choosing "none" (-1) or nothing leaves
						// the field unset. A modifier also sets the segment description from the
						// item's subtitle.
						if (mod?.Id > 0)
						{
							segment.ModifierId = mod?.Id;
							segment.Description = mod?.Subtitle;
						}

						var callTypePickerPage = new SearchablePickerListViewAwaitablePage(LLR.Instance.MobileSelectSegmentCallType, true, false, true);
						callTypePickerPage.DisplayItemSource = callTypeDisplayItems;
						await FormsNavigator.Instance.PushModalAsync(callTypePickerPage).ConfigureAwait(false);
						await callTypePickerPage.PageClosedTask.ConfigureAwait(false);
						var ct = callTypePickerPage.SelectedItems.FirstOrDefault();
						if (ct?.Id > 0)
						{
							segment.SegmentCallTypeId = ct?.Id;
						}
					}
					else
					{
						var mdd= new PelravelSearchListDialog
						{
							Title = LLR.Instance.MobileSelectModifier,
							IsSingleSelect = true,
							DisplayItemSource = modifierDisplayItems,
							IsSearchEnabled = true,
							IsCancelable = false,
							IsCancelableOnOutsideTouch = false,
							Localization = LLR.Instance,
							BackgroundColor = (Color)MobileApp.CurrentApp.Resources["DefaultBackgroundColor"]
						};
						// The callback is given `items`. Null means no change, and otherwise the
						// first item is applied under the same positive-id rule.
						await mdd.Show((items) =>
						{
							if (items == null) return;
							var mod = items.FirstOrDefault();
							if (mod?.Id > 0)
							{
								segment.ModifierId = mod?.Id;
								segment.Description = mod?.Subtitle;
							}
						}, false).ConfigureAwait(false);

						var ctdd = new PelravelSearchListDialog
						{
							Title = LLR.Instance.MobileSelectSegmentCallType,
							IsSingleSelect = true,
							DisplayItemSource = callTypeDisplayItems,
							IsSearchEnabled = true,
							IsCancelable = false,
							IsCancelableOnOutsideTouch = false,
							Localization = LLR.Instance,
							BackgroundColor = (Color)MobileApp.CurrentApp.Resources["DefaultBackgroundColor"]
						};

						// The call-type dialog follows the same rule: it applies only a positive
						// id from the first returned item.
						await ctdd.Show((items) =>
						{
							if (items == null) return;
							var mod = items.FirstOrDefault();
							if (mod?.Id > 0)
							{
								segment.SegmentCallTypeId = mod?.Id;
							}
						}, false).ConfigureAwait(false);
					}
				}
			}

			return segment;
		}

		/// <summary>
		/// `CallerMemberName` fills in the calling method's name. Called from inside `AddTasks`, it
		/// gives `"EntityCreator.AddTasks"`.
		/// </summary>
		private static string GetTrackName([CallerMemberName] string callingMethodName = "") =>
				$"{nameof(EntityCreator)}.{callingMethodName}";

		/// <summary>
		/// Checks if set for order selected repair item identifier.
		/// </summary>
		/// <param name="repairItemId">Repair item identifier.</param>
		private static void CheckIfSetForOrderSelectedRepairItemId(ref int? repairItemId)
		{
			// Only a null id is replaced, so an explicit id wins. Example: null with cache 42
			// gives 42, 7 stays 7, and null with nothing selected stays null.
			if(repairItemId == null)
			{
				if(ViewModelCache.Instance.SelectedRepairItemIdForOrder != null)
				{
					repairItemId = ViewModelCache.Instance.SelectedRepairItemIdForOrder;
				}
			}
		}

		/// <summary>
		/// Creates a new OrderLine which is associated with an OrderSegment and an Order Line status.
		/// </summary>
		/// <returns>The new order line.</returns>
		/// <param name="segmentId">Segment identifier.</param>
		/// <param name="statusId">Status identifier.</param>
		private static OrderLine CreateNewOrderLine(int segmentId, int? statusId)
		{
			// This overload uses `DependencyManager`. The one below uses a supplied factory, and
			// both only set segment and status.
			var ol = DependencyManager.GetModel<OrderLine>(x => x.CreateNew<OrderLine>());
			ol.OrderSegmentId = segmentId;
			ol.OrderLineStatusId = statusId;
			return ol;
		}

        private static OrderLine CreateNewOrderLine(IModelFactory factory, int segmentId, int? statusId) 
        {
            // Used by the batch creators that fetch one `IModelFactory` and pass it to every line
            // they build.
            var ol = factory.CreateNew<OrderLine>();
            ol.OrderSegmentId = segmentId;
            ol.OrderLineStatusId = statusId;
            return ol;
        }
        /// <summary>
        /// Creates a new Customer.
        /// </summary>
        /// <returns>The new customer.</returns>
        /// <param name="currentTech">ServiceTech</param>
        public static async Task CreateNewCustomer(ServiceTech currentTech)
        {
            // Terms and ship-via take the lowest `SortOrder`. Warehouse, customer type and
            // statement frequency take whichever undeleted row SQLite returns first. Each must
            // exist, since its `Id` is read below.
            var firstTerms = await Database.DM.CDB.FindWithQueryAsync<Terms>("SELECT Id FROM Terms WHERE IsDeleted = 0 ORDER BY SortOrder LIMIT 1");
            var firstShipVia = await Database.DM.CDB.FindWithQueryAsync<ShipVia>("SELECT Id FROM ShipVia WHERE IsDeleted = 0 ORDER BY SortOrder LIMIT 1");
            var firstWarehouse = await Database.DM.CDB.FindWithQueryAsync<Warehouse>("SELECT Id FROM Warehouse WHERE IsDeleted = 0 LIMIT 1");
            var firstCustomerType = await Database.DM.CDB.FindWithQueryAsync<CustomerType>("SELECT Id FROM CustomerType WHERE IsDeleted = 0 LIMIT 1");
            var firstStatementFrequency = await Database.DM.CDB.FindWithQueryAsync<StatementFrequency>("SELECT Id FROM StatementFrequency WHERE IsDeleted = 0 LIMIT 1");
            var defaultTaxCode = await Database.DM.CDB.FindWithQueryAsync<TaxCode>("SELECT * FROM TaxCode WHERE IsDeleted = 0 LIMIT 1");

            IModelFactory factory = DependencyManager.GetService<IModelFactory>();

            // Created through the factory so that its id can be copied into the ship-to and
            // billing site before anything is saved.
            Customer customer = factory.CreateNew<Customer>();
            customer.LinkSortName = true;
            customer.TermsId = firstTerms.Id;
            customer.CustomerType = firstCustomerType;
            customer.CustomerTypeId = firstCustomerType.Id;
            customer.StatementFrequencyId = firstStatementFrequency.Id;
            customer.StatementFrequency = firstStatementFrequency;
       
            // The ship-to gets the fixed number `"TemporaryShipTo"`, the first ship-via and
            // warehouse, and the tech employee's default region, which may be null.
            ShipTo temporaryShipTo = factory.CreateNew<ShipTo>();
            temporaryShipTo.ShipToNumber = "TemporaryShipTo";
            temporaryShipTo.ShipViaId = firstShipVia.Id;
            temporaryShipTo.DefaultWarehouseId = firstWarehouse.Id;
            temporaryShipTo.CustomerId = customer.Id;
            temporaryShipTo.ShipToRegionId = currentTech?.Employee?.DefaultRegionId;

            Site billingSite = factory.CreateNew<Site>();
            // The billing site is numbered `"BILLING"` and starts now, in UTC. It is owned by the
            // new customer through its id.
            billingSite.SiteNumber = "BILLING";
            billingSite.SiteStartDate = DateTime.UtcNow;

            //Relationship Assignments
            billingSite.ShipTo = temporaryShipTo; //Do not remove these assignments even if they're redundant
            billingSite.ShipToId = temporaryShipTo.Id;
            billingSite.OwningCustomerId = customer.Id;


            // The customer's `BillTo` link is set both as object and as id, and the ship-to is
            // attached through that link too.
            customer.BillTo = billingSite;
            customer.BillToId = billingSite.Id;
            customer.BillTo.ShipTo = temporaryShipTo;

            await Database.DM.CDB.InsertAllAsync(new List<ISQLiteModel> { //billingSite must be inserted before customer
                                                                          temporaryShipTo, 
                                                                          billingSite,
                                                                          customer}, false).ConfigureAwait(false);
            // The customer page opens with Cancel shown after all three records are saved.
            await FormsNavigator.Instance.PushPageAsync(ViewFactory.CreatePage(new CustomerViewModel(customer.Id){ShowCancel = true}), false);



        }

        public static async Task AssociateTaxCodeWithCustomer(TaxCode taxcode, Customer customer)
        {
            // The loaded `BillTo` is used when present, otherwise the billing site is read by
            // `BillToId`.
            var customerBillTo = customer.BillTo ?? await Database.DM.CDB.FindAsync<Site>(customer.BillToId);
            // The link is added only if no `ShipToTaxCode` already joins this ship-to and tax
            // code, so repeated calls do not duplicate it.
            if (!(await Database.DM.CDB.QueryAsync<ShipToTaxCode>($"SELECT {nameof(ShipToTaxCode.Id)} FROM {nameof(ShipToTaxCode)} WHERE {nameof(ShipToTaxCode.ShipToId)} = {customerBillTo.ShipToId} AND {nameof(ShipToTaxCode.TaxCodeId)} = {taxcode.Id}")).Any())
            {
                var shipToTaxCode = DependencyManager.GetService<IModelFactory>().CreateNew<ShipToTaxCode>();
                shipToTaxCode.TaxCodeId = taxcode.Id;
                shipToTaxCode.ShipToId = customerBillTo.ShipToId;
                await Database.DM.CDB.InsertOrReplaceAsync(shipToTaxCode).ConfigureAwait(false);
            }
        }

        public static FieldVisibilitySettings CreateNewFieldVisibilitySetting(string entityType, string fieldName, bool showOnMobile,
                                                                       int mobileSortOrder, bool required, bool editableOnMobile, string screenName = "") {

            var newSetting = DependencyManager.GetModel<FieldVisibilitySettings>(x => x.CreateNew<FieldVisibilitySettings>());
            newSetting.EntityType = entityType;
            newSetting.FieldName = fieldName;
            // A field that `IsPropertyRequired` reports as required on the model is forced to
            // required. Otherwise the caller's `required` value is used.
            newSetting.Required = ObjectExtensions.IsPropertyRequired(entityType, fieldName, "Common.Models.Generated")
                                  ? true
                                  : required;
            newSetting.EditableOnMobile = editableOnMobile;
            newSetting.ShowOnMobile = showOnMobile;
            newSetting.MobileSortOrder = mobileSortOrder;
            // The setting is created for platform `"M"`. It stays visible on desktop at a fixed
            // sort order of 10 whatever the mobile values.
            newSetting.Platform = "M";
            newSetting.ScreenName = screenName;
            newSetting.ShowOnDesktop = true;
            newSetting.DesktopSortOrder = 10;

            return newSetting;
        }

    }
}
