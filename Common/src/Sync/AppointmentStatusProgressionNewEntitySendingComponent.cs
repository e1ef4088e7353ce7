/*
 * Pushes each locally stored AppointmentStatusProgression whose Id is negative to the server, one
 * at a time, and swaps the local negative Id for the Id the server returns. A general error on any
 * post ends the run, so that row and every later one keep their negative Id for the next run.
 * Exceptions go to the shared sync handler, and HandleSyncExceptionWithData reports one with the
 * progression's data attached.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using static Common.Database.DM;
using Common.Helpers;
using Common.Models.Generated;
using Common.Models;
using Common.WebService;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;

namespace Common.Sync
{
    public class AppointmentStatusProgressionNewEntitySendingComponent : BaseSyncComponent
    {
        public AppointmentStatusProgressionNewEntitySendingComponent() :
            base()
        {
        }

        public override async Task Run(CancellationToken ct)
        {
            try
            {
                var statusProgressions = await CDB.QueryAsync<AppointmentStatusProgression>("SELECT * FROM 'AppointmentStatusProgression' WHERE Id < 0");
                foreach (var statusProgression in statusProgressions)
                {
                    var newRecordId = -1;

                    var progressionJson = await statusProgression.GetPostAsync();
                    // The Id is stripped so the negative local key is not sent; the server
                    // supplies the new one in its response.
                    progressionJson.Remove("Id");

                    var response = await RENTADEXService.Instance.PostItem(nameof(AppointmentStatusProgression), progressionJson, nameof(AppointmentStatusProgression));

                    if (response.HasGeneralErrors)
                    {
                        // Network or other unknown error
                        return;
                    }

                    // The value in response.Data.Results becomes the row's new Id through
                    // ReplaceIdAsync; once that Id is positive, the row drops out of the Id < 0
                    // query on later runs.
                    newRecordId = response.Data.Results;
                    await statusProgression.ReplaceIdAsync(newRecordId).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleSyncComponentException(ex, _entityType);
            }
        }

        protected override void HandleSyncExceptionWithData(Exception e, object obj)
        {
            ExceptionHandler.Instance.ReportException(e, ex =>
            {
                // The object is cast with as, so anything other than a progression reaches
                // AddAppointmentStatusProgressionData as null.
                var statusProgression = obj as AppointmentStatusProgression;
                // Report the exception with extra data
                var analyticsData = new AnalyticsDataCollection();
                analyticsData.AddAppointmentStatusProgressionData(statusProgression);
                CrossAnalytics.Current.Report(e, analyticsData, default(ExceptionLevel));
            });
        }
    }
}
