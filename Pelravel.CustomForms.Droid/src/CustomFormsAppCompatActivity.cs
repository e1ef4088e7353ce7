/*
 * A base Forms activity. It removes saved support fragments from the restore bundle, sets the
 * toolbar and tab layouts, and then calls an Initalize hook for subclasses.
 */
using Android.OS;
using Xamarin.Forms.Platform.Android;
using AndroidWidget = Android.Widget;

namespace Pelravel.CustomForms.Droid
{
    public class CustomFormsAppCompatActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            // https://bugzilla.xamarin.com/show_bug.cgi?id=51379
            if (bundle != null)
            {
                bundle.Remove("android:support:fragments");
            }

            // These layout resources must be set before base.OnCreate, which builds the Forms
            // toolbar and tabs from them.
            ToolbarResource = Resource.Layout.toolbar;
            TabLayoutResource = Resource.Layout.tabs;

            base.OnCreate(bundle);

            Initalize(bundle);
        }

        /// <summary>
        /// Empty by default. Override it to run setup after base.OnCreate has finished, using the
        /// same bundle.
        /// </summary>
        protected virtual void Initalize(Bundle bundle)
        {
        }
    }
}
