/*
 * Shows a modal busy screen with a message and a spinning indicator, and lets the user abandon the
 * wait with the back button by cancelling a token source supplied by the caller, which the caller
 * can watch to stop its pending work.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using System.Threading;

namespace Forms.Views
{
    public class LoginModalPage : ContentPage
    {
        private readonly CancellationTokenSource _cts;

        public LoginModalPage(CancellationTokenSource cts, String messageToDisplay = null)
        {
            _cts = cts;

            Content = new AbsoluteLayout
            {
                Children =
                {
                    new StackLayout
                    {
                        Spacing = 5,
                        Children =
                        {
                            new Label
                            {
                                // A null message falls back to the shared logging-in text.
                                Text = messageToDisplay ?? Common.Helpers.LLR.Instance.LoggingIn,
                                TextColor = (Color)MobileApp.CurrentApp.Resources["ServiceProOrange"],
                                FontSize = 22,
                                HorizontalOptions = LayoutOptions.Center,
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
                    }
                }
            };
            // With all flags proportional, the stack spans the full width, takes 20% of the
            // height, and y 0.5 centres it vertically.
            AbsoluteLayout.SetLayoutBounds(((AbsoluteLayout)Content).Children[0], new Rectangle(0, .5, 1, .2));
            AbsoluteLayout.SetLayoutFlags(((AbsoluteLayout)Content).Children[0], AbsoluteLayoutFlags.All);
        }

        protected override bool OnBackButtonPressed()
        {
            // A null source is skipped; the default back handling then runs either way.
            _cts?.Cancel();
            return base.OnBackButtonPressed();
        }
    }
}
