/*
 * Gives .NET code the application's current activity as the wrapped IActivity, so callers depend
 * only on its title and not on the platform Activity.
 */
using Android.Runtime;

namespace Com.Telerik.Testing.Api
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telerik.testing.api']/interface[@name='Application']"
	[Register ("com/telerik/testing/api/Application", "", "Com.Telerik.Testing.Api.IApplicationInvoker")]
	public interface IApplication : IJavaObject
	{
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api']/interface[@name='Application']/method[@name='getCurrentActivity' and count(parameter)=0]"
		global::Com.Telerik.Testing.Api.IActivity CurrentActivity {
			// The JNI return type of getCurrentActivity here is the wrapped activity interface,
			// not android.app.Activity, so the result is an IActivity.
			[Register ("getCurrentActivity", "()Lcom/telerik/testing/api/Activity;", "GetGetCurrentActivityHandler:Com.Telerik.Testing.Api.IApplicationInvoker, TestStudio.Android")] get;
		}
	}
}
