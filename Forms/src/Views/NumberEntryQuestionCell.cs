/*
 * Renders a numeric question as a one-row grid holding a sign-toggle button, a number entry, and
 * decrement and increment buttons. The view model drives all of it through the bindings set in
 * SetupBindings: the entry's text, precision, range and sign rule, plus each button's visibility,
 * enabled state and command. The selector picks this cell for numeric questions only when its
 * version check passes.
 */
using Pelravel.CustomForms;
using Forms.ViewModels;
using Xamarin.Forms;
using Forms.Views;

namespace Forms.Views
{
    public class NumberEntryQuestionCell : InspectionQuestionCell
    {
        public PelravelNumberEntry NumEntryItem;
        public Grid grid;
        protected PelravelButton MinButton;
        protected PelravelButton MaxButton;
        protected PelravelButton PosNegButton;
        public NumberEntryQuestionCell()
        {
            int buttonFontSize = 20;
            int btnWidth = 54;
            NumEntryItem = new PelravelNumberEntry { Keyboard = Keyboard.Numeric, HorizontalOptions = LayoutOptions.FillAndExpand };

            // The decrement button starts disabled; its IsDecrementEnabled binding then decides
            // when it can be used.
            MinButton = new PelravelButton { Text = "▼", FontSize = buttonFontSize, IsEnabled = false, WidthRequest = btnWidth };
            MaxButton = new PelravelButton { Text = "▲", FontSize = buttonFontSize, WidthRequest = btnWidth };
            PosNegButton = new PelravelButton { Text = "±", FontSize = buttonFontSize, WidthRequest = btnWidth };

            // Columns hold ±, the entry, ▼ and ▲. The three Auto columns take the 54-unit button
            // widths, and the Star column gives the entry the rest. In a 400-wide cell with all
            // buttons shown, about 400 − 3×54 − 3×4 = 226 is left for the entry.
            grid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection { 
                    new ColumnDefinition { Width=GridLength.Auto },
                    new ColumnDefinition { Width=GridLength.Star},
                    new ColumnDefinition { Width=GridLength.Auto},
                    new ColumnDefinition { Width=GridLength.Auto}
                },
                ColumnSpacing = 4,

                Children = {
                    { PosNegButton, 0, 0 },
                    { NumEntryItem, 1, 0 },
                    { MinButton, 2, 0 },
                    { MaxButton, 3, 0 }
                },
            };

            // Bindings are set only after every control exists, because SetupBindings uses the
            // fields assigned above.
            SetupBindings();
            AddChild(grid);
        }

        private void SetupBindings()
        {
            if (NumEntryItem != null)
            {
                NumEntryItem.SetBinding(PelravelNumberEntry.AllowNegativeValueProperty, "AllowNegativeValue");
                // Two-way, so typed digits update the view model's nullable value, and changes
                // made on the view model side show up in the entry.
                NumEntryItem.SetBinding(Entry.TextProperty, "ValueAsNullable", BindingMode.TwoWay);
                NumEntryItem.SetBinding(PelravelNumberEntry.DecimalPrecisionProperty, "DecimalPrecision");
                NumEntryItem.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled");
                NumEntryItem.SetBinding(PelravelNumberEntry.MaxProperty, nameof(NumericEntryQuestionViewModel.Max));
                NumEntryItem.SetBinding(PelravelNumberEntry.MinProperty, nameof(NumericEntryQuestionViewModel.Min));
            }

            if (MinButton != null)
            {
                MinButton.SetBinding(VisualElement.IsEnabledProperty, "IsDecrementEnabled");
                MinButton.SetBinding(VisualElement.IsVisibleProperty, "ShowStepper");
                MinButton.SetBinding(Button.CommandProperty, "StepperDecrementCommand");
            }

            if (MaxButton != null)
            {
                MaxButton.SetBinding(VisualElement.IsEnabledProperty, "IsIncrementEnabled");
                MaxButton.SetBinding(VisualElement.IsVisibleProperty, "ShowStepper");
                MaxButton.SetBinding(Button.CommandProperty, "StepperIncrementCommand");
            }

            if (PosNegButton != null)
            {
                PosNegButton.SetBinding(VisualElement.IsVisibleProperty, "ShowPositiveNegative");
                PosNegButton.SetBinding(Button.CommandProperty, "PositiveNegativeCommand");
            }
        }
    }
}
