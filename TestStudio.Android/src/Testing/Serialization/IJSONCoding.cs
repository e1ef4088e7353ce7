using Android.Runtime;

namespace Com.Telerik.Testing.Serialization
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telerik.testing.serialization']/interface[@name='JSONCoding']"
	[Register ("com/telerik/testing/serialization/JSONCoding", "", "Com.Telerik.Testing.Serialization.IJSONCodingInvoker")]
	public interface IJSONCoding : IJavaObject
	{

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.serialization']/interface[@name='JSONCoding']/method[@name='encodeWithJsonCoder' and count(parameter)=1 and parameter[1][@type='com.telerik.testing.serialization.JSONCoder']]"
		[Register ("encodeWithJsonCoder", "(Lcom/telerik/testing/serialization/JSONCoder;)V", "GetEncodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_Handler:Com.Telerik.Testing.Serialization.IJSONCodingInvoker, TestStudio.Android")]
		void EncodeWithJsonCoder (global::Com.Telerik.Testing.Serialization.JSONCoder p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.serialization']/interface[@name='JSONCoding']/method[@name='initWithJsonCoder' and count(parameter)=1 and parameter[1][@type='com.telerik.testing.serialization.JSONCoder']]"
		[Register ("initWithJsonCoder", "(Lcom/telerik/testing/serialization/JSONCoder;)V", "GetInitWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_Handler:Com.Telerik.Testing.Serialization.IJSONCodingInvoker, TestStudio.Android")]
		void InitWithJsonCoder (global::Com.Telerik.Testing.Serialization.JSONCoder p0);

	}
}
