/*
 * Builds a page that shows an appointment status and the status it moves to, each as a card with a
 * code number, a value, capability icons and a colour bar on each side. The constructor stacks the
 * start card, a caption and the end card. OnBindingContextChanged fills the cards from the view
 * model's current progression. When editing is allowed, it also puts a new picker of target
 * statuses above the end card. A user pick clears both icon rows, saves through the view model
 * and, in the save callback, reruns OnBindingContextChanged; _setFromCode and selectedPickerItem
 * carry state across that rebuild.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Extensions;
using Common.Helpers;
using Forms.Controls;
using Forms.Helpers;
using Forms.ViewModels;
using Pelravel.CustomForms;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Picker = Xamarin.Forms.Picker;

namespace Forms.Views
{
    public class AppointmentStatusProgressionDetailPage
        : BasePage
    {
        #region Constants

        /// <summary>
        /// StyleId tags that mark each kind of icon so that PopulateImages can look icons up by
        /// tag.
        /// </summary>
        protected const string _syncImageName = "SyncImage";
        protected const string _startImageName = "StartImage";
        protected const string _stopImageName = "StopImage";
        protected const string _holdImageName = "HoldImage";
        protected const string _hiddenImageName = "HiddenImage";

        #endregion

        #region Fields

        /// <summary>
        /// Set just before the rebuild that follows a save, so EndStatusPicker_SelectedIndexChanged
        /// skips the one change event raised when the rebuilt picker gets its restored selection.
        /// </summary>
        private bool _setFromCode;
        /// <summary>
        /// Last picked status string; kept across rebuilds because each rebuild creates a new
        /// Picker, which starts with no selection.
        /// </summary>
        private string selectedPickerItem;
        /// <summary>
        /// Must be read before SetupStartStatusFields and SetupEndStatusFields run, because they
        /// apply it to the card labels.
        /// </summary>
        private Color frameTextColor;

        private Label transitionLabel;
        /// <summary>
        /// A new instance replaces this on each binding pass that allows editing; it is null until
        /// the first such pass.
        /// </summary>
        private Picker endStatusPicker;
        private Frame startStatusFrame;
        private Label startCodeNumber;
        private Label startValue;
        private BoxView startColorLeft;
        private BoxView startColorRight;
        private StackLayout startImages;
        
        private Frame endStatusFrame;
        private Label endCodeNumber;
        private Label endValue;
        private BoxView endColorLeft;
        private BoxView endColorRight;
        private StackLayout endImages;

        #endregion

        #region Constructors

        public AppointmentStatusProgressionDetailPage(ListViewCachingStrategy cachingStrategy)
        {
            frameTextColor = (Color)MobileApp.CurrentApp.Resources["SecondaryTextColor"];

            SetupStartStatusFields();
            transitionLabel = new Label
            {
                Text = "Transition to...",
                FontSize = 20,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            SetupEndStatusFields();

            var stackLayout =
                new StackLayout {Orientation = StackOrientation.Vertical, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand, Spacing = 30};
            // OnBindingContextChanged relies on this child order of start frame, caption, end
            // frame when it inserts the picker at index 2.
            stackLayout.Children.Add(startStatusFrame);
            stackLayout.Children.Add(transitionLabel);
            stackLayout.Children.Add(endStatusFrame);

            Content = stackLayout;
        }

        #endregion

        #region Methods        

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Any other binding context, null included, leaves the cards unchanged.
            if (!(BindingContext is AppointmentStatusProgressionDetailViewModel viewModel))
            {
                return;
            }

            // CurrentStatusProgression and its AppointmentStatus are used without null checks, so
            // both must be set; only the next status may be null.
            var startStatus = viewModel.CurrentStatusProgression.AppointmentStatus;
            var endStatus =  viewModel.CurrentStatusProgression.NextAppointmentStatus;

            startCodeNumber.Text = startStatus.CodeNumber;
            startValue.Text = startStatus.Value;
            // Both side bars take the status colour, parsed from its stored hex string.
            startColorLeft.Color = Color.FromHex(startStatus.Color);
            startColorRight.Color = Color.FromHex(startStatus.Color);
            // A null ShowOnMobile counts as false, so such a status shows the eye-slash icon.
            // PopulateImages appends to the row, so the row must be empty before this call.
            PopulateImages(startImages, startStatus.ShowOnMobile.GetValueOrDefault(), startStatus.CanStatusTriggerSync(), startStatus.CanStatusStartPunchClock(), startStatus.CanStatusStopPunchClock(), startStatus.CanStatusHoldPunchClock());

            // With no next status, the end card keeps the text, colours and icons it showed
            // before.
            if (endStatus != null)
            {
                endCodeNumber.Text = endStatus.CodeNumber;
                endValue.Text = endStatus.Value;
                endColorLeft.Color = Color.FromHex(endStatus.Color);
                endColorRight.Color = Color.FromHex(endStatus.Color);
                PopulateImages(endImages, endStatus.ShowOnMobile.GetValueOrDefault(), endStatus.CanStatusTriggerSync(), endStatus.CanStatusStartPunchClock(), endStatus.CanStatusStopPunchClock(), endStatus.CanStatusHoldPunchClock());
            }

            if (viewModel.CanEdit)
            {
                var stackLayout = Content as StackLayout;
                endStatusPicker = new Picker
                {
                    ItemsSource = viewModel.AvailableStatusOptions
                };
                // On iOS the selection is committed only when the picker closes, so
                // SelectedIndexChanged fires once per choice and not while the user scrolls.
                endStatusPicker.On<iOS>().SetUpdateMode(UpdateMode.WhenFinished);

                // Four or more children means a picker from an earlier pass sits at index 2, so it
                // is removed first. Example: [start, caption, oldPicker, end] becomes [start,
                // caption, end] and then [start, caption, newPicker, end].
                if (stackLayout.Children.Count >= 4)
                {
                    stackLayout.Children.RemoveAt(2);
                }
                stackLayout.Children.Insert(2, endStatusPicker);
                // Subscribed before the selection below is set, so that assignment reaches the
                // handler.
                endStatusPicker.SelectedIndexChanged += EndStatusPicker_SelectedIndexChanged;

                // make sure the same selected item is maintained through data loads
                if (!string.IsNullOrWhiteSpace(selectedPickerItem))
                {
                    // After a save this raises SelectedIndexChanged; _setFromCode, set in the save
                    // callback, makes the handler skip that event and not save again.
                    endStatusPicker.SelectedItem = selectedPickerItem;
                }
                else if (viewModel.AvailableStatusOptions.Count > 0)
                {
                    // The picker was just created, so SelectedItem is still null here; the first
                    // option is then shown as selected.
                    selectedPickerItem = endStatusPicker.SelectedItem as string;
                    endStatusPicker.SelectedIndex = 0;
                }
            }
        }
        
        /// <summary>
        /// Runs when the user commits a status. It records the choice and detaches from this
        /// picker, because the rebuild replaces the picker. It clears both icon rows so the rebuild
        /// doesn't append duplicates. Then it asks the view model to save, and the page rebuilds in
        /// the save callback.
        /// </summary>
        private void EndStatusPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!(BindingContext is AppointmentStatusProgressionDetailViewModel viewModel))
            {
                return;
            }

            if (_setFromCode)
            {
                // The flag works once: clearing it here lets the next real user change through.
                _setFromCode = false;
                return;
            }
            var picker = sender as Picker;

            selectedPickerItem = picker.SelectedItem as string;

            picker.SelectedIndexChanged -= EndStatusPicker_SelectedIndexChanged;
            startImages.Children.Clear();
            endImages.Children.Clear();

            viewModel.SaveStatusValue(selectedPickerItem, () =>
            {
                // Set right before the rebuild, so the handler ignores the restored selection in
                // OnBindingContextChanged.
                _setFromCode = true;
                OnBindingContextChanged();
            });
        }

        /// <summary>
        /// Creates a card with a grid: narrow 10-unit side columns for the colour bars and a
        /// star-width middle column. The two star rows hold the code and the value, and the auto
        /// row holds the icons.
        /// </summary>
        private Frame GenerateStatusFrame()
        {
            var frame = new Frame
            {
                BackgroundColor = (Color)MobileApp.CurrentApp.Resources["DefaultBarBackgroundColor"],
                Margin = new Thickness(5),
                Padding = new Thickness(5)
            };
            Grid grid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition {Width = new GridLength(10)},
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition {Width = new GridLength(10)},
                },
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition {Height = new GridLength(1, GridUnitType.Star)},
                    new RowDefinition {Height = new GridLength(1, GridUnitType.Star)},
                    new RowDefinition {Height = GridLength.Auto},
                }
            };

            frame.Content = grid;
            return frame;
        }

        /// <summary>
        /// Eye-slash glyph, shown for a status whose ShowOnMobile is not true.
        /// </summary>
        private PelravelImage GenerateHiddenImage()
        {
            var hiddenImage = new PelravelImage
            {
                Source = new Controls.FAFontImageSource
                {
                    Glyph = FontIconHelper.Instance.EyeSlash
                },
                TintColor = (Color)MobileApp.CurrentApp.Resources["ServiceProBlue"],
                StyleId = _hiddenImageName,
                AssetsFolder = ImagesHelper.StandardAssetsFolder
            };
            return hiddenImage;
        }

        private PelravelImage GenerateSyncImage()
        {
            var syncImage = new PelravelImage
            {
                Source = ImagesHelper.Instance.SyncTab,
                StyleId = _syncImageName,
                AssetsFolder = ImagesHelper.StandardAssetsFolder
            };
            return syncImage;
        }

        /// <summary>
        /// The start, stop and hold icons use the same timer image and differ only in tint and
        /// StyleId.
        /// </summary>
        private PelravelImage GenerateStartImage()
        {
            var startImage = new PelravelImage
            {
                Source = ImagesHelper.Instance.Timer,
                TintColor = (Color)MobileApp.CurrentApp.Resources["ServiceProLightGreen"],
                StyleId = _startImageName,
                AssetsFolder = ImagesHelper.StandardAssetsFolder
            };
            return startImage;
        }
        private PelravelImage GenerateStopImage()
        {
            var stopImage = new PelravelImage
            {
                Source = ImagesHelper.Instance.Timer,
                TintColor = (Color)MobileApp.CurrentApp.Resources["ServiceProLightRed"],
                StyleId = _stopImageName,
                AssetsFolder = ImagesHelper.StandardAssetsFolder
            };
            return stopImage;
        }

        private PelravelImage GenerateHoldImage()
        {
            var holdImage = new PelravelImage
            {
                Source = ImagesHelper.Instance.Timer,
                TintColor = (Color)MobileApp.CurrentApp.Resources["ServiceProGray"],
                StyleId = _holdImageName,
                AssetsFolder = ImagesHelper.StandardAssetsFolder
            };
            return holdImage;
        }

        /// <summary>
        /// Builds the icons in a fixed order (hidden, sync, start, stop, hold), each added only
        /// when its flag asks for it, then makes the row horizontal and centred and appends the
        /// icons. Nothing is cleared first, so a second call without clearing doubles the icons.
        /// Example: isVisible false, canSync true and the rest false gives the eye-slash icon, then
        /// the sync icon.
        /// </summary>
        private void PopulateImages(StackLayout layout, 
            bool isVisible, 
            bool canSync, 
            bool canStartPunchClock, 
            bool canStopPunchClock,
            bool canHoldPunchClock)
        {
            var images = new List<View>();

            if (!isVisible)
            {
                var hiddenImage = images.FirstOrDefault(x => x.StyleId == _hiddenImageName);
                if (hiddenImage == null)
                {
                    images.Add(GenerateHiddenImage());
                }
            }
            else
            {
                images.Remove(images.FirstOrDefault(x => x.StyleId == _hiddenImageName));
            }
            if (canSync)
            {
                var syncImage = images.FirstOrDefault(x => x.StyleId == _syncImageName);
                if (syncImage == null)
                {
                    images.Add(GenerateSyncImage());
                }
            }
            else
            {
                images.Remove(images.FirstOrDefault(x => x.StyleId == _syncImageName));
            }
            if (canStartPunchClock)
            {
                var startImage = images.FirstOrDefault(x => x.StyleId == _startImageName);
                if (startImage == null)
                {
                    images.Add(GenerateStartImage());
                }
            }
            else
            {
                images.Remove(images.FirstOrDefault(x => x.StyleId == _startImageName));
            }
            if (canStopPunchClock)
            {
                var stopImage = images.FirstOrDefault(x => x.StyleId == _stopImageName);
                if (stopImage == null)
                {
                    images.Add(GenerateStopImage());
                }
            }
            else
            {
                images.Remove(images.FirstOrDefault(x => x.StyleId == _stopImageName));
            }
            if (canHoldPunchClock)
            {
                var holdImage = images.FirstOrDefault(x => x.StyleId == _holdImageName);
                if (holdImage == null)
                {
                    images.Add(GenerateHoldImage());
                }
            }
            else
            {
                images.Remove(images.FirstOrDefault(x => x.StyleId == _holdImageName));
            }

            layout.Orientation = StackOrientation.Horizontal;
            layout.Spacing = 10;
            layout.HorizontalOptions = LayoutOptions.Center;
            foreach (var view in images)
            {
                layout.Children.Add(view);
            }
        }

        /// <summary>
        /// Needs at least five views, or the index access throws. Code number, value and icon row
        /// go in rows 0 to 2 of the middle column. The two colour bars fill columns 0 and 2 across
        /// all three rows (left, right, top, bottom of 0,1,0,3 and 2,3,0,3).
        /// </summary>
        private void PopulateGrid(Grid grid, params View[] views)
        {
            grid.Children.Add(views[0], 1, 0);
            grid.Children.Add(views[1], 1, 1);
            grid.Children.Add(views[2], 1, 2);
            grid.Children.Add(views[3], 0, 1, 0, 3);
            grid.Children.Add(views[4], 2, 3, 0, 3);
        }

        /// <summary>
        /// Creates the start card's controls and keeps them in fields so OnBindingContextChanged
        /// can update them; the argument order must match the slots in PopulateGrid.
        /// </summary>
        private void SetupStartStatusFields()
        {
            startCodeNumber = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = frameTextColor
            };
            startValue = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = frameTextColor
            };
            startImages = new StackLayout();
            startColorLeft = new BoxView();
            startColorRight = new BoxView();

            startStatusFrame = GenerateStatusFrame();
            var startGridLayout = startStatusFrame.Content as Grid;
            PopulateGrid(startGridLayout, startCodeNumber, startValue, startImages, startColorLeft, startColorRight);
        }

        /// <summary>
        /// Same as SetupStartStatusFields, but for the end card.
        /// </summary>
        private void SetupEndStatusFields()
        {
            endCodeNumber = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = frameTextColor
            };
            endValue = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = frameTextColor
            };
            endImages = new StackLayout();
            endColorLeft = new BoxView();
            endColorRight = new BoxView();

            endStatusFrame = GenerateStatusFrame();
            var endGridLayout = endStatusFrame.Content as Grid;
            PopulateGrid(endGridLayout, endCodeNumber, endValue, endImages, endColorLeft, endColorRight);
        }
        #endregion
    }
}
