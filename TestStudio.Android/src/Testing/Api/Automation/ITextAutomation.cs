using Android.Runtime;

namespace Com.Telerik.Testing.Api.Automation
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telerik.testing.api.automation']/interface[@name='TextAutomation']"
	[Register ("com/telerik/testing/api/automation/TextAutomation", "", "Com.Telerik.Testing.Api.Automation.ITextAutomationInvoker")]
	public interface ITextAutomation : IJavaObject
	{

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api.automation']/interface[@name='TextAutomation']/method[@name='hardwareTypeText' and count(parameter)=2 and parameter[1][@type='com.telerik.testing.api.query.Query'] and parameter[2][@type='java.lang.CharSequence']]"
		[Register ("hardwareTypeText", "(Lcom/telerik/testing/api/query/Query;Ljava/lang/CharSequence;)V", "GetHardwareTypeText_Lcom_telerik_testing_api_query_Query_Ljava_lang_CharSequence_Handler:Com.Telerik.Testing.Api.Automation.ITextAutomationInvoker, TestStudio.Android")]
		void HardwareTypeText (global::Com.Telerik.Testing.Api.Query.Query p0, global::Java.Lang.ICharSequence p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api.automation']/interface[@name='TextAutomation']/method[@name='setText' and count(parameter)=2 and parameter[1][@type='com.telerik.testing.api.query.Query'] and parameter[2][@type='java.lang.CharSequence']]"
		[Register ("setText", "(Lcom/telerik/testing/api/query/Query;Ljava/lang/CharSequence;)V", "GetSetText_Lcom_telerik_testing_api_query_Query_Ljava_lang_CharSequence_Handler:Com.Telerik.Testing.Api.Automation.ITextAutomationInvoker, TestStudio.Android")]
		void SetText (global::Com.Telerik.Testing.Api.Query.Query p0, global::Java.Lang.ICharSequence p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api.automation']/interface[@name='TextAutomation']/method[@name='softwarePressKey' and count(parameter)=2 and parameter[1][@type='com.telerik.testing.api.query.Query'] and parameter[2][@type='int']]"
		[Register ("softwarePressKey", "(Lcom/telerik/testing/api/query/Query;I)V", "GetSoftwarePressKey_Lcom_telerik_testing_api_query_Query_IHandler:Com.Telerik.Testing.Api.Automation.ITextAutomationInvoker, TestStudio.Android")]
		void SoftwarePressKey (global::Com.Telerik.Testing.Api.Query.Query p0, int p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api.automation']/interface[@name='TextAutomation']/method[@name='softwareTypeText' and count(parameter)=2 and parameter[1][@type='com.telerik.testing.api.query.Query'] and parameter[2][@type='java.lang.CharSequence']]"
		[Register ("softwareTypeText", "(Lcom/telerik/testing/api/query/Query;Ljava/lang/CharSequence;)V", "GetSoftwareTypeText_Lcom_telerik_testing_api_query_Query_Ljava_lang_CharSequence_Handler:Com.Telerik.Testing.Api.Automation.ITextAutomationInvoker, TestStudio.Android")]
		void SoftwareTypeText (global::Com.Telerik.Testing.Api.Query.Query p0, global::Java.Lang.ICharSequence p1);

	}
}
