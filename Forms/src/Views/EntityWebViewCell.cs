/*
 * A property cell that shows bound "HTMLSource" content in a web view with cookies saved and
 * scrolling off. Its height comes from "HeightForWebView". Each Navigating event is passed to
 * "NavigationCommand".
 */
using Pelravel.CustomForms;

using Xamarin.Forms;

namespace Forms.Views
{
    public class EntityWebViewCell : CustomPropertyCellBase
    {
        protected PelravelWebView webview;
        protected override bool AllowFieldVisibilityEditing => true;

        public EntityWebViewCell()
        {
            DisplayName.SetBinding(Label.TextProperty, "Title");

            webview = new PelravelWebView
            {
                Margin = 0,                
                ShouldSaveCookies = true,
                ShouldAllowScrolling = false,
            };

            webview.SetBinding(PelravelWebView.HeightRequestProperty, "HeightForWebView");

            // Forwards the web view's Navigating event to a bound command, so the view model
            // handles navigation.
            var behavior = new EventToCommandBehavior
            {
                EventName = nameof(PelravelWebView.Navigating)
            };
            behavior.SetBinding(EventToCommandBehavior.CommandProperty, "NavigationCommand");
            webview.Behaviors.Add(behavior);

            webview.SetBinding(PelravelWebView.SourceProperty, "HTMLSource");

            AddChild(webview);           
        }
    }
}
