using System;
using Android.Runtime;

namespace Com.Telerik.Testing {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telerik.testing']/interface[@name='DependencyProvider']"
	[Register ("com/telerik/testing/DependencyProvider", "", "Com.Telerik.Testing.IDependencyProviderInvoker")]
	public interface IDependencyProvider : IJavaObject, IDisposable {
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing']/interface[@name='DependencyProvider']/method[@name='addMapping' and count(parameter)=2 and parameter[1][@type='java.lang.Class&lt;T&gt;'] and parameter[2][@type='java.lang.Class&lt;? extends T&gt;']]"
		[Register ("addMapping", "(Ljava/lang/Class;Ljava/lang/Class;)V", "GetAddMapping_Ljava_lang_Class_Ljava_lang_Class_Handler:Com.Telerik.Testing.IDependencyProviderInvoker, TestStudio.Android")]
		[Java.Interop.JavaTypeParameters (new string [] {"T"})]
		void AddMapping (global::Java.Lang.Class p0, global::Java.Lang.Class p1);
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing']/interface[@name='DependencyProvider']/method[@name='addSingletonMapping' and count(parameter)=2 and parameter[1][@type='java.lang.Class&lt;T&gt;'] and parameter[2][@type='com.telerik.testing.DependencyProvider.Callback']]"
		[Register ("addSingletonMapping", "(Ljava/lang/Class;Lcom/telerik/testing/DependencyProvider$Callback;)V", "GetAddSingletonMapping_Ljava_lang_Class_Lcom_telerik_testing_DependencyProvider_Callback_Handler:Com.Telerik.Testing.IDependencyProviderInvoker, TestStudio.Android")]
		[Java.Interop.JavaTypeParameters (new string [] {"T"})]
		void AddSingletonMapping (global::Java.Lang.Class p0, global::Com.Telerik.Testing.IDependencyProviderCallback p1);
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing']/interface[@name='DependencyProvider']/method[@name='get' and count(parameter)=1 and parameter[1][@type='java.lang.Class&lt;T&gt;']]"
		[Register ("get", "(Ljava/lang/Class;)Ljava/lang/Object;", "GetGet_Ljava_lang_Class_Handler:Com.Telerik.Testing.IDependencyProviderInvoker, TestStudio.Android")]
		[Java.Interop.JavaTypeParameters (new string [] {"T"})]
		global::Java.Lang.Object Get (global::Java.Lang.Class p0);
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing']/interface[@name='DependencyProvider']/method[@name='getSingleton' and count(parameter)=1 and parameter[1][@type='java.lang.Class&lt;T&gt;']]"
		[Register ("getSingleton", "(Ljava/lang/Class;)Ljava/lang/Object;", "GetGetSingleton_Ljava_lang_Class_Handler:Com.Telerik.Testing.IDependencyProviderInvoker, TestStudio.Android")]
		[Java.Interop.JavaTypeParameters (new string [] {"T"})]
		global::Java.Lang.Object GetSingleton (global::Java.Lang.Class p0);
	}
}
