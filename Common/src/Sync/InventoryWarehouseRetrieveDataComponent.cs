/*
 * Pulls changed inventory warehouse records from the RENTADEX service into the local database,
 * using a stored last-sync date for the type. Run picks how to query. When the current tech has
 * warehouse ids, GetSpecificInventoryWarehouses splits them into filter chunks and fetches each
 * chunk. Otherwise it fetches every warehouse changed since that date, narrowed to one inventory
 * company on Vista. Fetched rows are inserted or replaced locally before the sync date moves
 * forward, and failures end in the shared sync exception handler.
 */
using static Common.Database.DM;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.WebService;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Common.Sync
{
	public class InventoryWarehouseRetrieveDataComponent : BaseSyncComponent
	{
		public InventoryWarehouseRetrieveDataComponent() : base(false) { }

		public override async Task Run(CancellationToken ct)
		{
			try
			{
				// When mobile inventory is on but adding inventory is not allowed, the component
				// returns before reading or advancing the sync date; with mobile inventory off or
				// no settings instance, sync goes ahead.
				if (SettingsAbstraction.Instance?.MobileInventoryEnabled ?? false)
				{
					if(SettingsAbstraction.Instance?.MobileAllowAddInventory == false)
						return;
				}

				LastSyncDateRepo _lsdr = new LastSyncDateRepo();

				// In both branches below, only records whose LastUpdatedDateTime is at or after
				// this date are requested.
				var sndt = await _lsdr.GetOrCreateLastSyncDate<InventoryWarehouse>().ConfigureAwait(false);

				var warehouseIds = await CDB.GetWarehouseIds(MainSync.Instance.CurrentTech).ConfigureAwait(false);

				if (warehouseIds.Count > 0)
				{
					await GetSpecificInventoryWarehouses(warehouseIds, sndt).ConfigureAwait(false);
				}
				else
				{
					IEnumerable<Models.Generated.InventoryWarehouse> uploadList = Enumerable.Empty<InventoryWarehouse>();

					if (SettingsAbstraction.Instance.IsVista)
					{
						// The inventory company is resolved from the service-management company,
						// so the Vista filter keeps only that company's warehouses.
						var companyFinder = DependencyManager.GetService<IVistaCompanyFinder>();
						var smCo = companyFinder.GetSMCo();
						var inCo = companyFinder.GetINCo(smCo);

						uploadList = await RENTADEXService.Instance.GetAllFilteredFromServer<InventoryWarehouse>(
							$"{nameof(InventoryWarehouse.VistaINCo)} eq \'{inCo}\' " +
							$"and {nameof(InventoryWarehouse.LastUpdatedDateTime)} ge '{sndt.GetRENTADEXUpdateFormatString()}'");
					}
					else
					{
						uploadList = await RENTADEXService.Instance
                                                    .GetAllFilteredFromServer<Models.Generated.InventoryWarehouse>($"{nameof(InventoryWarehouse.LastUpdatedDateTime)} ge '{sndt.GetRENTADEXUpdateFormatString()}'")
                                                    .ConfigureAwait(false);
                    }


					await CDB.InsertOrReplaceAllAsync(uploadList).ConfigureAwait(false);
				}

				// The sync date advances only when the fetch succeeded, because the per-id method
				// reports its own exceptions and then rethrows them.
				await _lsdr.UpdateLastSyncDateAsync<InventoryWarehouse>().ConfigureAwait(false);
			}
			catch (Exception e)
			{
				ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
			}
		}

		protected override void HandleSyncExceptionWithData(Exception e, object obj)
		{
			ExceptionHandler.Instance.ReportException(e, ex =>
			{
				// The warehouse ids are attached to the report as one comma-joined string.
				var result = obj as IEnumerable<int>;
				var extraData = new AnalyticsDataCollection();
				extraData.Add($"InventoryWarehouse Ids", string.Join(",", result));

				CrossAnalytics.Current.Report(e, extraData);
			});
		}

		/// <summary>
		/// Gets the specific inventory warehouses.
		/// </summary>
		/// <param name="ids">Warehouse Ids.</param>
		/// <param name="ludt">Date of the last update to retrieve changes from.</param>
		private async Task GetSpecificInventoryWarehouses(IEnumerable<int> ids, DateTime ludt)
		{
			try
			{
				var filters = GetFilters(ids, nameof(InventoryWarehouse.WarehouseId));

				var objs = new List<InventoryWarehouse>();

				// The pause between starting requests is in seconds, and missing or non-positive
				// values fall back to 0.05. For example, 0.2 gives Task.Delay(200) and the
				// fallback gives 50 ms.
				var secondMultiplier = SettingsAbstraction.Instance?.MobileDelayBetweenSameRequestsInSeconds ?? .05;

				if (secondMultiplier <= 0.0) secondMultiplier = .05;

				var tasks = new List<Task<IEnumerable<InventoryWarehouse>>>();
				// Requests are started without being awaited, so they overlap; the delay only
				// spaces out their start times before WhenAll gathers them.
				foreach (var filter in filters)
				{
					tasks.Add(RENTADEXService.Instance.GetAllFilteredFromServer<InventoryWarehouse>(
						$"{filter} and {nameof(InventoryWarehouse.LastUpdatedDateTime)} ge '{ludt.GetRENTADEXUpdateFormatString()}'"));

					await Task.Delay((int)(1000 * secondMultiplier)).ConfigureAwait(false);
				}

				// If any request faults, WhenAll rethrows and nothing from this call is stored.
				var tasksResult = await Task.WhenAll(tasks).ConfigureAwait(false);
				objs.AddRange(tasksResult.SelectMany(x => x));

				await CDB.InsertOrReplaceAllAsync(objs).ConfigureAwait(false);
			}
			catch (Exception e)
			{
				HandleSyncExceptionWithData(e, ids);
				throw;
			}
		}
	}
}
