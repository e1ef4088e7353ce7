using System;
using System.Text.RegularExpressions;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Pelravel.CustomForms.Dialogs;
using Pelravel.CustomForms.Droid.Extensions;
using Pelravel.CustomForms.Droid.Helpers;
using Pelravel.CustomForms.Extensions;
using Pelravel.CustomForms.Helpers;
using Plugin.CurrentActivity;

namespace Pelravel.CustomForms.Droid.Fragments
{
    /// <summary>
    /// A fragment to signify we are displaying a input dialog to the user
    /// </summary>
    public class MultiStringInputDialogFragment : BaseDialogFragment<PelravelMultiInputDialog>
    {
        #region Fields

        /// <summary>
        /// A value of type <see cref="EditText"/> where the native dialog will record the
        /// primary input from the user.
        /// </summary>
        private EditText _primaryEntry;

        /// <summary>
        /// A value of type <see cref="EditText"/> where the native dialog will record the
        /// secondary input from the user.
        /// </summary>
        private EditText _secondaryEntry;

        /// <summary>
        /// A value of type <see cref="Regex"/> that represents a regex to validate the primary
        /// value being entered.
        /// </summary>
        private Regex _primaryRegex;

        /// <summary>
        /// A value of type <see cref="Regex"/> that represents a regex to validate the secondary
        /// value being entered.
        /// </summary>
        private Regex _secondaryRegex;
        #endregion

        #region Event Methods
        /// <summary>
        /// Handlers are removed before the EditTexts are disposed so no late text event reaches a
        /// disposed view or a cleared regex.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_primaryEntry != null)
            {
                _primaryEntry.TextChanged -= PrimaryInputTextChanged;
                _primaryEntry.Dispose();
            }

            if (_secondaryEntry != null)
            {
                _secondaryEntry.TextChanged -= SecondaryInputTextChanged;
                _secondaryEntry.Dispose();
            }

            _primaryEntry = null;
            _secondaryEntry = null;
            _primaryRegex = null;
            _secondaryRegex = null;

            base.Dispose(disposing);
        }
        #endregion

        #region Public Methods

        /// <inheritdoc/>
        /// <remarks><inheritdoc/></remarks>
        public override PelravelMultiInputDialog ConvertFromBundle(Bundle args)
        {
            // A missing max-length key reads as 0, which OnCreateDialog treats as no length limit.
            var rDialog = new PelravelMultiInputDialog(args.GetString("Title"))
            {
                Body = args.GetString("Body"),
                IsCancelable = args.GetBoolean("IsCancelable"),
                IsCancelableOnOutsideTouch = args.GetBoolean("IsCancelableOnOutsideTouch"),
                EnableNegativeButton = args.GetBoolean("EnableNegativeButton"),
                Localization = GetLocalization(args.GetString("Localization")),
                PrimaryPlaceHolder = args.GetString("PrimaryPlaceHolder"),
                SecondaryPlaceHolder = args.GetString("SecondaryPlaceHolder"),
                IsRequired = args.GetBoolean("IsRequired"),
                PrimaryInputRegex = args.GetString("PrimaryInputRegex"),
                SecondaryInputRegex = args.GetString("SecondaryInputRegex"),
                PrimaryMaxInputLength = args.GetInt("PrimaryMaxInputLength"),
                SecondaryMaxInputLength = args.GetInt("SecondaryMaxInputLength")
            };

            return rDialog;
        }

        /// <inheritdoc/>
        /// <remarks><inheritdoc/></remarks>
        protected override Bundle ConvertToBundleAction(Bundle bundle, PelravelMultiInputDialog inputDialog)
        {
            // These keys must match the names read back in ConvertFromBundle.
            bundle.PutString("PrimaryPlaceHolder", inputDialog.PrimaryPlaceHolder);
            bundle.PutString("SecondaryPlaceHolder", inputDialog.SecondaryPlaceHolder);
            bundle.PutBoolean("IsRequired", inputDialog.IsRequired);
            bundle.PutString("PrimaryInputRegex", inputDialog.PrimaryInputRegex);
            bundle.PutString("SecondaryInputRegex", inputDialog.SecondaryInputRegex);
            bundle.PutInt("PrimaryMaxInputLength", inputDialog.PrimaryMaxInputLength);
            bundle.PutInt("SecondaryMaxInputLength", inputDialog.SecondaryMaxInputLength);

            return bundle;
        }

        /// <inheritdoc/>
        /// <remarks><inheritdoc/></remarks>
        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // A saved state takes priority over the original arguments, so whatever was last
            // bundled wins after recreation.
            _element = ConvertFromBundle(savedInstanceState ?? Arguments);
            AlertDialog rDialog;
            var activity = CrossCurrentActivity.Current.Activity;
            var view =
                LayoutInflater.From(activity).Inflate(Resource.Layout.MultiStringInputDialog, null);

            var body = view.FindViewById<TextView>(Resource.Id.SIBody);
            body.Text = _element.Body;

            _primaryEntry = view.FindViewById<EditText>(Resource.Id.SIPrimaryEntry);
            // Zero or negative means no length limit, so the filter is only added for positive
            // values.
            if (_element.PrimaryMaxInputLength > 0)
            {
                _primaryEntry.SetInputFilters(_element.PrimaryMaxInputLength, CaseSensitivity.Normal, false);
            }

            if (!string.IsNullOrEmpty(_element.PrimaryPlaceHolder))
            {
                _primaryEntry.Hint = _element.PrimaryPlaceHolder;
            }

            UpdateEditTextColor(_primaryEntry, Color.Blue);

            _secondaryEntry = view.FindViewById<EditText>(Resource.Id.SISecondaryEntry);
            if (_element.SecondaryMaxInputLength > 0)
            {
                _secondaryEntry.SetInputFilters(_element.SecondaryMaxInputLength, CaseSensitivity.Normal, false);
            }

            if (!string.IsNullOrEmpty(_element.SecondaryPlaceHolder))
            {
                _secondaryEntry.Hint = _element.SecondaryPlaceHolder;
            }

            UpdateEditTextColor(_secondaryEntry, Color.Blue);

            // The text listener is only attached when a pattern exists, so a field without a
            // pattern never changes the OK button or its own tint.
            if (!string.IsNullOrWhiteSpace(_element.PrimaryInputRegex))
            {
                _primaryRegex = new Regex(_element.PrimaryInputRegex);
                _primaryEntry.TextChanged += PrimaryInputTextChanged;
            }

            if (!string.IsNullOrWhiteSpace(_element.SecondaryInputRegex))
            {
                _secondaryRegex = new Regex(_element.SecondaryInputRegex);
                _secondaryEntry.TextChanged += SecondaryInputTextChanged;
            }

            using (var builder = new AlertDialog.Builder(activity))
            {
                builder.SetTitle(_element.Title);

                // Android has a limit on the amount of buttons you can have
                // So Cancel -> Ok -> Custom is our limit
                builder.SetDialogPositiveText(_element.Localization?.Ok, Android.Resource.String.Ok, AcceptDialog);

                // A required dialog offers no Cancel button, so the user can only leave through OK
                // or, if allowed, back or outside touch.
                if (!_element.IsRequired)
                {
                    builder.SetDialogNegativeText(_element.Localization?.Cancel, Android.Resource.String.Cancel, DismissDialog);
                }

                builder.SetView(view);
                rDialog = builder.Create();
            }

            SetCancelable(_element.IsCancelable, _element.IsCancelableOnOutsideTouch, rDialog);

            // Only the primary pattern disables OK at start; with only a secondary pattern, OK
            // starts enabled until the secondary text first changes.
            if (_primaryRegex != null)
            {
                // The button itself won't exist until OnCreateDialog is called therefore
                // we need to give the system some time to process the button creation first
                new Handler().PostDelayed(() =>
                {
                    UpdatePositiveButtonEnabled(false);
                }, 150);
            }

            return rDialog;
        }

        /// <summary>
        /// A method to determine if the primary and secondary values have matched regex - if regex has been provided.
        /// </summary>
        /// <returns>True if the primary and secondary text fields match the regex specified, False otherwise</returns>
        public bool HasRegexMatch()
        {
            // A field without a pattern always passes. Both fields are checked on every change, so
            // typing in one field can enable or disable OK because of the other.
            return (_primaryRegex == null || _primaryRegex.IsMatch(_primaryEntry?.Text)) &&
                   (_secondaryRegex == null || _secondaryRegex.IsMatch(_secondaryEntry?.Text));
        }
        #endregion


        #region Private Methods

        /// <summary>
        /// A method to update the positive button so that clicking is disabled/enabled.
        /// The button will be only be disabled if the regex isn't met.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PrimaryInputTextChanged(object sender, TextChangedEventArgs e)
        {
            var hasMatch = HasRegexMatch();
            UpdatePositiveButtonEnabled(hasMatch);
            // Only the edited field is tinted, using the combined result, so it can turn red when
            // the other field is the one that fails.
            UpdateEditTextColor(_primaryEntry, hasMatch ? Color.Blue : Color.Red);
        }

        /// <summary>
        /// A method to update the positive button so that clicking is disabled/enabled.
        /// The button will be only be disabled if the regex isn't met.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SecondaryInputTextChanged(object sender, TextChangedEventArgs e)
        {
            var hasMatch = HasRegexMatch();
            UpdatePositiveButtonEnabled(hasMatch);
            UpdateEditTextColor(_secondaryEntry, hasMatch ? Color.Blue : Color.Red);
        }

        private void UpdatePositiveButtonEnabled(bool isEnabled)
        {
            UpdatePositiveButtonEnabled(Dialog as AlertDialog, isEnabled);
        }

        private void UpdatePositiveButtonEnabled(AlertDialog dialog, bool isEnabled)
        {
            // The button is null until the dialog has been shown, so calls made before then do
            // nothing.
            var postiveButton = dialog?.GetButton((int)DialogButtonType.Positive);
            if (postiveButton != null)
            {
                postiveButton.Enabled = isEnabled;
            }
        }

        private void UpdateEditTextColor(EditText control, Color desiredColor)
        {
            // BackgroundTintList exists only from API 21, so older devices keep their default
            // underline colour.
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop)
            {
                control.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(desiredColor);
            }
        }
        #endregion

        #region Protected Methods

        /// <inheritdoc/>
        /// <remarks><inheritdoc/></remarks>
        protected override void AcceptDialog(object sender, EventArgs e)
        {
            (DialogHelper.Instance as DialogService)?.UpdateElement<PelravelMultiInputDialog>(dialog =>
                dialog?.SetCollectedInput(_primaryEntry.Text, _secondaryEntry.Text));
            
            // The collected text is stored on the element before the positive command runs, so the
            // command sees the entered values.
            base.AcceptDialog(sender, e);
        }
        #endregion
    }
}
