/*
 * Widens IApplication with four members. One gives the current activity as IActivityInternal,
 * which also exposes the native Activity. Two register and remove IPrepareWebViewListener
 * callbacks, whose OnWebViewPrepared receives an Android WebView. The last, SetInstrumentation,
 * passes an Android Instrumentation object to the Java side. Every member forwards through
 * IApplicationInternalInvoker, as named in the Register attributes.
 */
using Android.Runtime;

namespace Com.Telerik.Testing.Api
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telerik.testing.api']/interface[@name='ApplicationInternal']"
	[Register ("com/telerik/testing/api/ApplicationInternal", "", "Com.Telerik.Testing.Api.IApplicationInternalInvoker")]
	public interface IApplicationInternal : global::Com.Telerik.Testing.Api.IApplication
	{

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api']/interface[@name='ApplicationInternal']/method[@name='getCurrentActivityInternal' and count(parameter)=0]"
		global::Com.Telerik.Testing.Api.IActivityInternal CurrentActivityInternal {
			// Binds Java getCurrentActivityInternal. It sits beside the inherited CurrentActivity
			// instead of replacing it, so both getters stay available. This one returns the wider
			// IActivityInternal, through which NativeActivity reaches the platform Activity.
			[Register ("getCurrentActivityInternal", "()Lcom/telerik/testing/api/ActivityInternal;", "GetGetCurrentActivityInternalHandler:Com.Telerik.Testing.Api.IApplicationInternalInvoker, TestStudio.Android")] get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api']/interface[@name='ApplicationInternal']/method[@name='addPrepareWebviewListener' and count(parameter)=1 and parameter[1][@type='com.telerik.testing.api.PrepareWebViewListener']]"
		[Register ("addPrepareWebviewListener", "(Lcom/telerik/testing/api/PrepareWebViewListener;)V", "GetAddPrepareWebviewListener_Lcom_telerik_testing_api_PrepareWebViewListener_Handler:Com.Telerik.Testing.Api.IApplicationInternalInvoker, TestStudio.Android")]
		void AddPrepareWebviewListener (global::Com.Telerik.Testing.Api.IPrepareWebViewListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api']/interface[@name='ApplicationInternal']/method[@name='removePrepareWebviewListener' and count(parameter)=1 and parameter[1][@type='com.telerik.testing.api.PrepareWebViewListener']]"
		[Register ("removePrepareWebviewListener", "(Lcom/telerik/testing/api/PrepareWebViewListener;)V", "GetRemovePrepareWebviewListener_Lcom_telerik_testing_api_PrepareWebViewListener_Handler:Com.Telerik.Testing.Api.IApplicationInternalInvoker, TestStudio.Android")]
		void RemovePrepareWebviewListener (global::Com.Telerik.Testing.Api.IPrepareWebViewListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api']/interface[@name='ApplicationInternal']/method[@name='setInstrumentation' and count(parameter)=1 and parameter[1][@type='android.app.Instrumentation']]"
		[Register ("setInstrumentation", "(Landroid/app/Instrumentation;)V", "GetSetInstrumentation_Landroid_app_Instrumentation_Handler:Com.Telerik.Testing.Api.IApplicationInternalInvoker, TestStudio.Android")]
		void SetInstrumentation (global::Android.App.Instrumentation p0);

	}
}
