/*
 * Holds the answer to a question where several listed choices can be picked at once, and keeps
 * four forms of that answer in step: the stored Value string of comma-separated choice ids, the
 * sorted list of selected positions in QuestionChoices, the list of selected ids, and a display
 * string of the chosen titles. A tap goes through Select, which toggles one position. The
 * positions setter then rebuilds the titles, the ids and each choice's Selected flag, and the ids
 * setter rewrites Value. A change to Value runs the other way, from ids back to positions. The
 * remaining methods follow only the selected choices to gather unfinished questions,
 * sub-inspection results and review rows.
 */
using Common;
using Common.Attributes;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Forms.ViewModels
{
    [ViewType(typeof(Views.DescriptionPage))]
    public class MultiSelectQuestionViewModel : ChoiceListQuestionViewModel
    {
        public MultiSelectQuestionViewModel(InspectionQuestion inspectionQuestion, InspectionQuestionResult questionResult,
            QuestionType questionType, InspectionQuestionChoiceList choiceList,
            IEnumerable<InspectionQuestionChoice> questionChoices,
            IEnumerable<InspectionQuestionChoiceResult> questionChoiceResults, IAppSettings appSettings) :
            base(inspectionQuestion, questionResult, questionType, choiceList, questionChoices, questionChoiceResults, appSettings)
        {
            Initialized = true;
        }

        public override async Task OnValueChangedAsync(string newValue)
        {
            await base.OnValueChangedAsync(newValue);

            // Reads Value rather than newValue after the base call. Tokens are split on commas and
            // spaces with empty ones dropped, so "12, 7" gives [12, 7], and int.Parse throws on
            // any token that isn't a whole number.
            var choiceIds = Value == null ? new List<int>() :
                (from s in Value.Split(new [] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries) select int.Parse(s)).ToList();

            // Positions come out in QuestionChoices order, not Value order: with choices [A id 7,
            // B id 12] and Value "12, 7" this yields [0, 1]. Ids with no matching choice are
            // dropped.
            SelectedChoiceIndices = Value == null ? new List<int>() :
                QuestionChoices.Where(qc => choiceIds.Contains(qc.Choice.Id)).Select(qc => QuestionChoices.IndexOf(qc)).ToList();

            // ShowRequired depends on Value, so the view is told to read it again here.
            OnPropertyChanged(nameof(ShowRequired));
        }

        private List<int> _selectedChoiceIndices = new List<int>();
        public List<int> SelectedChoiceIndices
        {
            get => _selectedChoiceIndices;
            set => SetProperty(ref _selectedChoiceIndices, value, OnSelectedIndicesChanged);
        }

        /// <summary>
        /// Runs as the change callback of SelectedChoiceIndices and derives everything else from
        /// the positions. In the running example, [0, 1] gives titles "A, B" and ids [7, 12] and
        /// marks both choices Selected; an empty list clears the titles and ids and unmarks every
        /// choice.
        /// </summary>
        public void OnSelectedIndicesChanged(List<int> newValue)
        {
            SelectedChoiceTitles =
                newValue.Any() ? string.Join(", ", QuestionChoices.Where(qc => newValue.Contains(QuestionChoices.IndexOf(qc))).Select(qc => qc.Value)) : string.Empty;

            SelectedChoiceIds =
                newValue.Any() ? QuestionChoices.Where(qc => newValue.Contains(QuestionChoices.IndexOf(qc))).Select(qc => qc.Choice.Id).ToList() : new List<int>();

            // Every choice is visited, so choices dropped from the selection are unmarked as well
            // as new ones marked.
            foreach (var choice in QuestionChoices)
            {
                choice.Selected = newValue.Contains(QuestionChoices.IndexOf(choice));
            }
        }

        private List<int> _selectedChoiceIds = new List<int>();
        public List<int> SelectedChoiceIds
        {
            get => _selectedChoiceIds;
            set => SetProperty(ref _selectedChoiceIds, value, OnSelectedChoiceIdsChanged);
        }

        /// <summary>
        /// Turns the ids back into the stored answer, so [7, 12] becomes "7, 12". No ids gives an
        /// empty string rather than null.
        /// </summary>
        public void OnSelectedChoiceIdsChanged(List<int> newValue)
        {
            Value = newValue.Any() ? string.Join(", ", newValue) : string.Empty;
        }

        private string _selectedChoiceTitles = string.Empty;
        public string SelectedChoiceTitles
        {
            get => _selectedChoiceTitles;
            set => SetProperty(ref _selectedChoiceTitles, value);
        }

        /// <summary>
        /// Toggles the tapped choice's position: with [0, 2] selected, tapping position 1 gives [0,
        /// 1, 2] and tapping position 2 gives [0].
        /// </summary>
        protected override Task Select(QuestionChoiceViewModel qc)
        {
            var idx = QuestionChoices.IndexOf(qc);
            // A copy is edited and then assigned, so the setter is handed a different list
            // instance instead of the one it already holds.
            var indices = SelectedChoiceIndices.Select(x => x).ToList();
            if (indices.Contains(idx))
            {
                indices.Remove(idx);
            }
            else
            {
                indices.Add(idx);
            }
            // Sorting keeps positions in list order no matter what order the taps came in.
            indices.Sort();

            SelectedChoiceIndices = indices;

            return Task.FromResult(true);
        }

        /// <summary>
        /// Reports this question when it is required and nothing is chosen, then adds whatever each
        /// selected choice reports as unfinished among its own follow-up questions.
        /// </summary>
        public override async Task<List<InspectionQuestionResultViewModel>> GetUnfinishedQuestions(IModelFactory factory)
        {
            var questions = new List<InspectionQuestionResultViewModel>();
            if (Required && !SelectedChoiceIds.Any())
            {
                questions.Add(this);
            }

            if (SelectedChoiceIds.Any())
            {
                foreach (var qc in QuestionChoices.Where(x => SelectedChoiceIds.Contains(x.Choice.Id)))
                {
                    questions.AddRange(await qc.GetUnfinishedQuestions(factory));
                }
            }
            return questions;
        }

        /// <summary>
        /// Asks each selected choice for its sub-inspection result and drops the nulls, so the list
        /// can be empty even when choices are selected.
        /// </summary>
        public override async Task<List<InspectionResultViewModel>> GetSubInspectionResults(IModelFactory factory)
        {
            var retList = new List<InspectionResultViewModel>();
            if (SelectedChoiceIds.Any())
            {
                foreach (var qc in QuestionChoices.Where(x => SelectedChoiceIds.Contains(x.Choice.Id)))
                {
                    retList.Add(await qc.GetSubInspectionResults(factory));
                }
            }

            return retList.Where(x => x != null).ToList();
        }

        /// <summary>
        /// Builds one review row for this question at depth 2, or at depth 3 inside a
        /// sub-inspection. The rows of each selected choice follow it, and each choice receives
        /// this question's label.
        /// </summary>
        public override async Task<List<InspectionResultReview>> GetAllQuestionsAndAnswers(bool isSubInspection)
        {
            var depth = isSubInspection ? 3 : 2;

            var reviewResults = new List<InspectionResultReview>();

            // Relies on each choice's Selected flag, which OnSelectedIndicesChanged keeps aligned
            // with the selection.
            var choices = string.Join(", ", QuestionChoices.WhereSelect(x => x.Selected, y => y.Value));

            // When the result carries an attachment, the answer shows LLR.Instance.Captured
            // instead of the chosen titles.
            var r = CurrentIQR.AttachmentId.HasValue ? LLR.Instance.Captured : choices;
            // The label has the form "Label : ", with a space on each side of the colon.
            var questionOrLabel = $"{InspectionQuestion.QuestionLabel} : ";
            reviewResults.Add(new InspectionResultReview()
            {
                Id = CurrentIQR.Id,
                Depth = depth,
                QuestionOrLabel = questionOrLabel,
                Answer = r,
                Comment = CurrentIQR.Comment
            });
            if (SelectedChoiceIds.Any())
            {
                foreach (var qc in QuestionChoices.Where(x => SelectedChoiceIds.Contains(x.Choice.Id)))
                {
                    reviewResults.AddRange(await qc.GetAllQuestionsAndAnswers(questionOrLabel));
                }
            }
            return reviewResults;
        }

        /// <summary>
        /// Flags the question only while it is required, enabled and has no answer text. An empty
        /// or whitespace Value counts as unanswered.
        /// </summary>
        public override bool ShowRequired => Required &&
            IsEnabled &&
            (Value == null || string.IsNullOrWhiteSpace(Value.ToString()));
    }
}
