using Android.Runtime;
using Android.Views;

namespace Com.Telerik.Extensibility {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telerik.extensibility']/interface[@name='WebViewAutomationExtensionManager']"
	[Register ("com/telerik/extensibility/WebViewAutomationExtensionManager", "", "Com.Telerik.Extensibility.IWebViewAutomationExtensionManagerInvoker")]
	public interface IWebViewAutomationExtensionManager : IExtensionManager {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.extensibility']/interface[@name='WebViewAutomationExtensionManager']/method[@name='getExtensionForView' and count(parameter)=1 and parameter[1][@type='android.view.View']]"
		[Register ("getExtensionForView", "(Landroid/view/View;)Lcom/telerik/extensibility/WebViewAutomationExtension;", "GetGetExtensionForView_Landroid_view_View_Handler:Com.Telerik.Extensibility.IWebViewAutomationExtensionManagerInvoker, TestStudio.Android")]
		IWebViewAutomationExtension GetExtensionForView (global::Android.Views.View p0);
	}
}
