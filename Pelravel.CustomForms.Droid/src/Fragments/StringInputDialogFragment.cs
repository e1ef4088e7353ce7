/*
 * Shows a text-input dialog restored from a Bundle. OnCreateDialog rebuilds the
 * PelravelInputDialog element from saved state or Arguments, inflates the entry view and builds an
 * AlertDialog whose OK button copies the typed text into the element through the dialog service.
 * When an input regex is given, each text change re-checks the whole text: a match enables OK and
 * tints the entry blue, a mismatch disables OK and tints it red, and OK starts disabled. A
 * required dialog gets no Cancel button.
 */
using Android.Graphics;
using System;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Content.Res;
using Plugin.CurrentActivity;
using Android.Views;
using Android.Widget;
using Android.Text;
using Pelravel.CustomForms.Droid.Extensions;
using Android.OS;
using Pelravel.CustomForms.Dialogs;
using Android.App;

namespace Pelravel.CustomForms.Droid.Fragments
{
    public class StringInputDialogFragment : BaseDialogFragment<PelravelInputDialog>
    {
        private EditText _entry;
        private Regex _currentRegex;

        /// <summary>
        /// The text handler is unhooked before the entry is disposed, so no further text events
        /// reach a disposed field.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_entry != null)
            {
                _entry.TextChanged -= InputTextChanged;
                _entry.Dispose();
            }

            _entry = null;
            _currentRegex = null;

            base.Dispose(disposing);
        }

        /// <summary>
        /// A missing boolean key reads as false and a missing MaxInputLength as 0, which
        /// OnCreateDialog treats as no length limit.
        /// </summary>
        public override PelravelInputDialog ConvertFromBundle(Bundle args)
        {
            var dialog = new PelravelInputDialog(args.GetString("Title"))
            {
                Body = args.GetString("Body"),
                IsCancelable = args.GetBoolean("IsCancelable"),
                IsCancelableOnOutsideTouch = args.GetBoolean("IsCancelableOnOutsideTouch"),
                EnableNegativeButton = args.GetBoolean("EnableNegativeButton"),
                Localization = GetLocalization(args.GetString("Localization")),
                PlaceHolder = args.GetString("PlaceHolder"),
                IsRequired = args.GetBoolean("IsRequired"),
                InputRegex = args.GetString("InputRegex"),
                MaxInputLength = args.GetInt("MaxInputLength")
            };

            return dialog;
        }
        
        protected override Bundle ConvertToBundleAction(Bundle bundle, PelravelInputDialog inputDialog)
        {
            bundle.PutString("PlaceHolder", inputDialog.PlaceHolder);
            bundle.PutBoolean("IsRequired", inputDialog.IsRequired);
            bundle.PutString("InputRegex", inputDialog.InputRegex);
            bundle.PutInt("MaxInputLength", inputDialog.MaxInputLength);
            return bundle;
        }
        
        public override Android.App.Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // Saved state takes precedence over Arguments, so a recreated fragment rebuilds from
            // its last saved bundle.
            _element = ConvertFromBundle(savedInstanceState ?? Arguments);

            var currentActivity = CrossCurrentActivity.Current.Activity;
            var customView = (RelativeLayout)LayoutInflater.From(currentActivity).Inflate(Resource.Layout.StringInputDialog, null);

            var body = customView.FindViewById<TextView>(Resource.Id.SIBody);
            body.Text = _element.Body;

            _entry = customView.FindViewById<EditText>(Resource.Id.SIEntry);
            // Only a positive length installs filters; 0 or a negative value leaves the entry
            // unlimited.
            if (_element.MaxInputLength > 0)
            {
                _entry.SetInputFilters(_element.MaxInputLength, CaseSensitivity.Normal, false);
            }
            if (!string.IsNullOrEmpty(_element.PlaceHolder))
            {
                _entry.Hint = _element.PlaceHolder;
            }

            //default state until valid
            UpdateEditTextColor(_entry, Color.Blue);
            if (!string.IsNullOrWhiteSpace(_element.InputRegex))
            {
                // The pattern is not anchored here, so IsMatch succeeds if any part of the text
                // matches; for pattern "[0-9]", the text "a1" matches.
                _currentRegex = new Regex(_element.InputRegex);
                _entry.TextChanged += InputTextChanged;
            }

            Android.App.AlertDialog dialog;
            using (var builder = new Android.App.AlertDialog.Builder(currentActivity))
            {
                builder.SetTitle(_element.Title);
                builder.SetDialogPositiveText(_element.Localization?.Ok, Android.Resource.String.Ok, AcceptDialog);

                if (!_element.IsRequired)
                {
                    builder.SetDialogNegativeText(_element.Localization?.Cancel, Android.Resource.String.Cancel, DismissDialog);
                }

                builder.SetView(customView);

                dialog = builder.Create();
            }

            SetCancelable(_element.IsCancelable, _element.IsCancelableOnOutsideTouch, dialog);

            // OK is disabled only when a regex is set, and only after a 150 ms delay, because the
            // button does not exist until the dialog is shown. It stays disabled until a text
            // change produces a match.
            if (_currentRegex != null)
            {
                //this is a quick hack to make sure the dialog is built before updating the positive button
                new Handler().PostDelayed(() =>
                {
                    UpdatePositiveButtonEnabled(false);
                }, 150);
            }

            return dialog;
        }
        
        private void InputTextChanged(object sender, TextChangedEventArgs e)
        {
            var isMatch = _currentRegex.IsMatch(_entry.Text);
            UpdatePositiveButtonEnabled(isMatch);
            UpdateEditTextColor(_entry, isMatch ? Color.Blue : Color.Red);
        }

        private void UpdatePositiveButtonEnabled(bool isEnabled)
        {
            // Uses the fragment's Dialog, which is null before creation; the null-conditional in
            // the overload turns that case into a no-op.
            UpdatePositiveButtonEnabled(Dialog as Android.App.AlertDialog, isEnabled);
        }

        private void UpdatePositiveButtonEnabled(AlertDialog dialog, bool isEnabled)
        {
            var positiveButton = dialog?.GetButton((int) DialogButtonType.Positive);
            if (positiveButton != null)
            {
                positiveButton.Enabled = isEnabled;
            }
        }

        private void UpdateEditTextColor(EditText control, Color desiredColor)
        {
            // Background tinting needs API 21, so below Lollipop the entry keeps its default
            // colour and only the button state reflects validity.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                control.BackgroundTintList = ColorStateList.ValueOf(desiredColor);
            }
        }

        protected override void AcceptDialog(object sender, EventArgs e)
        {
            // The text is written into the element only when the helper's instance is the Android
            // DialogService; otherwise base acceptance runs without storing the input.
            if (Pelravel.CustomForms.Helpers.DialogHelper.Instance is Droid.Helpers.DialogService service)
            {
                service.UpdateElement<PelravelInputDialog>(dialog =>
                {
                    dialog?.SetCollectedInput(_entry.Text);
                });
            }

            base.AcceptDialog(sender, e);
        }
    }
}
