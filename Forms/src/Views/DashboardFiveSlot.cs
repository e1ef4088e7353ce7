/*
 * Builds a dashboard page as a two-column grid with one auto-height title row above three equal
 * star rows, filled with a title label and five coloured test widgets. The constructor defines the
 * rows and columns, calls the overridable AddGridChildren to place the children, and then sets the
 * grid as the page content.
 */
using Xamarin.Forms;

namespace Forms.Views
{
	public class DashboardFiveSlot : BasePage
	{

		protected Grid landingGrid;
		public DashboardFiveSlot (ListViewCachingStrategy caching)
			: base ()
		{

			
            landingGrid = new Grid()
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = 0,
                RowDefinitions = new RowDefinitionCollection(),
                ColumnDefinitions = new ColumnDefinitionCollection()
            };

            landingGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            landingGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            landingGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            landingGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            landingGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            landingGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			// Because this virtual call runs inside the constructor, an override executes before a
			// subclass constructor body, so it cannot rely on fields that body sets.
			AddGridChildren();
			
            Content = landingGrid;
        }

        /// <summary>
        /// Children.Add takes left, right, top and bottom, with right and bottom exclusive. So
        /// 0,2,1,2 spans both columns of row 1, and 1,2,2,3 fills only the right cell of row 2.
        /// Each colour key is read from the application resources and cast directly, so every key
        /// must be present there.
        /// </summary>
        protected virtual void AddGridChildren()
        {
            landingGrid.Children.Add(new Label {
                    Text = "Title cell of the landing page.",
                    TextColor = (Color)MobileApp.CurrentApp.Resources["ServiceProRed"],
                    FontSize = 10
                },0,2,0,1);
           
            landingGrid.Children.Add(new TestWidget(1, (Color)MobileApp.CurrentApp.Resources["DarkMagenta"]), 0,2,1,2);
            landingGrid.Children.Add(new TestWidget(3, (Color)MobileApp.CurrentApp.Resources["DarkOrchid"]), 0,1,2,3);
            landingGrid.Children.Add(new TestWidget(4, (Color)MobileApp.CurrentApp.Resources["Red"]), 1,2,2,3);
            landingGrid.Children.Add(new TestWidget(5, (Color)MobileApp.CurrentApp.Resources["Navy"]), 0,1,3,4);
            landingGrid.Children.Add(new TestWidget(6, (Color)MobileApp.CurrentApp.Resources["BlueViolet"]), 1,2,3,4);
		}
	}
}
