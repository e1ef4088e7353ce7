using System;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Com.Telerik.Testingrecorder.Translators
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telerik.testingrecorder.translators']/interface[@name='ITranslatorCallback']"
	[Register ("com/telerik/testingrecorder/translators/ITranslatorCallback", "", "Com.Telerik.Testingrecorder.Translators.ITranslatorCallbackInvoker")]
	public interface ITranslatorCallback : IJavaObject, IDisposable
	{

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingrecorder.translators']/interface[@name='ITranslatorCallback']/method[@name='recordDescriptor' and count(parameter)=2 and parameter[1][@type='org.json.JSONObject'] and parameter[2][@type='java.lang.String']]"
		[Register ("recordDescriptor", "(Lorg/json/JSONObject;Ljava/lang/String;)V", "GetRecordDescriptor_Lorg_json_JSONObject_Ljava_lang_String_Handler:Com.Telerik.Testingrecorder.Translators.ITranslatorCallbackInvoker, TestStudio.Android")]
		void RecordDescriptor (Org.Json.JSONObject p0, string p1);
	}
}
