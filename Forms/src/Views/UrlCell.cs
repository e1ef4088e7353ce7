/*
 * Provides a settings cell for choosing the backoffice URL. It stacks a site picker, a read-only
 * URL label, a free-text URL entry, a proxy switch, a test-connection button and a loading
 * indicator, with their values and visibility bound to UrlCellViewModel. When additional settings
 * options are hidden, tapping the cell's display name five times runs the view model's
 * SetTestingUrlsCommand. That command is captured in OnBindingContextChanged, so it can only fire
 * once a UrlCellViewModel context is set. Tapping the picker opens a searchable modal list instead
 * of the platform picker.
 */
using System;
using System.Windows.Input;
using Common.Helpers;
using Forms.Controls;
using Forms.Helpers;
using Forms.ViewModels;
using Pelravel.CustomForms;
using Xamarin.Forms;
using static Xamarin.Forms.VisualElement;
using Xamarin.Forms.PlatformConfiguration;
using static Xamarin.Forms.PlatformConfiguration.iOSSpecific.Picker;
using UpdateMode = Xamarin.Forms.PlatformConfiguration.iOSSpecific.UpdateMode;

namespace Forms.Views
{
    public class UrlCell : SettingsCell
    {
        #region controls
        protected PelravelPicker URLPicker;
        protected Label URLLabel;
        protected PelravelEntry CustomURLEntry;
        protected Label AllowProxySwitchLabel;
        protected PelravelSwitch AllowProxySwitch;
        protected Button TestButton;
        protected ActivityIndicator Indicator;

        #endregion

        /// <summary>
        /// Counts taps on the display name. The count is never reset, so the command runs only on
        /// exactly the fifth tap and never on later taps.
        /// </summary>
        private int _tapCount;

        /// <summary>
        /// Stays null until a UrlCellViewModel binding context arrives. Until then the
        /// null-conditional call turns the fifth tap into a no-op.
        /// </summary>
        private ICommand _updateURLPickerItemsCommand;

        public UrlCell() : base()
        {
            if(!DependencyManager.GetSetting<bool>(x=>x.DisplayAdditionalSettingsOptions))
            {
                TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer()
                {
                    Command = new Command(() =>
                    {
                        _tapCount++;
                        if(_tapCount != 5)
                        {
                            return;
                        }
                        _updateURLPickerItemsCommand?.Execute(null);
                    }),
                };
                // The label must stop being input-transparent, or it would not receive the taps.
                DisplayName.InputTransparent = false;
                DisplayName.GestureRecognizers.Add(tapGestureRecognizer);
            }

            #region cell setup

            URLPicker = new PelravelPicker(string.Empty)
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = (Color)MobileApp.CurrentApp.Resources["ServiceProBlue"],
                RightImage = ImagesHelper.Instance.DownArrow,
                IsVisible = false,
                IsDialogSearchEnabled = true,
                Picker_OnClicked = ShowPickerList
            };

            // On iOS, WhenFinished commits the selection only when the picker is dismissed, not
            // while the wheel scrolls.
            URLPicker.On<iOS>().SetUpdateMode(UpdateMode.WhenFinished);

            URLPicker.SetBinding(Picker.ItemsSourceProperty, nameof(UrlCellViewModel.AvailableBackofficeSites));
            // SelectedIndex holds a position in AvailableBackofficeSites, so SelectedURL is an
            // index, not the URL text. Picker.SelectedIndex binds two-way by default.
            URLPicker.SetBinding(Picker.SelectedIndexProperty, nameof(UrlCellViewModel.SelectedURL));
            URLPicker.SetBinding(IsVisibleProperty, nameof(UrlCellViewModel.IsURLPickerVisible));

            URLLabel = new Label
            {
                IsVisible = false,
                FontSize = 20,
                HorizontalTextAlignment = TextAlignment.Center
            };
            // A dynamic resource keeps the style in sync if the application resource is replaced
            // at runtime.
            URLLabel.SetDynamicResource(StyleProperty, "BaseLabelStyle");
            URLLabel.SetBinding(IsVisibleProperty, nameof(UrlCellViewModel.IsURLLabelVisible));

            CustomURLEntry = new PelravelEntry
            {
                Keyboard = Keyboard.Url,
                InputTransparent = false,
                IsVisible = false,
                StyleId = "url_entry"
            };
            CustomURLEntry.SetDynamicResource(StyleProperty, "BaseEntryStyle");
            CustomURLEntry.SetBinding(IsVisibleProperty, nameof(UrlCellViewModel.IsCustomURLEntryVisible));
            CustomURLEntry.SetBinding(Entry.TextProperty, nameof(UrlCellViewModel.Url));

            AllowProxySwitch = new PelravelSwitch
            {
                HorizontalOptions = LayoutOptions.End,
                StyleId = "allow_proxy_switch"
            };

            AllowProxySwitch.SetBinding(Switch.IsToggledProperty, nameof(UrlCellViewModel.AllowProxy));

            AllowProxySwitchLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand
            };

            var toggleLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Children = { AllowProxySwitchLabel, AllowProxySwitch }
            };

            TestButton = new Button
            {
                Text = LLR.Instance.TestConnection,
                StyleId = "test_connection"
            };
            TestButton.SetDynamicResource(StyleProperty, "StandardButtonStyle");
            TestButton.SetBinding(Button.CommandProperty, nameof(UrlCellViewModel.TestUrlCommand));
            // The test button and the indicator are driven by opposite loading flags, so one
            // replaces the other while a test runs.
            TestButton.SetBinding(IsVisibleProperty, nameof(UrlCellViewModel.IsNotLoading));

            Indicator = new ActivityIndicator
            {
                IsVisible = false,
                IsRunning = false,
                Color = (Color)MobileApp.CurrentApp.Resources["ServiceProOrange"]
            };
            Indicator.SetBinding(ActivityIndicator.IsRunningProperty, nameof(UrlCellViewModel.IsLoading));
            Indicator.SetBinding(IsVisibleProperty, nameof(UrlCellViewModel.IsLoading));

            AddChild(
                new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Children =
                    {
                        URLPicker,
                        URLLabel,
                        CustomURLEntry,
                        toggleLayout,
                        TestButton,
                        Indicator
                    }
                }
            );
            #endregion
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Any other context type leaves the labels and the previously captured command as they
            // were.
            if(!(BindingContext is UrlCellViewModel currentContext))
            {
                return;
            }

            // Captures the command that the fifth-tap handler executes.
            _updateURLPickerItemsCommand = currentContext.SetTestingUrlsCommand;

            if(currentContext.AvailableBackofficeSites != null)
            {
                // Shows Url when it is non-empty and one of the available sites; otherwise the
                // label falls back to the first site. For example, if Url is "" and the list is
                // [A, B], the label shows A. A non-null list must therefore hold at least one item
                // whenever Url is empty or not in it.
                URLLabel.Text = !string.IsNullOrEmpty(currentContext.Url) && currentContext.AvailableBackofficeSites.Contains(currentContext.Url)
                    ? currentContext.Url
                    : currentContext.AvailableBackofficeSites[0];
            }
            else
            {
                // With no site list, the label is blanked instead of keeping text from an earlier
                // context.
                URLLabel.Text = String.Empty;
            }

            AllowProxySwitchLabel.Text = LLR.Instance.ShouldAllowProxy;
        }

        /// <summary>
        /// Assigned to the picker's Picker_OnClicked in place of the normal picker. It pushes a
        /// modal page that receives the picker itself, so the list can work with the picker's items
        /// and selection.
        /// </summary>
        public async void ShowPickerList(object sender, EventArgs e)
        {
            await FormsNavigator.Instance.PushModalAsync(new SearchablePickerListViewPage(URLPicker, true));
        }
    }
}
