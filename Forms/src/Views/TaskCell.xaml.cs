/*
 * A list cell built on EntityCell: each time its binding context changes, it runs the base
 * handling and then, on UWP only, resizes the cell image to 30 by 30, sets its assets folder and
 * gives it a color from the app's resources.
 */
using Forms.Helpers;
using ZXing;
using ZXing.Mobile;
using Forms.Views;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;
using Common;
using Forms.ViewModels;
using Pelravel.CustomForms;
using Common.Helpers;

namespace Forms.Views
{ 
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TaskCell : EntityCell
	{
		public TaskCell ()
		{
			InitializeComponent ();
		}

        protected override void OnBindingContextChanged()
        {
            // The base handling runs first, so these UWP settings are applied after it.
            base.OnBindingContextChanged();

            if (Device.RuntimePlatform == Device.UWP)
            {
                CellImage.HeightRequest = 30.0;
                CellImage.WidthRequest = 30.0;
                CellImage.AssetsFolder = ImagesHelper.StandardAssetsFolder;
                CellImage.BackgroundColor = (Color)MobileApp.CurrentApp.Resources["ServiceProTransparent"];
            }
        }
    }
}
