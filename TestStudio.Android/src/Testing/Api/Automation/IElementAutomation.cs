/*
 * Exposes a Java element-automation interface to .NET code. Each call crosses JNI into the wrapped
 * Java object, and each Register attribute supplies the Java member name, its JNI signature and
 * the invoker class that adapts a raw Java reference. Callers can look up one view by integer
 * identifier or read every element at once as JSON.
 */
using Android.Runtime;

namespace Com.Telerik.Testing.Api.Automation
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telerik.testing.api.automation']/interface[@name='ElementAutomation']"
	[Register ("com/telerik/testing/api/automation/ElementAutomation", "", "Com.Telerik.Testing.Api.Automation.IElementAutomationInvoker")]
	public interface IElementAutomation : IJavaObject
	{

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api.automation']/interface[@name='ElementAutomation']/method[@name='findViewByIdentifier' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("findViewByIdentifier", "(I)Landroid/view/View;", "GetFindViewByIdentifier_IHandler:Com.Telerik.Testing.Api.Automation.IElementAutomationInvoker, TestStudio.Android")]
		global::Android.Views.View FindViewByIdentifier (int p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api.automation']/interface[@name='ElementAutomation']/method[@name='getElements' and count(parameter)=0]"
		global::Org.Json.JSONObject Elements {
			// Binds the Java getter getElements as a read-only property; its signature
			// ()Lorg/json/JSONObject; takes no arguments and returns an org.json JSONObject.
			[Register ("getElements", "()Lorg/json/JSONObject;", "GetGetElementsHandler:Com.Telerik.Testing.Api.Automation.IElementAutomationInvoker, TestStudio.Android")] get;
		}

	}
}
