/*
 * Builds a list cell for entering a numeric value in place: an icon, two text lines, a text entry
 * and a command button in a three-row, three-column grid, all filled by bindings to the binding
 * context. Every text change in the entry is checked against a
 * digits-with-at-most-one-decimal-point pattern and rolled back to the previous text when it
 * fails. On each binding context change the context menu is cleared, and a delete item bound to
 * DeleteCommand is added only when CanDelete is true.
 */
using System;
using Common.Helpers;
using Forms.Helpers;
using Pelravel.CustomForms;
using Xamarin.Forms;
using System.Text.RegularExpressions;
using ReadingViewModel = Forms.ViewModels.ReadingQuickEntryCellViewModel;

namespace Forms.Views
{
    public class ReadingQuickEntryCell : CustomPropertyCellBase
    {
        /// <summary>
        /// Registered for this cell type with a default of false. It is bound in the constructor to
        /// the context's CanDelete and decides whether any delete item is offered.
        /// </summary>
        public new static readonly BindableProperty CanDeleteProperty = BindableProperty.Create(nameof(CanDelete), typeof(bool), typeof(ReadingQuickEntryCell), false);

        protected const int DefaultControlHeight = 15;
        protected const int DefaultControlWidth = 50;
        protected Grid GridLayout;     // defines spacing of objects
        protected Image CellImage;
        protected PelravelButton CellButton;    // takes a reading as a param
        protected Label Title;
        protected Label Subtitle;
        protected PelravelEntry ReadingEntry;

        /// <summary>
        /// Accepts digits with at most one decimal point: "12", "12.5", ".5", "12." and "." match,
        /// while "1.2.3", "-3" and "1e3" fail. The empty string also matches, though the handler
        /// returns before testing it.
        /// </summary>
        private Regex _numericOnly = new Regex(@"^\d*\.?\d*$");

        public bool CanDelete
        {
            get { return (bool) GetValue(CanDeleteProperty); }
            set { SetValue(CanDeleteProperty, value); }
        }

        //build the component and constructor
        public ReadingQuickEntryCell()
		{
            //setup Grid
            GridLayout = new Grid
            {
                InputTransparent = false,
                ColumnSpacing = 5,
                RowSpacing = 2,
                Padding = new Thickness(10, 5, 10, 5),
                RowDefinitions =
                {
                    new RowDefinition{Height = new GridLength (1, GridUnitType.Auto)},
                    new RowDefinition{Height = new GridLength (1, GridUnitType.Auto)},
                    new RowDefinition{Height = new GridLength (1, GridUnitType.Auto)},
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition{Width = new GridLength(1, GridUnitType.Auto)},
                    new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Auto)}
                }
            };
            View = GridLayout;

            //setup cell image
            CellImage = new Image
            {
                HeightRequest = 40,
                InputTransparent = DeviceHelper.OnPlatform<bool>(true, true, false),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                IsEnabled = true,
                Aspect = Aspect.AspectFit
            };

            //setup title
            Title = new Label
            {
                InputTransparent = DeviceHelper.OnPlatform<bool>(true, true, false),
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = (Color)MobileApp.CurrentApp.Resources["ServiceProMidnightGray"],
                LineBreakMode = DeviceHelper.OnPlatform<LineBreakMode>(LineBreakMode.TailTruncation, LineBreakMode.WordWrap, LineBreakMode.WordWrap),
                FontSize = 16
            };

            //setup subtitle
            Subtitle = new Label
            {
                InputTransparent = DeviceHelper.OnPlatform<bool>(true, true, false),
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = (Color)MobileApp.CurrentApp.Resources["ServiceProMidnightGray"],
                LineBreakMode = DeviceHelper.OnPlatform<LineBreakMode>(LineBreakMode.TailTruncation, LineBreakMode.WordWrap, LineBreakMode.WordWrap),
                FontSize = 14
            };

            //setup reading entry
            ReadingEntry = new PelravelEntry
            {
                Keyboard = Keyboard.Numeric,
                Placeholder = LLR.Instance.MobileEnterReading,
                IsEnabled = true,
                InputTransparent = false,
                IsVisible = true,
                MinimumHeightRequest = DefaultControlHeight,
                MinimumWidthRequest = DefaultControlWidth,
                MaxLength = 10
            };

            //setup entry button
            CellButton = new PelravelButton
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                InputTransparent = false,
                BorderWidth = 1
            };

            //platform specific adjustments
            if (Device.RuntimePlatform == Device.iOS)
                CellButton.WidthRequest = 55;

            //add objects to the grid layout
            GridLayout.Children.Add(CellImage, 0, 1);
            // Children.Add(view, left, top) places each view in one cell. The image sits at column
            // 0, row 1 (the middle row) and the labels at rows 0 and 1 of column 1. The entry and
            // button share row 2, in columns 1 and 2.
            GridLayout.Children.Add(Title, 1, 0);
            GridLayout.Children.Add(Subtitle, 1, 1);
            GridLayout.Children.Add(ReadingEntry, 1, 2);
            GridLayout.Children.Add(CellButton, 2, 2);

            //set column span for title and subtitle
            Grid.SetColumnSpan(Title, 2);
            // With these spans, Title and Subtitle stretch across columns 1 and 2, so only row 2
            // splits its width between the entry and the button.
            Grid.SetColumnSpan(Subtitle, 2);

            //set bindings
            Title.SetBinding(Label.TextProperty, "Title");
            Title.SetBinding(Label.TextColorProperty, "TitleColor");
            Subtitle.SetBinding(Label.TextProperty, "Subtitle");
            Subtitle.SetBinding(Label.TextColorProperty, "SubtitleColor");
            CellImage.SetBinding(Image.SourceProperty, "Icon");
            CellButton.SetBinding(Button.ImageProperty, "ButtonImage");
            CellButton.SetBinding(Button.CommandProperty, "ButtonCommand");
            // The button and the entry share the EntryEnabled flag, so disabling one disables
            // both.
            CellButton.SetBinding(VisualElement.IsEnabledProperty, "EntryEnabled");
            // Entry.Text binds two-way by default, so typed text reaches ValueAsString, and the
            // rollback in EntryItem_TextChanged is written back through the same binding.
            ReadingEntry.SetBinding(Entry.TextProperty, nameof(ReadingViewModel.ValueAsString));
            ReadingEntry.SetBinding(VisualElement.IsEnabledProperty, "EntryEnabled");
            // The path IsEnabled is looked up on the binding context, not on the entry. Visibility
            // follows the context's IsEnabled, while the enabled state follows EntryEnabled.
            ReadingEntry.SetBinding(VisualElement.IsVisibleProperty, "IsEnabled");
            ReadingEntry.SetBinding(Entry.TextColorProperty, "EntryColor");
            ReadingEntry.TextChanged += EntryItem_TextChanged;
            this.SetBinding(CanDeleteProperty, nameof(CanDelete));
        }

        /// <summary>
        /// Empty or null text is always allowed so the field can be cleared. Failing text is
        /// replaced by the old value, and that assignment raises TextChanged again; the old text
        /// normally passes, which ends the cycle. For example, typing "." after "12.5" gives
        /// "12.5.", which fails and is reset to "12.5".
        /// </summary>
        private void EntryItem_TextChanged(object sender, TextChangedEventArgs e)
        {
            var newvalue = e.NewTextValue;
            var oldvalue = e.OldTextValue;
        
            if (string.IsNullOrEmpty(newvalue))
                return;

            if (!Validated(newvalue))
                ReadingEntry.Text = oldvalue;
        }

        private bool Validated(string entry)
        {
            return _numericOnly.IsMatch(entry);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Clearing first means a row that cannot delete never keeps a delete item left over
            // from an earlier context.
            AddContextActions();
        }

        protected void AddContextActions()
        {
            ClearContextActions();
            AddDeleteContextAction();
        }

        private void AddDeleteContextAction()
        {
            // When CanDelete is false the menu stays empty after the clear, so IsDestructive below
            // is always true. CanDelete is read only at context change, so a later change to it
            // neither adds nor removes the item.
            if (!CanDelete)
            {
                return;
            }

            MenuItem deleteContextAction = new MenuItem
            {
                Text = LLR.Instance.Delete,
                IsDestructive = CanDelete
            };
            deleteContextAction.SetBinding(MenuItem.CommandProperty, new Binding(nameof(ReadingViewModel.DeleteCommand)));
            AddContextAction(deleteContextAction);
        }

        protected void ClearContextActions()
        {
            UpdateContextActions();
        }

        protected void AddContextAction(MenuItem menu)
        {
            UpdateContextActions(menu);
        }

        /// <summary>
        /// A null menu clears and a non-null menu is appended. A null ContextActions is skipped,
        /// and a NullReferenceException from either call is swallowed so rebuilding the menu never
        /// throws out of OnBindingContextChanged.
        /// </summary>
        private void UpdateContextActions(MenuItem menu = null)
        {
            try
            {
                if (menu == null)
                {
                    ContextActions?.Clear();
                }
                else
                {
                    ContextActions?.Add(menu);
                }
            }
            catch (NullReferenceException)
            {
            }
        }
    }
}
