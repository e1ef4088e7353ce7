/*
 * Renders one inspection section as a list cell, with a header label, an info button and a grid
 * whose background and label wrapping follow view-model bindings. The constructor sets styling and
 * bindings once. Each time the binding context changes, as when the cell is reused, the title is
 * copied and the commands are rewired.
 */
using Pelravel.CustomForms.Converters;
using Forms.Converters;
using Forms.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InspectionSectionCell : ViewCell
    {
        static BoolToLineBreakModeConverter _wrapConverter = new BoolToLineBreakModeConverter();
        /// <summary>
        /// Shared by every cell. Its colors are read from the app resources when the class is first
        /// used, so those resources must already be loaded.
        /// </summary>
        static BoolToColorConverter _backgroundConverter = new BoolToColorConverter
        {
            NegativeColor = ((Color)MobileApp.CurrentApp.Resources["ServiceProMidnightGray"]).ToHex(),
            PositiveColor = ((Color)MobileApp.CurrentApp.Resources["ServiceProSearchGray"]).ToHex(),
        };

        TapGestureRecognizer _labelTapRecognizer;
        TapGestureRecognizer _tapRecognizer;

        public InspectionSectionCell()
        {
            InitializeComponent();
            InfoButton.Margin = new Thickness(10, 0, 0, 0);
            InfoButton.SetDynamicResource(Button.TextColorProperty, "DefaultSelectableColor");
            GridLayout.SetBinding(VisualElement.BackgroundColorProperty, nameof(InspectionSectionResultViewModel.IsCollapsed), BindingMode.Default, _backgroundConverter);
            SectionLabel.SetBinding(Label.LineBreakModeProperty, nameof(InspectionSectionResultViewModel.WordWrap), BindingMode.Default, _wrapConverter);
            SectionLabel.SetDynamicResource(Label.TextColorProperty, "SecondaryTextColor");
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A null or other context returns early and leaves the previous text and commands in
            // place.
            if (BindingContext is InspectionSectionResultViewModel vm == false)
            {
                return;
            }

            // The title is assigned rather than bound, so a later Title change shows only after a
            // rebind.
            SectionLabel.Text = vm.Title;

            // Each recognizer is created on the first bind and then reused, with only its Command
            // replaced, so a recycled cell never stacks recognizers.
            if (_labelTapRecognizer == null)
            {
                _labelTapRecognizer = new TapGestureRecognizer();
                SectionLabel.GestureRecognizers.Add(_labelTapRecognizer);
            }
            _labelTapRecognizer.Command = vm.LabelCommand;

            InfoButton.Command = vm.NoteCommand;

            if (_tapRecognizer == null)
            {
                _tapRecognizer = new TapGestureRecognizer();
                GridLayout.GestureRecognizers.Add(_tapRecognizer);
            }
            _tapRecognizer.Command = vm.CollapseCommand;
        }
    }
}
