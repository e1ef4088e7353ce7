/*
 * Builds a list cell that shows an icon, a title line, a subtitle line, an optional third line and
 * an "ADDED" marker in one grid. The constructor lays out the controls once and adds bindings that
 * differ by runtime platform. OnBindingContextChanged then copies text, icon and colours from an
 * EntityCellViewModel each time the cell gets a new binding context. The row background and the
 * "ADDED" marker are bound rather than set in that handler, and the handler never touches them.
 */
using Forms.Controls;
using Forms.Helpers;
using Forms.ViewModels;
using Pelravel.CustomForms;
using Xamarin.Forms;

namespace Forms.Views
{
    public class EntityAddCell
        : CustomViewCell
    {
        #region UI

        /// <summary>
        /// The three columns are icon (auto), text (star) and marker (auto); the rows are star,
        /// star and auto, and the third row's definition is swapped on every binding.
        /// </summary>
        protected Grid GridLayout;
        protected PelravelImage Image;
        protected Label ValueLabel;
        protected Label DescriptionLabel;
        protected Label Description2Label;
        protected Label ExtraTextLabel;

        #endregion

        /// <summary>
        /// Only layout, styling and bindings are set here; all per-item content arrives later
        /// through OnBindingContextChanged.
        /// </summary>
        public EntityAddCell()
        {
            GridLayout = new Grid
            {
                InputTransparent = false,
                RowSpacing = 2,
                ColumnSpacing = 10,
                Padding = new Thickness(10, 5, 15, 5),
                RowDefinitions =
                {
                    new RowDefinition {Height = GridLength.Star},
                    new RowDefinition {Height = GridLength.Star},
                    new RowDefinition {Height = GridLength.Auto}
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition {Width = GridLength.Auto},
                    new ColumnDefinition {Width = GridLength.Star},
                    new ColumnDefinition {Width = GridLength.Auto}
                }
            };
            // The icon sits in column 0, row 0. The tint set here is overwritten with the view
            // model's image colour on each binding.
            GridLayout.Children.Add(
                Image = new PelravelImage
                {
                    TintColor = (Color) MobileApp.CurrentApp.Resources["ServiceProBlue"],
                    Aspect = Aspect.AspectFit,
                    InputTransparent = DeviceHelper.OnPlatform(true, true, false)
                },
                0, 0);
            // The title goes in column 1, row 0. Its text colour set here is replaced on every
            // binding by the view model's title colour.
            GridLayout.Children.Add(
                ValueLabel = new Label
                {
                    InputTransparent = DeviceHelper.OnPlatform(true, true, false),
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = (Color) MobileApp.CurrentApp.Resources["ServiceProBlue"],
                    LineBreakMode = LineBreakMode.TailTruncation,
                    FontSize = 14
                },
                1, 0);
            GridLayout.Children.Add(
                DescriptionLabel = new Label
                {
                    InputTransparent = DeviceHelper.OnPlatform(true, true, false),
                    VerticalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    FontSize = 14
                },
                1, 1);
            // The third line starts hidden and sits in the auto-height row, so a cell without a
            // third line shows only the two star rows.
            GridLayout.Children.Add(
                Description2Label = new Label
                {
                    InputTransparent = DeviceHelper.OnPlatform(true, true, false),
                    VerticalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    FontSize = 14,
                    IsVisible = false
                },
                1, 2);
            // The marker goes in column 2 with fixed text and never wraps. It stays hidden unless
            // the iOS IsAdded binding below shows it.
            GridLayout.Children.Add(
                ExtraTextLabel = new Label
                {
                    InputTransparent = DeviceHelper.OnPlatform(true, true, false),
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.NoWrap,
                    Text = "ADDED",
                    IsVisible = false
                },
                2, 0);

            View = GridLayout;

            // The icon and the "ADDED" label span all three rows, so both stay vertically centred
            // beside the text lines.
            Grid.SetRowSpan(Image, 3);
            Grid.SetRowSpan(ExtraTextLabel, 3);

            //QA change: Identified all the runtime platforms instead of using else statements to avoid future unknown situations
            if (Device.RuntimePlatform == "UWP")
            {
                // Only UWP and Android bind the row background. Only iOS binds the "ADDED" label,
                // and on the other platforms it stays hidden.
                GridLayout.SetBinding(VisualElement.BackgroundColorProperty, nameof(ViewModels.EntityCellViewModel.BackgroundColor), BindingMode.OneWay);
                // Only on UWP does the icon get the standard assets folder and a fixed 40 by 40
                // size. Elsewhere its size comes from the auto column.
                Image.AssetsFolder = Common.Helpers.ImagesHelper.StandardAssetsFolder;
                Image.WidthRequest = 40;
                Image.HeightRequest = 40;
            }
            else if (Device.RuntimePlatform == "Android")
            {
                GridLayout.SetBinding(VisualElement.BackgroundColorProperty, nameof(ViewModels.EntityCellViewModel.BackgroundColor), BindingMode.OneWay);
            }
            else if (Device.RuntimePlatform == "iOS")
            {
                ExtraTextLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(ViewModels.EntityCellViewModel.IsAdded), BindingMode.OneWay);
            }
        }

        #region Methods

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A null context or one of another type returns here, and the labels keep whatever the
            // previous context set.
            if (!(BindingContext is EntityCellViewModel viewModel))
            {
                return;
            }

            ValueLabel.Text = viewModel.Title;
            // The fallback passed to GetColor is the theme's DefaultTextColor as a hex string. The
            // subtitle below uses the same fallback.
            ValueLabel.TextColor = GetColor(viewModel.TitleColor, ((Color) MobileApp.CurrentApp.Resources["DefaultTextColor"]).ToHex());
            DescriptionLabel.Text = viewModel.Subtitle;
            DescriptionLabel.TextColor = GetColor(viewModel.SubtitleColor, ((Color) MobileApp.CurrentApp.Resources["DefaultTextColor"]).ToHex());
                
            // The third row is changed from auto to star height only when a third line is shown.
            // Otherwise the label is hidden and the row set back to auto height, so a recycled
            // cell does not keep an earlier third line.
            if (viewModel.LineThreeVisible)
            {
                // The flag is always true in this branch, so this shows the third line.
                Description2Label.IsVisible = viewModel.LineThreeVisible;
                Description2Label.Text = viewModel.LineThree;

                // The whole row definition object is replaced rather than its Height changed,
                // which still makes the grid recompute its rows.
                GridLayout.RowDefinitions[2] = new RowDefinition {Height = GridLength.Star};
            }
            else
            {
                Description2Label.IsVisible = false;
                Description2Label.Text = null;
                GridLayout.RowDefinitions[2] = new RowDefinition {Height = GridLength.Auto};
            }

            Image.Source = viewModel.Icon;
            // GetColor is given the colour from the view model and a hex fallback taken from the
            // theme resource.
            Image.TintColor = GetColor(viewModel.ImageColor, ((Color)MobileApp.CurrentApp.Resources["ServiceProDarkGray"]).ToHex());
        }

        #endregion
    }
}
