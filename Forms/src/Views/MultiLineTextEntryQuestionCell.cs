/*
 * Shows a multi-line question as one editor bound to the question's view model, with enabled
 * state, case handling and length limit driven by view-model properties.
 */
using Pelravel.CustomForms;
using ViewModels;
using Forms.ViewModels;
using Xamarin.Forms;
using Forms.Views;
namespace Forms.Views
{
    internal class MultiLineTextEntryQuestionCell : InspectionQuestionCell
    {
        public PelravelEditor _Editor;

        public MultiLineTextEntryQuestionCell()
        {
            _Editor = new PelravelEditor();
            _Editor.SetBinding(PelravelEditor.IsEnabledProperty, "IsEnabled");
            // Two-way, so typed text is written back to Value.
            _Editor.SetBinding(PelravelEditor.TextProperty, "Value", BindingMode.TwoWay);
            _Editor.SetBinding(PelravelEditor.CaseSensitivityProperty, "TextCaseSensitivity");
            _Editor.SetBinding(PelravelEditor.MaxLengthProperty, "MaxStringLength");
            AddChild(_Editor);
        }
    }
}
