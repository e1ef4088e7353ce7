/*
 * A settings cell that shows a small subtitle label above a switch bound to the view model's
 * UseAnalytics value. When tester mode is off at construction, taps on the display name are
 * counted, and the fifth tap runs the tester-mode command. That command is taken from the view
 * model each time the binding context changes, so taps before a suitable context is set do
 * nothing.
 */
using Common.Helpers;
using Forms.ViewModels;
using Pelravel.CustomForms;
using Xamarin.Forms;
using static Xamarin.Forms.VisualElement;
using ViewModels;

namespace Forms.Views
{
    public class AnalyticsCell : SettingsCell
    {
        protected Label InfoLabel;
        protected PelravelSwitch AnalyticsSwitch;

        /// <summary>
        /// Never reset, so the command runs only on exactly the fifth tap and not on any later one.
        /// </summary>
        int _tapCount = 0;
        RelayCommand _updateURLPickerItemsCommand;

        public AnalyticsCell()
        {
            // Tester mode is read once here; if it is already on, no recognizer is attached.
            if (!DependencyManager.GetSetting<bool>((x) => x.TesterMode))
            {
                var tapGestureRecognizer = new TapGestureRecognizer
                {
                    Command = new Command(() =>
                    {
                        _tapCount ++;

                        if (_tapCount == 5)
                            _updateURLPickerItemsCommand?.Execute(null);
                    })
                };

                // Without this the label ignores input and the recognizer would never see taps.
                DisplayName.InputTransparent = false;
                DisplayName.GestureRecognizers.Add(tapGestureRecognizer);
            }


            InfoLabel = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 10
            };
            InfoLabel.SetBinding(Label.TextProperty, nameof(SettingsCellViewModel.Subtitle));
            InfoLabel.SetDynamicResource(StyleProperty, "BaseLabelStyle");


            AnalyticsSwitch = new PelravelSwitch
            {
                HorizontalOptions = LayoutOptions.End
            };
            AnalyticsSwitch.SetBinding(Switch.IsToggledProperty, nameof(AnalyticsCellViewModel.UseAnalytics));

            AddChild(new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Children =
                {
                    InfoLabel,
                    AnalyticsSwitch
                }
            });
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            var viewModel = BindingContext as AnalyticsCellViewModel;
            if (viewModel == null)
                return;

            // Becomes null when the command is not a RelayCommand, so the fifth tap then does
            // nothing.
            _updateURLPickerItemsCommand = viewModel.SetTesterModeCommand as RelayCommand;
        }
    }
}
