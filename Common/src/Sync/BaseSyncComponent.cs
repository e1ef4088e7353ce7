/*
 * Base class for sync components that push pending local edits to the web service and build query
 * filters. GetChangedModels reads LocalChange rows from the local database (CDB) matching a
 * filter, runs a subclass hook, keeps only rows for _entityType whose id-like values aren't
 * negative, and groups them per EntityId into ChangeBundles whose patch JSON comes from GetContent
 * and GetValue. UploadChanges sends each bundle with PatchItem and deletes its local rows once the
 * response is accepted. Subclasses implement Run and set _entityType and _filter, and may override
 * the hooks. GetFilters builds "(p eq a or p eq b)" strings batched under a length cap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

using Newtonsoft.Json.Linq;

using static Common.Database.DM;
using Common.Extensions;
using Common.Models;
using Common.Helpers;
using Common.Sync;
using Common.WebService;

namespace Common.Sync
{
    public abstract class BaseSyncComponent : ISyncComponent, IDisposable
    {
        protected int? _orderId;
        protected bool _usePostDelay;
        protected int postDelayMinutes;
        /// <summary>
        /// Stays null unless the post delay is enabled and the setting is above zero; it is fixed
        /// once at construction, so a 5-minute delay at 12:00 UTC gives 11:55 UTC.
        /// </summary>
        protected DateTime? postComparisonTime;

        #region Constructor
        public BaseSyncComponent(bool usePostDelay = false)
        {
            _usePostDelay = usePostDelay;
            postDelayMinutes = _usePostDelay ? SettingsAbstraction.Instance.MobileSyncNewDataPostDelayInMinutes : 0;

            if (_usePostDelay && postDelayMinutes > 0)
            {
                postComparisonTime = DateTime.UtcNow.AddMinutes(-postDelayMinutes);
            }
        }
        #endregion

        #region Properties
        protected bool IsDisposed { get; private set; }
        #endregion

        #region Dispose Methods
        public void Dispose()
        {
            Dispose(true);
            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SupressFinalize to
            // take this object off the finalization queue
            // and prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        protected void Dispose(bool isDisposing)
        {
            // The guard makes repeated Dispose calls harmless, so ReleaseManagedResources runs at
            // most once.
            if (!IsDisposed)
            {
                _filter = null;
                ReleaseManagedResources();
                IsDisposed = true;
            }
        }

        protected virtual void ReleaseManagedResources()
        {

        }
        #endregion

        /// <summary>
        /// By default only changes with a positive EntityId are selected; subclasses may replace
        /// this expression.
        /// </summary>
        protected Expression<Func<LocalChange, bool>> _filter = (x => x.EntityId > 0);
        protected string _entityType = string.Empty;

        #region ISyncComponent Implementation
        public abstract Task Run(CancellationToken ct);
        #endregion

        #region Methods
        protected IEnumerable<T> UniqueValues<T>(IEnumerable<T> vals) where T : ISQLiteModel
        {
            // Keeps the first item seen for each Id, in input order; later items with the same Id
            // are dropped.
            return vals.GroupBy(x => { return x.Id; }).Select(x => x.First());
        }

        public static JObject GetContent(IEnumerable<LocalChange> changes, bool includeId, bool includeDelete)
        {
            JObject j = new JObject();
            // First() throws on an empty sequence, so callers must pass at least one change; the
            // Id written to the JSON comes from the first change only, so every change should
            // share one entity.
            int id = changes.First().EntityId;

            if (includeId)
            {
                j.Add("Id", new JValue(id));
            }

            // Applying changes in ascending change Id means a later edit to the same field
            // overwrites an earlier one, so the last write wins.
            foreach (LocalChange cp in changes.OrderBy(x => { return x.Id; }))
            {
                try
                {
                    if (!includeDelete && cp.EntityField.StartsWith("Delete"))
                    {
                        continue;
                    }

                    if (
                        (cp.EntityType == "OrderActualTime" && cp.EntityField == "DateWorked")
                        || (cp.EntityType == "Order" && cp.EntityField == "OrderDate")
                    )
                    {
                        if (DateTime.TryParse(cp.NewValue, out DateTime dt))
                        {
                            // Drops the time part, so a value of 15:30 on some day becomes
                            // 00:00:00 on that day, then formats it with the current culture.
                            cp.NewValue = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0, DateTimeKind.Unspecified).ToString();
                        }
                    }

                    if (j.Property(cp.EntityField) == null)
                    {
                        // Fields absent from the object are added; a field already present is
                        // replaced in the else branch.
                        j.Add(cp.EntityField, GetValue(cp));
                    }
                    else
                    {
                        j[cp.EntityField] = GetValue(cp);
                    }
                }
                catch (Exception)
                {
                }
            }

            return j;
        }

        public static JToken GetValue(Common.Models.LocalChange cp)
        {
            var valueType = cp.ValueType;
            try
            {
                switch (valueType.ToLower())
                {
                    case "enum":
                    // Enum values are sent as their integer form.
                    case "int": return new JValue((int.Parse(cp.NewValue)));
                    case "number":
                    case "double":
                    case "decimal":
                    case "float": return new JValue(double.Parse(cp.NewValue));
                    case "date":
                    case "time":
                    case "datetime":
                        {
                            // The invariant "MM/dd/yyyy h:mm:ss tt" format is tried first;
                            // otherwise the culture-dependent DateTime.Parse is used, and if that
                            // throws, the catch returns null.
                            if (DateTime.TryParseExact(cp.NewValue, "MM/dd/yyyy h:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime d))
                            {
                                return new JValue(d);
                            }
                            return new JValue(DateTime.Parse(cp.NewValue));
                        }
                    case "string":
                    default: return new JValue(cp.NewValue);
                }
            }
            catch (Exception)
            {
                // Any failure, including a null ValueType reaching ToLower or a number that won't
                // parse, yields a JSON null instead of an exception.
                return new JValue(null as String);
            }
        }

        protected async Task UploadChanges(IEnumerable<ChangeBundle> cbs)
        {
            foreach (ChangeBundle cb in cbs)
            {
                // Only when every change in the bundle has ShouldBypassIntegrationEvents set is
                // the overload with the extra arguments used.
                OpenDataResponse<int> resp = (cb.LocalChanges.All(x => x.ShouldBypassIntegrationEvents))
                    ? await Common.WebService.RENTADEXService.Instance.PatchItem(cb.EntityType, cb.PatchContent, cb.EntityType, cb.EntityId).ConfigureAwait(false)
                    : await Common.WebService.RENTADEXService.Instance.PatchItem(cb.EntityType, cb.PatchContent).ConfigureAwait(false);

                // A response with general errors leaves the bundle's rows in the local table,
                // unless every general error is NotFoundException, in which case the rows are
                // deleted as if the patch had succeeded.
                if (resp.HasGeneralErrors && !resp.Errors.General.All(x => x.Error == "NotFoundException"))
                {
                    continue;
                }

                await CDB.DeleteAllAsync(cb.LocalChanges).ConfigureAwait(false);
            }
        }

        protected virtual async Task<IEnumerable<ChangeBundle>> GetChangedModels(System.Linq.Expressions.Expression<Func<LocalChange, bool>> filter)
        {
            List<ChangeBundle> retval = new List<ChangeBundle>();

            var changes = await CDB.Table<LocalChange>()
                .Where(filter)
                .ToListAsync().ConfigureAwait(false);

            // The hook sees the full filtered list before the entity-type and negative-id checks,
            // so a subclass can change it in place.
            await PreChangeModelCollectionAction(changes).ConfigureAwait(false);

            var entityTypeChanges = changes.Where(x => NoNegativeIds(x) && x.EntityType == _entityType).ToList();
            foreach (int eid in entityTypeChanges.SelectDistinct(x => x.EntityId))
            {
                var entityChanges = entityTypeChanges.Where(x => x.EntityId == eid);
                // Both deletes and the Id are included in the patch content, which is built here
                // once per entity.
                ChangeBundle cb = new ChangeBundle { LocalChanges = entityChanges, EntityType = _entityType, EntityId = eid, PatchContent = GetContent(entityChanges, true, true) };
                retval.Add(cb);
            }

            return retval;
        }

        protected virtual Task PreChangeModelCollectionAction(List<LocalChange> changes)
        {
            return Task.CompletedTask;
        }

        public static bool NoNegativeIds(LocalChange localChange)
        {
            // Fields not ending in "Id" pass when they have a non-null ValueType other than
            // "SIGNATURE"; otherwise the value fails only if it parses as a negative int, so "-3"
            // is rejected and "abc" passes.
            if (!localChange.EntityField.EndsWith("Id") && localChange.ValueType != null && !localChange.ValueType.Equals("SIGNATURE"))
            {
                return true;
            }

            return (!int.TryParse(localChange.NewValue, out int id) || id >= 0);
        }

        protected IEnumerable<string> GetFilters<T>(IEnumerable<T> objs, string p)
        {
            // Starts at 256 values per batch and halves until every filter string is at most 1000
            // characters, for example 256, then 128, then 64.
            int batchSize = 256;
            var retVal = GetFiltersWithLengthLimit(objs, p, batchSize);
            while (retVal.Any(x => x.Length > 1000))
            {
                batchSize /= 2;
                retVal = GetFiltersWithLengthLimit(objs, p, batchSize);
            }

            return retVal;
        }

        protected IEnumerable<string> GetFiltersWithLengthLimit<T>(IEnumerable<T> objs, string p, int batchSize = 10)
        {
            objs = objs.Where(x => x != null);
            List<string> Values = new List<string>();
            // For 600 non-null values and a batch size of 256 this gives 3 batches of 256, 256 and
            // 88.
            double totalOperations = Math.Ceiling((double)objs.Count() / (double)batchSize);
            for (int i = 0; i < totalOperations; i++)
            {
                IEnumerable<T> batch = objs.Skip(batchSize * i).Take(batchSize);
                if (batch.Count() > 0)
                {
                    // Each value is written with its ToString form and no quoting.
                    Values.Add("(" + string.Join(" or ", batch.Select(x => p + " eq " + x)) + ")");
                }
            }

            return Values;
        }

        protected virtual void HandleSyncExceptionWithData(Exception e, object obj)
        {
            // The base version ignores obj and reports only the exception with the entity type.
            ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
        }

        protected Task HandleExceptionWithDataAsync(Exception e, object obj)
        {
            // Exceptions the handler declines are dropped, and a completed task is returned
            // without calling the overridable operation.
            if (!ExceptionHandler.Instance.ShouldProcessException(e))
            {
                return Task.FromResult(false);
            }

            return HandleExceptionWithDataAsyncOperation(e, obj);
        }

        protected virtual Task HandleExceptionWithDataAsyncOperation(Exception e, object obj)
        {
            ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
            return Task.FromResult(false);
        }
        #endregion
    }
}
