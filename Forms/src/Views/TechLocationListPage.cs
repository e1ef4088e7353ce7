/*
 * Builds a map screen with a full-size custom map and a next-appointment button laid over it in an
 * AbsoluteLayout. The map's selected pin, region, pins, user-location display, route lines and map
 * type all come from the binding context, and the button runs the context's next-appointment
 * command. Each time the binding context changes, a settings toolbar item bound to
 * MapSettingsCommand is appended to the toolbar.
 */
using Common.Helpers;
using Forms.Controls;
using Forms.Helpers;
using Pelravel.CustomForms;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace Forms.Views
{
    public class TechLocationListPage : EntityListPage
    {
        protected StackLayout MapTypeStackLayout;
        protected CustomMap MapView;
        protected Button NextAppointmentButton;


        private const double DefaultZoom = 2.5;

        public TechLocationListPage(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
        {
            #region Setup Map View
            MapView = new CustomMap();

            // With SizeProportional, the width and height of 1 mean 100% of the parent, while the
            // position stays absolute at the top-left corner, so the map fills the whole layout.
            AbsoluteLayout.SetLayoutBounds(MapView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(MapView, AbsoluteLayoutFlags.SizeProportional);
            #endregion

            NextAppointmentButton = new PelravelButton
            {
                BackgroundColor = (Color)MobileApp.CurrentApp.Resources["ServiceProTransparent"],
                HasBorder = false,
                Image = (FileImageSource)(Device.Idiom == TargetIdiom.Phone ? ImagesHelper.Instance.NextAppointment_Phone : ImagesHelper.Instance.NextAppointment_Tablet),
            };

            // DeviceHelper picks a value for each platform. With PositionProportional, 0 anchors
            // the button at the left edge and values near 1 put it at the bottom, so y between
            // 0.95 and 0.98 places it just above the bottom edge.
            double x = DeviceHelper.OnPlatform(0.01, 0, 0.005);
            double y = DeviceHelper.OnPlatform(0.96, 0.95, 0.98);

            AbsoluteLayout.SetLayoutBounds(
                NextAppointmentButton,
                new Rectangle(x, y, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(NextAppointmentButton, AbsoluteLayoutFlags.PositionProportional);

            // Only SelectedPin is explicitly two-way, so a pin chosen on the map is written back
            // to the binding context. The other map bindings use each property's default mode.
            MapView.SetBinding(CustomMap.SelectedPinProperty, new Binding("SelectedPin", BindingMode.TwoWay));
            MapView.SetBinding(CustomMap.MapRegionProperty, new Binding("MapRegion"));
            MapView.SetBinding(CustomMap.MapPinsProperty, new Binding("MapPins"));
            MapView.SetBinding(Map.IsShowingUserProperty, new Binding("ShowCurrentTech"));
            MapView.SetBinding(CustomMap.PolylinesProperty, new Binding("LocationHistory"));
            MapView.SetBinding(Map.MapTypeProperty, new Binding("CurrentMapType"));

            NextAppointmentButton.SetBinding(Button.CommandProperty, new Binding("NavigateToNextApptCommand"));

            AbsoluteLayout absoluteLayout = new AbsoluteLayout();
            absoluteLayout.Children.Add(MapView);
            // The button is added after the map so that it is drawn above the map.
            absoluteLayout.Children.Add(NextAppointmentButton);

            Content = absoluteLayout;
        }
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            ToolbarItem settingsToolbarItem = new ToolbarItem
            {
                Text = LLR.Instance.Settings,
                Icon = (FileImageSource)ImagesHelper.Instance.SettingTab,
                Order = ToolbarItemOrder.Primary,
                StyleId = "settings_button"
            };
            // The command is bound by path, so it resolves against the new binding context
            // inherited by the page.
            settingsToolbarItem.SetBinding(MenuItem.CommandProperty, "MapSettingsCommand");
            ToolbarItems.Add(settingsToolbarItem);
        }
    }
}
