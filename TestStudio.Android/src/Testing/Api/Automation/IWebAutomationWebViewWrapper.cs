using System;
using Android.Runtime;

namespace Com.Telerik.Testing.Api.Automation
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telerik.testing.api.automation']/interface[@name='WebAutomation.WebViewWrapper']"
	[Register ("com/telerik/testing/api/automation/WebAutomation$WebViewWrapper", "", "Com.Telerik.Testing.Api.Automation.IWebAutomationWebViewWrapperInvoker")]
	public interface IWebAutomationWebViewWrapper : IJavaObject
	{

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api.automation']/interface[@name='WebAutomation.WebViewWrapper']/method[@name='evaluateJavascript' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("evaluateJavascript", "(Ljava/lang/String;)Ljava/lang/String;", "GetEvaluateJavascript_Ljava_lang_String_Handler:Com.Telerik.Testing.Api.Automation.IWebAutomationWebViewWrapperInvoker, TestStudio.Android")]
		string EvaluateJavascript (string p0);

	}
}
