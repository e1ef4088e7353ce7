/*
 * Presents a question as a checkbox, keeping the result's string Value and two bool properties in
 * step. Setting ValueAsBool or ValueAsNullableBool writes Value, and a new Value parsed in
 * OnValueChangedAsync writes ValueAsBool back. An empty stored value starts as "False".
 */
using System.Threading.Tasks;
using Common.Models.Generated;
using Forms.Views;

namespace Forms.ViewModels
{
    [Common.Attributes.ViewType(typeof(DescriptionPage))]
    public class CheckboxQuestionViewModel : InspectionQuestionResultViewModel
	{
		private bool _valueAsBool;
		private bool? _valueAsNullableBool;

		public CheckboxQuestionViewModel(InspectionQuestion question, InspectionQuestionResult questionResult, QuestionType questionType, Common.Helpers.IAppSettings appSettings) : base(question, questionResult, questionType, appSettings)
		{
			Initialized = true;//Checkboxes are automatically initialized since there's no value stored.
			if (string.IsNullOrEmpty(questionResult.Value))
			{
				Value = false.ToString(); //checkbox's default value will be false for non-required
			}
		}

		/// <summary>
		/// Only "1", "t" or "true", in any letter case, give true; anything else, blank included,
		/// gives false. Example: "T" becomes true, "yes" becomes false.
		/// </summary>
		public override async Task OnValueChangedAsync(string newValue)
		{
			await base.OnValueChangedAsync(newValue);
			bool convertedBool = false;
			if (!string.IsNullOrWhiteSpace(newValue))
			{
                switch (newValue.ToLower())
                {
                    case "1":
                    case "t":
                    case "true":
                        convertedBool = true;
                        break;
                    default:
                        convertedBool = false;
						break;
                }
            }
			ValueAsBool = convertedBool;
		}

		public bool ValueAsBool
		{
			get { return _valueAsBool; }
			set { SetProperty(ref _valueAsBool, value, OnValueAsBoolChanged); }
		}

		private void OnValueAsBoolChanged(bool newValue)
		{
			Value = ValueAsBool.ToString();
		}

		public bool? ValueAsNullableBool
		{
			get { return _valueAsNullableBool; }
			set { SetProperty(ref _valueAsNullableBool, value, OnValueAsNullableBoolChanged); }
		}

		private void OnValueAsNullableBoolChanged(bool? newValue)
		{
			// A null choice stores a null Value rather than "False".
			Value = newValue != null ? newValue.Value.ToString() : null;
		}
	}
}
