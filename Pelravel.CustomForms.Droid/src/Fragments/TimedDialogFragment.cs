/*
 * Shows a dialog that closes itself after a set time, with a progress bar and a label of remaining
 * seconds. OnCreateDialog rebuilds the PelravelTimedDialog element from saved state or Arguments,
 * sizes the bar in 100 ms steps, adds the optional OK and Cancel buttons and starts BeginCountdown
 * without awaiting it. The countdown advances the bar one step per delay and dismisses the
 * fragment once the counter reaches the bar's maximum.
 */
using Android.Graphics;
using System;
using System.Threading.Tasks;
using Plugin.CurrentActivity;
using Android.Content.Res;
using Android.OS;
using Android.App;
using Android.Views;
using Android.Widget;
using System.Threading;
using Android.Content;
using Pelravel.CustomForms.Dialogs;
using Pelravel.CustomForms.Droid.Extensions;

namespace Pelravel.CustomForms.Droid.Fragments
{
    public class TimedDialogFragment : BaseDialogFragment<PelravelTimedDialog>
    {
        //Settings
        private int _updateIntervalInMilliseconds = 100;

        private ProgressBar _progressBar;
        private TextView _progressLabel;

        public override PelravelTimedDialog ConvertFromBundle(Bundle args)
        {
            var dialog = new PelravelTimedDialog(args.GetInt("MillisecondsBeforeClose"), args.GetString("Title"))
            {
                Body = args.GetString("Body"),
                IsCancelable = args.GetBoolean("IsCancelable"),
                IsCancelableOnOutsideTouch = args.GetBoolean("IsCancelableOnOutsideTouch"),
                EnableNegativeButton = args.GetBoolean("EnableNegativeButton"),
                EnablePostiveButton = args.GetBoolean("EnablePostiveButton"),
                Localization = GetLocalization(args.GetString("Localization"))
            };

            return dialog;
        }

        public override Android.App.Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // Saved state takes precedence over Arguments, as in the input fragment.
            _element = ConvertFromBundle(savedInstanceState ?? Arguments);

            var currentActivity = CrossCurrentActivity.Current.Activity;
            var customView = (RelativeLayout)LayoutInflater.From(currentActivity).Inflate(Resource.Layout.TimedDialog, null);

            _progressBar = customView.FindViewById<ProgressBar>(Resource.Id.TDProgressBar);
            _progressLabel = customView.FindViewById<TextView>(Resource.Id.TDProgressLabel);
            var body = customView.FindViewById<TextView>(Resource.Id.TDBody);

            // Tinting needs API 21; older versions keep the theme's bar colours.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                _progressBar.ProgressTintList = ColorStateList.ValueOf(Color.Blue);
                _progressBar.ProgressBackgroundTintList = ColorStateList.ValueOf(Color.Transparent);
            }

            // Integer division: 5000 ms gives a maximum of 50 steps, and 5050 ms also gives 50, so
            // the remainder is dropped.
            _progressBar.Max = _element.MillisecondsBeforeClose / _updateIntervalInMilliseconds;
            // The label first shows the step count, not seconds; BeginCountdown replaces it with
            // seconds after the first delay.
            _progressLabel.Text = _progressBar.Max.ToString();

            body.Text = _element.Body;

            Android.App.AlertDialog dialog;
            using (var builder = new Android.App.AlertDialog.Builder(currentActivity))
            {
                builder.SetTitle(_element.Title);

                if (_element.EnablePostiveButton)
                {
                    builder.SetDialogPositiveText(_element.Localization?.Ok, Android.Resource.String.Ok, AcceptDialog);
                }

                if (_element.EnableNegativeButton)
                {
                    builder.SetDialogNegativeText(_element.Localization?.Cancel, Android.Resource.String.Cancel, DismissDialog);
                }
                    
                builder.SetView(customView);

                dialog = builder.Create();
            }

            SetCancelable(_element.IsCancelable, _element.IsCancelableOnOutsideTouch, dialog);

            //Make our call to start the countdown and don't worry about awaiting
            BeginCountdown(_updateIntervalInMilliseconds, _element.MillisecondsBeforeClose).ConfigureAwait(false);

            return dialog;
        }

        protected override void Dispose(bool disposing)
        {
            _progressBar?.Dispose();
            _progressBar = null;

            _progressLabel?.Dispose();
            _progressLabel = null;

            base.Dispose(disposing);
        }

        //This method conducts a countdown without blocking the UI Thread's other tasks
        private async Task BeginCountdown(int millisecondsToDelay, int totalMilliseconds)
        {
            _progressLabel.Text = _progressBar.Max.ToString();

            int progressCounter = _progressBar.Progress;
            double max = _progressBar.Max;
            // Seconds for the whole countdown, used to turn the remaining fraction into the label
            // value.
            var multiplier = totalMilliseconds / 1000.0; ;

            // Below API 24 (N) the plain Progress setter is used; API 24 and later use the
            // animated SetProgress overload.
            Action<int> updateProgressAction = (Build.VERSION.SdkInt < BuildVersionCodes.N) ?
                (Action<int>)((pc) => { _progressBar.Progress = (pc); }) :
               (pc) => { _progressBar.SetProgress(pc, true); };

            // The loop ends when the counter equals max; a max of 0 (total time under 100 ms)
            // skips the loop and dismisses at once.
            while (progressCounter != max)
            {
                updateProgressAction(progressCounter);
                progressCounter = progressCounter + 1;

                //Use await to call our Task Delay without blocking the UI Thread
                await Task.Delay(millisecondsToDelay);

                // The remaining fraction is multiplied by the total seconds: with 5000 ms and max
                // 50, after 10 steps the label reads (40/50)*5 = 4, rounded by "N0".
                _progressLabel.Text = (((max - progressCounter) / max) * multiplier).ToString("N0");
            }

            //close after the countdown
            Dismiss();
        }
    }
}
