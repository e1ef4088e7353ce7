using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Pelravel.CustomForms.Droid.Extensions;
using Pelravel.CustomForms.Droid.Models;

namespace Pelravel.CustomForms.Droid.Fragments
{
    /// <summary>
    /// Lets a dialog fragment turn its typed input into the argument bundle it receives.
    /// </summary>
    public interface IDialogFragment<T>
    {
        /// <summary>
        /// Provide argument bundle.
        /// </summary>
        Bundle Arguments { get; set; }

        /// <summary>
        /// Convert provided object to bundle.
        /// </summary>
        /// <returns>Returns a bundle</returns>
        Bundle ConvertToBundle(T objToBundle);
    }
}
