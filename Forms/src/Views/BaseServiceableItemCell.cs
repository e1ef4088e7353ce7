/*
 * On each binding-context change on UWP, this compiled XAML entity cell sizes its image to 30 by
 * 30 and takes its assets folder and background colour from shared helpers and app resources.
 */
namespace Forms.Views {
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute ( global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile )]
	public partial class BaseServiceableItemCell : EntityCell {
		public BaseServiceableItemCell () => InitializeComponent ();
		protected override void OnBindingContextChanged () {
			base.OnBindingContextChanged ();
			// The settings are applied again on every rebind, and other platforms keep the XAML
			// values.
			if (global::Xamarin.Forms.Device.RuntimePlatform == "UWP") {
				CellImage.HeightRequest = 30;
				CellImage.WidthRequest = 30;
				CellImage.AssetsFolder = global::Common.Helpers.ImagesHelper.StandardAssetsFolder;
				// The cast needs the resource stored under this key to be a Color.
				CellImage.BackgroundColor = (global::Xamarin.Forms.Color)global::Forms.MobileApp.CurrentApp.Resources ["ServiceProTransparent"];
			}
		}
	}
}
