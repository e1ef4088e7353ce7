using System;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Com.Telerik.Testingextension
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telerik.testingextension']/interface[@name='Watcher']"
	[Register ("com/telerik/testingextension/Watcher", "", "Com.Telerik.Testingextension.IWatcherInvoker")]
	public interface IWatcher : IJavaObject, IDisposable
	{

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingextension']/interface[@name='Watcher']/method[@name='Initialize' and count(parameter)=1 and parameter[1][@type='com.telerik.testingextension.MobileTestingInstrumentation']]"
		[Register ("Initialize", "(Lcom/telerik/testingextension/MobileTestingInstrumentation;)V", "GetInitialize_Lcom_telerik_testingextension_MobileTestingInstrumentation_Handler:Com.Telerik.Testingextension.IWatcherInvoker, TestStudio.Android")]
		void Initialize (Com.Telerik.Testingextension.MobileTestingInstrumentation p0);
	}
}
