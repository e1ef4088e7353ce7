using System;
using Android.Runtime;

namespace Com.Telerik.Testing.Api.Automation
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telerik.testing.api.automation']/interface[@name='PropertyAutomation']"
	[Register ("com/telerik/testing/api/automation/PropertyAutomation", "", "Com.Telerik.Testing.Api.Automation.IPropertyAutomationInvoker")]
	public interface IPropertyAutomation : IJavaObject
	{

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api.automation']/interface[@name='PropertyAutomation']/method[@name='getPropertyValue' and count(parameter)=3 and parameter[1][@type='android.view.View'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.Class'] and parameter[3]/type_parameters/type_parameter]"
		[Register ("getPropertyValue", "(Landroid/view/View;Ljava/lang/String;Ljava/lang/Class;)Ljava/lang/Object;", "GetGetPropertyValue_Landroid_view_View_Ljava_lang_String_Ljava_lang_Class_Handler:Com.Telerik.Testing.Api.Automation.IPropertyAutomationInvoker, TestStudio.Android")]
		[global::Java.Interop.JavaTypeParameters (new string [] {"TValue"})]
		global::Java.Lang.Object GetPropertyValue (global::Android.Views.View p0, string p1, global::Java.Lang.Class p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api.automation']/interface[@name='PropertyAutomation']/method[@name='getPropertyValue' and count(parameter)=2 and parameter[1][@type='com.telerik.testing.api.query.Query'] and parameter[2][@type='java.lang.String']]"
		[Register ("getPropertyValue", "(Lcom/telerik/testing/api/query/Query;Ljava/lang/String;)Ljava/lang/Object;", "GetGetPropertyValue_Lcom_telerik_testing_api_query_Query_Ljava_lang_String_Handler:Com.Telerik.Testing.Api.Automation.IPropertyAutomationInvoker, TestStudio.Android")]
		global::Java.Lang.Object GetPropertyValue (global::Com.Telerik.Testing.Api.Query.Query p0, string p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api.automation']/interface[@name='PropertyAutomation']/method[@name='getPropertyValue' and count(parameter)=3 and parameter[1][@type='com.telerik.testing.api.query.Query'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.Class'] and parameter[3]/type_parameters/type_parameter]"
		[Register ("getPropertyValue", "(Lcom/telerik/testing/api/query/Query;Ljava/lang/String;Ljava/lang/Class;)Ljava/lang/Object;", "GetGetPropertyValue_Lcom_telerik_testing_api_query_Query_Ljava_lang_String_Ljava_lang_Class_Handler:Com.Telerik.Testing.Api.Automation.IPropertyAutomationInvoker, TestStudio.Android")]
		[global::Java.Interop.JavaTypeParameters (new string [] {"TValue"})]
		global::Java.Lang.Object GetPropertyValue (global::Com.Telerik.Testing.Api.Query.Query p0, string p1, global::Java.Lang.Class p2);


	}
}
