using System;
using Android.Runtime;

namespace Com.Telerik.Testing.Api.Automation
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telerik.testing.api.automation']/interface[@name='JsonFormatter']"
	[Register ("com/telerik/testing/api/automation/JsonFormatter", "", "Com.Telerik.Testing.Api.Automation.IJsonFormatterInvoker")]
	public interface IJsonFormatter : IJavaObject
	{

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api.automation']/interface[@name='JsonFormatter']/method[@name='primitiveFieldsToJson' and count(parameter)=1 and parameter[1][@type='java.lang.Object']]"
		[Register ("primitiveFieldsToJson", "(Ljava/lang/Object;)Ljava/lang/Object;", "GetPrimitiveFieldsToJson_Ljava_lang_Object_Handler:Com.Telerik.Testing.Api.Automation.IJsonFormatterInvoker, TestStudio.Android")]
		global::Java.Lang.Object PrimitiveFieldsToJson (global::Java.Lang.Object p0);

	}
}
