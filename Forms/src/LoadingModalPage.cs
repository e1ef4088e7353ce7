/*
 * Shows a centered loading screen with a logged-in notice, a syncing message and a running
 * activity indicator, all tinted with the app resource ServiceProOrange. Only the notice label is
 * kept in a field, so that OnAppearing can fade it out while the syncing text and the spinner stay
 * visible.
 */
using Common.Helpers;


using Xamarin.Forms;


namespace Forms
{
    public class LoadingModalPage : ContentPage
    {
        private Label successLabel;

        public LoadingModalPage()
        {
            successLabel = new Label 
            { 
                Text = LLR.Instance.MobileNotificationLoggedIn,
                TextColor = (Color)MobileApp.CurrentApp.Resources["ServiceProOrange"],
                HorizontalOptions = LayoutOptions.Center,
                FontSize = 20
            };
            
            this.Content = new StackLayout
            {
                Spacing = 5,
                VerticalOptions = LayoutOptions.Center,
                Children = {
                    successLabel,
                    new Label {
                        Text = LLR.Instance.MobileSyncing,
                        TextColor = (Color)MobileApp.CurrentApp.Resources["ServiceProOrange"],
                        HorizontalOptions = LayoutOptions.Center,
                        FontSize = 22
                    },
                    new ActivityIndicator
                    {
                        Color = (Color)MobileApp.CurrentApp.Resources["ServiceProOrange"],
                        IsRunning = true,
                        HeightRequest = 100,
                        WidthRequest = 100,
                        HorizontalOptions = LayoutOptions.Center
                    }
                    }
            };
        }

        protected  override void OnAppearing()
        {
            base.OnAppearing();

            // Fades the notice to zero opacity over 10000 milliseconds. The returned task is not
            // awaited, so OnAppearing returns at once while the animation runs on.
            this.successLabel.FadeTo(0, 10000, Easing.CubicInOut);

        }
    }
}
