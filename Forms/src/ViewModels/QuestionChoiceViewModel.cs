/*
 * A view model for one selectable choice of an inspection question. It holds the choice
 * definition, its stored result row and, when the choice links to a nested inspection, an
 * InspectionResultViewModel for that inspection that is built on first use. Setting Choice derives
 * the display text and the sub-inspection id, and setting ChoiceResult derives Selected and
 * QuestionResultId. A change to Selected runs asynchronously: before Initialized is true it only
 * updates the model; after that it logs a local change, writes the Selected column and, when
 * enabled, pushes the nested inspection page. The review, results and unfinished-question methods
 * each load and initialize the nested view model if it is missing, then pass the call to it.
 */
#region Usings

using Common;
using Common.Database;
using Common.Factory;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.Views;
using Pelravel.MobileServices.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using ViewModelEntityCell = Forms.ViewModels.EntityCellViewModel;
using ViewModelCellInfo = ViewModels.Infos.CellInfo;
using AsyncRelayCommand = ViewModels.AsyncRelayCommand;

#endregion

namespace Forms.ViewModels
{
    public class QuestionChoiceViewModel : ViewModelEntityCell
    {
        #region Private Members

        /// <summary>
        /// Stored result row for this choice. Its Id is the UPDATE key in SaveSelected and one of
        /// the three ids that identify the nested inspection result.
        /// </summary>
        private InspectionQuestionChoiceResult _choiceResult;
        private bool _selected;
        private int _questionResultId;
        private InspectionQuestionChoice _choice;
        /// <summary>
        /// Built on first use by PushSubInspectionAsync, the Get methods or
        /// LoadSubinspectionResult. Once set it is reused, so later calls skip the database lookup
        /// and keep the answers already entered in it.
        /// </summary>
        private InspectionResultViewModel _subInspectionResultViewModel;
        private string _value = string.Empty;
        private int _subInspectionId;
        private bool _hasSubInspection;
        private bool _hasInspectionWithValidQuestions;
        private string _description = string.Empty;
        private string _comments = string.Empty;
        private Command _hintCommand = new Command(() => { });
        private bool _subLinkVisible;
        private bool _subHintVisible;
        private ICommand _loadSubCommand;
        /// <summary>
        /// Guards PushSubInspectionAsync against re-entry, for example a tap on LoadSubCommand
        /// while a push started by a selection is still awaiting.
        /// </summary>
        private bool _isPushingSub;

        #endregion

        #region Public Properties

        /// <summary>
        /// Starts false. While it is false, changes to Selected are copied into ChoiceResult only,
        /// with no local change, no database write and no navigation.
        /// </summary>
        public bool Initialized { get; set; } = false;

        #endregion

        /// <summary>
        /// Choice is set before ChoiceResult, so HasSubInspection and SubInspectionId are already
        /// known when ChoiceResult sets Selected and the visibility flags are computed from it.
        /// </summary>
        public QuestionChoiceViewModel(InspectionQuestionChoice choice, InspectionQuestionChoiceResult choiceResult, IAppSettings appSettings) : base(DependencyManager.GetInfo<ViewModelCellInfo>(x => x.CreateCell()), appSettings)
        {
            Choice = choice;
            ChoiceResult = choiceResult;
        }

        protected override void OnIsEnabledChanged(bool newValue)
        {
            base.OnIsEnabledChanged(newValue);

            // Change is enabled if we have a sub inspection so that we can't edit the nested inspection
            if (SubInspectionResultViewModel != null)
                SubInspectionResultViewModel.IsEnabled = newValue;
        }

        #region Public Properties

        public InspectionQuestionChoiceResult ChoiceResult
        {
            get => _choiceResult;
            set => SetProperty(ref _choiceResult, value, OnChoiceResultChanged);
        }

        /// <summary>
        /// A null result gives Selected false and QuestionResultId 0, and a null Selected or a null
        /// InspectionQuestionResultId is treated the same way. Example: Selected = true and
        /// InspectionQuestionResultId = 42 give Selected true and QuestionResultId 42.
        /// </summary>
        private void OnChoiceResultChanged(InspectionQuestionChoiceResult newValue)
        {
            Selected = newValue != null && (newValue.Selected ?? false);
            QuestionResultId = newValue == null ? 0 : newValue.InspectionQuestionResultId ?? 0;
        }

        public bool Selected
        {
            get => _selected;
            set => SetProperty(ref _selected, value, OnSelectedChanged);
        }

        /// <summary>
        /// The setter hands the work to AsyncHelper.RunAsync instead of awaiting it. Code that
        /// reads the database right after setting Selected therefore cannot assume the save or the
        /// page push has finished.
        /// </summary>
        private void OnSelectedChanged(bool newValue)
        {
            // Run async
            AsyncHelper.RunAsync(OnSelectedChangedAsync, newValue);
        }

        private async Task OnSelectedChangedAsync(bool newValue)
        {
            // The model is updated here when not initialized, and by SaveSelected otherwise. The
            // visibility flags are set before the save. SubLinkVisible and SubHintVisible are never
            // both true, and both are false when there is no sub inspection.
            if (!Initialized) ChoiceResult.Selected = newValue;
            SubLinkVisible = newValue && HasSubInspection;
            SubHintVisible = !newValue && HasSubInspection;

            if (Initialized)
            {
                await SaveSelected(newValue, ChoiceResult.Id);
                // The push waits for the save to finish. It happens only when a choice with a sub
                // inspection is newly selected on an enabled view model. Deselecting keeps any
                // nested view model that was already built.
                if (IsEnabled && newValue && HasSubInspection)
                {
                    await PushSubInspectionAsync();
                }
            }
        }

        private async Task SaveSelected(bool selected, int choiceResultId)
        {
            // The local change is logged only for rows with a positive Id and only when the stored
            // value differs. ChoiceResult.Selected still holds the old value here and is set to
            // the new value after the check.
            if (ChoiceResult.Id > 0 && ChoiceResult.Selected != selected)
            {
                await DM.CDB.SaveLocalChange(new LocalChange(ChoiceResult, "Selected") { OldValue = ChoiceResult?.Selected == null ? null : ChoiceResult.Selected.ToString(), NewValue = selected.ToString() });
            }

            ChoiceResult.Selected = selected;

            // The row is written even when the value is unchanged. The positional parameters bind
            // selected first and choiceResultId second, in the order of the placeholders.
            string sSQL = "UPDATE InspectionQuestionChoiceResult SET Selected = ? WHERE Id = ?";
            await DM.CDB.ExecuteAsync(sSQL, selected, choiceResultId);
        }

        private void OnSelectedChanging(bool oldValue, bool newValue)
        {
            // Run async
            AsyncHelper.RunAsync(OnSelectedChangingAsync, oldValue, newValue);
        }

        private async Task OnSelectedChangingAsync(bool oldValue, bool newValue)
        {
            ChoiceResult.Id = await DM.CDB.TranslateId("InspectionQuestionChoiceResult", ChoiceResult.Id);

            if (Initialized && ChoiceResult.Id > 0)
            {
                await DM.CDB.SaveLocalChangeAsync(new LocalChange { EntityId = ChoiceResult.Id, EntityType = "InspectionQuestionChoiceResult", EntityField = "Selected", ValueType = EntityHelpers.GetValueType("InspectionQuestionChoiceResult", "Selected"), OldValue = oldValue.ToString(), NewValue = newValue.ToString() });
            }
        }

        public int QuestionResultId
        {
            get => _questionResultId;
            set => SetProperty(ref _questionResultId, value);
        }

        public InspectionQuestionChoice Choice
        {
            get => _choice;
            set => SetProperty(ref _choice, value, OnInspectionQuestionChoiceChanged);
        }

        /// <summary>
        /// Null or empty strings become string.Empty, so bindings get an empty string instead of
        /// null. A null choice or a null SubInspectionId gives SubInspectionId 0 and
        /// HasSubInspection false.
        /// </summary>
        private void OnInspectionQuestionChoiceChanged(InspectionQuestionChoice newValue)
        {
            Value = newValue != null && !string.IsNullOrEmpty(newValue.Value) ? newValue.Value : string.Empty;
            Description = newValue != null && !string.IsNullOrEmpty(newValue.Description) ? newValue.Description : string.Empty;
            Comments = newValue != null && !string.IsNullOrEmpty(newValue.Comments) ? newValue.Comments : string.Empty;
            SubInspectionId = newValue != null ? (newValue.SubInspectionId ?? 0) : 0;
            HasSubInspection = SubInspectionId != 0;
        }

        public InspectionResultViewModel SubInspectionResultViewModel
        {
            get => _subInspectionResultViewModel;
            set => SetProperty(ref _subInspectionResultViewModel, value);
        }

        public string Value
        {
            get => _value;
            set => SetProperty(ref _value, value);
        }

        public int SubInspectionId
        {
            get => _subInspectionId;
            set => SetProperty(ref _subInspectionId, value, OnSubInspectionIdChanged);
        }

        private void OnSubInspectionIdChanged(int newValue)
        {
            HasSubInspection = newValue > 0;
        }

        public bool HasSubInspection
        {
            get => _hasSubInspection;
            set => SetProperty(ref _hasSubInspection, value, OnHasSubInspectionChanged);
        }

        /// <summary>
        /// Recomputes the same pair of flags as OnSelectedChangedAsync, so the buttons are correct
        /// whichever of Choice or Selected is set last.
        /// </summary>
        private void OnHasSubInspectionChanged(bool newValue)
        {
            SubLinkVisible = Selected && newValue;
            SubHintVisible = !Selected && newValue;
        }

        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value);
        }

        public string Comments
        {
            get => _comments;
            set => SetProperty(ref _comments, value);
        }

        public bool HasInspectionWithValidQuestions
        {
            get => _hasInspectionWithValidQuestions;
            set => SetProperty(ref _hasInspectionWithValidQuestions, value, OnHasInspectionWithValidQuestionsChanged);
        }

        /// <summary>
        /// ShowHasInspectionWithInvalidQuestions is a plain auto-property, so its change
        /// notification is raised here by hand after the value is set.
        /// </summary>
        private void OnHasInspectionWithValidQuestionsChanged(bool newValue)
        {
            ShowHasInspectionWithInvalidQuestions = !newValue;
            OnPropertyChanged(nameof(ShowHasInspectionWithInvalidQuestions));
        }

        public bool ShowHasInspectionWithInvalidQuestions { get; set; }

        #endregion

        #region Images

        /// <summary>
        /// Shared image sources: the check mark, the enabled sub-inspection link, and the disabled
        /// variant shown as the hint.
        /// </summary>
        public Xamarin.Forms.ImageSource CheckedImage => ImagesHelper.Instance.Check;
        public Xamarin.Forms.ImageSource SubLinkImage => ImagesHelper.Instance.InspectionMenu;
        public Xamarin.Forms.ImageSource SubHintImage => ImagesHelper.Instance.InspectionMenuDisabled;

        #endregion

        public bool SubLinkVisible
        {
            get => _subLinkVisible;
            set => SetProperty(ref _subLinkVisible, value);
        }

        public bool SubHintVisible
        {
            get => _subHintVisible;
            set => SetProperty(ref _subHintVisible, value);
        }

        /// <summary>
        /// True when either sub-inspection button is shown. With the flags set as in
        /// OnHasSubInspectionChanged and OnSelectedChangedAsync, that is when the choice has a sub
        /// inspection.
        /// </summary>
        public bool SubButtonGridVisible => SubLinkVisible || SubHintVisible;

        /// <summary>
        /// Loads the three rows by id and returns null if any of them is missing. An
        /// InspectionResult that matches all three ids is reused. Otherwise a new one is created
        /// only when the view model is enabled, so a disabled view returns null instead of creating
        /// rows.
        /// </summary>
        public async Task<InspectionResult> LoadSubInspectionResult(IModelFactory factory, int inspectionId, int questionResultId, int questionChoiceResultId)
        {
            var questionResult = await DM.CDB.GetByIdAsync<InspectionQuestionResult>(questionResultId);
            var inspection = await DM.CDB.GetByIdAsync<Inspection>(inspectionId);
            var questionChoiceResult = await DM.CDB.GetByIdAsync<InspectionQuestionChoiceResult>(questionChoiceResultId);

            if (questionResult == null || inspection == null || questionChoiceResult == null) return null;

            //N.B. There is only 1 sub inspection easy find
            var inspectResult = await DM.CDB.FindAsync<InspectionResult>(x => x.InspectionQuestionResultId == questionResult.Id && x.InspectionId == inspection.Id && x.InspectionQuestionChoiceResultId == questionChoiceResult.Id);

            if (inspectResult == null)
            {
                if (IsEnabled)
                    inspectResult = await CreateNewSubInspectionResult(factory, inspection.Id, questionResult, questionChoiceResult.Id);
            }

            return inspectResult;
        }

        /// <summary>
        /// Makes no database reads. It builds an InspectionQuestionResult that holds only the id
        /// and, when enabled, always creates a new result without looking for an existing one. When
        /// disabled it returns null.
        /// </summary>
        public async Task<InspectionResult> LoadSubInspectionResultPreview(IModelFactory factory, int inspectionId, int questionResultId, int questionChoiceResultId)
        {
            var questionResult = new InspectionQuestionResult { Id = questionResultId };

            InspectionResult inspectResult;
            if (IsEnabled)
                inspectResult = await CreateNewSubInspectionResult(factory, inspectionId, questionResult, questionChoiceResultId);
            else
                inspectResult = null;

            return inspectResult;
        }

        /// <summary>
        /// Static pass-through, so the stored path and the preview path share the creation logic in
        /// InspectionResultViewModel.
        /// </summary>
        private static Task<InspectionResult> CreateNewSubInspectionResult(IModelFactory factory, int inspectionId, InspectionQuestionResult questionResult, int questionChoiceResultId)
        {
            return InspectionResultViewModel.CreateNewSubInspectionResult(factory, inspectionId, questionResult, questionChoiceResultId);
        }

        /// <summary>
        /// _hintCommand wraps an empty action, so running it has no effect in this class.
        /// </summary>
        public Command HintCommand => _hintCommand;

        /// <summary>
        /// Created on first access and cached afterwards, so every binding gets the same command
        /// instance.
        /// </summary>
        public ICommand LoadSubCommand => _loadSubCommand ?? (_loadSubCommand = new AsyncRelayCommand(PushSubInspectionAsync));

        /// <summary>
        /// The first call builds the nested view model through the preview path or the stored path,
        /// chosen by ChoiceResult.IsPreview, and initializes it. Later calls only push the page. A
        /// failed load shows an alert and returns without pushing, and the finally block still
        /// clears the guard.
        /// </summary>
        public async Task PushSubInspectionAsync(CancellationToken token = default)
        {
            if (_isPushingSub) return;

            _isPushingSub = true;

            var factory = DependencyManager.GetService<IModelFactory>();

            try
            {
                if (SubInspectionResultViewModel == null)
                {
                    var subInspectionResult = ChoiceResult.IsPreview ? await LoadSubInspectionResultPreview(factory, SubInspectionId, QuestionResultId, ChoiceResult.Id) : await LoadSubInspectionResult(factory, SubInspectionId, QuestionResultId, ChoiceResult.Id);

                    if (subInspectionResult == null)
                    {
                        await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileErrorLoadingSubInspectionHeader, LLR.Instance.MobileErrorLoadingSubInspectionError, LLR.Instance.Ok);
                        return;
                    }

                    SubInspectionResultViewModel = new InspectionResultViewModel(SubInspectionId, subInspectionResult.Id);

                    if (!SubInspectionResultViewModel.Initialized) await SubInspectionResultViewModel.Initialize();
                }

                var inspectPage = ViewFactory.CreatePage<InspectionResultViewModel>(SubInspectionResultViewModel);
                await FormsNavigator.Instance.PushPageAsync(inspectPage, false);

                // Records the stack depth right after the push. The handler acts only at this
                // depth, so a Disappearing raised while another page sits on top of this one is
                // ignored.
                navCount = inspectPage.Navigation.NavigationStack.Count;
                inspectPage.Disappearing += ListPage_Disappearing;
            }
            finally
            {
                _isPushingSub = false;
            }

        }
        /// <summary>
        /// A single field shared by every push, so each push overwrites the depth recorded by the
        /// one before.
        /// </summary>
        int navCount;
        /// <summary>
        /// When the page leaves at the recorded depth, re-validates the nested inspection and
        /// stores the outcome in HasInspectionWithValidQuestions. It then unsubscribes, so the
        /// check runs once per push.
        /// </summary>
        private void ListPage_Disappearing(object sender, EventArgs e)
        {
            if (sender is InspectionResultPage page && page.Navigation.NavigationStack.Count == navCount)
            {
                HasInspectionWithValidQuestions = SubInspectionResultViewModel.IsPageValid();
                page.Disappearing -= ListPage_Disappearing;
            }
        }

        /// <summary>
        /// Returns an empty list when the choice has no sub inspection, and the nested view model's
        /// unfinished questions otherwise. Unlike GetResults it does not check Selected, so
        /// unselected choices with a sub inspection are included.
        /// </summary>
        public async Task<List<InspectionQuestionResultViewModel>> GetUnfinishedQuestions(IModelFactory factory)
        {
            var questions = new List<InspectionQuestionResultViewModel>();

            if (HasSubInspection)
            {
                if (SubInspectionResultViewModel == null)
                {
                    // Unlike PushSubInspectionAsync, this path shows no alert; a failed load gives
                    // an empty list.
                    var subInspectionResult = await LoadSubInspectionResult(factory, SubInspectionId, QuestionResultId, ChoiceResult.Id);
                    if (subInspectionResult == null) return questions;
                    SubInspectionResultViewModel = new InspectionResultViewModel(SubInspectionId, subInspectionResult.Id);
                    if (!SubInspectionResultViewModel.Initialized) await SubInspectionResultViewModel.Initialize();
                }

                questions.AddRange(await SubInspectionResultViewModel.GetUnfinishedQuestions(factory));
            }

            return questions;
        }

        /// <summary>
        /// Returns null both when there is no sub inspection and when the load fails, so the result
        /// alone does not tell the two cases apart.
        /// </summary>
        public async Task<InspectionResultViewModel> GetSubInspectionResults(IModelFactory factory)
        {
            if (HasSubInspection)
            {
                if (SubInspectionResultViewModel == null)
                {
                    var subInspectionResult = await LoadSubInspectionResult(factory, SubInspectionId, QuestionResultId, ChoiceResult.Id);
                    if (subInspectionResult == null) return null;
                    SubInspectionResultViewModel = new InspectionResultViewModel(SubInspectionId, subInspectionResult.Id);
                    if (!SubInspectionResultViewModel.Initialized) await SubInspectionResultViewModel.Initialize();
                }

                return SubInspectionResultViewModel;
            }
            return null;
        }

        /// <summary>
        /// The question argument is not used. The nested call receives HasSubInspection, which is
        /// always true on that path.
        /// </summary>
        public async Task<List<InspectionResultReview>> GetAllQuestionsAndAnswers(string question)
        {
            var factory = DependencyManager.GetService<IModelFactory>();
            var reviewResults = new List<InspectionResultReview>();

            if (HasSubInspection)
            {
                if (SubInspectionResultViewModel == null)
                {
                    var subInpsectionRes = await LoadSubInspectionResult(factory, SubInspectionId, QuestionResultId, ChoiceResult.Id);
                    if (subInpsectionRes == null) return reviewResults;
                    SubInspectionResultViewModel = new InspectionResultViewModel(SubInspectionId, subInpsectionRes.Id);
                    if (!SubInspectionResultViewModel.Initialized) await SubInspectionResultViewModel.Initialize();
                }

                reviewResults.AddRange(await SubInspectionResultViewModel.GetAllQuestionsAndAnswers(HasSubInspection));
            }

            return reviewResults;
        }

        /// <summary>
        /// Stamps the current technician and the UTC completion time on ChoiceResult on every call,
        /// selected or not. The choice result comes first in the list, followed by the nested
        /// inspection's results only for a selected choice with a sub inspection. A failed nested
        /// load still returns the choice result alone.
        /// </summary>
        public async Task<List<ModelEntity>> GetResults(IModelFactory factory)
        {
            ChoiceResult.CompletedTechId = MobileApp.CurrentApp.CurrentTechId;
            ChoiceResult.CompletedDateTime = DateTime.Now.ToUniversalTime();

            var results = new List<ModelEntity>
            {
                ChoiceResult
            };

            if (HasSubInspection && Selected)
            {
                if (SubInspectionResultViewModel == null)
                {
                    var subInspectionResult = await LoadSubInspectionResult(factory, SubInspectionId, QuestionResultId, ChoiceResult.Id);
                    if (subInspectionResult == null) return results;
                    SubInspectionResultViewModel = new InspectionResultViewModel(SubInspectionId, subInspectionResult.Id);
                    if (!SubInspectionResultViewModel.Initialized) await SubInspectionResultViewModel.Initialize();
                }

                results.AddRange(await SubInspectionResultViewModel.GetResults(factory));
            }

            return results;
        }

        /// <summary>
        /// Unlike the other loaders, it queries the database even when the nested view model
        /// already exists, and it keeps that view model instead of replacing it. With displayAlert
        /// false, a failed load returns without any alert.
        /// </summary>
        public async Task LoadSubinspectionResult(IModelFactory factory, bool displayAlert = true)
        {
            var subInspectionResult = await LoadSubInspectionResult(factory, SubInspectionId, QuestionResultId, ChoiceResult.Id);

            if (subInspectionResult == null)
            {
                if (displayAlert)
                    await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileErrorLoadingSubInspectionHeader, LLR.Instance.MobileErrorLoadingSubInspectionError, LLR.Instance.Ok);
                return;
            }

            if (SubInspectionResultViewModel == null) SubInspectionResultViewModel = new InspectionResultViewModel(SubInspectionId, subInspectionResult.Id);
            if (!SubInspectionResultViewModel.Initialized) await SubInspectionResultViewModel.Initialize();
        }
    }
}
