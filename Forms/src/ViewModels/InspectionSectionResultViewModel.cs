/*
 * Presents one section of an inspection result as a list of question view models that can be
 * collapsed, enabled or disabled, and navigated from. The static loaders query the local database
 * for questions, choice lists, choices and attachments, and GenerateViewModels pairs each saved
 * question result with its question. GetQuestionResultViewModel then builds the matching question
 * view model for the question type. Collapsing moves the questions out of Source into
 * _visibleQuestions and expanding puts them back. The Get* aggregation methods read that saved
 * list once it exists, so unfinished questions, results and review rows still include questions
 * hidden by a collapse.
 */
using Common;
using Common.Attributes;
using Common.Database;
using Common.Extensions;
using Common.Factory;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using ViewModels;
using ViewModels.Infos;
using static Common.Database.DM;

namespace Forms.ViewModels
{
    [ViewType(typeof(DescriptionPage))]
    public class InspectionSectionResultViewModel : SectionViewModel<InspectionQuestionResultViewModel, SectionInfo<InspectionQuestionResultViewModel>>, IPageViewModel
    {
        #region Contructors

        /// <summary>
        /// The question view models are built before the private constructor runs, and AppSettings
        /// is assigned only after that chained constructor has finished.
        /// </summary>
        public InspectionSectionResultViewModel(InspectionSection section, InspectionSectionResult sectionResult, IEnumerable<InspectionQuestion> questions,
            IEnumerable<InspectionQuestionResult> questionResults, IEnumerable<InspectionQuestionChoiceList> questionChoiceLists,
            IEnumerable<InspectionQuestionChoice> questionChoices, IEnumerable<InspectionQuestionChoiceResult> choiceResults, IEnumerable<Attachment> attachments, bool isEnabled, IAppSettings appSettings) : this(section, sectionResult, GenerateViewModels(questions, questionResults, questionChoiceLists, questionChoices, choiceResults, attachments, isEnabled, appSettings), isEnabled)
        {
            this.AppSettings = appSettings;
        }

        /// <summary>
        /// IsEnabled is set before InspectionSection, so when OnIsEnabledChanged runs here
        /// _visibleQuestions is still null and only Source is walked. Collapsing last means Source
        /// already holds the items to snapshot.
        /// </summary>
        private InspectionSectionResultViewModel(InspectionSection section, InspectionSectionResult sectionResult, List<InspectionQuestionResultViewModel> items, bool isEnabled)
            : base(items, DependencyManager.GetInfo<SectionInfo<InspectionQuestionResultViewModel>>(factory => factory.CreateSection<InspectionQuestionResultViewModel>(null)))
        {
            IsEnabled = isEnabled;
            InspectionSection = section;
            InspectionSectionResult = sectionResult;
            CollapseCommand = new RelayCommand(() => IsCollapsed = !IsCollapsed);
            // CollapsedByDefault is nullable, so both null and false leave the section expanded.
            if (InspectionSection.CollapsedByDefault == true)
            {
                IsCollapsed = true;
            }
        }
        #endregion

        #region Properties
        private bool _wordWrap = true;
        /// <summary>
        /// Starts as the collapse arrow because a new section is expanded unless CollapsedByDefault
        /// later collapses it.
        /// </summary>
        private FileImageSource _collapseImage = (FileImageSource)ImagesHelper.Instance.CollapseArrow;

        private IAppSettings AppSettings { get; }
        /// <summary>
        /// Nothing in this class reads or writes this.
        /// </summary>
        private int InspectionResultId { get; set; }
        #endregion
        #region Commands
        private ICommand _cancelCommand;
        public ICommand CancelCommand => _cancelCommand ?? (_cancelCommand = new AsyncRelayCommand(ExecuteCancelCommand));

        /// <summary>
        /// Pops the current page without animation.
        /// </summary>
        protected virtual Task ExecuteCancelCommand(CancellationToken token = new CancellationToken())
        {
            return FormsNavigator.Instance.PopPageAsync(false);
        }
        #endregion

        #region Question Events

        private void OnQuestionLineBreakModeChanged(object sender, EventArgs eventArgs)
        {
        }

        public event EventHandler LineBreakModeChanged;

        /// <summary>
        /// Toggles WordWrap. The property's change callback then notifies listeners through
        /// LineBreakModeChanged.
        /// </summary>
        public void UpdateWordWrap()
        {
            WordWrap = !WordWrap;
        }

        public bool WordWrap
        {
            get => _wordWrap;
            set => SetProperty(ref _wordWrap, value, OnWordWrapChanged);
        }

        private void OnWordWrapChanged(bool newValue)
        {
            LineBreakModeChanged?.Invoke(this, new EventArgs());
        }

        #endregion

        #region InspectionSection Properties
        private InspectionSection _inspectionSection;
        public InspectionSection InspectionSection
        {
            get => _inspectionSection;
            set => SetProperty(ref _inspectionSection, value, OnInspectionSectionChanged);
        }

        /// <summary>
        /// Keeps the page title and subtitle in step with the section's label and notes, falling
        /// back to empty strings when no section is set. It also re-raises ShowLabel because that
        /// value is derived from the section.
        /// </summary>
        private void OnInspectionSectionChanged(InspectionSection newValue)
        {
            this.SetTitle(InspectionSection?.SectionLabel ?? string.Empty);
            Subtitle = InspectionSection?.Notes ?? string.Empty;
            OnPropertyChanged(nameof(ShowLabel));
        }

        /// <summary>
        /// With no section, or a section whose flag is null, the label is shown.
        /// </summary>
        public bool ShowLabel => InspectionSection?.ShowLabel ?? true;

        private RelayCommand _labelCommand;
        public ICommand LabelCommand => _labelCommand ?? (_labelCommand = new RelayCommand(ExecuteLabelCommand));

        private void ExecuteLabelCommand()
        {
            UpdateWordWrap();
        }

        #endregion

        #region Note Properties

        private AsyncRelayCommand _noteCommand;
        public ICommand NoteCommand => _noteCommand ?? (_noteCommand = new AsyncRelayCommand(ExecuteNoteCommandAsync));

        /// <summary>
        /// Pushes a new page created for this same view model, without animation, so that page
        /// binds to the same section state.
        /// </summary>
        private async Task ExecuteNoteCommandAsync(CancellationToken token = default)
        {
            await FormsNavigator.Instance.PushPageAsync(ViewFactory.CreatePage<InspectionSectionResultViewModel>(this), false);
        }

        #endregion

        #region Inspection Result Properties

        private InspectionSectionResult _inspectionSectionResult;
        public InspectionSectionResult InspectionSectionResult
        {
            get => _inspectionSectionResult;
            set => SetProperty(ref _inspectionSectionResult, value);
        }

        #endregion

        #region Inspection Result View Model Methods

        /// <summary>
        /// The new state is pushed to every question in Source and to those saved at collapse.
        /// </summary>
        protected override void OnIsEnabledChanged(bool newValue)
        {
            // After a collapse followed by an expand, an item can be in both Source and
            // _visibleQuestions; it then just receives the same value twice. Items hidden by a
            // collapse are covered too, so they come back with the current enabled state.
            base.OnIsEnabledChanged(newValue);
            foreach (var item in Source.Concat(_visibleQuestions ?? Enumerable.Empty<InspectionQuestionResultViewModel>()))
            {
                item.IsEnabled = newValue;
            }
        }

        /// <summary>
        /// Each question returns its own unfinished questions, which can include nested ones, and
        /// all of them are flattened into one list.
        /// </summary>
        public async Task<List<InspectionQuestionResultViewModel>> GetUnfinishedQuestions(IModelFactory factory)
        {
            var questions = new List<InspectionQuestionResultViewModel>();
            // _visibleQuestions stays null until the first collapse; from then on it holds the
            // last snapshot, including hidden questions.
            foreach (var question in _visibleQuestions ?? Source.ToList())
            {
                questions.AddRange(await question.GetUnfinishedQuestions(factory));
            }
            return questions;
        }

        /// <summary>
        /// Collects nested inspection results from every question in order, then drops null entries
        /// before returning.
        /// </summary>
        public async Task<List<InspectionResultViewModel>> GetSubInspectionResults(IModelFactory factory)
        {
            var returnedSubInspections = new List<InspectionResultViewModel>();
            foreach (var question in _visibleQuestions ?? Source.ToList())
            {
                var subInspections = await question.GetSubInspectionResults(factory);
                if (subInspections.Any())
                {
                    returnedSubInspections.AddRange(subInspections);
                }
            }
            return returnedSubInspections.Where(x => x != null).ToList();
        }

        /// <summary>
        /// Builds flat review rows: a header row for this section followed by each question's rows.
        /// Depth places the header at 3 inside a sub-inspection and at 1 otherwise.
        /// </summary>
        public async Task<List<InspectionResultReview>> GetAllQuestionsAndAnswers(bool isSubinspection)
        {
            int lowerLayerDepthConstant = isSubinspection ? 3 : 1;

            var itemsForReview = new List<InspectionResultReview>();
            itemsForReview.Add(new InspectionResultReview()
            {
                Depth = lowerLayerDepthConstant,
                Id = InspectionSectionResult.Id,
                QuestionOrLabel = LLR.Instance.Section + ": " + _inspectionSection.SectionLabel
            });

            foreach (var question in _visibleQuestions ?? Source.ToList())
            {
                itemsForReview.AddRange(await question.GetAllQuestionsAndAnswers(isSubinspection));
            }
            return itemsForReview;
        }

        /// <summary>
        /// The section result comes first, followed by each question's models in question order.
        /// </summary>
        public async Task<List<ModelEntity>> GetResults(IModelFactory factory)
        {
            var models = new List<ModelEntity> { InspectionSectionResult };
            foreach (var question in _visibleQuestions ?? Source.ToList())
            {
                models.AddRange(await question.GetResults(factory));
            }
            return models;
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Only the listed columns are selected. Questions without a choice list id are skipped, so
        /// list ids 4, null and 7 give "WHERE Id IN (4,7)". Duplicate ids are kept, but IN matches
        /// each row only once.
        /// </summary>
        public static Task<List<InspectionQuestionChoiceList>> LoadInspectionQuestionChoiceLists(IEnumerable<InspectionQuestion> questions)
        {
            var columns = new[] { "Id", "InspectionQuestionChoiceListName", "Description", "Notes", "VersionNumber" };
            var ids = questions.Where(x => x.InspectionQuestionChoiceListId != null).Select(x => x.InspectionQuestionChoiceListId.GetValueOrDefault());
            string columnString = string.Join(",", columns);
            string idsString = string.Join(",", ids);
            return CDB.QueryAsync<InspectionQuestionChoiceList>($"SELECT {columnString} FROM InspectionQuestionChoiceList WHERE Id IN ({idsString})");
        }

        /// <summary>
        /// Loads every choice belonging to any choice list used by the questions. Ids are joined
        /// with ", " in the same way as the list query above.
        /// </summary>
        public static Task<List<InspectionQuestionChoice>> LoadInspectionQuestionChoices(IEnumerable<InspectionQuestion> questions)
        {
            return CDB.QueryAsync<InspectionQuestionChoice>($"SELECT * FROM InspectionQuestionChoice WHERE InspectionQuestionChoiceListId IN ({string.Join(", ", questions.WhereSelect(q => q.InspectionQuestionChoiceListId != null, q => q.InspectionQuestionChoiceListId.Value))})");
        }

        /// <summary>
        /// Loads the attachments referenced by question results that have an AttachmentId.
        /// </summary>
        public static Task<List<Attachment>> LoadAttachments(IEnumerable<InspectionQuestionResult> results)
        {
            return CDB.QueryAsync<Attachment>($"SELECT * FROM Attachment WHERE Id IN ({string.Join(", ", results.WhereSelect(q => q.AttachmentId != null, q => q.AttachmentId.Value))})");
        }

        /// <summary>
        /// Loads the questions of all given sections, then attaches each question's case
        /// sensitivity from the set of non-deleted rows.
        /// </summary>
        public static async Task<List<InspectionQuestion>> LoadInspectionQuestions(IEnumerable<int> inspectionSectionIds)
        {
            var questions = await CDB.QueryAsync<InspectionQuestion>($"SELECT * FROM InspectionQuestion WHERE InspectionSectionId IN ({string.Join(", ", inspectionSectionIds)})");
            var caseSensitivities = await CDB.QueryAsync<CaseSensitivity>($"SELECT * FROM CaseSensitivity WHERE IsDeleted = 0");
            foreach (var question in questions.Where(x => x.CaseSensitivityId.HasValue))
            {
                // If no non-deleted row matches the id, CaseSensitivity is set to null.
                question.CaseSensitivity = caseSensitivities.FirstOrDefault(x => x.Id == question.CaseSensitivityId);
            }
            return questions;
        }

        /// <summary>
        /// Output order follows questionResults, not questions. A result whose question is missing
        /// produces no view model, and each question gets only the choices of its own list, the
        /// choice results of its own result and its own attachment.
        /// </summary>
        public static List<InspectionQuestionResultViewModel> GenerateViewModels(IEnumerable<InspectionQuestion> questions, IEnumerable<InspectionQuestionResult> questionResults,
            IEnumerable<InspectionQuestionChoiceList> choiceLists, IEnumerable<InspectionQuestionChoice> choices,
            IEnumerable<InspectionQuestionChoiceResult> choiceResults, IEnumerable<Attachment> attachments, bool isEnabled, IAppSettings appSettings)
        {
            var returnList = new List<InspectionQuestionResultViewModel>();
            foreach (var questionResult in questionResults)
            {
                var question = questions.FirstOrDefault(q => q.Id == questionResult.InspectionQuestionId);
                if (question == null) continue;
                var vm = GetQuestionResultViewModel(question, questionResult,
                    choiceLists.FirstOrDefault(x => x.Id == question.InspectionQuestionChoiceListId), choices.Where(x => x.InspectionQuestionChoiceListId == question.InspectionQuestionChoiceListId),
                    choiceResults.Where(cr => cr.InspectionQuestionResultId == questionResult.Id),
                    attachments.FirstOrDefault(a => a.Id == questionResult.AttachmentId), isEnabled, appSettings);
                if (vm != null) returnList.Add(vm);
            }

            return returnList;
        }

        /// <summary>
        /// Chooses the view model class from the question type's CodeNumber, matched against
        /// InspectionResultViewModel.QuestionTypes by QuestionTypeId. A null question yields null,
        /// which GenerateViewModels skips.
        /// </summary>
        public static InspectionQuestionResultViewModel GetQuestionResultViewModel(InspectionQuestion question, InspectionQuestionResult questionResult,
            InspectionQuestionChoiceList choiceList, IEnumerable<InspectionQuestionChoice> choices,
            IEnumerable<InspectionQuestionChoiceResult> choiceResults, Attachment attachment, bool isEnabled, IAppSettings appSettings)
        {
            if (question == null) return null;
            var questionType = InspectionResultViewModel.QuestionTypes.FirstOrDefault(qt => qt.Id == question.QuestionTypeId);
            switch (questionType.CodeNumber)
            {
                case "TextEntry":
                    return new TextEntryQuestionViewModel(question, questionResult, questionType, appSettings) { IsEnabled = isEnabled };
                case "Date":
                    return new DateQuestionViewModel(question, questionResult, questionType, appSettings) { IsEnabled = isEnabled };
                case "Signature":
                    return new SignatureQuestionViewModel(question, questionResult, questionType, attachment, appSettings) { IsEnabled = isEnabled };
                case "DateTime":
                    return new DateTimeQuestionViewModel(question, questionResult, questionType, appSettings) { IsEnabled = isEnabled };
                case "Checkbox":
                    return new CheckboxQuestionViewModel(question, questionResult, questionType, appSettings) { IsEnabled = isEnabled };
                case "Time":
                    return new TimeQuestionViewModel(question, questionResult, questionType, appSettings) { IsEnabled = isEnabled };
                case "Image":
                    return new ImageQuestionViewModel(question, questionResult, questionType, attachment, appSettings) { IsEnabled = isEnabled };
                case "NumericEntry":
                    // NumericEntry receives isEnabled through its constructor instead of the
                    // IsEnabled initializer used by the other cases.
                    return new NumericEntryQuestionViewModel(question, questionResult, questionType, isEnabled, appSettings);
                case "MultiLineTextEntry":
                    return new MultiLineTextEntryQuestionViewModel(question, questionResult, questionType, appSettings) { IsEnabled = isEnabled };
                case "PickList":
                    return new PickListQuestionViewModel(question, questionResult, questionType, choiceList, choices, choiceResults, appSettings) { IsEnabled = isEnabled };
                case "ComboPicker":
                    return new ComboPickerQuestionViewModel(question, questionResult, questionType, choiceList, choices, choiceResults, appSettings) { IsEnabled = isEnabled };
                case "MultiSelect":
                    return new MultiSelectQuestionViewModel(question, questionResult, questionType, choiceList, choices, choiceResults, appSettings) { IsEnabled = isEnabled };
                case "ScannableTextEntry":
                    return new ScannableTextEntryQuestionViewModel(question, questionResult, questionType, appSettings) { IsEnabled = isEnabled };
                // Any unrecognised CodeNumber falls back to a plain text entry view model.
                default:
                    return new TextEntryQuestionViewModel(question, questionResult, questionType, appSettings) { IsEnabled = isEnabled };
            }
        }

        #endregion
        #region Collapse

        /// <summary>
        /// Snapshot of the section's questions taken when it collapses. It is not reset on expand,
        /// so it keeps serving as the question list for the aggregation methods.
        /// </summary>
        List<InspectionQuestionResultViewModel> _visibleQuestions;
        /// <summary>
        /// Collapsing copies Source into _visibleQuestions before clearing it, and expanding adds
        /// that snapshot back. The order matters: clearing first would lose the questions.
        /// Afterwards an "InspectionReload" message is sent so subscribers can refresh the
        /// surrounding inspection view.
        /// </summary>
        protected override void OnIsCollapsedChanged(bool newValue)
        {
            base.OnIsCollapsedChanged(newValue);
            // The expand arrow is shown while collapsed and the collapse arrow while expanded.
            CollapseImage = (FileImageSource)(newValue ? ImagesHelper.Instance.ExpandArrow : ImagesHelper.Instance.CollapseArrow);
            if (!newValue)
            {
                Add(_visibleQuestions);
            }
            else
            {
                _visibleQuestions = Source.ToList();
                Clear();
            }

            MessagingCenter.Send(this, "InspectionReload");
        }

        /// <summary>
        /// Toggles synchronously and returns a completed task so the method fits an async command
        /// signature.
        /// </summary>
        public Task PerformCollapseOperation(CancellationToken token = default(CancellationToken))
        {
            IsCollapsed = !IsCollapsed;
            return Task.CompletedTask;
        }

        public FileImageSource CollapseImage
        {
            get { return _collapseImage; }
            set { SetProperty(ref _collapseImage, value); }
        }

        #endregion

        #region IPageViewModel

        public bool IsViewAppearing { get; }

        public bool IsViewDisappearing { get; }
        public bool IsBackPressed { get; }

        public object GetPageInfo()
        {
            return Info;
        }

        /// <summary>
        /// Returns Info cast directly when it already is TResultInfo. Otherwise it falls back to
        /// Convert.ChangeType to convert it.
        /// </summary>
        public TResultInfo GetPageInfo<TResultInfo>() where TResultInfo : IPageInfo => GetPageInfo() is TResultInfo ? (TResultInfo)GetPageInfo() : (TResultInfo)Convert.ChangeType(GetPageInfo(), typeof(TResultInfo));

        #endregion
    }
}
