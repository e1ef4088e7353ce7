/*
 * Shows shared dialog models as Android dialog fragments and reports the outcome through a
 * TaskCompletionSource. Show stores the dialog and its completion source, picks a fragment type
 * from the dialog's runtime type, and puts the fragment's ConvertToBundle result into its
 * Arguments. It then shows the fragment through the current activity's support or platform
 * fragment manager. OnDismiss completes the task with true unless cancelled. UpdateElement and the
 * two Execute…Command methods act on the dialog stored by the latest Show, so they do nothing once
 * it has been cleared.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using AndroidX.AppCompat.App;

using Pelravel.Common.Services;
using Pelravel.Common.Visual;

using Pelravel.CustomForms.Dialogs;
using Pelravel.CustomForms.Droid.Fragments;
using Pelravel.CustomForms.Helpers;

using Plugin.CurrentActivity;

namespace Pelravel.CustomForms.Droid.Helpers
{
  public class DialogService : Java.Lang.Object, IDialogService
  {
    /// <summary>
    /// The dialog from the latest Show, or null after OnDismiss or a full Cleanup.
    /// </summary>
    private IPelravelDialog _element;
    /// <summary>
    /// Completed by OnDismiss with the dialog's outcome.
    /// </summary>
    private TaskCompletionSource<bool> _tcs;

    /// <summary>
    /// Holds the shown fragment only when it is an Android.App.DialogFragment. OnDismiss uses it to
    /// dispose that fragment after a confirm.
    /// </summary>
    private Android.App.DialogFragment _currentFragment;

    public void Initalize(object nativeHook)
    {
      
    }

    public bool IsShowing { get; set; }

    public void Show<T>(T pelravelDialog, TaskCompletionSource<bool> tcs) where T : class, IPelravelDialog
    {
      Show(pelravelDialog, tcs, false);
    }

    public void Show<T>(T pelravelDialog, TaskCompletionSource<bool> tcs, bool pushOnMainUIThread) where T : class, IPelravelDialog
    {
      // A null dialog throws ApplicationException. A dialog whose type matches none of the cases
      // is still stored, but no fragment is shown.
      _element = pelravelDialog ?? throw new ApplicationException();
      _tcs = tcs;

      // Type patterns are tried in order, and the first match picks the fragment type.
      switch (_element)
      {
        case PelravelSearchListDialog searchListDialog:
          ShowFragment<SearchDialogFragment, PelravelSearchListDialog>(searchListDialog);
          break;
        case PelravelTimedDialog timedDialog:
          ShowFragment<TimedDialogFragment, PelravelTimedDialog>(timedDialog);
          break;
        case PelravelInputDialog inputDialog:
          ShowFragment<StringInputDialogFragment, PelravelInputDialog>(inputDialog);
          break;
        case PelravelMultiInputDialog inputDialog:
          ShowFragment<MultiStringInputDialogFragment, PelravelMultiInputDialog>(inputDialog);
          break;
      }
    }

    private TResult CreateFragment<TResult, TDialog>(TDialog element) where TResult : Fragments.IDialogFragment<TDialog>, new() where TDialog : IPelravelDialog
    {
      TResult fragment = new TResult();
      // The fragment's own ConvertToBundle result becomes its Arguments, so the fragment holds the
      // dialog's data in its bundle.
      fragment.Arguments = fragment.ConvertToBundle(element);
      return fragment;
    }

    public void Hide<T>(T pelravelDialog) where T : class, IPelravelDialog
    {

    }

    /// <summary>
    /// With onlyCleanupFragment true, only the fragment is disposed and forgotten; the stored
    /// dialog and completion source are kept.
    /// </summary>
    private void Cleanup<T>(T fragment, bool onlyCleanupFragment = false) where T : Android.App.DialogFragment
    {
      fragment?.Dispose();
      _currentFragment = null;

      if (onlyCleanupFragment)
        return;

      _element = null;
      _tcs = null;
    }

    #region ShowFragment
    private void ShowFragment<T, TDialog>(TDialog viewForDialog) where T : Fragments.IDialogFragment<TDialog>, new() where TDialog : IPelravelDialog
    {
      var fragment = CreateFragment<T, TDialog>(viewForDialog);

      // Here is the other important part. Regardless of the manager, we need to make sure the dialog is created on the selected context. Hence
      // the crazy casting here depending on what we are using.
      var activity = CrossCurrentActivity.Current.Activity as AppCompatActivity;
      // An AndroidX AppCompatDialogFragment is shown through SupportFragmentManager; otherwise an
      // Android.App.DialogFragment is shown through the platform FragmentManager. If the fragment
      // is neither, nothing is shown. If there is no AppCompatActivity, a null manager is passed.
      TryOperation<AndroidX.AppCompat.App.AppCompatDialogFragment, Android.App.DialogFragment>(fragment
        , (frg) => frg.Show(activity?.SupportFragmentManager, null)
        , (frg) => frg.Show(activity?.FragmentManager, null));

      // Stays null when the fragment is an AndroidX fragment, since that type does not derive from
      // Android.App.DialogFragment.
      _currentFragment = fragment as Android.App.DialogFragment;
    }
    #endregion // ShowFragment

    // Keeping just in case.
    internal void UpdateDisplayItemSource(IList<DisplayItem> displayItems)
    {
      if (!(_element is PelravelSearchListDialog searchDialog) || displayItems == null)
        return;

      searchDialog.DisplayItemSource = displayItems;
    }

    public void Dismiss(bool isCancel)
    {
      BaseService<Common.Models.CommonConsole>.Current.WriteLine("Currently not in use.");
    }

    public void OnDismiss(bool isCancel)
    {
      _element = null;
      // The task result is !isCancel: a confirm gives true and a cancel gives false. TrySetResult
      // does nothing if the task has already been completed.
      _tcs.TrySetResult(!isCancel);

      // Only a confirm disposes the fragment here. The completion source stays assigned until the
      // next Show replaces it.
      if (!isCancel)
        Cleanup(_currentFragment, onlyCleanupFragment: true);

      IsShowing = false;
    }

    /// <summary>
    /// Returns obj as T when it is one. Otherwise it throws ApplicationException if shouldThrow is
    /// set, or returns default (null for reference types).
    /// </summary>
    public T TryCast<T>(object obj, bool shouldThrow)
    {
      if (obj is T value)
        return value;

      if (shouldThrow)
        throw new ApplicationException("Was not able to case obj to type " + typeof(T).Name + ".");

      return default(T);
    }

		//this is just an attempt to make code more concise. It was getting out of hand and this is the result.
		private void TryOperation<T, V>(object obj, Action<T> v4Version, Action<V> v7Version, bool shouldThrow = false)
		{
			// T is tried first, then V. With shouldThrow set, a failed cast to T throws before V
			// is tried.
			var v4Fragment = TryCast<T>(obj, shouldThrow);
			if (v4Fragment != null)
			{
				v4Version(v4Fragment);
				return;
			}
			//--------------------------------------
			var v7Fragment = TryCast<V>(obj, shouldThrow);
			if (v7Fragment != null)
			{
				v7Version(v7Fragment);
				return;
			}
		}

		///*************************************************************************
		/// <summary>
		/// Provides a way to execute an action against the current element. This is almost entirely for setting
		/// the selected item of a list dialog for now.
		/// </summary>
		/// <param name="action"></param>
		/// <returns></returns>
		///*************************************************************************
		public bool UpdateElement<TDialog>(Action<TDialog> action) where TDialog : class, IPelravelDialog
    {
      // Runs the action only when the stored dialog is a TDialog. A true result means the types
      // matched, even when action is null.
      if (_element is TDialog dialog)
      {
        action?.Invoke(dialog);
        return true;
      }

      return false;
    }

    public void ExecutePositiveButtonCommand()
    {
      // Null-safe at both steps, so nothing happens when no dialog is stored or it has no command.
      _element?.PositiveButtonCommand?.Execute(null);
    }

    public void ExecuteNegativeButtonCommand()
    {
      _element?.NegativeButtonCommand?.Execute(null);
    }
  }
}
