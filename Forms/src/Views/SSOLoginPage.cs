/*
 * Builds the single sign-on login page around a web view whose address comes from CurrentURL. Each
 * navigation of the web view runs the view model's NavigationCommand through
 * EventToCommandBehavior. A settings toolbar item and a go-online button below the web view are
 * also bound to commands, and their visibility and the title come from the binding context.
 */
using Xamarin.Forms;
using Forms.Controls;
using Pelravel.CustomForms;
using Common.Helpers;

namespace Forms.Views
{
    public class SSOLoginPage : BasePage
    {
        #region Controls
        protected ToolbarItem SettingsItem;
        protected PelravelWebView CurrentWebView;
        protected PelravelButton GoOnlineButton;
        #endregion
        #region Constructors and Destructors

        public SSOLoginPage(ListViewCachingStrategy cachingStrategy)
        {
            this.SetBinding(TitleProperty, "Title");

            // The settings item goes in the secondary toolbar area, and its StyleId gives it a
            // fixed identifier.
            ToolbarItems.Add(SettingsItem = new ToolbarItem
            {
                Text = LLR.Instance.Settings,
                Icon = (FileImageSource)ImagesHelper.Instance.SettingTab,
                Order = ToolbarItemOrder.Secondary,
                StyleId = "settings_button"
            });

            CurrentWebView = new PelravelWebView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ShouldAllowScrolling = false
            };

            // UWP forwards the Navigated event and other platforms the Navigating event, so the
            // command runs after or before each page load depending on the platform.
            var navigationEvent = Device.RuntimePlatform == "UWP" ? "Navigated" : "Navigating";

            var behavior = new EventToCommandBehavior
            {
                EventName = navigationEvent
            };
            behavior.SetBinding(EventToCommandBehavior.CommandProperty, "NavigationCommand");
            CurrentWebView.Behaviors.Add(behavior);

            CurrentWebView.SetBinding(IsVisibleProperty, "IsWebViewVisible");
            CurrentWebView.SetBinding(WebView.SourceProperty, "CurrentURL");
            SettingsItem.SetBinding(MenuItem.CommandProperty, "SettingsCommand");


            // Starts hidden until the IsGoOnlineButtonVisible binding supplies a value.
            GoOnlineButton = new PelravelButton
            {
                VerticalOptions = LayoutOptions.Start,
                Text = LLR.Instance.MobileGoOnline,
                IsVisible = false,
            };
            GoOnlineButton.SetBinding(Button.CommandProperty, "GoOnlineCommand");
            GoOnlineButton.SetBinding(IsVisibleProperty, "IsGoOnlineButtonVisible");

            // The web view takes the star row with all remaining height, and the go-online button
            // sits below it in an auto-sized row; clipping keeps the web view inside the grid.
            Content = new Grid
            {
                IsClippedToBounds = true,
                ColumnSpacing = 0,
                RowSpacing = 0,
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition {Width = GridLength.Star},
                },
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition {Height = GridLength.Star},
                    new RowDefinition{Height = GridLength.Auto}
                },
                Children =
                {
                      {CurrentWebView, 0, 0},
                      {GoOnlineButton, 0, 1}
                }
            };
        }

        #endregion
    }

}
