/*
 * Maps each inspection-question view model to the cell template that renders it. OnSelectTemplate
 * tests the item's runtime type against a fixed sequence of view-model types and returns the
 * template for the first match. Numeric questions choose between two cells depending on a service
 * version check. Templates are built once as fields of the selector, so every item of a given type
 * gets the same template instance. Any other type, or null, ends in a NotSupportedException.
 */
using Common.WebService;
using Forms.Views;
using Xamarin.Forms;
using Forms.ViewModels;
using System;

namespace Forms.Views
{
    public class InspectionQuestionDataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Each field wraps a cell type in a DataTemplate once per selector instance; returning
        /// these shared instances, not new ones per call, keeps one template per question kind.
        /// </summary>
        readonly DataTemplate _oldNumberEntryTemplate = new DataTemplate(typeof(Old_NumericEntryQuestion));
        readonly DataTemplate _checkboxQuestionTemplate = new DataTemplate(typeof(CheckboxQuestionCell));
        readonly DataTemplate _choiceTemplate = new DataTemplate(typeof(ChoiceCell));
        readonly DataTemplate _comboPickerQuestionTemplate = new DataTemplate(typeof(ComboPickerQuestionCell));
        readonly DataTemplate _dateQuestionTemplate = new DataTemplate(typeof(DateQuestionCell));
        readonly DataTemplate _dateTimeQuestionTemplate = new DataTemplate(typeof(DateTimeQuestionCell));
        readonly DataTemplate _imageQuestionTemplate = new DataTemplate(typeof(ImageQuestionCell));
        readonly DataTemplate _multiLineTextEntryQuestionTemplate = new DataTemplate(typeof(MultiLineTextEntryQuestionCell));
        readonly DataTemplate _multiSelectQuestionTemplate = new DataTemplate(typeof(MultiSelectQuestionCell));
        readonly DataTemplate _numericEntryQuestionTemplate = new DataTemplate(typeof(NumberEntryQuestionCell));
        readonly DataTemplate _pickListQuestionTemplate = new DataTemplate(typeof(PickListQuestionCell));
        readonly DataTemplate _signatureQuestionTemplate = new DataTemplate(typeof(SignatureQuestionCell));
        readonly DataTemplate _textEntryQuestionTemplate = new DataTemplate(typeof(TextEntryQuestionCell));
        readonly DataTemplate _scannableTextEntryQuestionTemplate = new DataTemplate(typeof(ScannableTextEntryQuestionCell));
        readonly DataTemplate _timeQuestionTemplate = new DataTemplate(typeof(TimeQuestionCell));
        readonly DataTemplate _testTemplate = new DataTemplate(typeof(InspectionQuestionCell));
        /// <summary>
        /// Checks run top to bottom and the first `is` match wins, so if one listed view-model type
        /// derives from another, the derived check must come earlier to be reached.
        /// </summary>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is CheckboxQuestionViewModel) return _checkboxQuestionTemplate;
            if (item is QuestionChoiceViewModel) return _choiceTemplate;
            if (item is ComboPickerQuestionViewModel) return _comboPickerQuestionTemplate;
            if (item is DateQuestionViewModel) return _dateQuestionTemplate;
            if (item is DateTimeQuestionViewModel) return _dateTimeQuestionTemplate;
            if (item is ImageQuestionViewModel) return _imageQuestionTemplate;
            if (item is MultiLineTextEntryQuestionViewModel) return _multiLineTextEntryQuestionTemplate;
            if (item is MultiSelectQuestionViewModel) return _multiSelectQuestionTemplate;
            if (item is NumericEntryQuestionViewModel)
            {
                // Numeric questions get the newer cell with stepper and sign buttons only when
                // CompanyVersion24OrNewer returns true; otherwise they get the older entry that
                // checks its text against a pattern.
                if (RENTADEXService.Instance.CompanyVersion24OrNewer())
                {
                    return _numericEntryQuestionTemplate;
                }
                else
                {
                    return _oldNumberEntryTemplate;
                }
            }
            if (item is PickListQuestionViewModel) return _pickListQuestionTemplate;
            if (item is SignatureQuestionViewModel) return _signatureQuestionTemplate;
            if (item is TextEntryQuestionViewModel) return _textEntryQuestionTemplate;
            if (item is ScannableTextEntryQuestionViewModel) return _scannableTextEntryQuestionTemplate;
            if (item is TimeQuestionViewModel) return _timeQuestionTemplate;
            // Example: a null item gives "... does not support null", and a string item gives "...
            // does not support String".
            throw new NotSupportedException($"{nameof(InspectionQuestionDataTemplateSelector)} does not support {(item == null ? "null" : item.GetType().Name)}");
        }
    }
}
