/*
 * Row with an optional icon, a title and a checkbox, filled from an
 * EntityCheckBoxSettingCellViewModel. The checkbox is two-way bound to Value but ignores touch, so
 * taps reach the cell. Each new context first resets the icon column and title alignment, then
 * applies the view model's icon, centering choice, tint and title.
 */
using Common.Helpers;
using Forms.Converters;
using Forms.Helpers;
using Forms.ViewModels;
using ViewModels;
using Xamarin.Forms;

namespace Forms.Views
{
    public class EntityPropertyCheckboxSettingCell : Controls.CustomViewCell
    {
        protected Grid ViewLayout;
        protected Pelravel.CustomForms.PelravelImage DisplayImage;
        protected Label TitleLabel;
        protected Pelravel.CustomForms.PelravelCheckBox CheckBox;

        public EntityPropertyCheckboxSettingCell()
        {
            DisplayImage = new Pelravel.CustomForms.PelravelImage
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 40,
                TintColor = (Color)MobileApp.CurrentApp.Resources["ServiceProBlue"]
            };
            // On UWP the image resolves its source from the standard assets folder.
            if (Device.RuntimePlatform == "UWP")
                DisplayImage.AssetsFolder = ImagesHelper.StandardAssetsFolder;

            TitleLabel = new Label { FontSize = 16, FontAttributes = FontAttributes.None, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };

            CheckBox = new Pelravel.CustomForms.PelravelCheckBox
            {
                WidthRequest = 50,
                VerticalOptions = LayoutOptions.FillAndExpand,
                InputTransparent = true,
                TintColor = (Color)MobileApp.CurrentApp.Resources["ServiceProBlue"]
            };

            // One row with three columns: 40 for the icon, the rest for the title and 50 for the
            // checkbox, with a 15 left padding indenting the row.
            ViewLayout = new Grid
            {
                Padding = new Thickness(15, 0, 0, 0),
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = GridLength.Auto  },
                },
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = new GridLength(40) },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(50) }
                }
            };

            ViewLayout.Children.Add(DisplayImage, 0, 0);
            ViewLayout.Children.Add(TitleLabel, 1, 0);
            ViewLayout.Children.Add(CheckBox, 2, 0);
            View = this.ViewLayout;

            CheckBox.SetBinding(Pelravel.CustomForms.PelravelCheckBox.IsCheckedProperty, "Value", BindingMode.TwoWay);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            var vm = this.BindingContext as EntityCheckBoxSettingCellViewModel;

            if (vm == null)
                return;

            // Defaults are restored first so that a cell which earlier held an item without an
            // icon doesn't keep a zero-width icon column or a left-aligned title.
            DisplayImage.Source = null;
            ViewLayout.ColumnDefinitions[0].Width = new GridLength(40);
            TitleLabel.HorizontalOptions = LayoutOptions.Center;
            // Example: no Icon and ShouldCenterText false give column 0 a width of 0 and a
            // left-aligned title; no Icon with ShouldCenterText true keeps the empty 40 column and
            // centers the title.
            if (vm.Icon != null)
                DisplayImage.Source = vm.Icon;
            else if (!vm.ShouldCenterText)
            {
                ViewLayout.ColumnDefinitions[0].Width = new GridLength(0);
                TitleLabel.HorizontalOptions = LayoutOptions.Start;
            }

            // The tint comes from GetColor, given the view model's ImageColor and the hex of the
            // ServiceProBlue resource.
            DisplayImage.TintColor = GetColor(vm.ImageColor, ((Color)MobileApp.CurrentApp.Resources["ServiceProBlue"]).ToHex());
            TitleLabel.Text = vm.Title;
            CheckBox.IsChecked = vm.Value;
        }
    }
}
