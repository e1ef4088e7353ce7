/*
 * Uploads one locally stored inspection question choice result to the server and deletes its local
 * row once the post succeeds. Outside debug builds, any exception is reported to analytics with
 * the item's data attached.
 */
using static Common.Database.DM;
using Pelravel.MobileServices;
using Common.Helpers;
using Common.Models.Generated;
using Common.WebService;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Common.Sync.Inspections
{
    public static class InspectionSyncHelper
    {
        public static async Task SendInspectionQuestionChoiceResult(InspectionQuestionChoiceResult iqcr, CancellationToken token = default)
        {
            try
            {
                // Skips the upload when a local InspectionResult refers to this choice result but
                // the object's own InspectionResult is not set.
                if (await CDB.FindAsync<InspectionResult>(x => x.InspectionQuestionChoiceResultId == iqcr.Id) is var ir
                    && ir != null
                    && iqcr.InspectionResult == null)
                {
                    return;
                }

                var item = await iqcr.GetPostAsync().ConfigureAwait(false);
                var response = await Common.WebService.RENTADEXService.Instance
                    .PostItem(nameof(InspectionQuestionChoiceResult), item)
                    .ConfigureAwait(false);

                // A null response or one with general errors keeps the local row, so a later call
                // can send it again.
                if (response == null || response?.HasGeneralErrors == true)
                {
                    return;
                }
                // Removes only the row with this Id, and only after a response without general
                // errors.
                await CDB.ExecuteAsync($"DELETE FROM '{nameof(InspectionQuestionChoiceResult)}' WHERE {nameof(iqcr.Id)} = {iqcr.Id}");
            }
            catch(Exception e)
            {
                if (!EntityHelpers.IsDebug)
				{
					var dict = new AnalyticsDataCollection();
					dict.AddInspectionQuestionChoiceResultData(iqcr);

					CrossAnalytics.Current.Report(e, dict);
				}
            }
        }
    }
}
