/*
 * Builds a read-only list cell that shows a location's title and coordinates, with two map-icon
 * buttons beside them. The constructor lays out a grid, makes it the cell's View, then binds every
 * control to the binding context. Title and LatLong feed the two labels, and each button takes its
 * command and visibility from its own ViewLocation or EditLocation properties, so all behaviour
 * comes from the bound object.
 */
using Forms.Controls;
using Forms.Helpers;
using Pelravel.CustomForms;
using Xamarin.Forms;

namespace Forms.Views
{
	public class EntityPropertyLocationCell : ViewCell
	{
		protected PelravelButton ViewLocationButton;
		protected PelravelButton EditLocationButton;
		protected Grid GridLayout;
		protected Xamarin.Forms.Label LatLongLabel;
		protected Xamarin.Forms.Label DisplayName;

		public EntityPropertyLocationCell()
		{
			// Three columns: text fills the remaining width in column 0, and each button gets a
			// fixed 50 units. Two auto-height rows stack the title over the coordinates.
			GridLayout = new Grid()
			{
				InputTransparent = false,
				ColumnSpacing = 10,
				RowSpacing = 2,
				Padding = new Thickness(25,10,15,10),
				RowDefinitions =
				{
					new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)},
					new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)}
				},

				ColumnDefinitions =
				{
					new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
					new ColumnDefinition {Width = new GridLength(50)},
					new ColumnDefinition {Width = new GridLength(50)},
				},

				Children =
				{
					// Column 0
					{ (DisplayName = new Xamarin.Forms.Label
					{
						InputTransparent = DeviceHelper.OnPlatform(true,true,false),
						VerticalTextAlignment = TextAlignment.Start,
						HorizontalOptions = LayoutOptions.FillAndExpand,
						VerticalOptions = LayoutOptions.StartAndExpand,
						LineBreakMode =  LineBreakMode.TailTruncation,
						FontSize = 16
					}), 0, 0 },

					{ (LatLongLabel = new Xamarin.Forms.Label
					{
						InputTransparent = DeviceHelper.OnPlatform(true,true,false),
						VerticalTextAlignment = TextAlignment.Center,
						LineBreakMode = LineBreakMode.TailTruncation,
						FontSize = 20
					}), 0, 1 },

					// Column 1
					{ (ViewLocationButton = new PelravelButton()
					{
						ImageSource = new FAFontImageSource
						{
							Glyph = FontIconHelper.Instance.MapMarker,
							Color = (Color)MobileApp.CurrentApp.Resources["DefaultSelectableColor"]
						}
					}), 1, 0 },

					// Column 2
					{ (EditLocationButton = new PelravelButton()
					{
						ImageSource = new FAFontImageSource
						{
							Glyph = FontIconHelper.Instance.MapMarkerEdit,
							Color = (Color)MobileApp.CurrentApp.Resources["DefaultSelectableColor"]
						}
					}), 2, 0 },
				}
			};

			View = GridLayout;

			// Both buttons are added in row 0 only; spanning both rows gives each button the full
			// height of the two text rows instead of just the title row.
			Grid.SetRowSpan(ViewLocationButton, 2);
			Grid.SetRowSpan(EditLocationButton, 2);

			DisplayName.SetBinding(Xamarin.Forms.Label.TextProperty, "Title");
			LatLongLabel.SetBinding(Xamarin.Forms.Label.TextProperty, "LatLong");
			// Hiding a button through its visibility binding still leaves its 50-unit column in
			// place, because the column width is fixed.
			EditLocationButton.SetBinding(Button.CommandProperty, "EditLocationCommand");
			EditLocationButton.SetBinding(VisualElement.IsVisibleProperty, "ShowEditLocationButton");
			ViewLocationButton.SetBinding(Button.CommandProperty, "ViewLocationCommand");
			ViewLocationButton.SetBinding(VisualElement.IsVisibleProperty, "ShowViewLocationButton");
		}
	}
}
