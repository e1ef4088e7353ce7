/*
 * Adds helpers to AlertDialog.Builder that set the positive or negative button from either a
 * literal string or a string resource id. The string is preferred whenever it is non-null.
 */
using System;

using Android.App;
using Android.Content;

namespace Pelravel.CustomForms.Droid.Extensions
{
  public static class AlertDialogBuilderExtensions
  {
    /// <summary>
    /// Both builder and handler must be non-null, or ArgumentNullException is thrown before the
    /// builder is touched.
    /// </summary>
    public static void SetDialogPositiveText(this AlertDialog.Builder builder, string text, int textId, EventHandler<DialogClickEventArgs> handler)
    {
      if (builder == null)
        throw new ArgumentNullException("builder", "The provided instance of Builder is not valid.");

      if (handler == null)
        throw new ArgumentNullException("handler", "The provided instance of EventHandler is not valid");

      // Any non-null text wins, even an empty one; textId is used only when text is null.
      if (text != null)
      {
        builder.SetPositiveButton(text, handler);
        return;
      }

      builder.SetPositiveButton(textId, handler);
    }

    public static void SetDialogNegativeText(this AlertDialog.Builder builder, string text, int textId, EventHandler<DialogClickEventArgs> handler)
    {
      if (builder == null)
        throw new ArgumentNullException("builder", "The provided instance of Builder is not valid.");

      if (handler == null)
        throw new ArgumentNullException("handler", "The provided instance of EventHandler is not valid");

      // Same rule as the positive button: null text falls through to the resource id.
      if (text != null)
      {
        builder.SetNegativeButton(text, handler);
        return;
      }

      builder.SetNegativeButton(textId, handler);
    }
  }
}
