/*
 * Builds RetrieveDataComponent instances for entity types that are not order data. Each component
 * fetches from the web service, writes the results with InsertOrReplaceAllAsync, and then advances
 * the last sync date. typeof(T).Name serves both as the path dictionary key and as the server
 * resource name. With filters, the fetch targets the entity's "/All" resource using the
 * already-read sync date; without them, the sync-date getter itself is passed.
 */
using static Common.Database.DM;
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
    public class RetrieveDataFactory
    {
        private readonly TechPathDictionary _pathDictionary;
        private readonly LastSyncDateRepo _lsdRepo;
        /// <summary>
        /// Stays null when the two-argument constructor is used; GetData checks this to choose the
        /// request form.
        /// </summary>
        private readonly List<Filter> _filters;

        public RetrieveDataFactory(TechPathDictionary pathDictionary, LastSyncDateRepo lsdRepo)
        {
            _pathDictionary = pathDictionary;
            _lsdRepo = lsdRepo;
        }

        public RetrieveDataFactory(TechPathDictionary pathDictionary, LastSyncDateRepo lsdRepo, params Filter[] filters)
            : this(pathDictionary, lsdRepo)
        {
            _filters = filters.ToList();
        }

        public RetrieveDataComponent<T> GetComponent<T>() where T : class, ISQLiteModel
        {
            var entity = typeof(T).Name;
            _pathDictionary.TryGetValue(entity, out string path);
            // An entity with a non-blank path in the dictionary throws, unless it is ServiceTech;
            // an entity missing from the dictionary gets a component.
            if (entity != nameof(ServiceTech) && !string.IsNullOrWhiteSpace(path)) throw new System.Exception("Cannot create generic RetrieveDataComponent for order data.");
            // The sync date is updated as the completion, so it advances only after both the fetch
            // and the save succeed.
            return new RetrieveDataComponent<T>(GetData<T>, ProcessData<T>, _lsdRepo.UpdateLastSyncDateAsync<T>);
        }

        private async Task<IEnumerable<T>> GetData<T>() where T : class, ISQLiteModel
        {
            var entity = typeof(T).Name;
            IEnumerable<T> retval = Enumerable.Empty<T>();

            try
            {
                if (_filters != null)
                {
                    // The last sync date is awaited before the call here, whereas the other
                    // overload receives the getter.
                    return await RENTADEXService.Instance.GetAllEntities<T>(entity + "/All", null, await _lsdRepo.GetOrCreateLastSyncDate<T>(), 10000, _filters).ConfigureAwait(false);
                }

                return await RENTADEXService.Instance.GetAllEntities<T>(entity ?? "", _lsdRepo.GetOrCreateLastSyncDate<T>).ConfigureAwait(false);
            }
            catch (System.Exception e)
            {
                // On failure the exception is reported and rethrown, so the sync date does not
                // advance.
                HandleException(e);
                throw;
            }

            return retval;
        }

        private Task ProcessData<T>(IEnumerable<T> list)
        {
            try
            {
                // The returned task is awaited by RetrieveDataComponent.Run, so a failing insert
                // surfaces there.
                return CDB.InsertOrReplaceAllAsync(list);
            }
            catch (System.Exception e)
            {
                HandleException(e);
            }

            return Task.CompletedTask;
        }

        private void HandleException(System.Exception e, AnalyticsDataCollection data = null)
        {
            // When EntityHelpers.IsDebug is true, nothing is reported.
            if (!EntityHelpers.IsDebug)
            {
                if (data != null)
                {
                    CrossAnalytics.Current.Report(e, data, ExceptionLevel.Misc);
                }
                else
                {
                    CrossAnalytics.Current.Report(e, ExceptionLevel.Misc);
                }
            }
        }
    }
}
