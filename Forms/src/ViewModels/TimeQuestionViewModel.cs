/*
 * Backs a time-of-day question by keeping the string Value and a nullable DateTime in step. A
 * value change parses Value into ValueAsNullableTime. Setting ValueAsNullableTime writes a 12-hour
 * string back to Value.
 */
using System;
using System.Threading.Tasks;
using Common.Attributes;
using Common.Models.Generated;
using Forms.Views;
using Common.Helpers;

namespace Forms.ViewModels
{
    [ViewType(typeof(DescriptionPage))]
    public class TimeQuestionViewModel : InspectionQuestionResultViewModel
    {
        public TimeQuestionViewModel(InspectionQuestion question, InspectionQuestionResult questionResult, QuestionType questionType, IAppSettings appSettings) :
            base(question, questionResult, questionType, appSettings)
        {
            Initialized = true;
        }

        public override async Task OnValueChangedAsync(string newValue)
        {
            await base.OnValueChangedAsync(newValue);

            // If parsing fails, dt stays at DateTime.MinValue, and that value is still assigned
            // when Value is not null.
            DateTime.TryParse(Value, out DateTime dt);
            ValueAsNullableTime = Value != null ? (DateTime?)dt : null;
        }

        DateTime? _valueAsNullableTime;
        public DateTime? ValueAsNullableTime
        {
            get { return _valueAsNullableTime; }
            set
            {
                SetProperty(ref _valueAsNullableTime, value, OnValueAsNullableTimeChanged);
            }
        }

        void OnValueAsNullableTimeChanged(DateTime? newValue)
        {
            // For example, 14:05 becomes "02:05 PM" where the culture's PM designator is "PM".
            // Null clears Value.
            Value = !newValue.HasValue ? null : newValue.Value.ToString("hh:mm tt");
        }
    }
}
