/*
 * Maps the Java interface com.telerik.extensibility.WebViewAutomationExtension onto C#, and names
 * IWebViewAutomationExtensionInvoker as the wrapper for Java objects that implement it. Init
 * receives an IDependencyProvider. CreateWithFindable and CreateWithIdentifier each return a
 * WebAutomation$WebViewWrapper, one built from a Query and one from a string. WebViewType returns
 * a Java class. IWebViewAutomationExtensionManager.GetExtensionForView hands out objects of this
 * type for a given View. Each Register attribute pins a Java method name and JNI signature, so a
 * C# member can be renamed without touching the binding, but changing a signature string breaks
 * the lookup.
 */
using System;
using Android.Runtime;
using Com.Telerik.Testing;
using Com.Telerik.Testing.Api.Automation;
using Com.Telerik.Testing.Api.Query;

namespace Com.Telerik.Extensibility {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telerik.extensibility']/interface[@name='WebViewAutomationExtension']"
	[Register ("com/telerik/extensibility/WebViewAutomationExtension", "", "Com.Telerik.Extensibility.IWebViewAutomationExtensionInvoker")]
	public interface IWebViewAutomationExtension : IJavaObject, IDisposable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.extensibility']/interface[@name='WebViewAutomationExtension']/method[@name='getWebViewType' and count(parameter)=0]"
		Java.Lang.Class WebViewType {
			// The part of the connector string before the comma is the static handler method on
			// IWebViewAutomationExtensionInvoker. The part after it is the assembly that holds
			// that type.
			[Register ("getWebViewType", "()Ljava/lang/Class;", "GetGetWebViewTypeHandler:Com.Telerik.Extensibility.IWebViewAutomationExtensionInvoker, TestStudio.Android")]
			get;
		}
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.extensibility']/interface[@name='WebViewAutomationExtension']/method[@name='createWithFindable' and count(parameter)=1 and parameter[1][@type='com.telerik.testing.api.query.Query']]"
		[Register ("createWithFindable", "(Lcom/telerik/testing/api/query/Query;)Lcom/telerik/testing/api/automation/WebAutomation$WebViewWrapper;", "GetCreateWithFindable_Lcom_telerik_testing_api_query_Query_Handler:Com.Telerik.Extensibility.IWebViewAutomationExtensionInvoker, TestStudio.Android")]
		Com.Telerik.Testing.Api.Automation.IWebAutomationWebViewWrapper CreateWithFindable (global::Com.Telerik.Testing.Api.Query.Query p0);
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.extensibility']/interface[@name='WebViewAutomationExtension']/method[@name='createWithIdentifier' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("createWithIdentifier", "(Ljava/lang/String;)Lcom/telerik/testing/api/automation/WebAutomation$WebViewWrapper;", "GetCreateWithIdentifier_Ljava_lang_String_Handler:Com.Telerik.Extensibility.IWebViewAutomationExtensionInvoker, TestStudio.Android")]
		Com.Telerik.Testing.Api.Automation.IWebAutomationWebViewWrapper CreateWithIdentifier (string p0);
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.extensibility']/interface[@name='WebViewAutomationExtension']/method[@name='init' and count(parameter)=1 and parameter[1][@type='com.telerik.testing.DependencyProvider']]"
		[Register ("init", "(Lcom/telerik/testing/DependencyProvider;)V", "GetInit_Lcom_telerik_testing_DependencyProvider_Handler:Com.Telerik.Extensibility.IWebViewAutomationExtensionInvoker, TestStudio.Android")]
		void Init (global::Com.Telerik.Testing.IDependencyProvider p0);
	}
}
