/*
 * A dialog page that shows a behind-version message with the app name and a progress bar that
 * fills over the configured warning time. It counts down the remaining time as mm:ss and then
 * closes itself. No back button is shown, and back presses are swallowed.
 */
using System;
using System.Threading.Tasks;
using Common.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimedDialogPage : ContentPage
    {
        private int displayTimeInMilliseconds = 30000;

        public TimedDialogPage()
        {
            NavigationPage.SetHasBackButton(this, false);
            // The helper's seconds value replaces the 30000 default; for example, 30 seconds gives
            // 30000 ms.
            displayTimeInMilliseconds = VersionUpdateDialogHelper.AppUpdateWarningDisplayInSeconds * 1000;

            InitializeComponent();
            MessageLabel.Text = string.Format(Common.Helpers.LLR.Instance.BehindVersion, AppInfo.Name);
        }

        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await ProgressBar_Ticking();
        }

        private async Task ProgressBar_Ticking()
        {
            var milliseconds = TimeSpan.FromMilliseconds(100);
            // Each 100 ms tick adds 100/total of progress, so 30000 ms gives 1/300 per tick, about
            // 300 ticks to reach 1.
            var step = 100.0 / displayTimeInMilliseconds;
            double time = displayTimeInMilliseconds;
            var timeSpan = TimeSpan.FromMilliseconds(displayTimeInMilliseconds);

            Device.StartTimer(milliseconds, () =>
                {
                    if (TickingProgressBar.Progress < 1)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            TickingProgressBar.Progress += step;
                        });

                        //Count Down
                        time = displayTimeInMilliseconds - displayTimeInMilliseconds * TickingProgressBar.Progress;
                        // Remaining time is the total minus its filled share. For example,
                        // progress 0.5 of 30000 ms leaves 15000 ms, which with the added 600 ms
                        // displays as 00:15.
                        timeSpan = TimeSpan.FromMilliseconds(time + 600);
                        TimeCountDownText.Text = $"{timeSpan.Minutes:00;00}:{timeSpan.Seconds:00;00}";

                        return true;
                    }

                    // Returning false below stops the timer. The page is popped from the regular
                    // stack on Android and from the modal stack on other platforms.
                    if(Xamarin.Essentials.DeviceInfo.Platform == DevicePlatform.Android)
                    {
                        FormsNavigator.Instance.PopAsync();
                    }else
                    {
                        FormsNavigator.Instance.PopModalAsync();
                    }
                    
                    return false;
                }
            );
        }
    }
}
