/*
 * Older numeric-question cell: a plain entry whose text changes are checked against a pattern,
 * with a failing change undone by restoring the previous text.
 */
using System.Text.RegularExpressions;
using Pelravel.CustomForms;
using Forms.ViewModels;
using Xamarin.Forms;
using Forms.Views;

namespace Forms.Views
{
    public class Old_NumericEntryQuestion : InspectionQuestionCell
    {
        public PelravelEntry NumericEntry;
        public Stepper Stepper;

        /// <summary>
        /// Allows an optional leading minus, digits, at most one dot and more digits: "", "-",
        /// "12." and "-.5" pass, while "1-2" and "1.2.3" fail.
        /// </summary>
        private static Regex numericOnly = new Regex(@"^-?\d*\.?\d*$");

        public Old_NumericEntryQuestion()
        {
            NumericEntry = new PelravelEntry { Keyboard = Keyboard.Numeric, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center };
            NumericEntry.SetBinding(Entry.TextProperty, "ValueAsString");
            NumericEntry.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled");
            NumericEntry.TextChanged += EntryItem_TextChanged;
            AddChild(NumericEntry);
        }

        private void EntryItem_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Typing a second dot into "1.5" fails the check, so "1.5" is put back.
            if (!Validated(e.NewTextValue)) NumericEntry.Text = e.OldTextValue;
        }

        private static bool Validated(string entry)
        {
            // Null text counts as empty, so reverting to it ends the cycle.
            if (entry == null) return true;
            return numericOnly.IsMatch(entry);
        }
    }
}
