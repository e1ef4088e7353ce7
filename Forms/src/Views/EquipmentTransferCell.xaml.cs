/*
 * Builds the transfer cell from its compiled XAML, sets its image and, on iOS only, fixes the grid
 * height at 90.
 */
using Common.Helpers;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Forms.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EquipmentTransferCell
	{
		public EquipmentTransferCell()
		{
			InitializeComponent();
			CellImage.Source = ImagesHelper.Instance.AssetMenu;
			
			if (Device.RuntimePlatform == Device.iOS)
				GridLayout.HeightRequest = 90;
		}
	}
}
