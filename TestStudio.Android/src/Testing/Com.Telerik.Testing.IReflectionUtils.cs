using System;
using Android.Runtime;

namespace Com.Telerik.Testing {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telerik.testing']/interface[@name='ReflectionUtils']"
	[Register ("com/telerik/testing/ReflectionUtils", "", "Com.Telerik.Testing.IReflectionUtilsInvoker")]
	public interface IReflectionUtils : IJavaObject, IDisposable {
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing']/interface[@name='ReflectionUtils']/method[@name='getClassWithName' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("getClassWithName", "(Ljava/lang/String;)Ljava/lang/Class;", "GetGetClassWithName_Ljava_lang_String_Handler:Com.Telerik.Testing.IReflectionUtilsInvoker, TestStudio.Android")]
		global::Java.Lang.Class GetClassWithName (string p0);
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing']/interface[@name='ReflectionUtils']/method[@name='getDeclaredField' and count(parameter)=2 and parameter[1][@type='java.lang.Class'] and parameter[2][@type='java.lang.String']]"
		[Register ("getDeclaredField", "(Ljava/lang/Class;Ljava/lang/String;)Ljava/lang/reflect/Field;", "GetGetDeclaredField_Ljava_lang_Class_Ljava_lang_String_Handler:Com.Telerik.Testing.IReflectionUtilsInvoker, TestStudio.Android")]
		global::Java.Lang.Reflect.Field GetDeclaredField (global::Java.Lang.Class p0, string p1);
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing']/interface[@name='ReflectionUtils']/method[@name='getDeclaredFieldValue' and count(parameter)=2 and parameter[1][@type='java.lang.Object'] and parameter[2][@type='java.lang.String']]"
		[Register ("getDeclaredFieldValue", "(Ljava/lang/Object;Ljava/lang/String;)Ljava/lang/Object;", "GetGetDeclaredFieldValue_Ljava_lang_Object_Ljava_lang_String_Handler:Com.Telerik.Testing.IReflectionUtilsInvoker, TestStudio.Android")]
		[Java.Interop.JavaTypeParameters (new string [] {"T"})]
		global::Java.Lang.Object GetDeclaredFieldValue (global::Java.Lang.Object p0, string p1);
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing']/interface[@name='ReflectionUtils']/method[@name='getDeclaredMethod' and count(parameter)=3 and parameter[1][@type='java.lang.Class'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.Class...']]"
		[Register ("getDeclaredMethod", "(Ljava/lang/Class;Ljava/lang/String;[Ljava/lang/Class;)Ljava/lang/reflect/Method;", "GetGetDeclaredMethod_Ljava_lang_Class_Ljava_lang_String_arrayLjava_lang_Class_Handler:Com.Telerik.Testing.IReflectionUtilsInvoker, TestStudio.Android")]
		global::Java.Lang.Reflect.Method GetDeclaredMethod (global::Java.Lang.Class p0, string p1, params global::Java.Lang.Class[] p2);
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing']/interface[@name='ReflectionUtils']/method[@name='getMethod' and count(parameter)=3 and parameter[1][@type='java.lang.Class'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.Class...']]"
		[Register ("getMethod", "(Ljava/lang/Class;Ljava/lang/String;[Ljava/lang/Class;)Ljava/lang/reflect/Method;", "GetGetMethod_Ljava_lang_Class_Ljava_lang_String_arrayLjava_lang_Class_Handler:Com.Telerik.Testing.IReflectionUtilsInvoker, TestStudio.Android")]
		global::Java.Lang.Reflect.Method GetMethod (global::Java.Lang.Class p0, string p1, params global::Java.Lang.Class[] p2);
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing']/interface[@name='ReflectionUtils']/method[@name='instanceOf' and count(parameter)=2 and parameter[1][@type='java.lang.Object'] and parameter[2][@type='java.lang.String']]"
		[Register ("instanceOf", "(Ljava/lang/Object;Ljava/lang/String;)Z", "GetInstanceOf_Ljava_lang_Object_Ljava_lang_String_Handler:Com.Telerik.Testing.IReflectionUtilsInvoker, TestStudio.Android")]
		bool InstanceOf (global::Java.Lang.Object p0, string p1);
	}
}
