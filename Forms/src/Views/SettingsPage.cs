/*
 * Builds the settings screen: a page whose list view takes its title, rows and selected row from
 * the binding context, plus several SettingsCell subclasses that each draw one kind of setting
 * row. Each cell creates its controls in its constructor, binds them by property name to the row's
 * binding context, and passes them to the base cell through AddChild. Every picker here sets
 * Picker_OnClicked to a handler that pushes a modal SearchablePickerListViewPage through
 * FormsNavigator, wrapping the picker that was clicked. The page also decides hardware back-button
 * behaviour from the platform and the view model's login state.
 */
using Common.Helpers;
using Forms.Helpers;
using Forms.ViewModels;
using Pelravel.CustomForms;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using iOSSpecific = Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace Forms.Views
{
    public class SettingsPage : BasePage
    {
        public SettingsPage(ListViewCachingStrategy cachingStrategy)
        {
            // The page title follows the view model's Title property, so the view model can change
            // it while the page is shown.
            this.SetBinding(TitleProperty, "Title");

            // Each item's row template is picked per item by SettingsDataTemplateSelector, so one
            // list can mix the different cell classes below.
            var listView = new PelravelListView(ListViewCachingStrategy.RetainElement)
            {
                ItemTemplate = new SettingsDataTemplateSelector()
            };
            listView.SetBinding(ListView.ItemsSourceProperty, "ItemsSource");
            // TwoWay, so a tapped row is written back to SelectedItem and the view model can also
            // set or clear the highlighted row.
            listView.SetBinding(ListView.SelectedItemProperty, "SelectedItem", BindingMode.TwoWay);

            Content = new StackLayout
            {
                Padding = new Thickness(0, 0, 0, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children =
					{
						listView
					}
            };
        }

        /// <summary>
        /// In Xamarin.Forms, returning true cancels the default back navigation and returning false
        /// lets it proceed.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // The base result is discarded; only the value returned below decides what happens.
            base.OnBackButtonPressed();

            // On Android, a user who is not logged in can always leave this page with the back
            // button.
            if (BindingContext is SettingsViewModel viewModel && !viewModel.IsLoggedIn
                && Device.RuntimePlatform.Equals(Device.Android))
            {
                return false;
            }

            // Every other case returns the per-platform value chosen by DeviceHelper.OnPlatform
            // from these three flags.
            return DeviceHelper.OnPlatform(true, true, false);
        }
    }

    /// <summary>
    /// Row with a picker of sync intervals whose selected position is bound to SelectedDuration, so
    /// that property holds an index into SyncIntervalCellViewModel.IntervalList.
    /// </summary>
    public class SyncIntervalCell : SettingsCell
    {
        /// <summary>
        /// Kept as a field so the tap handler and the modal list page can reach the same picker
        /// instance.
        /// </summary>
        protected PelravelPicker IntervalPicker;

        public SyncIntervalCell()
        {
            IntervalPicker = new PelravelPicker(null)
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = (Color)MobileApp.CurrentApp.Resources["ServiceProBlue"],
                RightImage = ImagesHelper.Instance.DownArrow,
                Picker_OnClicked = ShowPickerList
            };
            // On iOS the bound selection changes only when the user finishes with the picker, not
            // on every scroll of the wheel.
            iOSSpecific.Picker.SetUpdateMode(IntervalPicker.On<iOS>(), iOSSpecific.UpdateMode.WhenFinished);

            // Items are added in list order, so picker index n matches IntervalList entry n;
            // choosing the third entry sets SelectedDuration to 2.
            foreach (var interval in SyncIntervalCellViewModel.IntervalList)
            {
                IntervalPicker.Items.Add(interval);
            }

            IntervalPicker.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled");
            IntervalPicker.SetBinding(Picker.SelectedIndexProperty, "SelectedDuration");
            AddChild(IntervalPicker);
        }

        ~SyncIntervalCell()
        {
            Tapped -= OnTapped;
        }

        /// <summary>
        /// Lets a tap anywhere on the cell focus the picker, not just a tap on the picker itself.
        /// </summary>
        private void OnTapped(object sender, System.EventArgs e)
        {
            IntervalPicker?.Focus();
        }

        /// <summary>
        /// The tap handler is attached only when the context is a SyncIntervalCellViewModel whose
        /// IsEnabled is true at the moment the context is set; a later change to IsEnabled neither
        /// attaches nor detaches it.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (!(BindingContext is SyncIntervalCellViewModel viewModel))
            {
                return;
            }

            if (viewModel.IsEnabled)
            {
                Tapped += OnTapped;
            }
        }

        /// <summary>
        /// async void so it matches the event-style signature assigned to Picker_OnClicked; it
        /// hands IntervalPicker itself to the modal page.
        /// </summary>
        public async void ShowPickerList(object sender, System.EventArgs e)
        {
            await FormsNavigator.Instance.PushModalAsync(new SearchablePickerListViewPage(IntervalPicker, true));
        }
    }

    public class InvalidInspectionSimulationCell : SettingsCell
    {
        protected Label InfoLabel;

        public InvalidInspectionSimulationCell()
        {
            InfoLabel = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 12,
            };
            InfoLabel.SetBinding(Label.TextProperty, "Subtitle");
            InfoLabel.SetDynamicResource(VisualElement.StyleProperty, "BaseLabelStyle");
            AddChild(InfoLabel);
        }
    }

    /// <summary>
    /// Form for sending requests from the app: the user chooses a table, a request count, a delay
    /// amount with its unit, an item count per request and two flags, then presses the button to
    /// run SendMessageCommand.
    /// </summary>
    public class MessageSimulationCell : SettingsCell
    {
        protected Label InfoLabel;
        protected PelravelPicker TableNamePicker;

        protected PelravelNumberEntry TotalRequestBox;

        protected PelravelNumberEntry DelayAmountBox;
        protected PelravelPicker DelayIntervalPicker;

        protected PelravelNumberEntry TotalPerRequestBox;

        protected Label IncludeUDFLabel;
        protected PelravelSwitch IncludeUdfSwitch;
        protected Label IncludeInlineCountLabel;
        protected PelravelSwitch IncludeInlineCountSwitch;
        protected PelravelButton SendMessageButton;

        /// <summary>
        /// Holds every control of this cell; it is the only view passed to AddChild.
        /// </summary>
        protected Grid ChildGrid;

        public MessageSimulationCell()
        {
            InfoLabel = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 12,
            };
            InfoLabel.SetBinding(Label.TextProperty, "Subtitle");
            InfoLabel.SetDynamicResource(VisualElement.StyleProperty, "BaseLabelStyle");

            // Both pickers in this cell convert their bound items to display text with
            // DisplayStringHelper and open their own searchable list when clicked.
            TableNamePicker = new PelravelPicker(null)
            {
                ConvertToDisplayItemFunction = DisplayStringHelper.Instance.Convert,
                MinItemsBeforeDialogSearchEnabled = 15,
                Picker_OnClicked = ShowPickerList
            };
            TableNamePicker.SetBinding(Picker.ItemsSourceProperty, "TableNameChoices");
            TableNamePicker.SetBinding(Picker.SelectedIndexProperty, "SelectedTableNameIndex");

            // Gives the entry a range of 0 to 100000 with negatives off; the value travels as
            // entry text through AmountOfRequests.
            TotalRequestBox = new PelravelNumberEntry()
            {
                Placeholder = "The total amount of requests to be sent to the API",
                AllowNegativeValue = false,
                Min = 0,
                Max = 100000,
            };
            TotalRequestBox.SetBinding(Entry.TextProperty, "AmountOfRequests");

            // Delay amount is limited to 0 through 1000; its unit comes from DelayIntervalPicker
            // on the same grid row.
            DelayAmountBox = new PelravelNumberEntry()
            {
                Placeholder = "The amount of delay between sending every request",
                AllowNegativeValue = false,
                Min = 0,
                Max = 1000,
            };
            DelayAmountBox.SetBinding(Entry.TextProperty, "DelayBetweenRequests");

            DelayIntervalPicker = new PelravelPicker(null)
            {
                ConvertToDisplayItemFunction = DisplayStringHelper.Instance.Convert,
                MinItemsBeforeDialogSearchEnabled = 15,
                Picker_OnClicked = ShowPickerList_DelayInterval
            };
            DelayIntervalPicker.SetBinding(Picker.ItemsSourceProperty, "DelayIntervalTypes");
            DelayIntervalPicker.SetBinding(Picker.SelectedIndexProperty, "SelectedDelayIntervalIndex");

            // Items per request are limited to 0 through 20000.
            TotalPerRequestBox = new PelravelNumberEntry()
            {
                Placeholder = "The total amount of items to be collected (max) per request",
                AllowNegativeValue = false,
                Min = 0,
                Max = 20000,
            };
            TotalPerRequestBox.SetBinding(Entry.TextProperty, "CountOfItemsPerRequest");

            IncludeUDFLabel = new Label
            {
                Text = "Include UDFs?"
            };

            IncludeUdfSwitch = new PelravelSwitch
            {
                HorizontalOptions = LayoutOptions.End
            };
            IncludeUdfSwitch.SetBinding(Switch.IsToggledProperty, "ShouldIncludeUDFValues");

            IncludeInlineCountLabel = new Label
            {
                Text = "Include InlineCount?"
            };

            IncludeInlineCountSwitch = new PelravelSwitch
            {
                HorizontalOptions = LayoutOptions.End
            };
            IncludeInlineCountSwitch.SetBinding(Switch.IsToggledProperty, "ShouldIncludeInlineCount");

            SendMessageButton = new PelravelButton
            {
                Text = "Send Message(s)"
            };
            SendMessageButton.SetBinding(Button.CommandProperty, "SendMessageCommand");
            // IsEnabled is the inverse of IsSendingMessages through BoolInversionConverter, so the
            // button is off while messages are being sent.
            SendMessageButton.SetBinding(VisualElement.IsEnabledProperty, "IsSendingMessages", BindingMode.Default, new BoolInversionConverter());

            // Two columns, a star column taking the leftover width and an auto column sized to its
            // widest control, and eight auto rows, one per line of controls.
            ChildGrid = new Grid
            {
                ColumnSpacing = 4,
                RowSpacing = 10,
                ColumnDefinitions =
                {
                    new ColumnDefinition
                    {
                        Width = GridLength.Star
                    },
                    new ColumnDefinition
                    {
                        Width = GridLength.Auto
                    }
                },
                RowDefinitions =
                {
                    new RowDefinition
                    {
                        Height = GridLength.Auto
                    },
                    new RowDefinition
                    {
                        Height = GridLength.Auto
                    },
                     new RowDefinition
                    {
                        Height = GridLength.Auto
                    },
                      new RowDefinition
                    {
                        Height = GridLength.Auto
                    },
                      new RowDefinition
                    {
                        Height = GridLength.Auto
                    },
                      new RowDefinition
                    {
                        Height = GridLength.Auto
                    },
                       new RowDefinition
                    {
                        Height = GridLength.Auto
                    },
                       new RowDefinition
                    {
                        Height = GridLength.Auto
                    },
                }
            };
            // Arguments are left, right, top, bottom, with right and bottom exclusive; (0, 2, 0,
            // 1) spans both columns of row 0.
            ChildGrid.Children.Add(InfoLabel, 0, 2, 0, 1);
            ChildGrid.Children.Add(TableNamePicker, 0, 2, 1, 2);
            ChildGrid.Children.Add(TotalRequestBox, 0, 2, 2, 3);
            // Row 3 is split: the delay amount fills the star column and its unit picker sits in
            // the auto column.
            ChildGrid.Children.Add(DelayAmountBox, 0, 1, 3, 4);
            ChildGrid.Children.Add(DelayIntervalPicker, 1, 2, 3, 4);
            ChildGrid.Children.Add(TotalPerRequestBox, 0, 2, 4, 5);
            // Rows 5 and 6 pair each caption in the star column with its switch in the auto
            // column, pushed to the right edge.
            ChildGrid.Children.Add(IncludeUDFLabel, 0, 1, 5, 6);
            ChildGrid.Children.Add(IncludeUdfSwitch, 1, 2, 5, 6);
            ChildGrid.Children.Add(IncludeInlineCountLabel, 0, 1, 6, 7);
            ChildGrid.Children.Add(IncludeInlineCountSwitch, 1, 2, 6, 7);
            // The send button spans both columns on the last row, index 7.
            ChildGrid.Children.Add(SendMessageButton, 0, 2, 7, 8);
            AddChild(ChildGrid);
        }

        /// <summary>
        /// Opens the searchable list for the table picker; the delay-unit picker has its own
        /// handler below.
        /// </summary>
        public async void ShowPickerList(object sender, System.EventArgs e)
        {
            await FormsNavigator.Instance.PushModalAsync(new SearchablePickerListViewPage(TableNamePicker, true));
        }

        /// <summary>
        /// Same as ShowPickerList but wraps DelayIntervalPicker, so each picker's choice is made on
        /// its own instance.
        /// </summary>
        public async void ShowPickerList_DelayInterval(object sender, System.EventArgs e)
        {
            await FormsNavigator.Instance.PushModalAsync(new SearchablePickerListViewPage(DelayIntervalPicker, true));
        }
    }

    /// <summary>
    /// Horizontal row where the subtitle label expands and pushes the switch bound to
    /// IsTesterModeEnabled to the end.
    /// </summary>
    public class TesterModeCell : SettingsCell
    {
        protected Label InfoLabel;
        protected PelravelSwitch TesterModeSwitch;

        public TesterModeCell()
        {
            InfoLabel = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 12,
            };
            InfoLabel.SetBinding(Label.TextProperty, "Subtitle");
            InfoLabel.SetDynamicResource(VisualElement.StyleProperty, "BaseLabelStyle");

            TesterModeSwitch = new PelravelSwitch
            {
                HorizontalOptions = LayoutOptions.End
            };
            TesterModeSwitch.SetBinding(Switch.IsToggledProperty, "IsTesterModeEnabled");
            var childGrid = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = {
                    InfoLabel,
                    TesterModeSwitch
                }
            };
            AddChild(childGrid);
        }
    }

    /// <summary>
    /// Stacks the subtitle above its UseNewSync switch vertically, with a smaller font than the
    /// other cells' labels.
    /// </summary>
    public class UseNewSyncCell : SettingsCell
    {
        protected Label Label;
        protected PelravelSwitch Switch;

        public UseNewSyncCell()
        {
            Label = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 10,
            };
            // The field Label has type Label, so Label.TextProperty still resolves to the static
            // property of the type.
            Label.SetBinding(Label.TextProperty, "Subtitle");
            Label.SetDynamicResource(VisualElement.StyleProperty, "BaseLabelStyle");

            Switch = new PelravelSwitch
            {
                HorizontalOptions = LayoutOptions.End
            };
            // The field Switch is a PelravelSwitch rather than a Switch, so the static property is
            // written with its full namespace; plain Switch would resolve to the field here.
            Switch.SetBinding(Xamarin.Forms.Switch.IsToggledProperty, "UseNewSync");
            var childGrid = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Children = {
                    Label,
                    Switch
                }
            };
            AddChild(childGrid);
        }
    }
}
