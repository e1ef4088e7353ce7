/*
 * Question cell whose answer is typed into a single text entry. The Value binding is two-way, so
 * edits flow back to the question's value, while enabled state, letter case, placeholder and
 * maximum length come from the bound item.
 */
using Pelravel.CustomForms;
using Xamarin.Forms;

namespace Forms.Views
{
    internal class TextEntryQuestionCell : InspectionQuestionCell
    {
        public PelravelEntry _Entry;

        public TextEntryQuestionCell ()
        {
            _Entry = new PelravelEntry ();

            _Entry.SetBinding (VisualElement.IsEnabledProperty, "IsEnabled");
            _Entry.SetBinding (Entry.TextProperty, "Value", BindingMode.TwoWay);
            _Entry.SetBinding (PelravelEntry.CaseSensitivityProperty, "TextCaseSensitivity");
            _Entry.SetBinding (Entry.PlaceholderProperty, "PlaceHolderText");
            _Entry.SetBinding (Entry.MaxLengthProperty, "MaxStringLength");

            AddChild (_Entry);
        }
    }
}
