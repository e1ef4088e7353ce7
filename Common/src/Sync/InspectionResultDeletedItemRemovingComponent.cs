/*
 * Removes deleted items locally for five inspection result tables by creating a
 * DeletedItemRemovingComponent for each table name and running all five at once. Run is not async
 * and returns the combined task.
 */
namespace Common.Sync
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    public class InspectionResultDeletedItemRemovingComponent : BaseSyncComponent
    {
        public InspectionResultDeletedItemRemovingComponent()
            : base(false)
        {
        }

        public override Task Run(CancellationToken ct)
        {
            try
            {
                var inspectionResultDeleteComponent = new DeletedItemRemovingComponent("InspectionResult");
                var inspectionPageResultDeleteComponent = new DeletedItemRemovingComponent("InspectionPageResult");
                var inspectionSectionResultDeleteComponent = new DeletedItemRemovingComponent("InspectionSectionResult");
                var inspectionQuestionResultDeleteComponent = new DeletedItemRemovingComponent("InspectionQuestionResult");
                var inspectionQuestionChoiceResultDeleteComponent = new DeletedItemRemovingComponent("InspectionQuestionChoiceResult");

                // The catch sees only exceptions thrown synchronously while the components are
                // created or started. A failure inside a running task surfaces through this
                // combined task to the caller.
                return Task.WhenAll(
                    inspectionResultDeleteComponent.Run(ct),
                    inspectionPageResultDeleteComponent.Run(ct),
                    inspectionSectionResultDeleteComponent.Run(ct),
                    inspectionQuestionResultDeleteComponent.Run(ct),
                    inspectionQuestionChoiceResultDeleteComponent.Run(ct));
            }
            catch (Exception e)
            {
                ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
                // Task.FromResult gives an already completed task, so the caller's await returns
                // normally after the error has been handled.
                return Task.FromResult(false);
            }
        }
    }
}
