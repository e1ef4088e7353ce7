/*
 * Builds a test screen with a button that simulates a bad inventory item post, a serial number
 * entry and a button that runs a serial number query. The controls hold no logic. Each one is
 * bound by property name to whatever binding context the page receives, so that context supplies
 * the behavior.
 */
using Pelravel.CustomForms;
using Forms.Helpers;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using Common.Helpers;

namespace Forms.Views
{
	public class SyncErrorTestPage : BasePage
	{
		protected StackLayout ContentLayout;
		protected PelravelButton BadInventoryPostButton;
		protected PelravelEntry SerialNumberEntry;
		protected PelravelButton SerialNumberGetButton;

		public SyncErrorTestPage (ListViewCachingStrategy cachingStrategy)
		{
			Title = "Sync Error Test Page";
			BackgroundColor = (Color)MobileApp.CurrentApp.Resources ["ServiceProGray"];

			// Each child goes to Assign with an out field, which the language requires to be set
			// before Assign returns, so all three fields are filled before the bindings below run.
			ContentLayout = new StackLayout
			{
				BackgroundColor = (Color)MobileApp.CurrentApp.Resources ["ServiceProLightGray"],
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Spacing = 10,
				Padding = new Thickness (10, DeviceHelper.OnPlatform<int> (30, 10, 10), 10, 10),
				Children =
				{
					new PelravelButton
					{
						Text = "Tap to Simulate Bad Inventory Item Post",
						TextColor = (Color)MobileApp.CurrentApp.Resources ["ServiceProBlue"],
						BackgroundColor = (Color)MobileApp.CurrentApp.Resources ["ServiceProLightBlue"],
						BorderColor = (Color)MobileApp.CurrentApp.Resources ["ServiceProBlue"],
						HorizontalOptions = LayoutOptions.FillAndExpand,
						BorderWidth = 1,
					}.Assign (out BadInventoryPostButton),
					new PelravelEntry
					{
						Placeholder = "Enter serial #",
					}.Assign(out SerialNumberEntry),
					new PelravelButton
					{
						Text = "Tap to test serial number query",
						TextColor = (Color)MobileApp.CurrentApp.Resources ["ServiceProBlue"],
						BackgroundColor = (Color)MobileApp.CurrentApp.Resources ["ServiceProLightBlue"],
						BorderColor = (Color)MobileApp.CurrentApp.Resources ["ServiceProBlue"],
						HorizontalOptions = LayoutOptions.FillAndExpand,
						BorderWidth = 1,
					}.Assign (out SerialNumberGetButton),
				}
			};

			Content = ContentLayout;

			// These paths are plain strings resolved against the binding context when it is set,
			// so renaming a context member breaks the link without a compile error.
			BadInventoryPostButton.SetBinding (Button.CommandProperty, "PostBadInventoryCommand");
			SerialNumberGetButton.SetBinding (Button.CommandProperty, "SerialNumberQueryCommand");
			SerialNumberEntry.SetBinding (Entry.TextProperty, "SerialNumber");
		}
	}
}
