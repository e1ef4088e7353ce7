/*
 * Keeps a date question's string Value and a nullable DateTime view of it in step. Each new Value
 * is parsed with a fixed month/day/year pattern into ValueAsNullableDate, and setting that
 * property writes Value back in the same pattern. Null on either side clears the other.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;

using Common;
using Common.Attributes;
using Common.Helpers;
using Common.Models.Generated;

using Forms.Views;


namespace Forms.ViewModels
{
    [ViewType(typeof(DescriptionPage))]
    public class DateQuestionViewModel : InspectionQuestionResultViewModel
    {
        /// <summary>
        /// In format strings '/' stands for the culture's date separator, so parsing and formatting
        /// both follow CurrentCulture. Exact parsing also rejects two-digit years and months
        /// without a leading zero, such as 3/07.
        /// </summary>
        private const string DateFormat = "MM/dd/yyyy";
        private DateTime? _valueAsNullableDateTime;

        public DateQuestionViewModel(InspectionQuestion question, InspectionQuestionResult questionResult,
            QuestionType questionType, IAppSettings appSettings) : base(question, questionResult, questionType, appSettings)
        {
            Initialized = true;
        }

        public override async Task OnValueChangedAsync(string newValue)
        {
            await base.OnValueChangedAsync(newValue);

            // Parses in the current culture; text that does not parse becomes null.
            var parsed = DateTime.TryParseExact(newValue, DateFormat, CultureInfo.CurrentCulture, DateTimeStyles.None, out var result);

            ValueAsNullableDate = parsed ? result : default(DateTime?);
        }

        public DateTime? ValueAsNullableDate
        {
            get { return _valueAsNullableDateTime; }
            set
            {
                SetProperty(ref _valueAsNullableDateTime, value, OnValueAsNullableDateTimeChanged);
            }
        }

        private void OnValueAsNullableDateTimeChanged(DateTime? newValue)
        {
            // Writing back formats to the same pattern, so a round trip keeps Value stable.
            Value = newValue != null ? newValue.GetValueOrDefault().ToString(DateFormat) : null;
        }
    }
}
