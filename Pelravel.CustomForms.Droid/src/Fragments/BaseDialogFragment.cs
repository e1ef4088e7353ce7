using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using AndroidX.AppCompat.App;
using Pelravel.CustomForms.Dialogs;
using Pelravel.CustomForms.Droid.Helpers;
using Pelravel.CustomForms.Helpers;
using Pelravel.Localization.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using JValue = Newtonsoft.Json.Linq.JValue;

namespace Pelravel.CustomForms.Droid.Fragments
{
    /// <summary>
    /// Base for the native dialog fragments. Dialog settings travel through the fragment's Bundle
    /// so they can be rebuilt after screen recreation, and every close path reports back to the
    /// shared DialogService.
    /// </summary>
    public abstract class BaseDialogFragment<T> : AppCompatDialogFragment, IDialogFragment<T> where T : IPelravelDialog
    {
        #region Properties

        /// <summary>
        /// A value to determine if the dialog is cancelled or not
        /// </summary>
        protected bool _isCancelled;

        /// <summary>
        /// A value to hold the pelravel dialog element to display
        /// </summary>
        protected T _element;

        /// <inheritdoc/>
        Bundle IDialogFragment<T>.Arguments
        {
            get
            {
                return base.Arguments;
            }
            set
            {
                base.Arguments = value;
            }
        }
        #endregion

        #region Abstract Methods
        /// <summary>
        /// Given a <see cref="Bundle"/>, the implementer should provide the method of converting
        /// it to the pelravel element
        /// </summary>
        /// <param name="args">Given a <see cref="Bundle"/>, the implementer should provide the method of converting
        /// it to the pelravel element</param>
        /// <returns>Returns an object of type Generic</returns>
        public abstract T ConvertFromBundle(Bundle args);
        #endregion

        #region Event Methods

        /// <summary>
        /// This method is called after <see cref="OnCancel"/> fires which informs the
        /// fragment a dialog cancel event has fired
        /// </summary>
        /// <param name="dialog">This value is always provided by any child of the <see cref="IDialogInterface"/> type.</param>
        public override void OnDismiss(IDialogInterface dialog)
        {
            // The null check lets callers pass no dialog and still have the dialog service told
            // about the dismissal.
            if (dialog != null)
                base.OnDismiss(dialog);

            // This runs on every dismissal, including after OnCancel, so the service can get both
            // a cancel and a plain dismiss report for one close.
            CallOnDismissForDialogService();
        }

        public override void Dismiss()
        {
            var hasDialog = Dialog != null;
            base.Dismiss();
            // A direct Dismiss call without a dialog does not go through OnDismiss here, so the
            // service is told explicitly.
            if (!hasDialog)
                CallOnDismissForDialogService();
        }

        private void CallOnDismissForDialogService(bool isCancel = false)
        {
            (DialogHelper.Instance as DialogService)?.OnDismiss(isCancel);
        }

        /// <summary>
        /// This method is called when the system back button is pressed, the <see cref="Dialog"/> is dismissed, or
        /// <see href="Dialog.Cancel"/> is called
        /// </summary>
        /// <param name="dialog">This value is always provided by any child of the <see cref="IDialogInterface"/> type.</param>
        public override void OnCancel(IDialogInterface dialog)
        {
            // Set before the base call so that delayed work checking _isCancelled, such as the
            // auto-close in the search dialog, sees the cancel.
            _isCancelled = true;

            if (dialog != null)
                base.OnCancel(dialog);

            CallOnDismissForDialogService(true);
        }
        #endregion

        #region Public Methods

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Provides a method to reconstruct a localization json file into the appropriate
        /// type
        /// </summary>
        /// <param name="jsonString">A value of type string where the contents of the string
        /// are the localized json string for the dialog</param>
        /// <returns>Returns an object that reconstructed from assembly provided type</returns>
        protected IViewLocalization GetLocalization(string jsonString)
        {
            // A JSON literal such as "null" or a bare string comes back as a JValue, and a missing
            // $type means no concrete type can be rebuilt; each case yields null, not an
            // exception.
            var jToken = JsonConvert.DeserializeObject<JToken>(jsonString);
            if (jToken == null)
                return null;

            if (jToken is JValue jValue)
            {
                return jValue.Value as IViewLocalization;
            }

            // Only objects written with type names can be rebuilt, because the target below is
            // plain object and Json.NET needs $type to choose the class.
            if (jToken["$type"] == null)
            {
                return null;
            }

            // TypeNameHandling.All must match the setting used when writing in ConvertToBundle, or
            // $type is ignored and the result is not an IViewLocalization.
            var jsonDeserializeSettings = new JsonSerializerSettings
            {
                ContractResolver = new CamelCasePropertyNamesContractResolver(),
                NullValueHandling = NullValueHandling.Ignore,
                DateTimeZoneHandling = DateTimeZoneHandling.Local,
                TypeNameHandling = TypeNameHandling.All
            };
            jsonDeserializeSettings.Converters.Add(new StringEnumConverter());

            var rObject = jToken.ToObject(typeof(object), JsonSerializer.CreateDefault(jsonDeserializeSettings));
            return rObject as IViewLocalization;
        }

        /// <inheritdoc/>
        public Bundle ConvertToBundle(T pelravelDialog)
        {
            // A null dialog is rejected here so the failure shows at bundling time and not later
            // when the fragment is recreated.
            if (pelravelDialog == null)
            {
                throw new ArgumentNullException(nameof(pelravelDialog), "The provided value of pelravelDialog was null, this " +
                    "could be due to a bad conversion or you provided an improper value.");
            }

            var bundle = new Bundle();
            var jsonSettings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.All
            };

            // These keys must match the ones read in each subclass's ConvertFromBundle; renaming
            // one on a single side silently yields null, false or 0.
            bundle.PutString("Title", pelravelDialog.Title);
            bundle.PutString("Body", pelravelDialog.Body);
            bundle.PutBoolean("IsCancelable", pelravelDialog.IsCancelable);
            bundle.PutBoolean("IsCancelableOnOutsideTouch", pelravelDialog.IsCancelableOnOutsideTouch);
            bundle.PutInt("MillisecondsBeforeClose", pelravelDialog.MillisecondsBeforeClose);
            bundle.PutString("Localization", JsonConvert.SerializeObject(
                pelravelDialog.Localization, jsonSettings));
            bundle.PutBoolean("EnableNegativeButton", pelravelDialog.EnableNegativeButton);
            // The misspelled key stays as is because it is the key written here, and renaming it
            // affects anything that reads it.
            bundle.PutBoolean("EnablePostiveButton", pelravelDialog.EnablePostiveButton);

            // Subclasses add their own keys after the shared ones, so a subclass key with the same
            // name would overwrite a shared value.
            return ConvertToBundleAction(bundle, pelravelDialog);
        }

        /// <summary>
        /// This method provides a convenience method to allow implementers to include additional values
        /// into the bundle provided
        /// </summary>
        /// <param name="bundle">A <see cref="Bundle"/> of type android bundle to contain values</param>
        /// <param name="pelravelDialog">A dialog of type <see cref="IPelravelDialog"/> to pull values from</param>
        /// <returns>A <see cref="Bundle"/> with any additional values from the <see cref="IPelravelDialog"/> is includes</returns>
        protected virtual Bundle ConvertToBundleAction(Bundle bundle, T pelravelDialog)
        {
            return bundle;
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// A method to accept the dialog and execute the positive button command of the
        /// <see cref="DialogService"/>
        /// </summary>
        /// <param name="sender">This value is always provided by the android object caller</param>
        /// <param name="e">This value is always provided by the android object caller</param>
        protected virtual void AcceptDialog(Object sender, EventArgs e)
        {
            (DialogHelper.Instance as DialogService)?.ExecutePositiveButtonCommand();
        }

        /// <summary>
        /// A method to dismiss the dialog and execute the negative button command of the
        /// <see cref="DialogService"/>
        /// </summary>
        /// <param name="sender">This value is always provided by the android object caller</param>
        /// <param name="e">This value is always provided by the android object caller</param>
        protected void DismissDialog(object sender, EventArgs e)
        {
            // Unhooked first so the dismiss event does not run this handler again when the dialog
            // closes.
            if (sender is AndroidX.AppCompat.App.AlertDialog dialog)
            {
                dialog.DismissEvent -= DismissDialog;
            }

            (DialogHelper.Instance as DialogService)?.ExecuteNegativeButtonCommand();
            // The dismiss report is delayed by 200 ms so the negative command runs and the dialog
            // finishes closing before the service hears about it.
            new Handler().PostDelayed(() =>
            {
                CallOnDismissForDialogService();
            }, 200);
        }

        protected void SetCancelable(bool canCancel, bool canCancelOnOutsideTouch, Dialog dialog = null)
        {
            // The fragment flag covers back-press handling; the dialog calls are still needed
            // because the outside-touch setting exists only on the Dialog.
            Cancelable = canCancel;
            if (dialog != null)
            {
                dialog.SetCancelable(canCancel);
                dialog.SetCanceledOnTouchOutside(canCancelOnOutsideTouch);
            }
        } 
        #endregion
    }

}
