/*
 * Adds a small secondary image to the entity cell. Whenever a LaborCellViewModel is bound, it
 * splits the grid rows between the main image and that secondary image according to how many text
 * lines are visible.
 */
using System;
using Forms.ViewModels;
using Pelravel.CustomForms;
using Xamarin.Forms;

namespace Forms.Views
{
    public class LaborCell : EntityCell
    {
        protected PelravelImage MinorDisplayImage;

        public LaborCell()
        {
            DisplayImage.VerticalOptions = LayoutOptions.End;
            DisplayImage.HorizontalOptions = LayoutOptions.Start;
            DisplayImage.HeightRequest = 30;
            DisplayImage.WidthRequest = 30;

            MinorDisplayImage = new PelravelImage()
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End,
                HeightRequest = 15,
                WidthRequest = 15,
            };

            if (Device.RuntimePlatform == "UWP")
            {
                MinorDisplayImage.AssetsFolder = Common.Helpers.ImagesHelper.StandardAssetsFolder;
            }


            // Placed in column 0, row 0 at first; the row and span are replaced once a view model
            // is bound.
            Grd.Children.Add(MinorDisplayImage, 0, 1, 0, 5);
        }


        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (!(BindingContext is LaborCellViewModel viewModel))
                return;

            // Two lines are always counted, plus one per visible optional line, giving 2 to 5
            // rows.
            var rows = 2 + (viewModel.LineThreeVisible ? 1 : 0) + (viewModel.LineFourVisible ? 1 : 0) + (viewModel.LineFiveVisible ? 1 : 0);
            // Math.Round rounds halves to even: 2 rows give 1, 3 give 2, 4 give 2, and 5 (2.5)
            // give 2, not 3.
            var topRows = (int)Math.Round(((float)rows) / 2);

            Grid.SetRow(DisplayImage, 0);
            Grid.SetRowSpan(DisplayImage, topRows);

            Grid.SetRow(MinorDisplayImage, topRows);
            // The secondary image starts on the first row below the main image's span.
            Grid.SetRowSpan(MinorDisplayImage, rows);

            MinorDisplayImage.Source = viewModel.MinorIcon;
            // The tint comes from GetColor, given the view model's ImageColor and the app's
            // ServiceProBlue resource as a hex string.
            MinorDisplayImage.TintColor = GetColor(viewModel.ImageColor, ((Color)MobileApp.CurrentApp.Resources["ServiceProBlue"]).ToHex());
        }
    }
}
