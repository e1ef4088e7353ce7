/*
 * Sync step that refreshes tax data in the local database. When a payment partner is set, or the
 * user has the order pricing summary right, it downloads OrderTaxCode rows for the local orders.
 * Under the old sync it also fetches TaxCode rows changed since the last sync date and then
 * advances that date. Any exception goes to the shared sync exception handler, so a failure in the
 * order part skips the TaxCode part.
 */
using static Common.Database.DM;
using Common.Models;
using Common.Extensions;
using Common.Helpers;
using Common.Models.Generated;
using Common.WebService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Common.Sync
{
    public class TaxRetrieveDataComponent : BaseSyncComponent
    {
        public override async Task Run(CancellationToken ct)
        {
            try
            {
                // A payment partner whose text is "null" in any letter case counts as no partner.
                if ((!string.IsNullOrEmpty(SettingsAbstraction.Instance?.PaymentPartner) && SettingsAbstraction.Instance?.PaymentPartner.ToLower() != "null")
                    || PermissionManager.Instance.HasRight<Order>(RightAction.Pricing, "SUMMARY", RightState.Any))
                {
                    await GetOrderTaxCodes()
                        .ConfigureAwait(false);
                }

                // With no app settings, or with UseNewSync on, TaxCode rows are not fetched here.
                if (DependencyManager.GetService<IAppSettings>() is var appSettings
                    && appSettings != null
                    && !appSettings.UseNewSync)
                {
                    var _lsdr = new LastSyncDateRepo();
                    var lastSyncDate = await _lsdr.GetOrCreateLastSyncDate<TaxCode>()
                                                  .ConfigureAwait(false);

                    // The filter is "ge", so a code updated exactly at the stored time is fetched
                    // again and replaced.
                    var taxCodes = await GetAllTaxCodes(lastSyncDate)
                        .ConfigureAwait(false);

                    if (taxCodes.Any())
                    {
                        await CDB.InsertOrReplaceAllAsync(taxCodes);
                    }

                    // The last sync date is moved forward only after the insert, so if the fetch
                    // or the insert throws, those codes are requested again next run.
                    await _lsdr.UpdateLastSyncDateAsync<TaxCode>().ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
            }
        }

        async Task GetOrderTaxCodes()
        {
            // Takes ids above zero whose orders are not soft-deleted; SelectDistinct drops
            // duplicates.
            var orderIds =
                (await CDB.QueryAsync<SingleColumnSelector<int>>("SELECT Id AS Result FROM `Order` WHERE Id > 0 AND IsDeleted = 0")
                .ConfigureAwait(false))
                    .SelectDistinct(x => x.Result);

            // With no qualifying orders, no server request is made.
            if(orderIds == null || !orderIds.Any())
            {
                return;
            }

            // Requests every property of the OrderTaxCode rows whose OrderId is in the list, then
            // inserts or replaces them locally.
            var orderTaxCodes = await RENTADEXService.Instance
                .GetItems<OrderTaxCode>(orderIds,
                                         "OrderId",
                                         desiredProperties: new[] { "*" })
                .ConfigureAwait(false);

            await CDB.InsertOrReplaceAllAsync(orderTaxCodes);
        }

        /// <summary>
        /// Sends one filter, LastUpdatedDateTime greater than or equal to the last sync date, with
        /// the date quoted in the service's update format.
        /// </summary>
        Task<IEnumerable<TaxCode>> GetAllTaxCodes(DateTime lastSyncDate)
            => RENTADEXService.Instance.GetAllFromServer<TaxCode>(nameof(TaxCode),
                                                              new List<Filter>
                                                              {
                                                                  new Filter("LastUpdatedDateTime",
                                                                              "ge",
                                                                              $"'{lastSyncDate.GetRENTADEXUpdateFormatString()}'")
                                                              });
    }
}
