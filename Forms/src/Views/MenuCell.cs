/*
 * Builds one menu row: an icon and a title side by side in a 50-unit-high grid, with both bound to
 * the row's item.
 */
using Pelravel.CustomForms;
using Forms.Controls;
using Forms.Helpers;
using Xamarin.Forms;

namespace Forms.Views
{
    public class MenuCell:ViewCell
    {
	    #region UIControls

        PelravelImage CellImage;
        
	    #endregion

        public MenuCell()
        {
	        CellImage =
		        new PelravelImage
		        {
			        Aspect = Aspect.AspectFit, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center,
			        TintColor = DeviceHelper.OnPlatform(Color.Default, (Color)MobileApp.CurrentApp.Resources["ServiceProTransparent"], (Color)MobileApp.CurrentApp.Resources["ServiceProTransparent"])
	        };
	        // Ties the icon tint to the DefaultSelectableColor resource, so the tint follows that
	        // resource and later changes to it restyle the icon.
	        CellImage.SetDynamicResource(PelravelImage.TintColorProperty, "DefaultSelectableColor");

			if (Device.RuntimePlatform == Device.UWP || Device.RuntimePlatform == Device.UWP)
			{
				// On UWP the icon gets a fixed 25 by 25 size, which fits inside the 35-unit icon
				// column below.
				CellImage.HeightRequest = 25;
				CellImage.WidthRequest = 25;
			}

            var lblTitle = new Label
            {
				HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
            };
            lblTitle.SetDynamicResource(Label.TextColorProperty, "DefaultSelectableColor");
            lblTitle.SetDynamicResource(VisualElement.StyleProperty, "BaseLabelStyle");

            // Column 0 is 35 units wide for the icon and column 1 takes the rest for the title;
            // the left padding comes from DeviceHelper.OnPlatform, so it differs per platform.
            View = new Grid
            {
                HeightRequest = 50,
                BackgroundColor = (Color)MobileApp.CurrentApp.Resources["ServiceProTransparent"],
				Padding = new Thickness(DeviceHelper.OnPlatform(20, 20, 10), 0, 0, 0),

                ColumnDefinitions = new ColumnDefinitionCollection
                {
	                new ColumnDefinition{Width = new GridLength(35)},
                    new ColumnDefinition {Width = GridLength.Star},
                },

                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition{Height = GridLength.Star},
                },

                Children =
                {
                    {CellImage, 0, 0},
                    {lblTitle,1, 0}
                },
            };
            // These bindings resolve against the item the list assigns to the cell, which must
            // expose Title and Icon.
            lblTitle.SetBinding(Label.TextProperty, new Binding("Title"));
            CellImage.SetBinding(Image.SourceProperty, new Binding("Icon"));
            

        }
    }
}
