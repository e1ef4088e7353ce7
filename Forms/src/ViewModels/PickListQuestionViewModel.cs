/*
 * Holds the answer to a question where one choice is picked from a popup picker, and keeps three
 * forms of that answer in step: the stored Value string holding a choice id, the picker position
 * SelectedChoiceIndex, and SelectedChoiceId. A position of -1 or an id of 0 means nothing is
 * chosen. A change to Value looks up the position of the matching choice. The position setter then
 * derives the id, marks that one choice Selected and decides whether the sub-inspection link
 * shows, and the id setter writes Value back, or null for 0. The remaining methods follow only the
 * chosen choice for unfinished questions, sub-inspection results and review rows.
 */
using Common;
using Common.Attributes;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using ViewModels;
using Xamarin.Forms;

namespace Forms.ViewModels
{
    [ViewType(typeof(Views.DescriptionPage))]
    public class PickListQuestionViewModel : ChoiceListQuestionViewModel
    {
        public PickListQuestionViewModel(InspectionQuestion inspectionQuestion, InspectionQuestionResult questionResult,
            QuestionType questionType, InspectionQuestionChoiceList choiceList,
            IEnumerable<InspectionQuestionChoice> questionChoices,
            IEnumerable<InspectionQuestionChoiceResult> questionChoiceResults, IAppSettings appSettings) :
            base(inspectionQuestion, questionResult, questionType, choiceList, questionChoices, questionChoiceResults, appSettings)
        {
            Initialized = true;
        }

        /// <summary>
        /// Rebuilds the picker titles whenever the choice collection is replaced, so title i always
        /// names choice i and a picker position maps straight onto QuestionChoices.
        /// </summary>
        protected override void OnChoicesChanged(System.Collections.ObjectModel.ObservableCollection<QuestionChoiceViewModel> newValue)
        {
            base.OnChoicesChanged(newValue);
            ChoiceTitles = newValue.Select(x => x.Value).ToList();
        }

        private List<string> _choiceTitles = new List<string>();
        public List<string> ChoiceTitles
        {
            get => _choiceTitles;
            set => SetProperty(ref _choiceTitles, value);
        }

        public override async Task OnValueChangedAsync(string newValue)
        {
            await base.OnValueChangedAsync(newValue);

            // Null clears the selection. Otherwise a non-numeric string parses to 0, and an id
            // with no matching choice gives a null choice, so the position lookup yields -1.
            if (newValue == null)
            {
                SelectedChoiceIndex = -1;
            }
            else
            {
                int.TryParse(newValue, out var idVal);
                SelectedChoiceIndex = QuestionChoices.IndexOf(QuestionChoices.FirstOrDefault(x => x.Choice.Id == idVal));
            }
        }

        private int _selectedChoiceIndex = -1;
        public int SelectedChoiceIndex
        {
            get => _selectedChoiceIndex;
            set => SetProperty(ref _selectedChoiceIndex, value, OnSelectedChoiceIndexChanged);
        }

        /// <summary>
        /// For example, position 2 in a list whose third choice has id 15 gives id 15, marks only
        /// that choice Selected, and shows the link if that choice has a sub-inspection. Position
        /// -1 gives id 0 and unmarks every choice.
        /// </summary>
        private void OnSelectedChoiceIndexChanged(int newValue)
        {
            SelectedChoiceId = newValue < 0 ? 0 : QuestionChoices.ElementAt(newValue).Choice.Id;

            foreach (var choice in QuestionChoices)
            {
                choice.Selected = newValue == QuestionChoices.IndexOf(choice);
            }

            SubLinkVisible = newValue >= 0 && QuestionChoices.ElementAt(newValue).Selected && QuestionChoices.ElementAt(newValue).HasSubInspection;
        }

        private int _selectedChoiceId = 0;
        public int SelectedChoiceId
        {
            get => _selectedChoiceId;
            set => SetProperty(ref _selectedChoiceId, value, OnSelectedChoiceIdChanged);
        }

        /// <summary>
        /// Hands the Value update to AsyncHelper.RunAsync with the new id instead of setting it
        /// inline.
        /// </summary>
        private void OnSelectedChoiceIdChanged(int newValue)
        {
            AsyncHelper.RunAsync(OnSelectedChoiceIdChangedAsync, newValue);
        }

        private Task OnSelectedChoiceIdChangedAsync(int newValue)
        {
            // Id 0 is the no-choice marker, so it is stored as null rather than as "0".
            Value = newValue != 0 ? newValue.ToString() : null;

            return Task.FromResult(true);
        }

        public ImageSource SubLinkImage => (ImageSource)ImagesHelper.Instance.InspectionMenu;

        private bool _subLinkVisible = false;
        public bool SubLinkVisible
        {
            get => _subLinkVisible;
            set => SetProperty(ref _subLinkVisible, value);
        }

        private ICommand _loadSubCommand;
        /// <summary>
        /// Created on first read and reused after that.
        /// </summary>
        public ICommand LoadSubCommand => _loadSubCommand ?? (_loadSubCommand = new AsyncRelayCommand(PushSubInspectionAsync));

        /// <summary>
        /// Opens the sub-inspection of the choice at the current picker position.
        /// </summary>
        public async Task PushSubInspectionAsync(CancellationToken token = default)
        {
            await QuestionChoices.ElementAt(SelectedChoiceIndex).PushSubInspectionAsync();
        }

        /// <summary>
        /// Choices here are picked through SelectedChoiceIndex from the picker, so the base class's
        /// per-item selection path throws if it is reached.
        /// </summary>
        protected override Task Select(QuestionChoiceViewModel qc)
        {
            throw new System.NotImplementedException("PickList doesn't use Select method as it has no listView");
        }

        protected override Task ExecuteChoiceListAsync(CancellationToken token = default)
        {
            throw new System.NotImplementedException("PickList only supports popup picker.");
        }

        /// <summary>
        /// Reports this question when it is required and no id is chosen, then adds the chosen
        /// choice's own unfinished questions.
        /// </summary>
        public override async Task<List<InspectionQuestionResultViewModel>> GetUnfinishedQuestions(IModelFactory factory)
        {
            var questions = new List<InspectionQuestionResultViewModel>();
            if (Required && SelectedChoiceId == 0)
            {
                questions.Add(this);
            }

            if (SelectedChoiceId != 0)
            {
                questions.AddRange(await QuestionChoices.FirstOrDefault(x => x.Choice.Id == SelectedChoiceId).GetUnfinishedQuestions(factory));
            }
            return questions;
        }

        public override async Task<List<InspectionResultViewModel>> GetSubInspectionResults(IModelFactory factory)
        {
            var retList = new List<InspectionResultViewModel>();
            if (SelectedChoiceId != 0)
            {
                // Uses ?. so a missing choice adds null. The list holds one entry whenever an id
                // is set, and that entry is not filtered.
                retList.Add(await QuestionChoices.FirstOrDefault(x => x.Choice.Id == SelectedChoiceId)?.GetSubInspectionResults(factory));
            }

            return retList;
        }

        /// <summary>
        /// Builds one row at depth 2, or at depth 3 inside a sub-inspection. Its answer is the
        /// Selected choice's title, or LLR.Instance.Captured when an attachment exists, and the
        /// chosen choice's own rows follow it.
        /// </summary>
        public override async Task<List<InspectionResultReview>> GetAllQuestionsAndAnswers(bool isSubInspection)
        {
            var depth = isSubInspection ? 3 : 2;

            var reviewResults = new List<InspectionResultReview>();

            var choices = string.Join(", ", QuestionChoices.WhereSelect(x => x.Selected, y => y.Value));

            var r = CurrentIQR.AttachmentId.HasValue ? LLR.Instance.Captured : choices;
            // The label has the form "Label: " and is passed down to the chosen choice's rows.
            var questionOrLabel = $"{InspectionQuestion.QuestionLabel}: ";
            reviewResults.Add(new InspectionResultReview()
            {
                Id = CurrentIQR.Id,
                Depth = depth,
                QuestionOrLabel = questionOrLabel,
                Answer = r,
                Comment = CurrentIQR.Comment
            });
            if (SelectedChoiceId != 0)
            {
                reviewResults.AddRange(await QuestionChoices.FirstOrDefault(x => x.Choice.Id == SelectedChoiceId).GetAllQuestionsAndAnswers(questionOrLabel));
            }
            return reviewResults;
        }
    }
}
