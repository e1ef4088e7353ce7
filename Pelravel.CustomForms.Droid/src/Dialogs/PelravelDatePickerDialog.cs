/*
 * Supplies the date picker content for the shared picker dialog. It inflates either the spinner
 * layout or the default layout, finds the DatePicker in it and seeds it with the stored date.
 * Callers read the chosen date from the public DatePicker property, because OnDateChanged does
 * nothing.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Content.Res;
using Android.Views;
using Android.Widget;
using Pelravel.Localization.Interfaces;

#pragma warning disable 618

namespace Pelravel.CustomForms.Droid.Dialogs
{
    internal class PelravelDatePickerDialog : PelravelBasePickerDialog, DatePicker.IOnDateChangedListener
    {
        public DatePicker DatePicker { get; private set; }

        private DateTime _dateTime;

        #region Lifecycle

        /// <summary>
        /// Starts at the current date, with no spinner, no localizer and a Clear button.
        /// </summary>
        public PelravelDatePickerDialog() : this(DateTime.Now, false, null, true)
        {
        }

        public PelravelDatePickerDialog(DateTime dateTime, bool clearable = true) : this(dateTime, false, null, clearable)
        {
        }

        public PelravelDatePickerDialog(DateTime dateTime, bool displaySpinner, bool clearable = true) : this(dateTime, displaySpinner, null, clearable)
        {
        }

        public PelravelDatePickerDialog(DateTime dateTime, bool displaySpinner, IViewLocalization localization, bool clearable = true) : base(displaySpinner, localization, clearable)
        {
            _dateTime = dateTime;
        }

        #endregion

        #region Methods

        protected override Android.Views.View GetContentView(Android.Content.Context context)
        {
            // Orientation values at or below Portrait (undefined or portrait) stack the layout
            // vertically; landscape lays it out horizontally.
            var orientation = (context.Resources.Configuration.Orientation <= Android.Content.Res.Orientation.Portrait) ?
                Android.Widget.Orientation.Vertical : Android.Widget.Orientation.Horizontal;

            var viewId = (_displaySpinner) ?
                Resource.Layout.SpinnerDatePickerLayout : Resource.Layout.DatePickerLayout;

            _layout = (LinearLayout)LayoutInflater.From(context).Inflate(viewId, null);
            _layout.Orientation = orientation;
            _layout.SetGravity(GravityFlags.Center);
            DatePicker = _layout.FindViewById<DatePicker>(Resource.Id.datePicker);
            // Android months are zero-based, so March (Month 3) is passed as 2.
            DatePicker.Init(_dateTime.Year, _dateTime.Month - 1, _dateTime.Day, this);
            return _layout;
        }

        public void OnDateChanged(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
        }

        #endregion
    }
}
#pragma warning restore 618
