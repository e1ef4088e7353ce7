/*
 * Builds the view model for one inspection page result, with one child section view model per
 * section result. The first constructor filters the flat lists of sections, questions, choices,
 * results and attachments down to each section result through GenerateViewModels, then chains to
 * the second constructor. The second constructor stores the page and its result and raises an
 * update so that Contents is refreshed. Page-level operations loop over the section children in
 * list order: enabling, collapsing, collecting unfinished questions and sub-inspections, building
 * review rows and gathering results to save. Grouping and loading do nothing because the sections
 * arrive already built.
 */
using Common;
using Common.Attributes;
using Common.Database;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;

using Forms.Views;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using ViewModels.Infos;

namespace Forms.ViewModels
{
    /// <summary>
    /// The view model is displayed with DescriptionPage. The generic arguments give the child
    /// section view model, the section info, the question view model and the page info types.
    /// </summary>
    [ViewType(typeof(DescriptionPage))]
    public class InspectionPageResultViewModel : GroupedListViewModel<InspectionSectionResultViewModel, SectionInfo<InspectionQuestionResultViewModel>, InspectionQuestionResultViewModel, CollectionPageInfo<InspectionSectionResultViewModel>>
    {
        #region Fields

        /// <summary>
        /// Backing field for Page. PageLabel and PageNotes are derived from it.
        /// </summary>
        private InspectionPage _page;
        /// <summary>
        /// Backing field for PageResult. Added and the first entry returned by GetResults both come
        /// from it.
        /// </summary>
        private InspectionPageResult _pageResult;

        #endregion //Fields


        #region Constructors

        /// <summary>
        /// Builds the section view models from raw lists, then passes them to the other
        /// constructor.
        /// </summary>
        public InspectionPageResultViewModel(InspectionPage page, InspectionPageResult pageResult,
                                             List<InspectionSection> sections, List<InspectionSectionResult> sectionResults,
                                             List<InspectionQuestion> questions, List<InspectionQuestionResult> questionResults,
                                             List<InspectionQuestionChoiceList> choiceLists, List<InspectionQuestionChoice> choices,
                                             List<InspectionQuestionChoiceResult> choiceResults, List<Attachment> attachments,
                                             bool isEnabled, IAppSettings appSettings)
                                             : this(page, pageResult, GenerateViewModels(sections, sectionResults, questions, questionResults, choiceLists, choices, choiceResults, attachments, isEnabled, appSettings), isEnabled)
        {
        }

        /// <summary>
        /// Takes prebuilt section view models. It passes null as the base constructor's third
        /// argument and gets the collection page info from DependencyManager.
        /// </summary>
        public InspectionPageResultViewModel(InspectionPage page, InspectionPageResult pageResult, List<InspectionSectionResultViewModel> sections, bool isEnabled)
            : base(sections, DependencyManager.GetInfo<CollectionPageInfo<InspectionSectionResultViewModel>>(x => x.CreateCollectionPage<InspectionSectionResultViewModel>()), null)
        {
            IsEnabled = isEnabled;
            Page = page;
            PageResult = pageResult;
            // Runs after Page and PageResult are set, so the Contents notification reflects the
            // final state.
            TriggerUpdate();
        }


        #endregion //Constructors

        #region Public Properties

        /// <summary>
        /// Adds a Contents change notification on top of the base update.
        /// </summary>
        public override void TriggerUpdate()
        {
            base.TriggerUpdate();
            OnPropertyChanged(nameof(Contents));
        }

        /// <summary>
        /// Nothing to group, because GenerateViewModels has already arranged the questions by
        /// section.
        /// </summary>
        protected override Task PerformGrouping(IEnumerable<InspectionQuestionResultViewModel> cells)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// All data is supplied through the constructors, so loading finishes immediately.
        /// </summary>
        public override Task LoadData()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Refreshes only when the sender is a section view model and ignores any other sender.
        /// </summary>
        private void OnSectionLineBreakModeChanged(object sender, EventArgs eventArgs)
        {
            if (!(sender is InspectionSectionResultViewModel))
            {
                return;
            }

            TriggerUpdate();
        }

        public InspectionPage Page
        {
            get { return _page; }
            // SetProperty calls OnPageChanged when the page changes, so the two derived text
            // properties are re-notified.
            set { SetProperty(ref _page, value, onChanged: OnPageChanged); }
        }

        /// <summary>
        /// PageLabel and PageNotes have no backing fields, so bindings only see new values when
        /// these notifications are raised.
        /// </summary>
        private void OnPageChanged(InspectionPage newValue)
        {
            OnPropertyChanged(nameof(PageLabel));
            OnPropertyChanged(nameof(PageNotes));
        }

        public string PageLabel
        {
            get
            {
                // Returns an empty string rather than null when there is no page or no label, so
                // bound text never receives null.
                if (Page is null || string.IsNullOrEmpty(Page.PageLabel))
                {
                    return string.Empty;
                }

                return Page.PageLabel;
            }
        }
        public string PageNotes
        {
            get
            {
                if (Page is null || string.IsNullOrEmpty(Page.Notes))
                {
                    return string.Empty;
                }

                return Page.Notes;
            }
        }

        public InspectionPageResult PageResult
        {
            get { return _pageResult; }
            set { SetProperty(ref _pageResult, value); }
        }
        public bool Added
        {
            get
            {
                if (PageResult is null)
                {
                    return false;
                }

                // A missing result or an unset Added flag both read as false.
                return PageResult.Added.GetValueOrDefault(false);
            }
        }
        #endregion //Public Properties

        #region Utility

        /// <summary>
        /// Pushes the new enabled state down to every section so that their questions follow the
        /// page.
        /// </summary>
        protected override void OnIsEnabledChanged(bool newValue)
        {
            base.OnIsEnabledChanged(newValue);

            foreach (var vm in Source)
            {
                vm.IsEnabled = newValue;
            }
        }

        /// <summary>
        /// Calls PerformCollapseOperation only on sections whose state differs from the target. For
        /// example, with shouldCollapse true and sections [collapsed, expanded], only the second
        /// section is called.
        /// </summary>
        public void CollapseSections(bool shouldCollapse)
        {
            foreach (var vm in Source)
            {
                if (vm.IsCollapsed != shouldCollapse)
                {
                    vm.PerformCollapseOperation();
                }
            }
        }

        public bool AreAllSectionsCollapsed()
        {
            // With no sections, both counts are 0, so the method returns true.
            return Source.Where(x => x.IsCollapsed).Count() == Source.Count;
        }

        #endregion //Utility

        #region Static

        /// <summary>
        /// Produces one section view model per section result, in the order of sectionResults. The
        /// other lists are filtered down to the items belonging to that section.
        /// </summary>
        public static List<InspectionSectionResultViewModel> GenerateViewModels(List<InspectionSection> sections,
                                                                                List<InspectionSectionResult> sectionResults,
                                                                                List<InspectionQuestion> questions,
                                                                                List<InspectionQuestionResult> questionResults,
                                                                                List<InspectionQuestionChoiceList> choiceLists,
                                                                                List<InspectionQuestionChoice> choices,
                                                                                List<InspectionQuestionChoiceResult> choiceResults,
                                                                                List<Attachment> attachments,
                                                                                bool isEnabled, IAppSettings appSettings)
        {
            var viewModels = new List<InspectionSectionResultViewModel>();

            foreach (var sectionResult in sectionResults)
            {
                // Each section result needs a matching section: the next filter reads section.Id.
                var section = sections.FirstOrDefault(s => s.Id == sectionResult.InspectionSectionId);

                // These Where and Select queries are deferred. They run again each time they are
                // enumerated, including inside the section view model.
                var sectionQuestionResults =
                    questionResults.Where(qr => qr.InspectionSectionResultId == sectionResult.Id);

                var sectionQuestions = questions.Where(q => q.InspectionSectionId == section.Id);

                var sectionQuestionResultsIds = sectionQuestionResults.Select(pqr => pqr.Id);

                // A choice result with no question result id counts as 0, so it is kept only if
                // some question result in the section has Id 0.
                var sectionChoiceResults = choiceResults.Where(
                    cr => sectionQuestionResultsIds.Contains(cr.InspectionQuestionResultId.GetValueOrDefault()));

                // The choice list ids are materialized once, so the two Contains filters below
                // reuse the same list.
                var sectionQuestionListIds = sectionQuestions.WhereSelect(x => x.InspectionQuestionChoiceListId.HasValue,
                    x => x.InspectionQuestionChoiceListId.Value).ToList();

                var sectionChoiceLists = choiceLists.Where(x => sectionQuestionListIds.Contains(x.Id));

                // Choices without a list id are excluded before the cast, so the cast to int never
                // sees null.
                var sectionChoices = choices.Where(x => x.InspectionQuestionChoiceListId != null &&
                                                        sectionQuestionListIds.Contains((int)x.InspectionQuestionChoiceListId));

                // Collects the attachments referenced by this section's question results.
                var sectionAttachmentIds =
                    sectionQuestionResults.WhereSelect(x => x.AttachmentId.HasValue, x => x.AttachmentId.Value);

                var sectionAttachments = attachments.Where(x => sectionAttachmentIds.Contains(x.Id));


                viewModels.Add(new InspectionSectionResultViewModel(section, sectionResult, sectionQuestions,
                    sectionQuestionResults, sectionChoiceLists, sectionChoices, sectionChoiceResults,
                    sectionAttachments, isEnabled, appSettings));
            }

            return viewModels;
        }


        /// <summary>
        /// The page ids are written into the SQL text rather than bound as parameters. For example,
        /// ids {3, 7} give "... InspectionPageId IN (3, 7)".
        /// </summary>
        public static Task<List<InspectionSection>> LoadInspectionSections(IEnumerable<int> pageIds)
        {
            return DM.CDB.QueryAsync<InspectionSection>(
                $"SELECT * FROM {nameof(InspectionSection)} WHERE {nameof(InspectionSection.InspectionPageId)} IN ({string.Join(", ", pageIds)})");
        }



        /// <summary>
        /// Returns the questions on this page that are unfinished
        /// </summary>
        public async Task<List<InspectionQuestionResultViewModel>> GetUnfinishedQuestions(IModelFactory factory)
        {
            // Sections are awaited one at a time, so the questions come back in section order.
            var questions = new List<InspectionQuestionResultViewModel>();

            foreach (var section in this)
            {
                questions.AddRange(await section.GetUnfinishedQuestions(factory));
            }

            return questions;
        }

        public async Task<List<InspectionResultViewModel>> GetSubInspectionResults(IModelFactory factory)
        {
            var subInspections = new List<InspectionResultViewModel>();

            foreach (var section in this)
            {
                subInspections.AddRange(await section.GetSubInspectionResults(factory));
            }

            return subInspections;
        }

        public async Task<List<InspectionResultReview>> GetAllQuestionsAndAnswers(bool isSubInspection)
        {
            // Sub-inspection rows start at depth 3 and top-level rows start at 0.
            var depth = isSubInspection ? 3 : 0;
            var resultsForReview = new List<InspectionResultReview>();
            // The page header row comes first and reads Page.PageLabel directly, so both Page and
            // PageResult must be set here.
            resultsForReview.Add(new InspectionResultReview
            {
                Id = PageResult.Id,
                QuestionOrLabel = $"{LLR.Instance.Page}: {Page.PageLabel}",
                Depth = depth,
            });

            foreach (var section in Source)
            {
                resultsForReview.AddRange(await section.GetAllQuestionsAndAnswers(isSubInspection));
            }

            return resultsForReview;
        }

        #endregion //Static

        #region Results

        public async Task<List<ModelEntity>> GetResults(IModelFactory factory)
        {
            // The page result comes first, followed by each section's results in section order.
            var models = new List<ModelEntity> { PageResult };

            foreach (var result in Source)
            {
                models.AddRange(await result.GetResults(factory));
            }

            return models;
        }

        #endregion //Results
    }
}
