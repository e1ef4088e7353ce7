/*
 * Removes LocalizedLanguage rows locally when the server lists them as deleted within the last
 * month. GetDeleted builds the RENTADEX request for the deleted-items endpoint, and Run flattens
 * the ids of every returned response into one SQL DELETE.
 */
using static Common.Database.DM;
using Common.Extensions;
using Common.Models;
using Common.Models.Generated;
using Common.WebService;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System;
using System.Threading.Tasks;

namespace Common.Sync
{
	public class LocalizedLanguageDeletedItemRemovingComponent : BaseSyncComponent
    {
        public LocalizedLanguageDeletedItemRemovingComponent() : base(false)
        {
        }

        public override async Task Run(CancellationToken ct)
        {
            try
            {
                var idList = (await GetDeleted<SQLiteModel>().ConfigureAwait(false))
                    .SelectMany(x => x.Data.Results.Select(y => y.Id)).ToList();

                // Skipping the statement when no ids came back avoids a DELETE with an empty IN
                // list.
                if (idList.Any())
                {
                    await CDB.ExecuteAsync($"DELETE FROM `LocalizedLanguage` WHERE Id IN ({string.Join(", ", idList)})").ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
            }
        }

        private Task<List<OpenDataResponse<List<T>>>> GetDeleted<T>() where T : class, ISQLiteModel
        {
            try
            {
                // The look-back window is one month before the current UTC time; the request uses
                // Top 250 and Skip 0 and selects only Id.
                var priorDateToCheck = DateTime.UtcNow.AddMonths(-1);

                RENTADEXRequest dataRequest = new RENTADEXRequest("LocalizedLanguage/DELETED");
                dataRequest.Arguments.AddRange(new RENTADEXArgument[]
                {
                    new InlineCountArgument(true), new TopArgument(250), new SkipArgument(0), new FilterArgument(new[]
                    {
                        new Filter("DeletedDateTime", "gt", priorDateToCheck.ToString("yyyy-MM-dd HH:mm:ss"))
                    }), new SelectArgument(nameof(ISQLiteModel.Id))
                });

                // The task is returned without await, so this catch only covers failures while
                // building the request; a faulted fetch surfaces at the await in Run and reaches
                // its handler.
                return RENTADEXService.Instance.RENTADEXGetAll<T>(dataRequest, false, true, true);
            }
            catch (Exception e)
            {
                if (!EntityHelpers.IsDebug)
                {
                    Pelravel.MobileServices.CrossAnalytics.Current.Report(e);
                }

                // After a setup failure, which is reported to analytics outside debug builds, the
                // empty list makes Run delete nothing.
                return Task.FromResult(new List<OpenDataResponse<List<T>>>());
            }
        }
    }
}
