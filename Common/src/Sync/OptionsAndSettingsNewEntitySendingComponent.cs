/*
 * Pushes Options and Settings rows that still have a negative local Id to the server and gives
 * each posted row the Id that the server returns. Run first posts every matching Options row, then
 * at most one matching Settings row. Each post leaves out the Id field. A post that reports
 * general errors ends the run at once, and any exception goes to HandleSyncComponentException.
 * HandleSyncExceptionWithData adds details of the Options or Settings object to the analytics
 * report.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Common.Database;
using Common.Models.Generated;
using Common.WebService;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using Common.Extensions;
using Common.Helpers;
using Pelravel.MobileServices;

namespace Common.Sync
{
    public class OptionsAndSettingsNewEntitySendingComponent : BaseSyncComponent
    {

        #region " implementation "

        public override async Task Run(CancellationToken ct)
        {
            try
            {
                // Only rows with a negative Id are picked. After a successful post the row carries
                // the server's Id, so the same row is not posted again by this query.
                var localOptions = await DM.CDB.QueryAsync<Options>("SELECT * FROM 'Options' WHERE Id < 0").ConfigureAwait(false);
                foreach (var option in localOptions)
                {
                    var newId = -1;

                    var post = option.GetPost();

                    // The local negative Id is not sent. The Id to keep comes back in the response
                    // and is written by ReplaceIdAsync.
                    post.Remove("Id");
                    var postResponse = await RENTADEXService.Instance.PostItem("Options", post, "Options").ConfigureAwait(false);
                    // Returning here also skips the remaining options and the Settings step. Those
                    // rows keep their negative Ids, so the query matches them again on a later
                    // Run.
                    if (postResponse.HasGeneralErrors)
                    {
                        // if Options has errors we dont allow for error with job so we should handle it properly
                        return;
                    }

                    // Results holds the server-assigned Id, which replaces the initial -1.
                    newId = postResponse.Data.Results;

                    await option.ReplaceIdAsync(newId).ConfigureAwait(false);
                }

                // FindWithQueryAsync yields only the first matching row, or null when none match.
                // If several Settings rows have negative Ids, one is sent per Run.
                var localSetting = await DM.CDB.FindWithQueryAsync<Settings>("SELECT * FROM 'Settings' WHERE Id < 0");
                if (localSetting != null)
                {
                    var newId = -1;

                    var post = localSetting.GetPost();

                    post.Remove("Id");
                    var postResponse = await RENTADEXService.Instance.PostItem("Settings", post, "Settings").ConfigureAwait(false);
                    // A general error leaves the Settings row with its negative Id, as with
                    // Options above.
                    if (postResponse.HasGeneralErrors)
                    {
                        return;
                    }

                    newId = postResponse.Data.Results;

                    await localSetting.ReplaceIdAsync(newId).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                // Covers failures from both the Options loop and the Settings step. Options
                // already re-keyed before the failure keep their new Ids.
                ExceptionHandler.Instance.HandleSyncComponentException(ex, _entityType);
            }
        }

        protected override void HandleSyncExceptionWithData(Exception e, object obj)
        {
            // The callback adds data only when obj is Options or Settings. For any other object no
            // analytics report is sent from here.
            ExceptionHandler.Instance.ReportException(e, (ex) => 
                                                         {
                                                             if (obj is Options options)
                                                             {
                                                                 var analyticsData = new AnalyticsDataCollection();
                                                                 analyticsData.AddOptionsData(options);
                                                                 CrossAnalytics.Current.Report(e, analyticsData);
                                                             }

                                                             if (obj is Settings settings)
                                                             {
                                                                 var analyticsData = new AnalyticsDataCollection();
                                                                 analyticsData.AddSettingsData(settings);
                                                                 CrossAnalytics.Current.Report(e, analyticsData);
                                                             }
                                                         });
        }

        #endregion
    }
}
