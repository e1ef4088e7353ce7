using Android.Runtime;

namespace Com.Telerik.Testing.Api.Automation
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telerik.testing.api.automation']/interface[@name='SelectAutomation']"
	[Register ("com/telerik/testing/api/automation/SelectAutomation", "", "Com.Telerik.Testing.Api.Automation.ISelectAutomationInvoker")]
	public interface ISelectAutomation : IJavaObject
	{

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api.automation']/interface[@name='SelectAutomation']/method[@name='setSelection' and count(parameter)=2 and parameter[1][@type='com.telerik.testing.api.query.Query'] and parameter[2][@type='int']]"
		[Register ("setSelection", "(Lcom/telerik/testing/api/query/Query;I)V", "GetSetSelection_Lcom_telerik_testing_api_query_Query_IHandler:Com.Telerik.Testing.Api.Automation.ISelectAutomationInvoker, TestStudio.Android")]
		void SetSelection (global::Com.Telerik.Testing.Api.Query.Query p0, int p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api.automation']/interface[@name='SelectAutomation']/method[@name='setSelection' and count(parameter)=3 and parameter[1][@type='com.telerik.testing.api.query.Query'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[Register ("setSelection", "(Lcom/telerik/testing/api/query/Query;II)V", "GetSetSelection_Lcom_telerik_testing_api_query_Query_IIHandler:Com.Telerik.Testing.Api.Automation.ISelectAutomationInvoker, TestStudio.Android")]
		void SetSelection (global::Com.Telerik.Testing.Api.Query.Query p0, int p1, int p2);

	}
}
