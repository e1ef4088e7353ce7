/*
 * Extends IActivity, which offers only the title, so that code holding this wider interface can
 * also reach the platform Android Activity behind it.
 */
using Android.Runtime;

namespace Com.Telerik.Testing.Api
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telerik.testing.api']/interface[@name='ActivityInternal']"
	[Register ("com/telerik/testing/api/ActivityInternal", "", "Com.Telerik.Testing.Api.IActivityInternalInvoker")]
	public interface IActivityInternal : global::Com.Telerik.Testing.Api.IActivity
	{
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api']/interface[@name='ActivityInternal']/method[@name='getNativeActivity' and count(parameter)=0]"
		global::Android.App.Activity NativeActivity {
			// Binds the parameterless Java getter getNativeActivity, which returns an
			// android.app.Activity as a read-only property.
			[Register ("getNativeActivity", "()Landroid/app/Activity;", "GetGetNativeActivityHandler:Com.Telerik.Testing.Api.IActivityInternalInvoker, TestStudio.Android")] get;
		}
	}
}
