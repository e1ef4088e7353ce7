/*
 * Loads an inspection definition (pages, sections, questions, choices) from the local database,
 * finds or creates the matching result rows at every level, and exposes page view models that the
 * bound page shows one at a time. A master instance records its result id in a static field that
 * sub-inspection creation and completion both read. LoadData must run before paging, validation or
 * completion, because those use the lists and page view models it fills. Completion checks for
 * unanswered required questions, may show a read-only review, stamps every result sharing the
 * master id, then raises InspectionCompleted or unwinds navigation.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Common;
using Common.Attributes;
using Common.Database;
using Common.Extensions;
using Common.Factory;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.ViewModels;
using Forms.Views;
using Pelravel.CustomForms;
using Pelravel.Localization.Interfaces;
using Pelravel.MobileServices.Abstractions;
using SQLite;
using ViewModels;
using ViewModels.Infos;
using Xamarin.Forms;
using OrderLine = Common.Models.Generated.OrderLine;
using OrderSegment = Common.Models.Generated.OrderSegment;

namespace Forms.ViewModels
{
    /// <summary>
    /// Links the view model to its page, its data-template selector and its section cell type.
    /// </summary>
    [ViewType(typeof(InspectionResultPage), typeof(InspectionQuestionDataTemplateSelector), typeof(InspectionSectionCell),
        0, true, null, false, false, false, false, false, true, false)]
    public class InspectionResultViewModel : ListViewModel<ICellViewModel>
    {
        /// <summary>
        /// Question type CodeNumber values whose answer is stored in AttachmentId rather than
        /// Value; the completion checks and the review rows use this list to decide which field
        /// counts as the answer.
        /// </summary>
        public static List<string> AttachmentQuestionTypes = new List<string> { "Signature", "Image" };

        /// <summary>
        /// Question type CodeNumber values answered by selecting choice results; the review builder
        /// lists their selected choice values and follows any sub-inspection linked to a selected
        /// choice.
        /// </summary>
        public static List<string> ComboPickerQuestionTypes = new List<string>
            { "ComboPicker", "PickList", "MultiSelect" };


        public delegate void InspectionCompletedEventHandler(object sender, EventArgs e);

        /// <summary>
        /// True only for an instance built with the order-line constructor; it decides whether
        /// LoadInspectionResult publishes the result id to _masterInspectionResultId and whether
        /// IsPageValidAsync drills into sub-inspections without being asked.
        /// </summary>
        private bool _isMaster = false;
        /// <summary>
        /// Zero when built by the sub-inspection constructor; then no order line is linked on
        /// creation, GetOrderId finds nothing and GetResults adds no order line.
        /// </summary>
        private int _orderLineId;
        private int _inspectionId = 0;
        private int _inspectionResultId;
        /// <summary>
        /// Kept so a locked result stays completed: OnCompletedDateTimeChangedAsync ORs it in, so a
        /// null completion date does not make a locked screen editable.
        /// </summary>
        private bool _isLocked;
        /// <summary>
        /// Static, so every instance and the static creation helpers share it; the last constructor
        /// to run decides whether newly built result rows are inserted into the database or kept in
        /// memory only.
        /// </summary>
        private static bool _isPreview;

        private IModelFactory _factory;

        /// <summary>
        /// Static and public, so one value is shared by all instances; sub-inspection results take
        /// it as their master id, and completion and the unfinished-question search start from it.
        /// The master constructor sets it when a result id is given, and LoadInspectionResult sets
        /// it again once the master's result is loaded or created.
        /// </summary>
        public static int _masterInspectionResultId;

        /// <summary>
        /// Guards against subscribing to the reload message twice; ReleaseUnmanagedResources clears
        /// it so a later Initalize can subscribe again.
        /// </summary>
        protected bool IsMessagingCenterSetUp = false;


        /// <summary>
        /// Static table of question types shared by all instances; LoadQuestionTypes fills it, and
        /// question definitions are linked to it by QuestionTypeId, so it has to be loaded before
        /// the pages are built.
        /// </summary>
        public static List<QuestionType> QuestionTypes { get; set; }


        /// <summary>
        /// Master constructor, used for an inspection opened from an order line. Assigning
        /// IsCompleted here already hides the Complete button for a locked result, and preview mode
        /// hides it for good through CanDisplayCompleteButton.
        /// </summary>
        public InspectionResultViewModel(int orderLineId, int inspectionId, int inspectionResultId, bool locked = false, bool isPreview = false)
            : base(DependencyManager.GetInfo<CollectionPageInfo<ICellViewModel>>(x => x.CreateCollectionPage<ICellViewModel>()))
        {
            _isMaster = true;
            IsCompleted = _isLocked = locked;
            _orderLineId = orderLineId;
            _isPreview = isPreview;

            CanDisplayCompleteButton = !isPreview;

            // Initalize stores the ids, and the check below reads the stored _inspectionResultId,
            // so it has to come after this call. A zero id means no result exists yet; the master
            // id is then filled in by LoadInspectionResult once a result is created.
            Initalize(inspectionId, inspectionResultId);

            if (_inspectionResultId != 0)
            {
                _masterInspectionResultId = inspectionResultId;
            }
        }

        /// <summary>
        /// Sub-inspection constructor: it leaves _isMaster false and _orderLineId zero, so a result
        /// created for it has no order line and does not replace the static master id.
        /// </summary>
        public InspectionResultViewModel(int inspectionId, int inspectionResultId, bool isPreview = false)
            : base(DependencyManager.GetInfo<CollectionPageInfo<ICellViewModel>>(x => x.CreateCollectionPage<ICellViewModel>()))
        {
            _isPreview = isPreview;
            Initalize(inspectionId, inspectionResultId);
        }

        /// <summary>
        /// Shared setup for both constructors: hides the order header and search, stores the ids
        /// and subscribes once to the reload message.
        /// </summary>
        private void Initalize(int inspectionId, int inspectionResultId)
        {
            DisplayOrderHeader = false;
            SearchEnabled = false;
            _inspectionId = inspectionId;
            _inspectionResultId = inspectionResultId;


            if (!IsMessagingCenterSetUp)
            {
                IsMessagingCenterSetUp = true;
                // When a section view model sends the reload message, CurrentPage is replaced by a
                // new page view model built from the same page, result, contents and enabled
                // state; assigning a new instance raises the change that makes the bound view
                // rebuild. The collapsed flag is then recomputed for the new page.
                MessagingCenter.Subscribe<InspectionSectionResultViewModel>(this, "InspectionReload", isrvm =>
                {
                    if (CurrentPage != null)
                    {
                        CurrentPage = new InspectionPageResultViewModel(CurrentPage.Page, CurrentPage.PageResult, CurrentPage.Contents.ToList(), CurrentPage.IsEnabled);
                        SectionsCollapsed = AreAllSectionsAreCollapsed();
                    }
                });
            }
        }

        /// <summary>
        /// Undoes the subscription made in Initalize so the messaging center stops calling into a
        /// released instance.
        /// </summary>
        protected override void ReleaseUnmanagedResources()
        {
            MessagingCenter.Unsubscribe<InspectionSectionResultViewModel>(this, "InspectionReload");
            IsMessagingCenterSetUp = false;

            base.ReleaseUnmanagedResources();
        }

        protected override void OnIsEnabledChanged(bool newValue)
        {
            base.OnIsEnabledChanged(newValue);
            // With the new layout every built page and the page shown are updated. The old layout
            // only updates the single page shown, and it assumes CurrentPage is not null.
            if (SettingsAbstraction.Instance.MobileEnableNewInspection)
            {
                foreach (var page in PageResultViewModels)
                {
                    page.IsEnabled = newValue;
                }

                if (CurrentPage != null)
                {
                    CurrentPage.IsEnabled = newValue;
                }
            }
            else
            {
                CurrentPage.IsEnabled = newValue;
            }
        }


        #region Data

        private Inspection _inspection = null;
        private InspectionResult _inspectionResult = null;
        private int _questionResultId;
        private int _choiceResultId;
        private bool _isSubInspection;

        /// <summary>
        /// Assigning the definition refreshes InspectionName, which in turn sets the page title.
        /// </summary>
        public Inspection Inspection
        {
            get => _inspection;
            set => SetProperty(ref _inspection, value, onChanged: OnInspectionChanged);
        }
        /// <summary>
        /// A null inspection, or a null or empty name, gives an empty name.
        /// </summary>
        private void OnInspectionChanged(Inspection newValue)
        {
            InspectionName = newValue != null && !string.IsNullOrEmpty(newValue.InspectionName) ? newValue.InspectionName : string.Empty;
        }

        private string _inspectionName = string.Empty;
        public string InspectionName
        {
            get => _inspectionName;
            set => SetProperty(ref _inspectionName, value, onChanged: OnInspectionNameChanged);
        }
        /// <summary>
        /// A completed inspection gets the localized read-only suffix; IsCompleted must already be
        /// set for the suffix to appear, and OnIsCompletedChanged adds it when completion happens
        /// later.
        /// </summary>
        private void OnInspectionNameChanged(string newValue)
        {
            if (IsCompleted)
            {
                SetTitle($"{newValue} - {LLR.Instance.ReadOnly}");
            }
            else
            {
                SetTitle(newValue);
            }
        }

        public InspectionResult CurrentInspectionResult
        {
            get => _inspectionResult;
            set => SetProperty(ref _inspectionResult, value, onChanged: OnInspectionResultChanged);
        }
        /// <summary>
        /// Copies the result's completion fields and sub-inspection links into the bound
        /// properties, each of which has its own side effects, including database writes for the
        /// completion fields. A null result resets all four: both ids to 0 and both completion
        /// fields to null.
        /// </summary>
        private void OnInspectionResultChanged(InspectionResult newValue)
        {
            CompletedDateTime = newValue?.CompletedDateTime;
            CompletedTechId = newValue?.CompletedTechId;
            QuestionResultId = newValue?.InspectionQuestionResultId ?? 0;
            ChoiceResultId = newValue?.InspectionQuestionChoiceResultId ?? 0;
        }

        public int QuestionResultId
        {
            get => _questionResultId;
            set => SetProperty(ref _questionResultId, value, onChanged: OnQuestionResultIdChanged);
        }
        /// <summary>
        /// A result counts as a sub-inspection only when both the question result id and the choice
        /// result id are non-zero; for example 12 and 0 gives false, while 12 and 7 gives true. The
        /// same test runs from either setter, so the order in which they are assigned does not
        /// matter.
        /// </summary>
        private void OnQuestionResultIdChanged(int newValue)
        {
            IsSubInspection = newValue != 0 && ChoiceResultId != 0;
        }

        public int ChoiceResultId
        {
            get => _choiceResultId;
            set => SetProperty(ref _choiceResultId, value, onChanged: OnChoiceResultIdChanged);
        }
        private void OnChoiceResultIdChanged(int newValue)
        {
            IsSubInspection = QuestionResultId != 0 && newValue != 0;
        }

        public bool IsSubInspection
        {
            get => _isSubInspection;
            set => SetProperty(ref _isSubInspection, value, onChanged: OnIsSubInspectionChanged);
        }
        /// <summary>
        /// Sub-inspections are completed through their master, so their own Complete button is
        /// hidden.
        /// </summary>
        private void OnIsSubInspectionChanged(bool newValue)
        {
            CompleteVisible = !newValue;
        }


        private int? _completedTechId = null;
        public int? CompletedTechId
        {
            get => _completedTechId;
            set => SetProperty(ref _completedTechId, value, onChanged: OnCompletedTechIdChanged);
        }
        private void OnCompletedTechIdChanged(int? newValue)
        {
            AsyncHelper.RunAsync(OnCompletedTechIdChangedAsync, newValue);
        }

        /// <summary>
        /// Mirrors the value onto the current result and writes only that column with a
        /// parameterized UPDATE; it reads CurrentInspectionResult, so it relies on that being set.
        /// Because OnInspectionResultChanged assigns this property, loading a result writes its
        /// tech id back to the row.
        /// </summary>
        private async Task OnCompletedTechIdChangedAsync(int? newValue)
        {
            CurrentInspectionResult.CompletedTechId = newValue;

            var sqlStr = "UPDATE InspectionResult SET CompletedTechId = ? WHERE Id = ?";
            await DM.CDB.ExecuteAsync(sqlStr, newValue, CurrentInspectionResult.Id);
        }
        private void OnCompletedTechIdChanging(int? oldValue, int? newValue)
        {
            AsyncHelper.RunAsync(OnCompletedTechIdChangingAsync, oldValue, newValue);
        }

        private async Task OnCompletedTechIdChangingAsync(int? oldValue, int? newValue)
        {
            CurrentInspectionResult.Id = await DM.CDB.TranslateId("InspectionResult", CurrentInspectionResult.Id);
            if (Initialized && CurrentInspectionResult.Id > 0)
            {
                await DM.CDB.SaveLocalChangeAsync(
                    new LocalChange
                    {
                        EntityId = CurrentInspectionResult.Id,
                        EntityType = "InspectionResult",
                        EntityField = "CompletedTechId",
                        ValueType = EntityHelpers.GetValueType("InspectionResult", "CompletedTechId"),
                        OldValue = oldValue == null ? null : oldValue.ToString(),
                        NewValue = newValue == null ? null : newValue.ToString()
                    });
            }
        }

        private DateTime? _completedDateTime = null;
        public DateTime? CompletedDateTime
        {
            get => _completedDateTime;
            set => SetProperty(ref _completedDateTime, value, onChanged: OnCompletedDateTimeChanged);
        }
        private void OnCompletedDateTimeChanged(DateTime? newValue)
        {
            AsyncHelper.RunAsync(OnCompletedDateTimeChangedAsync, newValue);
        }

        /// <summary>
        /// Besides writing the column, this decides IsCompleted: a date being present, or a locked
        /// screen, gives true, so opening a result that already has a completion date shows it
        /// read-only.
        /// </summary>
        private async Task OnCompletedDateTimeChangedAsync(DateTime? newValue)
        {
            CurrentInspectionResult.CompletedDateTime = newValue;
            IsCompleted = newValue.HasValue || _isLocked;

            var sqlStr = "UPDATE InspectionResult SET CompletedDateTime = ? WHERE Id = ?";
            await DM.CDB.ExecuteAsync(sqlStr, newValue, CurrentInspectionResult.Id);
        }
        private void OnCompletedDateTimeChanging(DateTime? oldValue, DateTime? newValue)
        {
            AsyncHelper.RunAsync(OnCompletedDateTimeChangingAsync, oldValue, newValue);
        }

        private async Task OnCompletedDateTimeChangingAsync(DateTime? oldValue, DateTime? newValue)
        {
            CurrentInspectionResult.Id = await DM.CDB.TranslateId("InspectionResult", CurrentInspectionResult.Id);
            if (Initialized && CurrentInspectionResult.Id > 0)
            {
                await DM.CDB.SaveLocalChangeAsync(
                    new LocalChange
                    {
                        EntityId = CurrentInspectionResult.Id,
                        EntityType = "InspectionResult",
                        EntityField = "CompletedDateTime",
                        ValueType = EntityHelpers.GetValueType("InspectionResult", "CompletedDateTime"),
                        OldValue = oldValue.ToStringForRequest(),
                        NewValue = newValue.ToStringForRequest()
                    });
            }
        }


        public string CollapseButtonText { get; set; }

        private ICommand _collapseCommand;
        /// <summary>
        /// Toggles the collapsed state of every section on the shown page; with no current page
        /// only the flag flips.
        /// </summary>
        public ICommand CollapseCommand =>
            _collapseCommand ?? (_collapseCommand = new Command(CollapseSections));


        private bool sectionsCollapsed;
        public bool SectionsCollapsed
        {
            get { return sectionsCollapsed; }
            set
            {
                SetProperty(ref sectionsCollapsed, value);
            }
        }



        /// <summary>
        /// Reads the state from CurrentPage, so callers must make sure it is not null; the answer
        /// is also stored in SectionsCollapsed.
        /// </summary>
        private bool AreAllSectionsAreCollapsed()
        {
            SectionsCollapsed = CurrentPage.AreAllSectionsCollapsed();
            return SectionsCollapsed;
        }

        private void CollapseSections()
        {
            SectionsCollapsed = !SectionsCollapsed;

            CurrentPage?.CollapseSections(SectionsCollapsed);
        }


        /// <summary>
        /// False in preview mode; CompleteVisible reads it on every get, so a preview never shows
        /// the Complete button.
        /// </summary>
        private bool _canDisplayCompleteButton;
        public bool CanDisplayCompleteButton
        {
            get { return _canDisplayCompleteButton; }
            set { SetProperty(ref _canDisplayCompleteButton, value); }
        }

        private bool _isCompleted;
        public bool IsCompleted
        {
            get => _isCompleted;
            set => SetProperty(ref _isCompleted, value, onChanged: OnIsCompletedChanged);
        }
        /// <summary>
        /// Completion hides the Complete button and appends the read-only suffix to the title;
        /// clearing it shows the button again but leaves the title as it is.
        /// </summary>
        private void OnIsCompletedChanged(bool newValue)
        {
            CompleteVisible = !newValue;

            if (newValue)
            {
                SetTitle(InspectionName + " - " + LLR.Instance.ReadOnly);
            }
        }

        private ObservableCollection<InspectionPageResultViewModel> _pageResultViewModels = new ObservableCollection<InspectionPageResultViewModel>();
        public ObservableCollection<InspectionPageResultViewModel> PageResultViewModels
        {
            get => _pageResultViewModels;
            set => SetProperty(ref _pageResultViewModels, value, onChanged: OnPageResultViewModelsChanged);
        }
        /// <summary>
        /// Old layout only: page labels come from the prebuilt page view models, and the page
        /// picker is enabled only with two or more pages. The new layout takes its labels from
        /// AllPageResults instead.
        /// </summary>
        private void OnPageResultViewModelsChanged(ObservableCollection<InspectionPageResultViewModel> newValue)
        {
            if (!SettingsAbstraction.Instance.MobileEnableNewInspection)
            {
                PageLabels = newValue != null && newValue.Any() ? newValue.Select(pr => pr.PageLabel).ToList() : new List<string>();
                PagePickerEnabled = (newValue != null && newValue.Count >= 2) ? true : false;
            }

        }

        private InspectionPageResultViewModel _currentPage;
        public InspectionPageResultViewModel CurrentPage
        {
            get => _currentPage;
            set => SetProperty(ref _currentPage, value, onChanged: OnCurrentPageChanged);
        }
        /// <summary>
        /// Keeps the collapse toggle in step with the new page; no page means not collapsed.
        /// </summary>
        private void OnCurrentPageChanged(InspectionPageResultViewModel newValue)
        {
            SectionsCollapsed = CurrentPage?.AreAllSectionsCollapsed() ?? false;
        }

        private string _currentPageTitle = string.Empty;
        public string CurrentPageTitle
        {
            get => _currentPageTitle;
            set => SetProperty(ref _currentPageTitle, value);
        }

        private AsyncRelayCommand _noteCommand;
        public ICommand NoteCommand =>
            _noteCommand ?? (_noteCommand = new AsyncRelayCommand(ExecuteNoteCommandAsync));

        /// <summary>
        /// Opens a separate page built for the current page view model, without animation.
        /// </summary>
        private async Task ExecuteNoteCommandAsync(CancellationToken token = default)
        {
            await FormsNavigator.Instance.PushPageAsync(ViewFactory.CreatePage<InspectionPageResultViewModel>(_currentPage), false);
        }

        /// <summary>
        /// Holds the outcome of the last IsPageValid or IsPageValidAsync call; it stays true until
        /// one of them runs.
        /// </summary>
        public bool IsCurrentPageValid { get; protected set; } = true;

        private int _currentPageIndex = -1;
        public int CurrentPageIndex
        {
            get => _currentPageIndex;
            set => SetProperty(ref _currentPageIndex, value, onChanged: OnCurrentPageIndexChanged);
        }
        /// <summary>
        /// Async void because it runs from a property setter; in the new layout it awaits building
        /// a fresh page view model from the cached lists on every index change. Index -1 clears the
        /// page and the title and hides both arrows. With three pages, index 0 shows only the right
        /// arrow, 1 shows both, and 2 shows only the left arrow because 2 is not below 3 - 1. The
        /// title is read from PageLabels at the same index.
        /// </summary>
        private async void OnCurrentPageIndexChanged(int newValue)
        {
            CurrentPage = newValue < 0 ? null : !SettingsAbstraction.Instance.MobileEnableNewInspection ? PageResultViewModels[newValue] : await createInspectionPageResult(AllPageResults[newValue]);
            CurrentPageTitle = newValue < 0 ? string.Empty : PageLabels[newValue];
            PageLeftVisible = newValue == -1 ? false : newValue > 0;
            PageRightVisible = newValue == -1 ? false : newValue < (!SettingsAbstraction.Instance.MobileEnableNewInspection ? PageResultViewModels.Count - 1 : AllPageResults.Count - 1);
            PagePickerEnabled = PageResultViewModels != null && (!SettingsAbstraction.Instance.MobileEnableNewInspection ? PageResultViewModels.Count >= 2 : AllPageResults.Count >= 2);
        }


        public bool _pagePickerEnabled;
        public bool PagePickerEnabled
        {
            get => _pagePickerEnabled;
            set => SetProperty(ref _pagePickerEnabled, value);
        }


        private List<string> _pageLabels = new List<string>();
        public List<string> PageLabels
        {
            get => _pageLabels;
            set => SetProperty(ref _pageLabels, value, onChanged: OnPageLabelsChanged);
        }
        private void OnPageLabelsChanged(List<string> newValue)
        {
            // Passes the new labels and the current index to listeners so a picker can refresh its
            // items and keep its selection.
            InspectionPageListChanged?.Invoke(this, new PickerItemsChangedArgs(newValue, CurrentPageIndex));
        }
        public event EventHandler<PickerItemsChangedArgs> InspectionPageListChanged;



        private AsyncRelayCommand _completeCommand;
        public ICommand CompleteCommand =>
            _completeCommand ?? (_completeCommand = new AsyncRelayCommand(ExecuteCompleteCommandAsync));

        private bool _completeVisible = true;
        public bool CompleteVisible
        {
            // Visible only when both the display permission and the completion state allow it.
            get => CanDisplayCompleteButton && _completeVisible;
            set => SetProperty(ref _completeVisible, value);
        }

        private ICommand _pageLeftCommand;
        public ICommand PageLeftCommand =>
            _pageLeftCommand ?? (_pageLeftCommand = new Command(ExecutePageLeft));

        /// <summary>
        /// Stays on the first page rather than going below index 0.
        /// </summary>
        private void ExecutePageLeft()
        {
            if (CurrentPageIndex > 0)
            {
                CurrentPageIndex--;
            }
        }

        private bool _pageLeftVisible;
        public bool PageLeftVisible
        {
            get => _pageLeftVisible;
            set => SetProperty(ref _pageLeftVisible, value, onChanged: OnPageLeftVisibleChanged);
        }
        /// <summary>
        /// The arrow is drawn in the app's blue resource color when it can be used and in the gray
        /// label color otherwise; the starting color below is gray to match the hidden starting
        /// state.
        /// </summary>
        private void OnPageLeftVisibleChanged(bool newValue)
        {
            PageLeftColor = newValue ? (Color)MobileApp.CurrentApp.Resources["ServiceProBlue"] : (Color)MobileApp.CurrentApp.Resources["ServiceProLabelGray"];
        }

        private Color _pageLeftColor = (Color)MobileApp.CurrentApp.Resources["ServiceProLabelGray"];
        public Color PageLeftColor
        {
            get => _pageLeftColor;
            set => SetProperty(ref _pageLeftColor, value);
        }

        private ICommand _pageRightCommand;
        public ICommand PageRightCommand =>
            _pageRightCommand ?? (_pageRightCommand = new Command(ExecutePageRight));

        /// <summary>
        /// The last index depends on the layout: it comes from the prebuilt page view models in the
        /// old one and from the page results in the new one. On the last page nothing happens.
        /// </summary>
        private void ExecutePageRight()
        {
            if (CurrentPageIndex < (!SettingsAbstraction.Instance.MobileEnableNewInspection ? PageResultViewModels.Count - 1 : AllPageResults.Count - 1))
            {
                CurrentPageIndex++;
            }
        }

        private bool _pageRightVisible;
        public bool PageRightVisible
        {
            get => _pageRightVisible;
            set => SetProperty(ref _pageRightVisible, value, onChanged: OnPageRightVisibleChanged);
        }
        private void OnPageRightVisibleChanged(bool newValue)
        {
            PageRightColor = newValue ? (Color)MobileApp.CurrentApp.Resources["ServiceProBlue"] : (Color)MobileApp.CurrentApp.Resources["ServiceProLabelGray"];
        }

        private Color _pageRightColor = (Color)MobileApp.CurrentApp.Resources["ServiceProLabelGray"];
        public Color PageRightColor
        {
            get => _pageRightColor;
            set => SetProperty(ref _pageRightColor, value);
        }

        #endregion




        /// <summary>
        /// Runs once per instance, and the order of steps matters: the definition is needed to
        /// create a result for an order line, the result id is needed to find page results, and
        /// question types must be loaded before questions are linked to them. Afterward the first
        /// page is selected, or -1 when there are no pages.
        /// </summary>
        public override async Task LoadData()
        {
            if (Initialized)
            {
                return;
            }

            IModelFactory factory = DependencyManager.GetService<IModelFactory>();
            _factory = factory;

            await LoadInspection(_inspectionId);
            await LoadInspectionResult(factory, _inspectionId, _inspectionResultId, _orderLineId);
            await LoadQuestionTypes();
            await LoadInspectionResultPageViewModels(factory, Inspection, CurrentInspectionResult);
            CurrentPageIndex = !SettingsAbstraction.Instance.MobileEnableNewInspection ? PageResultViewModels.Any() ? 0 : -1 : AllPageResults.Any() ? 0 : -1;
        }

        /// <summary>
        /// Looks the definition up by primary key and assigns it through the property so the title
        /// updates.
        /// </summary>
        private async Task LoadInspection(int inspectionId)
        {
            Inspection = await DM.CDB.FindAsync<Inspection>(inspectionId);
        }

        /// <summary>
        /// Reuses the stored result when the id matches a row; otherwise a new result is created,
        /// linked to the order line when a line id is given. Only the master then publishes the
        /// result id, so sub-inspections opened later point at it.
        /// </summary>
        private async Task LoadInspectionResult(IModelFactory factory, int inspectionId, int inspectionResultId, int lineId)
        {
            InspectionResult existingResult = await DM.CDB.GetByIdAsync<InspectionResult>(inspectionResultId);
            CurrentInspectionResult = existingResult;
            if (CurrentInspectionResult == null)
            {
                if (lineId != 0)
                {
                    CurrentInspectionResult = await CreateInspectionResult(factory, Inspection.Id, lineId);
                }
                else
                {
                    CurrentInspectionResult = await CreateInspectionResult(factory, inspectionId);
                }
            }

            if (_isMaster)
            {
                _masterInspectionResultId = CurrentInspectionResult.Id;
            }
        }

        /// <summary>
        /// Creates a top-level result that is its own master: MasterInspectionResultId takes the
        /// new result's own Id, so the completion query by master id later finds it. In preview
        /// mode the row is built in memory and not inserted.
        /// </summary>
        public async Task<InspectionResult> CreateInspectionResult(IModelFactory factory, int inspectionId)
        {
            InspectionResult inspectionResult = factory.CreateNew<InspectionResult>(-1, true);
            inspectionResult.InspectionId = inspectionId;
            inspectionResult.MasterInspectionResultId = inspectionResult.Id;

            if (!_isPreview)
            {
                await DM.CDB.InsertOrReplaceAsync(inspectionResult);
            }

            return inspectionResult;
        }

        /// <summary>
        /// After creating the result, points the order line at it with a parameterized UPDATE; this
        /// UPDATE runs in preview mode as well.
        /// </summary>
        public async Task<InspectionResult> CreateInspectionResult(IModelFactory factory, int inspectionId, int lineId)
        {
            InspectionResult inspectionResult = await CreateInspectionResult(factory, inspectionId);

            await DM.CDB.ExecuteAsync(
                "UPDATE OrderLine SET InspectionResultId = ? WHERE Id = ?",
                inspectionResult.Id,
                lineId);

            return inspectionResult;
        }

        /// <summary>
        /// Static so that choice view models can create a sub-inspection result without an instance
        /// of this class. The new result records the question result and choice result that opened
        /// it, the question result's inspection result as its parent, and the static master id, so
        /// the master's completion query picks it up. The choice result id makes IsSubInspection
        /// true when the result is shown later.
        /// </summary>
        public static async Task<InspectionResult> CreateNewSubInspectionResult(IModelFactory factory, int inspectionId, InspectionQuestionResult questionResult, int questionChoiceResultId)
        {
            InspectionResult inspectionResult = factory.CreateNew<InspectionResult>(-1, true);
            inspectionResult.InspectionId = inspectionId;
            inspectionResult.InspectionQuestionResultId = questionResult.Id;
            inspectionResult.ParentInspectionResultId = questionResult.InspectionResultId;
            inspectionResult.MasterInspectionResultId = _masterInspectionResultId;
            inspectionResult.InspectionQuestionChoiceResultId = questionChoiceResultId;

            if (!_isPreview)
            {
                await DM.CDB.InsertOrReplaceAsync(inspectionResult);
            }

            return inspectionResult;
        }

        /// <summary>
        /// Builds one unsaved page result per page id, each linked to the inspection result, then
        /// inserts them together unless in preview mode. The returned list keeps the order of
        /// pageIds.
        /// </summary>
        private static async Task<List<InspectionPageResult>> CreateInspectionPageResults(IModelFactory factory, int inspectionResultId, IEnumerable<int> pageIds)
        {
            List<InspectionPageResult> pageResults = new List<InspectionPageResult>();
            foreach (int pageId in pageIds)
            {
                InspectionPageResult pageResult = factory.CreateNew<InspectionPageResult>(-1, true);
                pageResult.InspectionPageId = pageId;
                pageResult.InspectionResultId = inspectionResultId;
                pageResult.Added = false;

                pageResults.Add(pageResult);
            }
            if (!_isPreview)
            {
                await DM.CDB.InsertOrReplaceAllAsync(pageResults);
            }

            return pageResults;
        }

        /// <summary>
        /// Builds one section result for each section whose page matches a page result; for
        /// example, two page results whose pages have three sections and one section give four
        /// section results. The section definition is attached so that later sorting by section
        /// order needs no further lookup.
        /// </summary>
        private static async Task<List<InspectionSectionResult>> CreateInspectionSectionResults(IModelFactory factory, List<InspectionPageResult> pageResults, List<InspectionSection> sections)
        {
            List<InspectionSectionResult> sectionResults = new List<InspectionSectionResult>();
            foreach (InspectionPageResult pageResult in pageResults)
            {
                foreach (InspectionSection section in sections.Where(x => x.InspectionPageId == pageResult.InspectionPageId).ToList())
                {
                    InspectionSectionResult sectionResult = factory.CreateNew<InspectionSectionResult>(-1, true);
                    sectionResult.InspectionPageResultId = pageResult.Id;
                    sectionResult.InspectionSectionId = section.Id;
                    sectionResult.Added = false;
                    sectionResult.InspectionSection = section;

                    sectionResults.Add(sectionResult);

                }
            }

            if (!_isPreview)
            {
                await DM.CDB.InsertOrReplaceAllAsync(sectionResults);
            }
            
            return sectionResults;
        }

        /// <summary>
        /// Builds one question result for each question in each section result's section, linked
        /// both to the section result and, through resultId, directly to the inspection result. The
        /// preview flag and the question definition are set on each, and the batch is inserted
        /// unless in preview mode.
        /// </summary>
        private static async Task<List<InspectionQuestionResult>> CreateInspectionQuestionResults(IModelFactory factory, List<InspectionSectionResult> sectionResults, int resultId, List<InspectionQuestion> questions)
        {
            List<InspectionQuestionResult> questionResults = new List<InspectionQuestionResult>();
            foreach (InspectionSectionResult sectionResult in sectionResults)
            {
                foreach (InspectionQuestion question in questions.Where(x => x.InspectionSectionId == sectionResult.InspectionSectionId).ToList())
                {
                    InspectionQuestionResult questionResult = factory.CreateNew<InspectionQuestionResult>(-1, true);
                    questionResult.InspectionSectionResultId = sectionResult.Id;
                    questionResult.InspectionResultId = resultId;
                    questionResult.InspectionQuestionId = question.Id;
                    questionResult.Added = false;
                    questionResult.IsPreview = _isPreview;
                    questionResult.InspectionQuestion = question;

                    questionResults.Add(questionResult);
                }
            }

            if (!_isPreview)
            {
                await DM.CDB.InsertOrReplaceAllAsync(questionResults);
            }

            return questionResults;
        }

        /// <summary>
        /// Fills gaps rather than building a full set: for each choice, every question using that
        /// choice's list gets a choice result for its question result, unless one already exists
        /// for that choice and question result pair. A question whose list has three choices and
        /// that already has two choice results gets one new, unselected result. A question with no
        /// question result is passed over. New rows are saved unless in preview mode, and the
        /// returned list joins the new and existing results.
        /// </summary>
        private static async Task<List<InspectionQuestionChoiceResult>> CreateInspectionQuestionChoiceResults(IModelFactory factory, List<InspectionQuestionResult> questionResults, List<InspectionQuestion> questions, List<InspectionQuestionChoice> choices, List<InspectionQuestionChoiceResult> choiceResults)
        {
            List<InspectionQuestionChoiceResult> newChoiceResults = new List<InspectionQuestionChoiceResult>();
            foreach (InspectionQuestionChoice choice in choices)
            {
                foreach (InspectionQuestion question in questions.Where(iq => iq.InspectionQuestionChoiceListId == choice.InspectionQuestionChoiceListId).ToList())
                {
                    InspectionQuestionResult questionResult = questionResults.FirstOrDefault(iqr => iqr.InspectionQuestionId == question.Id);

                    if (questionResult != null
                        && choiceResults.FirstOrDefault(x => x.InspectionQuestionChoiceId == choice.Id && x.InspectionQuestionResultId == questionResult.Id) == null)
                    {
                        InspectionQuestionChoiceResult choiceResult = factory.CreateNew<InspectionQuestionChoiceResult>(-1, true);
                        choiceResult.Selected = false;
                        choiceResult.InspectionQuestionResultId = questionResult.Id;
                        choiceResult.InspectionQuestionChoiceId = choice.Id;
                        choiceResult.IsPreview = _isPreview;

                        newChoiceResults.Add(choiceResult);
                    }
                }
            }

            if (!_isPreview)
            {
                await DM.CDB.InsertOrReplaceAllAsync(newChoiceResults);
            }

            return newChoiceResults.Union(choiceResults).ToList();
        }

        /// <summary>
        /// Reloaded on every LoadData and shared through the static property, so all instances see
        /// the latest table.
        /// </summary>
        private async Task LoadQuestionTypes()
        {
            QuestionTypes = await DM.CDB.Table<QuestionType>().ToListAsync();
        }

        /// <summary>
        /// The all-prefixed lists cache the whole inspection tree, loaded once by
        /// LoadInspectionResultPageViewModels; page view models and the review builder take slices
        /// of them instead of querying again.
        /// </summary>
        private List<InspectionPage> allPages { get; set; }
        private List<int> allPagesIds { get; set; }
        private List<InspectionSection> allSections { get; set; }
        private List<InspectionSectionResult> allSectionResults { get; set; }
        private List<InspectionQuestion> allQuestions { get; set; }
        private List<InspectionQuestionResult> allQuestionResults { get; set; }
        private List<InspectionQuestionChoiceList> allChoiceLists { get; set; }
        private List<InspectionQuestionChoice> allChoices { get; set; }
        private List<InspectionQuestionChoiceResult> allChoiceResults { get; set; }
        private List<Attachment> allAttachments { get; set; }

        /// <summary>
        /// Page results in page order; in the new layout this list, not PageResultViewModels,
        /// drives labels, paging bounds and page building.
        /// </summary>
        private List<InspectionPageResult> _allPageResults = new List<InspectionPageResult>();
        private List<InspectionPageResult> AllPageResults
        {
            get => _allPageResults;
            set => SetProperty(ref _allPageResults, value, onChanged: OnAllPageResultChanged);
        }
        /// <summary>
        /// New layout only: labels are taken from page results that have a linked page definition,
        /// and the picker needs two or more page results.
        /// </summary>
        private void OnAllPageResultChanged(List<InspectionPageResult> newValue)
        {
            if (SettingsAbstraction.Instance.MobileEnableNewInspection)
            {
                PageLabels = newValue != null && newValue.Any() ? newValue.WhereSelect(pr => pr.InspectionPage != null, pr => pr.InspectionPage.PageLabel).ToList() : new List<string>();
                PagePickerEnabled = (newValue != null && newValue.Count >= 2) ? true : false;
            }

        }


        /// <summary>
        /// Loads and links the tree level by level: pages, page results, sections, section results,
        /// questions, question results, choice lists, choices, choice results and attachments. Each
        /// level's ids feed the next query, and definitions are attached to the results so that
        /// sorting and the unfinished-question checks can read SortOrder, Required and QuestionType
        /// without more queries.
        /// </summary>
        private async Task LoadInspectionResultPageViewModels(IModelFactory factory, Inspection inspection, InspectionResult inspectionResult)
        {
            this.allPages = await LoadInspectionPages(inspection.Id);

            this.allPagesIds = this.allPages.Select(ap => ap.Id).ToList();

            // AllPageResults is assigned twice, first for linking and again after sorting, so its
            // change handler refreshes the labels in their final order.
            this.AllPageResults = await LoadInspectionPageResults(factory, inspectionResult.Id, allPagesIds);
            foreach (InspectionPageResult page in this.AllPageResults)
            {
                page.InspectionPage = this.allPages.FirstOrDefault(x => x.Id == page.InspectionPageId);
            }
            // Sorting by page SortOrder and then by Added, with false before true, puts pages from
            // the definition ahead of added ones at the same sort position; a result with no page
            // sorts as 0.
            this.AllPageResults = this.AllPageResults.OrderBy(pr => pr.InspectionPage?.SortOrder ?? 0).ThenBy(pr => pr.Added == true).ToList();

            this.allSections = await InspectionPageResultViewModel.LoadInspectionSections(allPagesIds);
            foreach (InspectionSection section in this.allSections)
            {
                section.InspectionPage = this.allPages.FirstOrDefault(x => x.Id == section.InspectionPageId);
            }

            this.allSectionResults = await LoadInspectionSectionResults(factory, this.AllPageResults, this.allSections);
            this.allSectionResults = this.allSectionResults.OrderBy(sr => sr.InspectionSection?.SortOrder ?? 0).ThenBy(sr => sr.Added == true).ToList();

            this.allQuestions = await InspectionSectionResultViewModel.LoadInspectionQuestions(this.allSections.Select(x => x.Id));
            foreach (InspectionQuestion question in this.allQuestions)
            {
                question.InspectionSection = this.allSections.FirstOrDefault(x => x.Id == question.InspectionSectionId);
                // Needs QuestionTypes loaded first; a type id with no match leaves QuestionType
                // null.
                question.QuestionType = QuestionTypes.FirstOrDefault(x => x.Id == question.QuestionTypeId);
            }

            this.allQuestionResults = await LoadInspectionQuestionResults(factory, inspectionResult.Id, this.allSectionResults, this.allQuestions);
            this.allQuestionResults = this.allQuestionResults.OrderBy(qr => qr.InspectionQuestion?.SortOrder ?? 0).ThenBy(qr => qr.Added == true).ToList();

            this.allChoiceLists = await InspectionSectionResultViewModel.LoadInspectionQuestionChoiceLists(this.allQuestions);
            this.allChoices = await InspectionSectionResultViewModel.LoadInspectionQuestionChoices(this.allQuestions);

            this.allChoiceResults = await LoadInspectionQuestionChoiceResults(factory, this.allQuestionResults, this.allQuestions, this.allChoices);
            // Choice results are ordered by their choice's SortOrder, and a null SortOrder sorts
            // as 0.
            this.allChoiceResults = this.allChoiceResults.OrderBy(cr => this.allChoices.FirstOrDefault(c => c.Id == cr.InspectionQuestionChoiceId).SortOrder ?? 0).ToList();

            this.allAttachments = await InspectionSectionResultViewModel.LoadAttachments(allQuestionResults);

            // Only the old layout builds every page view model here; the new one builds them in
            // OnCurrentPageIndexChanged when a page is selected.
            if (!SettingsAbstraction.Instance.MobileEnableNewInspection)
            {
                List<InspectionPageResultViewModel> temp = new List<InspectionPageResultViewModel>();
                foreach (InspectionPageResult pageResult in this.AllPageResults)
                {
                    InspectionPageResultViewModel t = await createInspectionPageResult(pageResult);
                    temp.Add(t);
                    // The collection is replaced after each page is built, so labels and the
                    // picker update as pages accumulate; the last replacement holds every page.
                    PageResultViewModels = new ObservableCollection<InspectionPageResultViewModel>(temp);
                }
            }
        }

        /// <summary>
        /// Builds one page view model by slicing the cached lists: the page's sections and section
        /// results, the questions in those sections, the question results in those section results,
        /// their choice results, and the choice lists and choices used by the page's questions. The
        /// page is editable only if the inspection is not completed at the moment it is built.
        /// </summary>
        private async Task<InspectionPageResultViewModel> createInspectionPageResult(InspectionPageResult pageResult)
        {
            bool completed = this.IsCompleted;

            InspectionPage page = this.allPages.FirstOrDefault(x => x.Id == pageResult.InspectionPageId);
            List<InspectionSectionResult> pageSectionResults = this.allSectionResults.Where(s => s.InspectionPageResultId == pageResult.Id).ToList();
            List<InspectionSection> pageSections = this.allSections.Where(s => s.InspectionPageId == page.Id).ToList();

            List<int> pageSectionIds = pageSections.Select(x => x.Id).ToList();
            List<InspectionQuestion> pageQuestions = this.allQuestions.Where(q => pageSectionIds.Contains(q.InspectionSectionId.GetValueOrDefault())).ToList();

            List<int> pageSectionResultsIds = pageSectionResults.Select(psr => psr.Id).ToList();
            List<InspectionQuestionResult> pageQuestionResults = this.allQuestionResults.Where(qr => pageSectionResultsIds.Contains(qr.InspectionSectionResultId.GetValueOrDefault())).ToList();

            List<int> pageQuestionResultsIds = pageQuestionResults.Select(pqr => pqr.Id).ToList();
            List<InspectionQuestionChoiceResult> pageChoiceResults = this.allChoiceResults.Where(cr => pageQuestionResultsIds.Contains(cr.InspectionQuestionResultId.GetValueOrDefault())).ToList();

            List<int> pageQuestionListIds = pageQuestions.WhereSelect(x => x.InspectionQuestionChoiceListId != null, x => x.InspectionQuestionChoiceListId.Value).ToList();
            List<InspectionQuestionChoiceList> pageChoiceLists = this.allChoiceLists.Where(l => pageQuestionListIds.Contains(l.Id)).ToList();
            List<InspectionQuestionChoice> pageChoices = this.allChoices.Where(c => c.InspectionQuestionChoiceListId != null && pageQuestionListIds.Contains(c.InspectionQuestionChoiceListId.Value)).ToList();

            // Each attachment id is passed through TranslateId and written back before the
            // attachment query, so both the query and the page view model use the translated ids.
            foreach (InspectionQuestionResult questionResult in pageQuestionResults)
            {
                if (questionResult.AttachmentId != null)
                {
                    questionResult.AttachmentId = await DM.CDB.TranslateId("Attachment", questionResult.AttachmentId.Value);
                }
            }

            List<int> attachmentIds = pageQuestionResults.WhereSelect(x => x.AttachmentId != null, x => x.AttachmentId.Value).ToList();
            List<Attachment> pageAttachments = await DM.CDB.QueryAsync<Attachment>($"SELECT * FROM Attachment WHERE Id IN ({string.Join(", ", attachmentIds)})");

            return new InspectionPageResultViewModel(page, pageResult, pageSections, pageSectionResults, pageQuestions, pageQuestionResults, pageChoiceLists, pageChoices, pageChoiceResults, pageAttachments, !completed, this.AppSettings);
        }

        /// <summary>
        /// Quickly checks if the page is currently valid
        /// </summary>
        /// <returns>True if the page is valid</returns>
        public bool IsPageValid()
        {
            // Checks every prebuilt page view model, not only the one shown: a question fails when
            // it is a choice-list question showing invalid, or a required question showing
            // required. The result is also stored in IsCurrentPageValid.
            IEnumerable<InspectionQuestionResultViewModel> allQuestions = this.PageResultViewModels.SelectMany(x => x.GetAllCellsFromSections());
            List<InspectionQuestionResultViewModel> invalidIQRVMs = new List<InspectionQuestionResultViewModel>();
            invalidIQRVMs = allQuestions.Where(x => ((x is ChoiceListQuestionViewModel) && x.ShowInvalid) || (x.Required && x.ShowRequired)).ToList();

            return IsCurrentPageValid = !invalidIQRVMs.Any();
        }

        /// <summary>
        /// Drills down into the sub-inspections contained in the page and finds any invalid questions
        /// </summary>
        /// <param name="factory">The factory to create new sub-inspection results (if needed) with</param>
        /// <returns>True if the page is valid</returns>
        public async Task<bool> IsPageValidAsync(IModelFactory factory, bool shouldDrillDown = false)
        {
            IEnumerable<InspectionQuestionResultViewModel> allQuestions = this.PageResultViewModels.SelectMany(x => x.GetAllCellsFromSections());
            List<InspectionQuestionResultViewModel> invalidIQRVMs = new List<InspectionQuestionResultViewModel>();

            // The master, or a caller that asks for it, drills down: choice-list questions that
            // are not invalid themselves are scanned through their selected sub-inspections. Other
            // instances use the same shallow test as IsPageValid.
            if (_isMaster | shouldDrillDown)
            {
                foreach (var q in allQuestions)
                {
                    if (q is ChoiceListQuestionViewModel)
                    {
                        if (q.ShowInvalid)
                        {
                            invalidIQRVMs.Add(q);
                        }
                        else
                        {
                            // Each scan collects into a fresh list, which is then merged into the
                            // invalid list.
                            var a = new List<InspectionQuestionResultViewModel>();
                            await ScanCLQVM(factory, q as ChoiceListQuestionViewModel, a);
                            invalidIQRVMs.AddRange(a);
                        }
                    }
                    else
                    {
                        if (q.Required && q.ShowRequired)
                        {
                            invalidIQRVMs.Add(q);
                        }
                    }
                }
            }
            else
            {
                invalidIQRVMs = allQuestions.Where(x => ((x is ChoiceListQuestionViewModel) && x.ShowInvalid) || (x.Required && x.ShowRequired)).ToList();
            }

            return IsCurrentPageValid = !invalidIQRVMs.Any();
        }

        /// <summary>
        /// Walks sub-inspections depth first: for each selected choice that has a sub-inspection,
        /// its view model is loaded if needed and each of its questions is checked. Nested
        /// choice-list questions recurse, and other questions are added when they are required and
        /// showing required. Findings are appended to identifiedQuestions, which is also returned,
        /// so one list can be passed through the whole recursion.
        /// </summary>
        public async Task<List<InspectionQuestionResultViewModel>> ScanCLQVM(IModelFactory factory, ChoiceListQuestionViewModel question, List<InspectionQuestionResultViewModel> identifiedQuestions)
        {
            var cList = question.QuestionChoices.Where(x => x.HasSubInspection && x.Selected);
            foreach (var choice in cList)
            {
                if (choice.SubInspectionResultViewModel == null)
                {
                    await choice.LoadSubinspectionResult(factory, true);
                }

                var allQuestions = choice.SubInspectionResultViewModel.PageResultViewModels.SelectMany(x => x.GetAllCellsFromSections());

                foreach (var q in allQuestions)
                {
                    if (q is ChoiceListQuestionViewModel)
                    {
                        await ScanCLQVM(factory, q as ChoiceListQuestionViewModel, identifiedQuestions);
                    }
                    else
                    {
                        if (q.Required && q.ShowRequired)
                        {
                            identifiedQuestions.Add(q);
                        }
                    }
                }
            }

            return identifiedQuestions;
        }

        /// <summary>
        /// Pages of the inspection in SortOrder.
        /// </summary>
        public static Task<List<InspectionPage>> LoadInspectionPages(int inspectionId)
        {
            return DM.CDB.Table<InspectionPage>().Where(ip => ip.InspectionId == inspectionId).OrderBy(ip => ip.SortOrder).ToListAsync();
        }

        /// <summary>
        /// Finds the page results for this inspection result and these page ids; a full set is
        /// created only when none exist. When some exist, missing ones are not added here, and each
        /// existing one is run through TranslateIdAsync concurrently.
        /// </summary>
        public static async Task<List<InspectionPageResult>> LoadInspectionPageResults(IModelFactory factory, int inspectionResultId, List<int> inspectionPageIds)
        {
            List<InspectionPageResult> pageResults = await DM.CDB.QueryAsync<InspectionPageResult>(
                $"SELECT * FROM {nameof(InspectionPageResult)} WHERE {nameof(InspectionPageResult.InspectionResultId)} = {inspectionResultId} " +
                $"AND InspectionPageId IN ({string.Join(", ", inspectionPageIds)})");

            bool pageResultExists = pageResults.Any();

            if (!pageResultExists)
            {
                pageResults = await CreateInspectionPageResults(factory, inspectionResultId, inspectionPageIds);
            }
            else
            {
                //Ensure that no data conflicts exist with Ids. Ensure RENTADEX id and mobile id are sync'ed

                await Task.WhenAll(pageResults.Select(p => p.TranslateIdAsync()));
            }

            return pageResults;
        }

        /// <summary>
        /// Same find-or-create rule as for page results, keyed by page result ids and section ids.
        /// Existing rows get their section definitions attached here; created rows already carry
        /// them.
        /// </summary>
        public static async Task<List<InspectionSectionResult>> LoadInspectionSectionResults(IModelFactory factory, List<InspectionPageResult> pageResults, List<InspectionSection> sections)
        {
            List<InspectionSectionResult> sectionResults = await DM.CDB.QueryAsync<InspectionSectionResult>(
                $"SELECT * FROM {nameof(InspectionSectionResult)} WHERE {nameof(InspectionSectionResult.InspectionPageResultId)} IN ({string.Join(", ", pageResults.Select(pr => pr.Id))}) " +
                $"AND {nameof(InspectionSectionResult.InspectionSectionId)} IN ({string.Join(", ", sections.Select(s => s.Id))})");

            bool sectionResultExists = sectionResults.Any();
            if (!sectionResultExists)
            {
                sectionResults = await CreateInspectionSectionResults(factory, pageResults, sections);
            }
            else
            {
                //Ensure that no data conflicts exist with Ids. Ensure RENTADEX id and mobile id are sync'ed

                await Task.WhenAll(sectionResults.Select(s => s.TranslateIdAsync()));

                foreach (InspectionSectionResult sectionResult in sectionResults)
                {
                    sectionResult.InspectionSection = sections.FirstOrDefault(x => x.Id == sectionResult.InspectionSectionId);
                }
            }

            return sectionResults;
        }

        /// <summary>
        /// Same find-or-create rule, keyed by section result ids and question ids; resultId is used
        /// only when rows are created, and existing rows get their question definitions attached.
        /// </summary>
        public static async Task<List<InspectionQuestionResult>> LoadInspectionQuestionResults(IModelFactory factory, int resultId, List<InspectionSectionResult> sectionResults, List<InspectionQuestion> questions)
        {
            List<InspectionQuestionResult> questionResults = await DM.CDB.QueryAsync<InspectionQuestionResult>(
                $"SELECT * FROM {nameof(InspectionQuestionResult)} WHERE {nameof(InspectionQuestionResult.InspectionSectionResultId)} IN ({string.Join(", ", sectionResults.Select(sr => sr.Id))}) " +
                $"AND {nameof(InspectionQuestionResult.InspectionQuestionId)} IN ({string.Join(", ", questions.Select(q => q.Id))})");

            bool questionResultExists = questionResults.Any();
            if (!questionResultExists)
            {
                questionResults = await CreateInspectionQuestionResults(factory, sectionResults, resultId, questions);
            }
            else
            {
                //Ensure that no data conflicts exist with Ids. Ensure RENTADEX id and mobile id are sync'ed
                await Task.WhenAll(questionResults.Select(q => q.TranslateIdAsync()));

                foreach (InspectionQuestionResult questionResult in questionResults)
                {
                    questionResult.InspectionQuestion = questions.FirstOrDefault(x => x.Id == questionResult.InspectionQuestionId);
                }
            }

            return questionResults;
        }

        /// <summary>
        /// Unlike the other levels, choice results always go through gap filling, so a question
        /// gets any missing choice results even when others already exist. Id translation then runs
        /// over the whole list, new and old.
        /// </summary>
        public static async Task<List<InspectionQuestionChoiceResult>> LoadInspectionQuestionChoiceResults(IModelFactory factory, List<InspectionQuestionResult> questionResults, List<InspectionQuestion> questions, List<InspectionQuestionChoice> choices)
        {
            List<InspectionQuestionChoiceResult> choiceResults = await DM.CDB.QueryAsync<InspectionQuestionChoiceResult>(
                $"SELECT * FROM {nameof(InspectionQuestionChoiceResult)} WHERE {nameof(InspectionQuestionChoiceResult.InspectionQuestionResultId)} IN ({string.Join(", ", questionResults.Select(qr => qr.Id))}) " +
                $"AND {nameof(InspectionQuestionChoiceResult.InspectionQuestionChoiceId)} IN ({string.Join(", ", choices.Select(c => c.Id))})");

            choiceResults = await CreateInspectionQuestionChoiceResults(factory, questionResults, questions, choices, choiceResults);

            await Task.WhenAll(choiceResults.Select(c => c.TranslateIdAsync()));

            return choiceResults;
        }

        /// <summary>
        /// Concatenates each page's unfinished questions in page order; the old completion flow
        /// shows them in this order and jumps to the first one.
        /// </summary>
        public async Task<List<InspectionQuestionResultViewModel>> GetUnfinishedQuestions(IModelFactory factory)
        {
            List<InspectionQuestionResultViewModel> questions = new List<InspectionQuestionResultViewModel>();
            foreach (InspectionPageResultViewModel pageVM in this.PageResultViewModels)
            {
                questions.AddRange(await pageVM.GetUnfinishedQuestions(factory));
            }

            return questions;
        }

        private async Task<List<InspectionResultViewModel>> GetSubInspectionResults(IModelFactory factory)
        {
            List<InspectionResultViewModel> subInspections = new List<InspectionResultViewModel>();
            foreach (InspectionPageResultViewModel pageVM in this.PageResultViewModels)
            {
                subInspections.AddRange(await pageVM.GetSubInspectionResults(factory));
            }

            return subInspections;
        }

        /// <summary>
        /// Searches depth first: this instance when one of its pages holds the question, otherwise
        /// each sub-inspection in page order, recursing into theirs; null when none of them holds
        /// it.
        /// </summary>
        public async Task<InspectionResultViewModel> FindInspectionResultWithQuestion(InspectionQuestionResultViewModel iqrvm, IModelFactory factory)
        {
            if (GetPageForQuestion(iqrvm) != null)
            {
                return this;
            }

            List<InspectionResultViewModel> subInspections = await GetSubInspectionResults(factory);
            foreach (InspectionResultViewModel irvm in subInspections)
            {
                InspectionResultViewModel foundIRVM = await irvm.FindInspectionResultWithQuestion(iqrvm, factory);
                if (foundIRVM != null)
                {
                    return foundIRVM;
                }
            }

            return null;
        }

        /// <summary>
        /// Matches on the question result's Id rather than on the view model reference, so a
        /// question reached through a different view model instance still maps to its page here.
        /// </summary>
        public InspectionPageResultViewModel GetPageForQuestion(InspectionQuestionResultViewModel iqrvm)
        {
            foreach (InspectionPageResultViewModel ipvm in this.PageResultViewModels)
            {
                if (ipvm.GetAllCellsFromSections(true).Any(c => c.CurrentIQR.Id == iqrvm.CurrentIQR.Id))
                {
                    return ipvm;
                }
            }
            return null;
        }

        /// <summary>
        /// Review rows built from the prebuilt page view models, passing this instance's
        /// IsSubInspection to each page.
        /// </summary>
        public async Task<List<InspectionResultReview>> GetAllQuestionsAndAnswers(bool isSubInspection = false)
        {
            List<InspectionResultReview> resultsForReview = new List<InspectionResultReview>();
            foreach (InspectionPageResultViewModel pageVM in this.PageResultViewModels)
            {
                resultsForReview.AddRange(await pageVM.GetAllQuestionsAndAnswers(this.IsSubInspection));
            }

            return resultsForReview;
        }

        /// <summary>
        /// Builds review rows for the new layout as a flat list indented by Depth: pages 0,
        /// sections 1, questions 2, and every row of a sub-inspection 3. The master uses the cached
        /// sections; a sub-inspection's non-deleted sections are read from the database, because
        /// the cache holds only the master's tree.
        /// </summary>
        public async Task<List<InspectionResultReview>> GetAllQuestionsAndAnswersNewPages(List<InspectionPage> pages, bool isSubInspection, int inspectionResultId)
        {
            List<InspectionResultReview> resultsForReview = new List<InspectionResultReview>();
            foreach (var page in pages)
            {
                var depth = isSubInspection ? 3 : 0;
                resultsForReview.Add(new InspectionResultReview { QuestionOrLabel = LLR.Instance.Page + ": " + page.PageLabel, Depth = depth });
                var sections = this.allSections.Where(x => x.InspectionPageId == page.Id).ToList();
                if (isSubInspection)
                {
                    sections = await DM.CDB.GetAllWhereAsync<InspectionSection>(x => x.IsDeleted == false && x.InspectionPageId == page.Id);
                }
                resultsForReview.AddRange(await GetAllQuestionsAndAnswersNewSections(sections, isSubInspection, inspectionResultId));
            }
            return resultsForReview;
        }

        public async Task<List<InspectionResultReview>> GetAllQuestionsAndAnswersNewSections(List<InspectionSection> sections, bool isSubInspection, int inspectionResultId)
        {
            List<InspectionResultReview> resultsForReview = new List<InspectionResultReview>();
            foreach (var section in sections)
            {
                var depth = isSubInspection ? 3 : 1;
                resultsForReview.Add(new InspectionResultReview { Depth = depth, QuestionOrLabel = LLR.Instance.Section + ": " + section.SectionLabel });
                var questions = this.allQuestions.Where(x => x.InspectionSectionId == section.Id).ToList();
                // For a sub-inspection the non-deleted questions of the section are read from the
                // database, since the cached questions belong to the master.
                if (isSubInspection)
                {
                    questions = await DM.CDB.GetAllWhereAsync<InspectionQuestion>(x => x.IsDeleted == false && x.InspectionSectionId == section.Id);
                }
                resultsForReview.AddRange(await GetAllQuestionsAndAnswersNewQuestions(questions, isSubInspection, inspectionResultId));
            }
            return resultsForReview;
        }

        public async Task<List<InspectionResultReview>> GetAllQuestionsAndAnswersNewQuestions(List<InspectionQuestion> questions, bool isSubInspection, int inspectionResultId)
        {
            List<InspectionResultReview> resultsForReview = new List<InspectionResultReview>();
            var inspectionResultIdToSearch = inspectionResultId;
            foreach (var question in questions)
            {
                var depth = isSubInspection ? 3 : 2;

                // The question result is matched by question and inspection result id, from the
                // database for a sub-inspection and from the cache for the master. The plain
                // answer is the result's Value, or the localized captured text when an attachment
                // is set; with no result the answer is null.
                var questionResult = isSubInspection
                    ? await DM.CDB.FindAsync<InspectionQuestionResult>(x => x.IsDeleted == false && x.InspectionQuestionId == question.Id && x.InspectionResultId == inspectionResultIdToSearch)
                    : this.allQuestionResults.Find(x => x.InspectionQuestionId == question.Id && x.InspectionResultId == inspectionResultIdToSearch);
                var answer = questionResult?.AttachmentId == null ? questionResult?.Value : LLR.Instance.Captured;

                // Questions read from the database have no linked type yet, so it is looked up in
                // the shared QuestionTypes.
                if (question.QuestionType == null)
                {
                    question.QuestionType = QuestionTypes.FirstOrDefault(x => x.Id == question.QuestionTypeId);
                }

                // Choice questions show the values of their selected choices joined with commas,
                // so choices Yes and Damaged become "Yes, Damaged", followed by the rows of each
                // non-deleted sub-inspection opened by a selected choice. With nothing selected,
                // only the label and comment are listed.
                if (ComboPickerQuestionTypes.Contains(question.QuestionType.CodeNumber))
                {
                    List<InspectionQuestionChoiceResult> selectedOptions = await DM.CDB.QueryAsync<InspectionQuestionChoiceResult>($"SELECT * FROM {nameof(InspectionQuestionChoiceResult)} WHERE {nameof(InspectionQuestionChoiceResult.Selected)} = 1 AND {nameof(InspectionQuestionChoiceResult.InspectionQuestionResultId)} = {questionResult?.Id ?? 0}");

                    if (selectedOptions?.Count > 0)
                    {
                        List<InspectionQuestionChoice> options = await DM.CDB.QueryAsync<InspectionQuestionChoice>("SELECT * FROM InspectionQuestionChoice WHERE Id IN (" + string.Join(", ", selectedOptions.Select(x => x.InspectionQuestionChoiceId)) + ")");

                        string choices = options?.Count > 0 ? string.Join(", ", options.Select(x => x.Value)) : string.Empty;

                        resultsForReview.Add(new InspectionResultReview { Depth = depth, QuestionOrLabel = $"{question.QuestionLabel}: ", Answer = choices, Comment = questionResult?.Comment });

                        foreach (var questionChoiceResult in selectedOptions)
                        {
                            var subInspection = await DM.CDB.FindAsync<InspectionResult>(x => x.IsDeleted == false && x.InspectionQuestionChoiceResultId == questionChoiceResult.Id);
                            if (subInspection != null)
                            {
                                List<InspectionPage> pages = await DM.CDB.GetAllWhereAsync<InspectionPage>(x => x.IsDeleted == false && x.InspectionId == subInspection.InspectionId);
                                resultsForReview.AddRange(await GetAllQuestionsAndAnswersNewPages(pages, true, subInspection.Id));
                            }
                        }
                    }
                    else
                    {
                        resultsForReview.Add(new InspectionResultReview { Depth = depth, QuestionOrLabel = $"{question.QuestionLabel}: ", Comment = questionResult?.Comment });
                    }
                }
                else
                {
                    resultsForReview.Add(new InspectionResultReview { Depth = depth, QuestionOrLabel = $"{question.QuestionLabel}: ", Answer = answer, Comment = questionResult?.Comment });
                }
            }

            return resultsForReview;
        }

        /// <summary>
        /// Chooses the completion flow according to the layout setting.
        /// </summary>
        private async Task ExecuteCompleteCommandAsync(CancellationToken token = default)
        {
            if (SettingsAbstraction.Instance.MobileEnableNewInspection)
            {
                await NewInspectionCompletionMethod();
            }
            else
            {
                await OldInspectionCompletionMethod();
            }
        }

        /// <summary>
        /// The old flow blocks completion while required questions remain: it lists their titles
        /// and offers to go to the first one, and on cancel, or after the jump, it returns without
        /// completing.
        /// </summary>
        private async Task OldInspectionCompletionMethod()
        {
            IModelFactory factory = DependencyManager.GetService<IModelFactory>();

            List<InspectionQuestionResultViewModel> questions =
                await this.GetUnfinishedQuestions(factory);

            if (questions.Count > 0)
            {
                string questionList = string.Join(",\n", questions.Select(q => q.Title));
                bool acceptedFix = await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileCannotCompleteInspectionUnansweredQuestions, questionList
                    , LLR.Instance.GoTo, LLR.Instance.Cancel);
                if (acceptedFix)
                {
                    InspectionQuestionResultViewModel firstQuestion = questions?.First();

                    InspectionResultViewModel irvmWithQuestion =
                        await FindInspectionResultWithQuestion(firstQuestion, factory);

                    // When the question is on this screen, the view switches pages in place;
                    // otherwise the sub-inspection holding it is set to that page and pushed as a
                    // new screen without the order header.
                    if (irvmWithQuestion == this)
                    {
                        InspectionPageResultViewModel pageForFirstQuestion = this.PageResultViewModels.FirstOrDefault(x => x.GetAllCellsFromSections().Contains(firstQuestion));
                        int pageIndexForFirstQuestion = this.PageResultViewModels.IndexOf(pageForFirstQuestion);
                        this.CurrentPageIndex = pageIndexForFirstQuestion;
                        this.CurrentPage = pageForFirstQuestion;
                    }
                    else
                    {
                        InspectionPageResultViewModel pageForFirstQuestion = irvmWithQuestion.GetPageForQuestion(firstQuestion);
                        int pageIndexForFirstQuestion = irvmWithQuestion.PageResultViewModels.IndexOf(pageForFirstQuestion);
                        irvmWithQuestion.CurrentPageIndex = pageIndexForFirstQuestion;
                        irvmWithQuestion.CurrentPage = pageForFirstQuestion;
                        irvmWithQuestion.DisplayOrderHeader = false;
                        Page irvmPage = ViewFactory.CreatePage(irvmWithQuestion);
                        await FormsNavigator.Instance.PushPageAsync(irvmPage, false);
                    }
                }

                return;
            }

            await ConfirmInspectionCompletion();
        }

        /// <summary>
        /// The new flow only warns: unanswered required questions from the master's cached results
        /// and from every nested sub-inspection are listed, and continuing completes without a
        /// second prompt. With nothing unanswered, the normal confirmation prompt runs.
        /// </summary>
        private async Task NewInspectionCompletionMethod()
        {

            // The first pass tests required attachment-type questions for a missing AttachmentId
            // and other required questions for a blank Value; the second pass applies the same
            // tests with the condition arranged the other way round. Results are turned into flat
            // records so they can be merged with the rows the sub-inspection SQL returns.
            List<InspectionQuestionAndResult> unfinishedQuestions = this.allQuestionResults.Where(x => AttachmentQuestionTypes.Contains(x.InspectionQuestion?.QuestionType?.CodeNumber) && x.InspectionQuestion?.Required == true ? !x.AttachmentId.HasValue : string.IsNullOrWhiteSpace(x.Value) && x.InspectionQuestion?.Required == true).Select(x => this.AggregateQuestionAndResultData(x)).ToList();
            unfinishedQuestions.AddRange(this.allQuestionResults.Where(x => !AttachmentQuestionTypes.Contains(x.InspectionQuestion?.QuestionType?.CodeNumber) && x.InspectionQuestion?.Required == true ? string.IsNullOrWhiteSpace(x.Value) : !x.AttachmentId.HasValue && x.InspectionQuestion?.Required == true).Select(x => this.AggregateQuestionAndResultData(x)).ToList());
            // Sorting by page, section and question order makes the master's list follow the form;
            // sub-inspection rows are appended afterward in their own query order.
            unfinishedQuestions = unfinishedQuestions.OrderBy(x => x.PageSortOrder ?? 0).ThenBy(x => x.SectionSortOrder ?? 0).ThenBy(x => x.QuestionSortOrder ?? 0).ToList();

            unfinishedQuestions.AddRange(await this.FindIncompleteQuestionsOnSubInspections(_masterInspectionResultId));

            if (unfinishedQuestions.Count > 0)
            {
                string questionList = LLR.Instance.MobileUnansweredQuestionsString + "\n" + string.Join(",\n", unfinishedQuestions.Select(q => q.QuestionLabel));

                bool confirmed = await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileConfirmInspectionComplete, questionList
                    , LLR.Instance.Continue, LLR.Instance.Cancel);

                if (confirmed)
                {
                    await this.ConfirmInspectionCompletion(true);
                    return;
                }
            }else
            {
                await this.ConfirmInspectionCompletion();
            }
        }

        /// <summary>
        /// Flattens a question result and its linked question, section and page into the record
        /// type that the sub-inspection SQL also returns; missing links leave those fields null.
        /// </summary>
        private InspectionQuestionAndResult AggregateQuestionAndResultData(InspectionQuestionResult questionResult)
        {
            return new InspectionQuestionAndResult
            {
                InspectionQuestionResultId = questionResult.Id,
                AttachmentId = questionResult.AttachmentId,
                InspectionQuestionId = questionResult.InspectionQuestionId,
                InspectionResultId = questionResult.InspectionResultId,
                InspectionSectionResultId = questionResult.InspectionSectionResultId,
                Value = questionResult.Value,
                InspectionSectionId = questionResult.InspectionQuestion?.InspectionSectionId,
                InspectionPageId = questionResult.InspectionQuestion?.InspectionSection?.InspectionPageId,
                QuestionLabel = questionResult.InspectionQuestion?.QuestionLabel,
                PageSortOrder = questionResult.InspectionQuestion?.InspectionSection?.InspectionPage?.SortOrder,
                SectionSortOrder = questionResult.InspectionQuestion?.InspectionSection?.SortOrder,
                QuestionSortOrder = questionResult.InspectionQuestion?.SortOrder,
            };
        }

        /// <summary>
        /// Recursively collects unanswered required questions from the sub-inspections under one
        /// inspection result: it finds that result's selected choice results, and for each one that
        /// has a non-deleted sub-inspection linked to it, queries that sub-inspection's required
        /// questions lacking an attachment for attachment types or a Value otherwise, then recurses
        /// into it. Rows come back ordered by page, section and question SortOrder.
        /// </summary>
        private async Task<List<InspectionQuestionAndResult>> FindIncompleteQuestionsOnSubInspections(int inspectionResultId)
        {
            List<InspectionQuestionAndResult> unfinishedQuestions = new List<InspectionQuestionAndResult>();

            var inspectionJoinString = $"INNER JOIN InspectionQuestion AS q ON qr.InspectionQuestionId = q.Id INNER JOIN InspectionSection s ON q.InspectionSectionId = s.Id INNER JOIN InspectionPage p ON s.InspectionPageId = p.Id ";
            var orderByString = $"ORDER BY p.SortOrder, s.SortOrder, q.SortOrder";
                // Renders the attachment type codes as a quoted SQL list for the IN tests below.
                var attachmentQuestionTypeString = $"('{string.Join("', '", AttachmentQuestionTypes)}')";

            var selectedQuestionChoiceResults = await DM.CDB.QueryAsync<InspectionQuestionChoiceResult>($"SELECT qcr.* FROM InspectionQuestionChoiceResult AS qcr INNER JOIN InspectionQuestionResult AS qr ON qcr.InspectionQuestionResultId = qr.Id {inspectionJoinString}" +
                           $"WHERE qcr.{nameof(InspectionQuestionChoiceResult.Selected)} = 1 AND qr.{nameof(InspectionQuestionResult.InspectionResultId)} = {inspectionResultId} {orderByString}");

            foreach (var questionChoiceResult in selectedQuestionChoiceResults)
            {
                var subInspection = await DM.CDB.FindAsync<InspectionResult>(x => x.IsDeleted == false && x.InspectionQuestionChoiceResultId == questionChoiceResult.Id);
                if (subInspection != null)
                {
                    unfinishedQuestions.AddRange(await DM.CDB.QueryAsync<InspectionQuestionAndResult>("SELECT qr.Id AS InspectionQuestionResultId, qr.AttachmentId, qr.InspectionQuestionId, qr.InspectionResultId, qr.InspectionSectionResultId, qr.Value, s.Id AS InspectionSectionId, p.Id AS InspectionPageId, q.QuestionLabel, p.SortOrder AS PageSortOrder, s.SortOrder AS SectionSortOrder, q.SortOrder AS QuestionSortOrder " +
                        "FROM InspectionQuestionResult AS qr " +
                        $"{inspectionJoinString}" +
                        $"INNER JOIN QuestionType AS qt ON q.QuestionTypeId = qt.Id " +
                        $"WHERE qr.{nameof(InspectionQuestionResult.InspectionResultId)} = {subInspection.Id} AND q.{nameof(InspectionQuestion.Required)} = 1 AND " +
                        $"((NOT qt.CodeNumber IN {attachmentQuestionTypeString} AND qr.Value IS NULL) OR (qt.CodeNumber IN {attachmentQuestionTypeString} AND qr.AttachmentId IS NULL)) " +
                        $"{orderByString}"));

                    unfinishedQuestions.AddRange(await this.FindIncompleteQuestionsOnSubInspections(subInspection.Id));
                }
            }

            return unfinishedQuestions;
        }

        /// <summary>
        /// Skips the prompt when the caller has already confirmed. Once confirmed, the review
        /// setting decides whether a review page is pushed with the collected answers and this
        /// instance, or the inspection is completed right away.
        /// </summary>
        private async Task ConfirmInspectionCompletion(bool confirmed = false)
        {
            if (!confirmed)
            {
                confirmed = await FormsDialoger.Instance.DisplayAlert(
                    LLR.Instance.MobileCompleteQuestionMark,
                    LLR.Instance.MobileConfirmInspectionComplete,
                    LLR.Instance.Yes,
                    LLR.Instance.Cancel);
            }

            if (confirmed)
            {

                if (SettingsAbstraction.Instance.ShowReadOnlyInspectionReviewOnCompletion)
                {
                    Page inspectionResultReviewPage;
                    // The new layout builds review rows from the master's result id and pages; the
                    // old layout reads them from the page view models.
                    var resultsForReview = SettingsAbstraction.Instance.MobileEnableNewInspection ? await this.GetAllQuestionsAndAnswersNewPages(this.allPages, false, _masterInspectionResultId) : await this.GetAllQuestionsAndAnswers();
                    inspectionResultReviewPage = ViewFactory.CreatePage(new InspectionResultReviewViewModel(resultsForReview, this));
                    await FormsNavigator.Instance.PushPageAsync(inspectionResultReviewPage, false);
                }
                else
                {
                    await this.CompleteInspection();
                }
            }
        }

        /// <summary>
        /// Grabs GPS data and sends it to the server if the setting is set
        /// </summary>
        public async Task SendGpsData()
        {
            // The order id comes from the view model cache when it has one, otherwise from
            // following the order line; with no order id nothing is logged.
            var orderId = ViewModelCache.Instance?.OrderId ?? await GetOrderId();

            if (orderId == 0)
            {
                return;
            }

            await LocationHelper.Instance.LogInspectionComplete(orderId, _inspectionId, MobileApp.CurrentApp.CurrentTechId);
        }

        /// <summary>
        /// Follows order line to segment to order; any missing link gives 0.
        /// </summary>
        private async Task<int> GetOrderId()
        {
            var orderLine = await DM.CDB.GetByIdAsync<Common.Models.Generated.OrderLine>(_orderLineId);

            if (orderLine == null)
            {
                return 0;
            }

            var orderSegment = await DM.CDB.GetByIdAsync<Common.Models.Generated.OrderSegment>(orderLine.OrderSegmentId);

            if (orderSegment == null)
            {
                return 0;
            }

            var order = await DM.CDB.GetByIdAsync<Common.Models.Generated.Order>(orderSegment.OrderId);

            return order?.Id ?? 0;
        }

        /// <summary>
        /// Completion runs in this order: location is logged first, then local change records are
        /// written, then the rows themselves are updated, then listeners or navigation take over.
        /// </summary>
        public async Task CompleteInspection()
        {
            await SendGpsData();

            DateTime utcNow = DateTime.UtcNow;
            string currentTechId = $"{MobileApp.CurrentApp.CurrentTechId}";

            // Change records are written only for results with a positive Id; the master's records
            // carry the order line id as their linked entity, while the sub-inspection records
            // below do not.
            if (CurrentInspectionResult.Id > 0)
            {
                await
                    DM.CDB.SaveLocalChangeAsync(new LocalChange(
                        CurrentInspectionResult.Id,
                        "InspectionResult",
                        "CompletedDateTime",
                        null,
                        utcNow.GetRENTADEXUpdateFormatString())
                    {
                        LinkedEntityId = _orderLineId
                    });
                await DM.CDB.SaveLocalChangeAsync(new LocalChange(
                        CurrentInspectionResult.Id,
                        "InspectionResult",
                        "CompletedTechId",
                        null,
                        currentTechId)
                {
                    LinkedEntityId = _orderLineId
                });
            }

            // Selects every result whose master is the static master id, which takes in a
            // top-level result created here, since such a result is its own master. For example,
            // master 5 with sub-inspections 8 and 9 gives the list "5,8,9".
            List<InspectionResult> subInspectionResults = await DM.CDB.QueryAsync<InspectionResult>($"SELECT {nameof(InspectionResult.Id)} FROM {nameof(InspectionResult)} WHERE {nameof(InspectionResult.MasterInspectionResultId)} = {_masterInspectionResultId}");
            string inspectionResultIdsToCompleteString = string.Join(",", subInspectionResults.Select(x => x.Id));

            foreach (InspectionResult subInsp in subInspectionResults)
            {
                // The current result already got its records above, so it is left out here to
                // avoid writing them twice.
                if (subInsp.Id > 0 && subInsp.Id != CurrentInspectionResult.Id)
                {
                    await
                        DM.CDB.SaveLocalChangeAsync(new LocalChange(
                            subInsp.Id,
                            "InspectionResult",
                            "CompletedDateTime",
                            null,
                            utcNow.GetRENTADEXUpdateFormatString()));

                    await DM.CDB.SaveLocalChangeAsync(new LocalChange(
                        subInsp.Id,
                        "InspectionResult",
                        "CompletedTechId",
                        null,
                        currentTechId));
                }
            }

            // One UPDATE stamps every collected result with the same time, stored as ticks, and
            // with the current tech id.
            await DM.CDB.ExecuteAsync(
                $"UPDATE {nameof(InspectionResult)} SET {nameof(InspectionResult.CompletedDateTime)} = {utcNow.Ticks}, {nameof(InspectionResult.CompletedTechId)} = {currentTechId} WHERE {nameof(InspectionResult.Id)} IN ({inspectionResultIdsToCompleteString})");

            // A subscriber takes over what happens next; without one the screen closes itself.
            InspectionCompletedEventHandler handler = InspectionCompleted;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
            else
            {
                await this.CloseInspectionResultViewModel();
            }
        }

        /// <summary>
        /// Stamps the result as completed now by the current tech, which also triggers the property
        /// handlers that write those columns, then gathers the inspection result, the linked order
        /// line when there is one, and every page's results.
        /// </summary>
        public async Task<List<ModelEntity>> GetResults(IModelFactory factory)
        {
            this.CompletedTechId = MobileApp.CurrentApp.CurrentTechId;
            this.CompletedDateTime = DateTime.Now.ToUniversalTime();

            List<ModelEntity> models = new List<ModelEntity>
            {
                this.CurrentInspectionResult
            };

            if (_orderLineId != 0)
            {
                OrderLine orderLine = await DM.CDB.GetByIdAsync<OrderLine>(_orderLineId);
                models.Add(orderLine);
            }

            foreach (InspectionPageResultViewModel pageVM in this.PageResultViewModels)
            {
                models.AddRange(await pageVM.GetResults(factory));
            }

            return models;
        }

        /// <summary>
        /// Unless a modal is showing, walks down the stack from the page beneath this one, removing
        /// pages until it reaches a stopping page: an inspection line page (removed instead when
        /// the bypass setting is on), a tabbed page, a multi-entity list page, or a list page bound
        /// to linked-inspection or checklist view models. The top page is then popped. With a stack
        /// of tabbed, order, inspection line and this page, the pop lands on the inspection line
        /// page with bypass off; with bypass on the line and order pages are removed and the pop
        /// lands on the tabbed page.
        /// </summary>
        public Task CloseInspectionResultViewModel()
        {
            if (!FormsNavigator.Instance.ShowingModal)
            {
                for (int pageIndex = FormsNavigator.Instance.NavigationStack.Count - 2; pageIndex > -1; pageIndex--)
                {
                    Page page = FormsNavigator.Instance.NavigationStack[pageIndex];

                    if (page is InspectionLinePage && SettingsAbstraction.Instance.MobileBypassInspectionLanding)
                    {
                        FormsNavigator.Instance.RemovePage(page);
                    }
                    else if (page is InspectionLinePage || page is PelravelTabbedPage)
                    {
                        break;
                    }
                    else if ((page is EntityListPage ss && ss.IsMultiEntityPage) || (page is EntityListPage && (page.BindingContext is LinkedInspectionListViewModel || page.BindingContext is ChecklistListViewModel)))
                    {
                        break;
                    }
                    else
                    {
                        FormsNavigator.Instance.RemovePage(page);
                    }
                }
            }

            return FormsNavigator.Instance.PopPageAsync(true);
        }

        public event InspectionCompletedEventHandler InspectionCompleted;

        /// <summary>
        /// Coming back from a picker clears the flag and leaves the sync button as it is; otherwise
        /// the sync button is toggled with IsCompleted.
        /// </summary>
        public override Task OnViewAppearing()
        {
            if (MobileApp.CurrentApp.IsPickerScreenShowing)
            {
                MobileApp.CurrentApp.IsPickerScreenShowing = false;
                return Task.CompletedTask;
            }

            MobileApp.CurrentApp.ToggleMasterPageSyncButton(this.IsCompleted);
            return Task.FromResult(false);
        }

        /// <summary>
        /// Leaving for a picker skips both the toggle and the base handler, and the flag stays set
        /// until the next appearing clears it.
        /// </summary>
        public override Task OnViewDisappearing()
        {
            if (MobileApp.CurrentApp.IsPickerScreenShowing)
            {
                return Task.CompletedTask;
            }

            MobileApp.CurrentApp.ToggleMasterPageSyncButton(true);
            return base.OnViewDisappearing();
        }
    }
}
