/*
 * Shows one localized label in a modal page and, when editing is allowed, lets the user type a
 * replacement value. The constructor builds the controls, and OnBindingContextChanged fills them
 * from a LabelCellViewModel whose SaveCommand and ResetCommand drive the Save and Reset buttons.
 * Text typed in the entry is copied into the Save button's command parameter, so the save command
 * receives the new value. Close pops the modal through FormsNavigator. IsReadOnly is read only
 * when the binding context changes, so it must be set before the context.
 */
using Common.Helpers;
using Forms.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Forms.Views
{
    public class LabelDetailPage : BasePage
    {
        /// <summary>
        /// Shared by the labels and the entry; the buttons take their size from
        /// GetDefaultNamedSizeForButton instead.
        /// </summary>
        const int _fontSize = 19;

        #region Controls
        readonly Label KeyLabel = new Label { FontSize = _fontSize };
        readonly Label ValueLabel = new Label { FontSize = _fontSize };
        readonly Label CultureLabel = new Label { FontSize = _fontSize };
        readonly Label NewValueLabel = new Label { Text = "New Value:", FontSize = _fontSize };
        /// <summary>
        /// Groups the caption and the entry so both hide together when the label cannot be edited;
        /// it is built in the constructor because a field initializer cannot refer to the other
        /// instance fields.
        /// </summary>
        readonly StackLayout NewValueLayout;

        readonly Pelravel.CustomForms.PelravelEntry ValueEntry = new Pelravel.CustomForms.PelravelEntry { FontSize = _fontSize };

        readonly Pelravel.CustomForms.PelravelButton ResetButton = new Pelravel.CustomForms.PelravelButton { Text = "Reset", HorizontalOptions = LayoutOptions.FillAndExpand, FontSize = GetDefaultNamedSizeForButton() };
        readonly Pelravel.CustomForms.PelravelButton SaveButton = new Pelravel.CustomForms.PelravelButton { Text = ((Pelravel.Localization.Interfaces.ICommonLocalization)LLR.Instance).Save, HorizontalOptions = LayoutOptions.FillAndExpand, FontSize = GetDefaultNamedSizeForButton() };
        readonly Pelravel.CustomForms.PelravelButton CloseButton = new Pelravel.CustomForms.PelravelButton { HorizontalOptions = LayoutOptions.FillAndExpand, FontSize = GetDefaultNamedSizeForButton() };
        #endregion

        public LabelDetailPage()
        {
            NewValueLayout = new StackLayout { Orientation = StackOrientation.Vertical, Padding = 2d, Spacing = 2d, Children = { NewValueLabel, ValueEntry } };

            ValueEntry.TextChanged += ValueEntry_TextChanged;

            CloseButton.Clicked += CloseButton_Clicked;

            // ButtonLayout is inherited from the base page; the resource key must exist in the
            // app's resources and hold a Color, or the lookup or the cast throws.
            ButtonLayout.BackgroundColor = (Color)MobileApp.CurrentApp.Resources["ServiceProTransparent"];
            ButtonLayout.Children.Add(SaveButton);
            ButtonLayout.Children.Add(ResetButton);
            ButtonLayout.Children.Add(CloseButton);

            // The first three rows and the button row size to their content, while the star row
            // gives the new-value area all remaining height, which keeps the buttons at the
            // bottom.
            Grid grid = new Grid
            {
                Padding = new Thickness(10, 15, 10, 5),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                   new RowDefinition { Height = GridLength.Auto },
                   new RowDefinition { Height = GridLength.Auto },
                   new RowDefinition { Height = GridLength.Auto },
                   new RowDefinition { Height = GridLength.Star },
                   new RowDefinition { Height = GridLength.Auto }
                },
                RowSpacing = 2,
                Children =
                {
                    { KeyLabel, 0, 0 },
                    { ValueLabel, 0, 1 },
                    { CultureLabel, 0, 2 },
                    { NewValueLayout, 0, 3 },
                    { ButtonLayout, 0, 4 }
                }
            };

            Content = grid;

            // Bound by path to the binding context, so Reset shows only while the view model
            // reports IsResetAvailable; its command is assigned later in OnBindingContextChanged.
            ResetButton.SetBinding(IsVisibleProperty, "IsResetAvailable");
        }

        ~LabelDetailPage()
        {
            ValueEntry.TextChanged -= ValueEntry_TextChanged;

            CloseButton.Clicked -= CloseButton_Clicked;
        }

        void ValueEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (SaveButton == null)
            {
                return;
            }

            // Save is enabled only for non-blank text. Typing "ab" sets the parameter to "ab";
            // clearing the entry then disables Save but leaves "ab" as the stored parameter.
            if (!string.IsNullOrWhiteSpace(ValueEntry.Text))
            {
                SaveButton.CommandParameter = ValueEntry.Text;
                SaveButton.IsEnabled = true;
            }
            else
            {
                SaveButton.IsEnabled = false;
            }
        }

        void CloseButton_Clicked(object sender, System.EventArgs e)
        {
            FormsNavigator.Instance.PopModalAsync(true);
        }

        public bool IsReadOnly { get; set; }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Any other context type leaves the controls as they were.
            if (!(BindingContext is LabelCellViewModel viewModel))
            {
                return;
            }

            // Editable only when both the page and the view model allow it. For example,
            // IsReadOnly true with IsEditable true gives a "Value:" line, no entry, no Save button
            // and a "Dismiss" button.
            bool isEditable = !IsReadOnly && viewModel.IsEditable;

            KeyLabel.Text = $"Key: {viewModel.Title}";

            ValueLabel.Text = isEditable ? $"Current: {viewModel.Subtitle}" : $"Value: {viewModel.Subtitle}";
            CultureLabel.Text = $"Culture: {viewModel.Culture}";
            NewValueLayout.IsVisible = isEditable;

            ResetButton.Command = viewModel.ResetCommand;
            SaveButton.IsVisible = isEditable;
            SaveButton.Command = viewModel.SaveCommand;
            CloseButton.Text = isEditable ? "Cancel" : "Dismiss";
        }
    }
}
