/*
 * Mirrors a question's string Value as a nullable DateTime. OnValueChangedAsync lets the base
 * handle the new text first, then parses it into ValueAsNullableDateTime, and setting that
 * property writes Value back through GetFullDateString.
 */
using System;
using System.Threading.Tasks;

using Common;
using Common.Attributes;
using Common.Extensions;
using Common.Helpers;
using Common.Models.Generated;

using Forms.Views;

namespace Forms.ViewModels
{
    [ViewType(typeof(DescriptionPage))]
    public class DateTimeQuestionViewModel : InspectionQuestionResultViewModel
    {
        /// <summary>
        /// Stays null whenever Value is empty or does not parse, because a failed parse assigns
        /// null rather than keeping the previous date.
        /// </summary>
        private DateTime? _valueAsNullableDateTime;

        public DateTimeQuestionViewModel(InspectionQuestion question, InspectionQuestionResult questionResult, QuestionType questionType, IAppSettings appSettings) : base(question, questionResult, questionType, appSettings)
        {
            Initialized = true;
        }

        /// <summary>
        /// Unlike the date-only question, any date or time text the current culture can read is
        /// accepted, so input that includes a time of day keeps it.
        /// </summary>
        public override async Task OnValueChangedAsync(string newValue)
        {
            await base.OnValueChangedAsync(newValue);

            // Free parse in the current culture; text that fails to parse becomes null.
            var parsed = DateTime.TryParse(newValue, out var result);

            ValueAsNullableDateTime = parsed ? result : default(DateTime?);
        }

        public DateTime? ValueAsNullableDateTime
        {
            get { return _valueAsNullableDateTime; }
            set
            {
                SetProperty(ref _valueAsNullableDateTime, value, OnValueAsNullableDateTimeChanged);
            }
        }

        private void OnValueAsNullableDateTimeChanged(DateTime? newValue)
        {
            // Null clears Value so the question reads as unanswered.
            Value = newValue != null ? newValue.GetValueOrDefault().GetFullDateString() : null;
        }
    }
}
