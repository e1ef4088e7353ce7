/*
 * Builds a shared AlertDialog shell for picker dialogs. OnCreateDialog adds OK and Cancel buttons,
 * plus a Clear button when clearable, around the view a subclass returns from GetContentView, then
 * stores the result in _dialog. The button handlers use both _layout and _dialog, so a subclass
 * must assign _layout inside GetContentView before any button can be pressed. OK and Clear dismiss
 * the dialog and raise PositiveClicked or DiscardClicked; Cancel only cancels the dialog and
 * raises no event.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Pelravel.Localization.Interfaces;

namespace Pelravel.CustomForms.Droid.Dialogs
{
    #region Minimum Supported API 19/KitKat

#pragma warning disable 618
    internal abstract class PelravelBasePickerDialog : DialogFragment
    {
        #region Fields

        protected IViewLocalization _localizer;
        protected AlertDialog _dialog;
        protected LinearLayout _layout;

        protected bool _displaySpinner;
        protected bool _clearable;

        #endregion

        #region Public Events

        public EventHandler<DialogClickEventArgs> PositiveClicked;
        public EventHandler<DialogClickEventArgs> DiscardClicked;

        #endregion

        #region Lifecycle

        public PelravelBasePickerDialog()
        {
        }

        /// <summary>
        /// With a null localization, OnCreateDialog falls back to the English button labels, and
        /// GetTitle returns null for the known picker types.
        /// </summary>
        public PelravelBasePickerDialog(bool displaySpinner, IViewLocalization localization, bool clearable = true) : this()
        {
            _clearable = clearable;
            _displaySpinner = displaySpinner;
            _localizer = localization;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var builder = new AlertDialog.Builder(Activity);

            builder.SetTitle(GetTitle())
                .SetPositiveButton(_localizer?.Ok ?? "OK", PositiveButtonHandler)
                .SetNegativeButton(_localizer?.Cancel ?? "Cancel", NegativeButtonHandler)
                .SetView(GetContentView(Activity));

            if (_clearable)
            {
                builder.SetNeutralButton(_localizer?.Clear ?? "Clear", DiscardButtonHandler);
            }

            return _dialog = builder.Create();
        }

        /// <summary>
        /// The title is chosen by the runtime subclass type. Any other subclass gets an empty
        /// title, and a missing localizer gives a null title.
        /// </summary>
        private string GetTitle()
        {
            if (this is PelravelDatePickerDialog)
            {
                return _localizer?.DatePickerTitle;
            }
            else if (this is PelravelTimePickerDialog)
            {
                return _localizer?.TimePickerTitle;
            }
            else if (this is PelravelTimeSpanPickerDialog)
            {
                return _localizer?.TimeSpanPickerTitle;
            }
            else
            {
                return string.Empty;
            }
        }

        #endregion

        #region Methods

        protected virtual void PositiveButtonHandler(object sender, DialogClickEventArgs dialogClickEventArgs)
        {
            // Focus is cleared first so that no child view inside the picker still holds focus
            // when the dialog closes and subscribers are notified.
            _layout.ClearFocus();
            _dialog.Dismiss();
            PositiveClicked?.Invoke(this, dialogClickEventArgs);
        }

        protected virtual void DiscardButtonHandler(object sender, DialogClickEventArgs dialogClickEventArgs)
        {
            _layout.ClearFocus();
            _dialog.Dismiss();
            DiscardClicked?.Invoke(this, dialogClickEventArgs);
        }

        protected virtual void NegativeButtonHandler(object sender, DialogClickEventArgs dialogClickEventArgs)
        {
            _layout.ClearFocus();
            _dialog.Cancel();
        }

        protected abstract Android.Views.View GetContentView(Android.Content.Context context);

        #endregion
    }
#pragma warning restore 618


    #endregion
}
