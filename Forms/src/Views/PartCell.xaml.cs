/*
 * Gives this cell's image a 30 by 30 size, the standard assets folder and a transparent background
 * from the app's resources, only when running on UWP, each time the cell's binding context
 * changes.
 */
using Common.Helpers;
using Forms.Controls;
using Pelravel.CustomForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PartCell : EntityCell
    {
        public PartCell()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            // Runs the inherited handling before the UWP-only image settings below.
            base.OnBindingContextChanged();
            if (Device.RuntimePlatform == "UWP")
            {
                CellImage.HeightRequest = 30;
                CellImage.WidthRequest = 30;
                CellImage.AssetsFolder = ImagesHelper.StandardAssetsFolder;
                CellImage.BackgroundColor = (Color)MobileApp.CurrentApp.Resources["ServiceProTransparent"];
            }
        }
    }
}
