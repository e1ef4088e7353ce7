/*
 * Single-choice picker over the choice list, with the selection held as an index into
 * QuestionChoices. Setting the index updates the shown title, the choice id and every choice's
 * Selected flag, and the id in turn sets Value (null when nothing is chosen). An incoming Value
 * goes the other way: it is parsed as an id and mapped back to an index. Select toggles a choice,
 * and when a choice without a sub-inspection is picked it pops the list page. Unfinished
 * questions, sub-inspection results and review entries follow only the selected choice, with id 0
 * meaning none.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Common;
using Common.Attributes;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;

using Forms.Views;

using Pelravel.CustomForms;

using Xamarin.Forms;


namespace Forms.ViewModels
{
    [ViewType(typeof(DescriptionPage))]
    public class ComboPickerQuestionViewModel : ChoiceListQuestionViewModel
    {
        private int _selectedChoiceId;
        private int _selectedChoiceIndex = -1;
        private string _selectedChoiceTitle = string.Empty;
        private bool _popped;

        public ComboPickerQuestionViewModel(InspectionQuestion inspectionQuestion, InspectionQuestionResult questionResult, QuestionType questionType, InspectionQuestionChoiceList choiceList, IEnumerable<InspectionQuestionChoice> questionChoices, IEnumerable<InspectionQuestionChoiceResult> questionChoiceResults, IAppSettings appSettings) : base(inspectionQuestion, questionResult, questionType, choiceList, questionChoices, questionChoiceResults, appSettings)
        {
            Initialized = true;
        }

        public override async Task OnValueChangedAsync(string newValue)
        {
            await base.OnValueChangedAsync(newValue);

            if (newValue == null)
            {
                SelectedChoiceIndex = -1;
                return;
            }

            // If parsing fails, par is 0. Unless a choice has id 0, FirstOrDefault then gives
            // null, and IndexOf(null) gives -1, which clears the selection.
            int.TryParse(newValue, out var par);

            SelectedChoiceIndex = QuestionChoices.IndexOf(QuestionChoices.FirstOrDefault(x => x.Choice.Id == par));
        }

        public int SelectedChoiceIndex
        {
            get { return _selectedChoiceIndex; }
            set
            {
                SetProperty(ref _selectedChoiceIndex, value, OnSelectedChoiceIndexChanged);
            }
        }

        private void OnSelectedChoiceIndexChanged(int newValue)
        {
            // Index -1 gives an empty title and id 0. Example: index 2 gives the third choice's
            // Value and Choice.Id, and only that choice is marked Selected.
            SelectedChoiceTitle = newValue < 0 ? string.Empty : QuestionChoices.ElementAt(newValue).Value;
            SelectedChoiceId = newValue < 0 ? 0 : QuestionChoices.ElementAt(newValue).Choice.Id;

            foreach (var qc in QuestionChoices)
            {
                qc.Selected = newValue == QuestionChoices.IndexOf(qc);
            }
        }

        public string SelectedChoiceTitle
        {
            get { return _selectedChoiceTitle; }
            set
            {
                SetProperty(ref _selectedChoiceTitle, value);
            }
        }

        public int SelectedChoiceId
        {
            get { return _selectedChoiceId; }
            set
            {
                SetProperty(ref _selectedChoiceId, value, OnSelectedChoiceIdChanged);
            }
        }

        private void OnSelectedChoiceIdChanged(int newValue)
        {
            // Id 0 maps to a null Value; for example, id 17 becomes "17".
            Value = newValue == 0 ? null : newValue.ToString();
        }

        protected override async Task Select(QuestionChoiceViewModel qc)
        {
            var newIndex = QuestionChoices.IndexOf(qc);

            // Tapping the choice that is already selected deselects it and sets the index to -1.
            SelectedChoiceIndex = SelectedChoiceIndex == newIndex ? -1 : newIndex;

            // Choices with a sub-inspection keep the list page open; only a fresh pick of a plain
            // choice leads to a pop.
            if (SelectedChoiceIndex != -1 && qc != null && !qc.HasSubInspection)
            {
                if (Device.RuntimePlatform == "UWP")
                {
                    // Hack - UWP Can't handle fast page movements (yet)
                    await Task.Delay(200);
                }

                // The flag is only ever set to true, so this instance pops the page at most once,
                // even if choices are picked in quick succession.
                if (_popped)
                {
                    return;
                }

                _popped = true;
                await FormsNavigator.Instance.PopPageAsync(true);
            }
        }

        public override async Task<List<InspectionQuestionResultViewModel>> GetUnfinishedQuestions(IModelFactory factory)
        {
            var questions = new List<InspectionQuestionResultViewModel>();

            // A required question with nothing chosen counts as unfinished itself. Otherwise the
            // selected choice reports its own unfinished questions, and an optional question with
            // nothing chosen gives an empty list.
            if (Required && SelectedChoiceId == 0)
            {
                questions.Add(this);
            }
            else if (SelectedChoiceId != 0)
            {
                questions.AddRange(await QuestionChoices.FirstOrDefault(x => x.Choice.Id == SelectedChoiceId).GetUnfinishedQuestions(factory));
            }

            return questions;
        }

        public override async Task<List<InspectionResultViewModel>> GetSubInspectionResults(IModelFactory factory)
        {
            // Returns one entry for the selected choice's sub-inspection result, or an empty list
            // when the id is 0.
            return SelectedChoiceId != 0
                ? new List<InspectionResultViewModel>
                        {
                            await QuestionChoices.FirstOrDefault(x => x.Choice.Id == SelectedChoiceId)
                                ?.GetSubInspectionResults(factory)
                        }
                : new List<InspectionResultViewModel>();
        }

        public override async Task<List<InspectionResultReview>> GetAllQuestionsAndAnswers(bool isSubInspection)
        {
            // Review depth is 3 for a question inside a sub-inspection and 2 otherwise.
            var depth = isSubInspection ? 3 : 2;
            var reviewResults = new List<InspectionResultReview>();

            var selectedChoices = string.Join(", ", QuestionChoices.WhereSelect(x => x.Selected, y => y.Value));
            // When the result has an attachment, the answer is the captured text instead of the
            // selected names joined with ", ".
            var answer = CurrentIQR.AttachmentId.HasValue ? LLR.Instance.Captured : selectedChoices;
            var question = $"{InspectionQuestion.QuestionLabel}: ";

            reviewResults.Add(new InspectionResultReview
            {
                Depth = depth,
                Id = CurrentIQR.Id,
                QuestionOrLabel = question,
                Comment = CurrentIQR.Comment,
                Answer = answer
            });

            if (SelectedChoiceId != 0)
            {
                // The formatted question label is passed on to the selected choice's own review
                // entries.
                reviewResults.AddRange(await QuestionChoices.FirstOrDefault(x => x.Choice.Id == SelectedChoiceId).GetAllQuestionsAndAnswers(question));
            }

            return reviewResults;
        }
    }
}
