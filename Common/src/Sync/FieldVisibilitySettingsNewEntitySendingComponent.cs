/*
 * Posts field visibility settings created locally with a negative Id to the server one at a time
 * and replaces each temporary id with the server's. It also overrides how exceptions that carry an
 * object are reported, attaching the settings' data to analytics.
 */
namespace Common.Sync
{
    using Common.Database;
    using Common.Extensions;
    using Common.Helpers;
    using Common.Models;
    using Common.Models.Generated;
    using Common.Services;
    using Common.WebService;
    using Pelravel.MobileServices;
    using Pelravel.MobileServices.Abstractions;
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Task = System.Threading.Tasks.Task;
    using static Common.Database.DM;

    public class FieldVisibilitySettingsNewEntitySendingComponent : BaseSyncComponent
    {
        public FieldVisibilitySettingsNewEntitySendingComponent()
            : base(false)
        {
        }

        public override async Task Run(CancellationToken ct)
        {
            try
            {
                // Raw SQL runs over the table named after the type, and a negative Id selects the
                // rows not yet on the server.
                var allFVS = await CDB.QueryAsync<FieldVisibilitySettings>(
                    $"SELECT * FROM {nameof(FieldVisibilitySettings)} WHERE {nameof(ModelEntity.Id)} < 0");

                foreach (var fvs in allFVS)
                {
                    int newId = -1;

                    var postObj = await fvs.GetPostAsync();

                    // Only Id is stripped here, so the timestamps are sent as stored.
                    postObj.Remove(nameof(ModelEntity.Id));

                    var response = await RENTADEXService.Instance.PostItem(nameof(FieldVisibilitySettings), postObj, nameof(FieldVisibilitySettings));

                    // A general error ends the whole run, not just this row. The remaining rows
                    // keep their negative ids and are tried on a later run.
                    if (response.HasGeneralErrors) return;

                    newId = response.Data.Results;

                    await fvs.ReplaceIdAsync(newId).ConfigureAwait(false);
                }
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
                // The as cast yields null when obj is not FieldVisibilitySettings, and that null
                // is passed on.
                var fvs = obj as FieldVisibilitySettings;

                AnalyticsDataCollection data = new AnalyticsDataCollection();
                data.AddFieldVisibilitySettingsData(fvs);

                // The exception is reported at Error level together with the collected settings
                // data.
                CrossAnalytics.Current.Report(e, data, ExceptionLevel.Error);
            });
        }

    }
}
