/*
 * Base view model for a question answered from a list of choices, each wrapped in a
 * QuestionChoiceViewModel built from a stored choice result. A pick made through SelectedChoice is
 * passed to the subclass's Select and then cleared again. ChoiceListCommand pushes a
 * ChoiceListPage bound to this object and re-checks IsValid when that page goes away. Validity
 * requires every selected choice that has a sub-inspection to report valid questions. GetResults
 * returns the question result followed by the results of each choice.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

using Common;
using Common.Attributes;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;

using Forms.Views;

using ViewModels;

using Xamarin.Forms;

namespace Forms.ViewModels
{
    [ViewType(typeof(DescriptionPage))]
    public abstract class ChoiceListQuestionViewModel : InspectionQuestionResultViewModel
    {
        private ObservableCollection<QuestionChoiceViewModel> _questionChoices;
        private QuestionChoiceViewModel _selectedChoice;
        private ICommand _choiceListCommand;
        private int navCount;

        /// <summary>
        /// Recomputes IsValid from sub-inspections. Selected choices with a sub-inspection load it
        /// first if it is not loaded yet, and then must report valid questions; every other choice
        /// is marked valid. Example: two selected sub-inspection choices, one of them invalid, give
        /// false. An empty list gives true.
        /// </summary>
        public async Task LoadSubInspectionResultViewModels(IModelFactory factory)
        {
            bool syncValidity = true;

            foreach (var questionChoice in QuestionChoices)
            {
                if (questionChoice.Selected && questionChoice.HasSubInspection)
                {
                    if (questionChoice.SubInspectionResultViewModel == null)
                    {
                        await questionChoice.LoadSubinspectionResult(factory, false);
                    }

                    syncValidity = syncValidity && questionChoice.HasInspectionWithValidQuestions;
                }
                else
                {
                    questionChoice.HasInspectionWithValidQuestions = true;
                }
            }

            IsValid = syncValidity;
        }

        protected abstract Task Select(QuestionChoiceViewModel qc);

        protected ChoiceListQuestionViewModel(InspectionQuestion inspectionQuestion, InspectionQuestionResult questionResult, QuestionType questionType, InspectionQuestionChoiceList questionChoiceList, IEnumerable<InspectionQuestionChoice> questionChoices, IEnumerable<InspectionQuestionChoiceResult> questionChoiceResults, IAppSettings appSettings) : base(inspectionQuestion, questionType, appSettings)
        {
            // Builds one choice view model per stored choice result, in result order. A result
            // whose choice id matches no choice gets a null choice from FirstOrDefault. Assigning
            // through the property runs OnChoicesChanged, which marks each choice Initialized;
            // IsEnabled is copied as it stands at this point.
            QuestionChoices = new ObservableCollection<QuestionChoiceViewModel>(questionChoiceResults.Select(qcr => GetChoiceViewModel(questionChoices.FirstOrDefault(qc => qc.Id == qcr.InspectionQuestionChoiceId), qcr)).ToList());
            ChoiceListName = questionChoiceList?.InspectionQuestionChoiceListName;
            CurrentIQR = questionResult;
        }

        public string ChoiceListName { get; set; }

        protected override void OnIsEnabledChanged(bool newValue)
        {
            base.OnIsEnabledChanged(newValue);

            // Keeps every choice's enabled state in step with the question's.
            foreach (var choice in QuestionChoices)
            {
                choice.IsEnabled = newValue;
            }
        }

        public ObservableCollection<QuestionChoiceViewModel> QuestionChoices
        {
            get { return _questionChoices; }
            set
            {
                SetProperty(ref _questionChoices, value, OnChoicesChanged);
            }
        }

        protected virtual void OnChoicesChanged(ObservableCollection<QuestionChoiceViewModel> newValue)
        {
            foreach (var choice in newValue)
            {
                choice.Initialized = true;
            }
        }

        public QuestionChoiceViewModel SelectedChoice
        {
            get { return _selectedChoice; }
            set
            {
                SetProperty(ref _selectedChoice, value, OnSelectedChoiceChanged);
            }
        }

        private void OnSelectedChoiceChanged(QuestionChoiceViewModel newValue)
        {
            // The property callback is synchronous, so the awaited selection logic is started
            // through AsyncHelper and the setter does not wait for it.
            AsyncHelper.RunAsync(OnSelectedChoiceChangedAsync, newValue);
        }

        private async Task OnSelectedChoiceChangedAsync(QuestionChoiceViewModel newValue)
        {
            // Selections are ignored while the question is disabled, but SelectedChoice is still
            // reset below.
            if (newValue != null && IsEnabled)
            {
                await Select(newValue);
            }

            // Writes the backing field directly so OnSelectedChoiceChanged does not run again for
            // null. The change notification then lets bindings see null, so picking the same
            // choice again is a new change.
            _selectedChoice = null;
            OnPropertyChanged(nameof(SelectedChoice));
        }

        public ICommand ChoiceListCommand
        {
            // Created on first access and reused afterwards.
            get { return _choiceListCommand ?? (_choiceListCommand = new AsyncRelayCommand(ExecuteChoiceListAsync)); }
        }

        protected virtual async Task ExecuteChoiceListAsync(CancellationToken token = default)
        {
            var listPage = new ChoiceListPage { BindingContext = this };
            await FormsNavigator.Instance.PushPageAsync(listPage, false);
            // Records the stack depth right after the push. Disappearing also fires when another
            // page is pushed over the list, and the handler only acts when the depth equals this
            // recorded value.
            navCount = listPage.Navigation.NavigationStack.Count;

            listPage.Disappearing += ListPage_Disappearing;
        }

        private void ListPage_Disappearing(object sender, EventArgs e)
        {
            if (sender is ChoiceListPage listPage && listPage.Navigation.NavigationStack.Count == navCount)
            {
                IsValid = QuestionChoices.Where(x => x.Selected && x.HasSubInspection).All(x => x.HasInspectionWithValidQuestions);
                // Unsubscribes after acting, so the check runs once for each push of the page.
                listPage.Disappearing -= ListPage_Disappearing;
            }
        }

        private QuestionChoiceViewModel GetChoiceViewModel(InspectionQuestionChoice choice, InspectionQuestionChoiceResult choiceResult)
        {
            return new QuestionChoiceViewModel(choice, choiceResult, AppSettings) { IsEnabled = IsEnabled };
        }

        public override async Task<List<ModelEntity>> GetResults(IModelFactory factory)
        {
            // The question result comes first, then each choice's models in list order.
            var models = new List<ModelEntity>{ CurrentIQR };

            foreach (var questionChoice in QuestionChoices)
            {
                models.AddRange(await questionChoice.GetResults(factory));
            }

            return models;
        }
    }
}
