/*
 * Fetches inventory changed since the stored last sync date and writes it locally with
 * insert-or-replace, then advances that date. The request's select list comes from reflecting over
 * Inventory's properties, so new scalar properties are requested automatically.
 */
using static Common.Database.DM;
using Common.Helpers;
using Common.Models.Generated;
using Common.WebService;
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Common.Sync
{
    /// <summary>
    /// This is a component that retrieves Inventory data from the server.
    /// This is for use in the Equipment Inventory Module.
    /// </summary>
    public class InventoryRetrieveDataComponent : BaseSyncComponent
    {
        /// <summary>
        /// Initialize InventoryRetrieveDataComponent
        /// </summary>
        public InventoryRetrieveDataComponent() : base()
        {
        }

        /// <summary>
        /// Sync Inventory
        /// </summary>
        /// <param name="ct">Cancellation token</param>
        public override async Task Run(CancellationToken ct)
        {
            try
            {
                var lsdr = new LastSyncDateRepo();
                var testModel = new Inventory();
                var properties = testModel.GetType().GetProperties();
                // Excludes the two user-defined-value properties, and any property whose type name
                // contains "Common.Models.Generated.", leaving only properties typed outside that
                // namespace.
                var inventory = await RENTADEXService.Instance.GetAllEntities<Inventory>(
                    "Inventory/All", null,
                    await lsdr.GetOrCreateLastSyncDate<Inventory>()
                    , top: 10000,
                    selectArgument: properties.Where(x => x.Name != nameof(Inventory.UserDefinedValuesFromServer) && x.Name != nameof(Inventory.SerializedUserDefinedValues) && !x.PropertyType.ToString().Contains("Common.Models.Generated.")).Select(x => x.Name)).ConfigureAwait(false);

                // A null or empty result skips the insert, but the sync date below still advances.
                if (inventory != null && inventory.Any()) await CDB.InsertOrReplaceAllAsync(inventory);
                
                // Runs only after a successful fetch and insert. An exception skips it, so the
                // next run asks again from the same date.
                await lsdr.UpdateLastSyncDateAsync<Inventory>();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleSyncComponentException(ex, _entityType);
            }
        }
    }
}
