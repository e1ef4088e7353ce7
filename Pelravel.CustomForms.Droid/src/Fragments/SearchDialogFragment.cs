/*
 * Shows a searchable list dialog and reports item selections back to the dialog service. The
 * dialog element is rebuilt from a Bundle in OnCreateDialog, using the keys that
 * ConvertToBundleAction and the base ConvertToBundle write. Search typing is debounced:
 * OnTextChanged cancels any pending timer, and AfterTextChanged schedules a TextChangedTimerTask
 * that filters the adapter after MillisecondsDelayBeforeSearch. Each item click copies the
 * checkbox state into the matching DisplayItem and sends a copy of the whole list to the dialog
 * service. In single-select mode a click also locks the dialog's controls and dismisses it after
 * MillisecondsDelayBeforeClose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Java.Lang;
using Java.Util;
using Pelravel.Common.Visual;
using Pelravel.CustomForms.Dialogs;
using Pelravel.CustomForms.Droid.Adapters;
using Pelravel.CustomForms.Droid.Extensions;
using Pelravel.CustomForms.Droid.Helpers;
using Pelravel.CustomForms.Droid.Models;
using Pelravel.CustomForms.Extensions;
using Pelravel.CustomForms.Helpers;
using Newtonsoft.Json;
using Plugin.CurrentActivity;

namespace Pelravel.CustomForms.Droid.Fragments
{
    /// <summary>
    /// A fragment to signify we are displaying a searchable list dialog to the user
    /// </summary>
    public class SearchDialogFragment : BaseDialogFragment<PelravelSearchListDialog>, ITextWatcher
    {
        #region Fields

        /// <summary>
        /// A value to contain the adapter
        /// </summary>
        private SearchDialogAdapter _adapter;

        /// <summary>
        /// A value to determine the <see cref="Timer"/> object
        /// primarily used to handle thread spawning and killing
        /// </summary>
        private Timer _timer;

        #endregion

        #region Event Methods
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // The adapter click handler is unhooked only on explicit disposal, and only if
            // OnCreateDialog ever created an adapter.
            if (disposing && _adapter != null)
            {
                _adapter.ItemClick -= _adapter_ItemClick;
            }
        }

        /// <inheritdoc/>
        /// <remarks><inheritdoc/></remarks>
        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // Saved state takes precedence over Arguments, so a recreated fragment rebuilds from
            // its own saved bundle.
            _element = ConvertFromBundle(savedInstanceState ?? Arguments);
            AlertDialog rDialog;
            var activity = CrossCurrentActivity.Current.Activity;
            var view =
                LayoutInflater.From(activity).Inflate(Resource.Layout.SearchListDialog, null);


            using (var builder = new AlertDialog.Builder(activity))
            {
                builder.SetTitle(_element.Title);
                var searchBox = view.FindViewById<EditText>(Resource.Id.SearchBox);
                var list = view.FindViewById<RecyclerView>(Resource.Id.List);

                if (!string.IsNullOrWhiteSpace(_element.Localization?.Search))
                {
                    searchBox.Hint = _element.Localization?.Search;
                }

                // The fragment registers itself as the text watcher only when search is enabled,
                // so with search off no debounce timer is ever created.
                if (!_element.IsSearchEnabled)
                {
                    searchBox.Visibility = ViewStates.Gone;
                }
                else
                {
                    searchBox.AddTextChangedListener(this);
                }

                // In single-select mode a tap on an item is the confirmation, so the Ok button is
                // added only for multi-select.
                if (!_element.IsSingleSelect)
                {
                    // Android has a limit on the amount of buttons you can have
                    // So Cancel -> Ok -> Custom is our limit
                    builder.SetDialogPositiveText(_element.Localization?.Ok,
                        Android.Resource.String.Ok,
                        AcceptDialog);
                }

                var layoutManager = new LinearLayoutManager(activity);
                list.SetLayoutManager(layoutManager);

                var dividerItemDecoration = new DividerItemDecoration(activity, layoutManager.Orientation);
                list.AddItemDecoration(dividerItemDecoration);

                // The adapter works on CheckBoxListItem wrappers, not on the DisplayItem objects
                // themselves, so selection changes have to be copied back in _adapter_ItemClick.
                _adapter = new SearchDialogAdapter(activity, _element.DisplayItemSource
                    .Select(x => new CheckBoxListItem(x)).ToList(), _element.IsSingleSelect);
                _adapter.ItemClick += _adapter_ItemClick;
                list.SetAdapter(_adapter);

                builder.SetView(view);
                // The Cancel button is offered only when the dialog is cancelable; SetCancelable
                // below applies the same flag to the back button and to outside touches.
                if (_element.IsCancelable)
                {
                    builder.SetDialogNegativeText(_element.Localization?.Cancel,
                        Android.Resource.String.Cancel,
                        DismissDialog);
                }

                rDialog = builder.Create();
            }

            SetCancelable(_element.IsCancelable, _element.IsCancelableOnOutsideTouch, rDialog);

            return rDialog;
        }

        /// <summary>
        /// Looks up the clicked row in the adapter, then finds the DisplayItem with the same Id in
        /// the element's source list.
        /// </summary>
        private void _adapter_ItemClick(object sender, int position)
        {
            var currentItem = _adapter.GetCheckBoxItem(position);
            var foundItem = _element.DisplayItemSource.FirstOrDefault(x => x.Id == currentItem.Id);

            if (currentItem != null && foundItem != null)
            {
                // The updated selection is written to the source item, and a copy of the full list
                // is pushed so the service sees every item's current state.
                foundItem.IsSelected = currentItem.Selected;
                (DialogHelper.Instance as DialogService)?.UpdateDisplayItemSource(_element.DisplayItemSource.ToList());
                // Removing the handler stops later taps from changing the single selection, and
                // disabling the buttons and search box stops them from racing the automatic close.
                if (_element.IsSingleSelect)
                {
                    // Since we are already direct selecting a value
                    // there is no need for the button to be triggered
                    // anymore, and similarly we should disable the 
                    // text input box to avoid a user deselect
                    _adapter.ItemClick -= _adapter_ItemClick;
                    var dialog = this.Dialog as AlertDialog;
                    if (dialog != null)
                    {
                        Android.Widget.Button positiveButton = null;
                        Android.Widget.Button negativeButton = null;

                        if ((positiveButton = dialog.GetButton((int)DialogButtonType.Positive)) != null)
                        {
                            positiveButton.Enabled = false;
                        }

                        if ((negativeButton = dialog.GetButton((int)DialogButtonType.Negative)) != null)
                        {
                            negativeButton.Enabled = false;
                        }

                        var searchBox = dialog.FindViewById<EditText>(Resource.Id.SearchBox);

                        if (searchBox != null)
                        {
                            searchBox.Enabled = false;
                        }
                    }

                    // Hide the soft input to avoid seeing the keyboard whilst the dialog is closing
                    new Handler().PostDelayed(() =>
                    {
                        // Hides the soft keyboard of whichever view currently has focus before the
                        // dialog closes; for example, with MillisecondsDelayBeforeClose of 500
                        // this runs half a second after the tap.
                        var view = CrossCurrentActivity.Current.Activity.CurrentFocus;
                        if (view != null)
                        {
                            var im = CrossCurrentActivity.Current.Activity?.GetSystemService(Android.Content.Context.InputMethodService) as Android.Views.InputMethods.InputMethodManager;
                            im?.HideSoftInputFromWindow(view.WindowToken, 0);
                        }

                        // OnCancel in the base class sets _isCancelled, so a dialog the user
                        // cancelled during the delay is not dismissed a second time.
                        if (!_isCancelled)
                        {
                            this.Dialog?.Dismiss();
                        }
                    }, _element.MillisecondsDelayBeforeClose);

                   
                }
            }

        }

        /// <summary>
        /// Given a <see cref="Bundle"/>, the implementer should provide the method of converting
        /// it to the pelravel element
        /// </summary>
        /// <param name="args">Given a <see cref="Bundle"/>, the implementer should provide the method of converting
        /// it to the pelravel element</param>
        /// <returns>Returns an object of type Generic</returns>
        public override PelravelSearchListDialog ConvertFromBundle(Bundle args)
        {
            // The two delays go through the constructor; each DisplayItem is deserialized from its
            // own JSON string, which mirrors the per-item serialization in ConvertToBundleAction.
            var rDialog = new PelravelSearchListDialog(
                args.GetInt("MillisecondsDelayBeforeSearch"),
                args.GetInt("MillisecondsDelayBeforeClose"))
            {
                Title = args.GetString("Title"),
                DisplayItemSource = args
                    .GetStringArrayList("DisplayItemSource")
                    .Select(JsonConvert.DeserializeObject<DisplayItem>)
                    .ToList(),
                IsCancelable = args.GetBoolean("IsCancelable"),
                IsCancelableOnOutsideTouch = args.GetBoolean("IsCancelableOnOutsideTouch"),
                IsSingleSelect = args.GetBoolean("IsSingleSelect"),
                IsSearchEnabled = args.GetBoolean("IsSearchEnabled"),
                SelectedItemColor = args.GetString("SelectedItemColor"),
                Localization = GetLocalization(args.GetString("Localization"))
            };

            return rDialog;
        }

        /// <inheritdoc/>
        /// <remarks><inheritdoc/></remarks>
        protected override Bundle ConvertToBundleAction(Bundle bundle, PelravelSearchListDialog pelravelDialog)
        {
            // A Bundle can hold a list of strings, so each DisplayItem is serialized to its own
            // JSON string.
            bundle.PutStringArrayList("DisplayItemSource", pelravelDialog.DisplayItemSource
                .Select(JsonConvert.SerializeObject).ToList());
            bundle.PutBoolean("IsSingleSelect", pelravelDialog.IsSingleSelect);
            bundle.PutBoolean("IsSearchEnabled", pelravelDialog.IsSearchEnabled);
            bundle.PutString("SelectedItemColor", pelravelDialog.SelectedItemColor);
            bundle.PutInt("MillisecondsDelayBeforeSearch", pelravelDialog.MillisecondsDelayBeforeSearch);
            bundle.PutInt("MillisecondsDelayBeforeClose", pelravelDialog.MillisecondsDelayBeforeClose);

            return bundle;
        }

        public void AfterTextChanged(IEditable s)
        {
            // Every text change schedules a new one-shot timer, and OnTextChanged cancels the
            // previous one first. For example, with a 300 ms delay, typing a and then b quickly
            // cancels the timer scheduled for a, so the filter runs once with "ab" about 300 ms
            // after the last key.
            _timer = new Timer();
            // The Handler is created on the thread that raised the text event, so the filter is
            // posted back to that thread rather than run on the timer's thread.
            _timer.Schedule(new TextChangedTimerTask(_adapter, s, new Handler()), _element.MillisecondsDelayBeforeSearch);
        }

        public void BeforeTextChanged(ICharSequence s, int start, int count, int after)
        {
        }

        public void OnTextChanged(ICharSequence s, int start, int before, int count)
        {
            if (_timer != null)
            {
                // Cancelling here, before AfterTextChanged schedules a replacement, leaves at most
                // one search pending.
                _timer.Cancel();
            }
        }

        /// <summary>
        /// Runs on the Timer's background thread and only forwards the filter call through the
        /// captured Handler.
        /// </summary>
        private class TextChangedTimerTask : TimerTask
        {
            private SearchDialogAdapter _adapter;
            private IEditable _text;
            private Handler _handler;

            public TextChangedTimerTask(SearchDialogAdapter adapter, IEditable text, Handler handler)
                : base()
            {
                _adapter = adapter;
                _text = text;
                _handler = handler;
            }

            public override void Run()
            {
                _handler.PostDelayed(() =>
                {
                    // _text is the live editable, so the filter uses whatever the box contains
                    // when the posted action runs, not the text at scheduling time.
                    _adapter?.Filter(_text.ToString());
                }, 0);
            }
        }
        #endregion
    }
}
