using System;
using Android.Runtime;

namespace Com.Telerik.Testing {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telerik.testing']/interface[@name='DependencyProvider.Callback']"
	[Register ("com/telerik/testing/DependencyProvider$Callback", "", "Com.Telerik.Testing.IDependencyProviderCallbackInvoker")]
	[global::Java.Interop.JavaTypeParameters (new string [] {"T"})]
	public interface IDependencyProviderCallback : IJavaObject, IDisposable {
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing']/interface[@name='DependencyProvider.Callback']/method[@name='get' and count(parameter)=0]"
		[Register ("get", "()Ljava/lang/Object;", "GetGetHandler:Com.Telerik.Testing.IDependencyProviderCallbackInvoker, TestStudio.Android")]
		global::Java.Lang.Object Get ();
	}
}
