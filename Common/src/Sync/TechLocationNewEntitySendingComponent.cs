/*
 * Sync step that sends tech locations to the server. It selects rows with negative ids that are
 * flagged ready and hands them to LocationHelper, passing failures to the shared sync exception
 * handler. The analytics override attaches a location's data to a reported error. A static
 * dictionary caches the server tech location id for each tech id.
 */
using static Common.Database.DM;
using Common.Helpers;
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
    public class TechLocationNewEntitySendingComponent : BaseSyncComponent
    {
        public override async Task Run(CancellationToken ct)
        {
            try
            {
                // Only rows with a negative Id and IsReadyToSend set are picked.
                var newTechLocations = await CDB.GetAllWhereAsync<TechLocation>(x => x.Id < 0 && x.IsReadyToSend).ConfigureAwait(false);
                await LocationHelper.SendLocations(newTechLocations).ConfigureAwait(false);
            }
            catch(Exception e)
            {
                ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
            }
        }

        /// <summary>
        /// obj is cast with "as", so anything other than a TechLocation reaches AddTechLocationData
        /// as null.
        /// </summary>
        protected override void HandleSyncExceptionWithData(Exception e, object obj)
        {
            ExceptionHandler.Instance.ReportException(e, ex =>
            {
                var tl = obj as TechLocation;
                var dict = new AnalyticsDataCollection();
                dict.AddTechLocationData(tl);
                CrossAnalytics.Current.Report(e, dict);
            });
        }

        /// <summary>
        /// Static, so the cache is shared across all instances of this component and outlives each
        /// one.
        /// </summary>
        static Dictionary<int, int> _techLocationIds = new Dictionary<int, int>();
        TechPathDictionary _tpd = TechPathDictionary.Instance;

        async Task<int?> GetTechLocationId(int? tidn)
        {
            // A null tech id is looked up as 0.
            int tid = tidn.GetValueOrDefault();
            if(_techLocationIds.ContainsKey(tid))
                return _techLocationIds[tid];

            var serverServiceTech = (await RENTADEXService.Instance.GetAllFilteredFromServer<ServiceTech>(
				_tpd.FilterForTechId(nameof(ServiceTech), tid),
				nameof(TechLocation)))
                .FirstOrDefault();

            // When there is no matching tech or no linked location, the method returns null and
            // caches nothing, so the next call asks the server again.
            if(serverServiceTech == null || serverServiceTech.TechLocation == null)
                return null;

            _techLocationIds.Add(tid, serverServiceTech.TechLocation.Id);
            return serverServiceTech.TechLocation.Id;
        }
    }
}
