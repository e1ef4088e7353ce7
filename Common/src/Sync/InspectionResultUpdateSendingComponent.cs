/*
 * Pushes local inspection changes for every level of the result tree, plus order lines and
 * attachments, all at once. Run starts one update sender per table and also starts SendNewChoices.
 * It does not await any of them one by one; it returns a single task that completes when all have
 * finished. Only the InspectionResult sender is the master component with the
 * completion-association hook.
 */
using static Common.Database.DM;
using Common.Helpers;
using Common.Models;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using System.Linq.Expressions;
using Common.Models.Generated;
using Common.Sync.Inspections;

namespace Common.Sync
{
    public class InspectionResultUpdateSendingComponent : BaseSyncComponent
    {
        public InspectionResultUpdateSendingComponent() : base()
        {
        }

        /// <summary>
        /// Run is not async, so the catch only sees exceptions thrown while creating or starting
        /// the tasks. Failures inside a running task surface through the returned WhenAll task
        /// instead.
        /// </summary>
        public override Task Run(CancellationToken ct)
        {
            try
            {
                var result = new InspectionResultMasterUpdateSendingComponent().Run(ct);
                var pageResult = new UpdateSendingComponent(nameof(InspectionPageResult)).Run(ct);
                var sectionResult = new UpdateSendingComponent(nameof(InspectionSectionResult)).Run(ct);
                var questionResult = new UpdateSendingComponent(nameof(InspectionQuestionResult)).Run(ct);
                var choiceResult = new UpdateSendingComponent(nameof(InspectionQuestionChoiceResult)).Run(ct);
                var orderLine = new UpdateSendingComponent(nameof(OrderLine)).Run(ct);
                var attachment = new UpdateSendingComponent(nameof(Attachment)).Run(ct);
                var newChoices = SendNewChoices();
                return Task.WhenAll(result,
                                    pageResult,
                                    sectionResult,
                                    questionResult,
                                    choiceResult,
                                    orderLine,
                                    attachment,
                                    newChoices);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleSyncComponentException(ex, _entityType);
                return Task.FromResult(false);
            }
        }

        /// <summary>
        /// Selects choice results with a negative Id, a positive parent question result id and
        /// Selected set to true. It sends each one through InspectionSyncHelper concurrently and
        /// finishes when all sends complete.
        /// </summary>
        public async Task SendNewChoices()
        { 
            var choices = await CDB.Table<InspectionQuestionChoiceResult>()
                .Where(x => x.Id < 0 && x.InspectionQuestionResultId > 0 && x.Selected == true)
                .ToListAsync();
            await Task.WhenAll(choices.Select(x => InspectionSyncHelper.SendInspectionQuestionChoiceResult(x)))
                .ConfigureAwait(false);
        }
    }
}
