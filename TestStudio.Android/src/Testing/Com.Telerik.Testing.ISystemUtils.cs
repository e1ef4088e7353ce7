/*
 * Exposes the Java SystemUtils interface to C# as a single read-only integer property, APILevel,
 * bound to the Java method getAPILevel.
 */
using System;
using Android.Runtime;

namespace Com.Telerik.Testing {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telerik.testing']/interface[@name='SystemUtils']"
	[Register ("com/telerik/testing/SystemUtils", "", "Com.Telerik.Testing.ISystemUtilsInvoker")]
	public interface ISystemUtils : IJavaObject, IDisposable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing']/interface[@name='SystemUtils']/method[@name='getAPILevel' and count(parameter)=0]"
		int APILevel {
			// The connector names the ISystemUtilsInvoker handler used when Java calls a managed
			// implementation.
			[Register ("getAPILevel", "()I", "GetGetAPILevelHandler:Com.Telerik.Testing.ISystemUtilsInvoker, TestStudio.Android")]
			get;
		}

	}
}
