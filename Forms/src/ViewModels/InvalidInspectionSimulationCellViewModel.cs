/*
 * Sets up a test case from a settings screen: an inspection on a chosen order whose named question
 * result points at a placeholder attachment, plus a recorded invalid post attempt for it.
 * PerformSimulation reads a two-part setting (inspection number, question label) and has the user
 * pick an order. It then adds an inspection order line to that order's first open segment and
 * creates an inspection result. It loads the result's page, section and question results, and
 * saves the attachment link and attempt record together. Each step depends on ids from the one
 * before, so the order of the awaits matters.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Pelravel.MobileServices.Abstractions;
using SQLite;
using Xamarin.Forms;
using ViewModels.Infos;
using ViewModels;

using Common;
using Common.Database;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.Sync;

using Forms.Helpers;

using Autofac;

using Pelravel.Localization.Interfaces;

namespace Forms.ViewModels
{
    /// <summary>
    /// Settings row whose constructor only sets display text and sort position; the work is done by
    /// the static PerformSimulation.
    /// </summary>
    public class InvalidInspectionSimulationCellViewModel : SettingsCellViewModel
    {
        public InvalidInspectionSimulationCellViewModel(IAppSettings appSettings) : base(appSettings)
        {
            this.SetTitle("Invalid Inspection Simulation");
            this.Subtitle = "This will setup the issue of an inspection that has an attachment/image question that can not sync correctly.";
            this.SortOrder = 25;
        }

        /// <summary>
        /// Nothing to load for this row, so an already completed task is returned.
        /// </summary>
        public override Task LoadData()
        {
            return Task.FromResult(true);
        }

        public static async Task PerformSimulation()
        {
            IModelFactory factory = DependencyManager.GetService<IModelFactory>();

            List<string> inspectionInfo = SettingsAbstraction.Instance.MobileInspectionToAddForInvalidInspectionTesting;
            // The setting must hold exactly two entries: the first is read as the inspection
            // number, the last as the question label. Any other count shows the alert and stops
            // before anything is written.
            if (inspectionInfo.Count != 2)
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning
                                                        , $"The {nameof(SettingsAbstraction.Instance.MobileInspectionToAddForInvalidInspectionTesting)} is not configured correctly. Please follow the syntax outlined of {{InspectionNumber}}|{{QuestionLabel}}. For more information please refer to the wiki."
                                                        , LLR.Instance.Ok);
                return;
            }

            Page page = MobileApp.CurrentApp.GetDetailPage();
            // The order selection page is pushed and CollectData is awaited for the chosen order
            // id. A result of 0 is treated as no selection and stops the simulation.
            OrderSelectViewModel vm = new OrderSelectViewModel("Appointment".ToLower(), true);
            await page.Navigation.PushAsync(ViewFactory.CreatePage<OrderSelectViewModel>(vm));
            int orderId = await vm.CollectData();
            vm.Dispose();

            if (orderId == 0)
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning, "Unable to find an order to correlate an inspection with, please try agin.", LLR.Instance.Ok);
                return;
            }

            Order order = await DM.CDB.GetByIdAsync<Order>(orderId);
            OrderSegment segment = await order.GetFirstOpenOrderSegment();
            // The inspection line is added to the order's first open segment. With none open, the
            // user is alerted and nothing is saved.
            if (segment == null)
            {
                await FormsDialoger.Instance.AlertNoOpenSegment();
                return;
            }
            int segmentId = segment.Id;

            int? vistaDefaultSMCostTypeId = null;
            // The cost type lookup only happens when the IsVista setting is on, filtered by the
            // current tech's company. Otherwise null is passed to the line creator.
            if (SettingsAbstraction.Instance.IsVista)
                vistaDefaultSMCostTypeId = await DM.CDB.GetFirstCodeId("SMCostType", $"VistaSMCo = {MobileApp.CurrentApp.CurrentTechVistaSMCo}");

            Inspection inspection = await DM.CDB.FindWithQueryAsync<Inspection>("SELECT * " +
                                                                                "FROM Inspection " +
                                                                                "WHERE InspectionNumber = ?"
                                                                               , inspectionInfo.FirstOrDefault());

            OrderLineStatus defaultStatus = await DM.CDB.GetDefaultOrderLineStatus("Inspection");
            // Coverage is checked on the new line before it is inserted, so the insert stores the
            // line as it stands after that check.
            OrderLine orderLine = EntityCreator.CreateInspectionOrderLine(segmentId, null, inspection, defaultStatus?.Id, vistaDefaultSMCostTypeId, true);
            await EntityCreator.CheckCoverage(orderLine, Helpers.Coverage.Labor);
            await DM.CDB.InsertAsync(orderLine);

            InspectionResult inspectionResult = DependencyManager.GetModel<InspectionResult>(x => x.CreateNew<InspectionResult>(-1, true));
            inspectionResult.InspectionId = inspection.Id;
            // The new result is made its own master by copying its own Id into
            // MasterInspectionResultId.
            inspectionResult.MasterInspectionResultId = inspectionResult.Id;
            await DM.CDB.InsertOrReplaceAsync(inspectionResult);

            // Both rows exist by now, so the order line is linked to the result with a direct
            // update.
            await DM.CDB.ExecuteAsync("UPDATE OrderLine SET InspectionResultId = ? WHERE Id = ?"
                                     , inspectionResult.Id
                                     , orderLine.Id);

            // Each load feeds the next: page ids select page results and sections, sections select
            // section results and questions, and those select the question results.
            List<InspectionPage> allPages = await InspectionResultViewModel.LoadInspectionPages(inspection.Id);
            List<int> allPagesIds = allPages.Select(ap => ap.Id).ToList();
            List<InspectionPageResult> allPageResults = await InspectionResultViewModel.LoadInspectionPageResults(factory, inspectionResult.Id, allPagesIds);
            List<InspectionSection> allSections = await InspectionPageResultViewModel.LoadInspectionSections(allPagesIds);
            List<InspectionSectionResult> allSectionResults = await InspectionResultViewModel.LoadInspectionSectionResults(factory, allPageResults, allSections);
            List<InspectionQuestion> allQuestions = await InspectionSectionResultViewModel.LoadInspectionQuestions(allSections.Select(x => x.Id));
            List<InspectionQuestionResult> allQuestionsResults = await InspectionResultViewModel.LoadInspectionQuestionResults(factory, inspectionResult.Id, allSectionResults, allQuestions);

            InspectionQuestion matchingQuestion = allQuestions.FirstOrDefault(x => x.QuestionLabel == inspectionInfo.LastOrDefault());
            // The question is matched by the label from the setting's last entry, and its result
            // by question id.
            InspectionQuestionResult matchingQuestionResult = allQuestionsResults.FirstOrDefault(x => x.InspectionQuestionId == matchingQuestion.Id);

            Attachment invalidAttachment = DependencyManager.GetModel<Attachment>(x => x.CreateNew<Attachment>(-1, true));
            invalidAttachment.Description = "This is an attachment record generated for a simulation";
            invalidAttachment.FileName = "AUTO_GENERATED";
            invalidAttachment.FilePath = "AUTO_GENERATED";
            invalidAttachment.S3FilePath = "AUTO_GENERATED";
            // The question result is pointed at the placeholder attachment in memory. Neither is
            // saved until the transaction below.
            matchingQuestionResult.AttachmentId = invalidAttachment.Id;

            // The attempt record is built from the question result after its AttachmentId was set
            // above.
            InvalidInspectionPostAttempt invalidInspectionAttempt = await Common.Sync.InspectionResultPostComponent.RecordInvalidInspectionIds(matchingQuestionResult);   
            
            // The update and both inserts run in one transaction, so the three rows are saved
            // together or not at all.
            await DM.CDB.RunInTransactionAsync(conn =>
            {
                conn.Update(matchingQuestionResult);
                conn.Insert(invalidAttachment);
                conn.Insert(invalidInspectionAttempt);
            });

            await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileSuccess, $"The specified inspection: {inspectionInfo.FirstOrDefault()} has been added to the order: {order.OrderNumber}. Now you will be able to test out the invalid inspection functionality.", LLR.Instance.Ok);
        }
    }
}
