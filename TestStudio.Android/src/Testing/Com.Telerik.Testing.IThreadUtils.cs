using System;
using Android.OS;
using Android.Runtime;

namespace Com.Telerik.Testing {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telerik.testing']/interface[@name='ThreadUtils']"
	[Register ("com/telerik/testing/ThreadUtils", "", "Com.Telerik.Testing.IThreadUtilsInvoker")]
	public interface IThreadUtils : IJavaObject, IDisposable {
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing']/interface[@name='ThreadUtils']/method[@name='executeAsyncTask' and count(parameter)=2 and parameter[1][@type='android.os.AsyncTask&lt;TParams, TProgress, TResponse&gt;'] and parameter[2][@type='TParams...']]"
		[Register ("executeAsyncTask", "(Landroid/os/AsyncTask;[Ljava/lang/Object;)Landroid/os/AsyncTask;", "GetExecuteAsyncTask_Landroid_os_AsyncTask_arrayLjava_lang_Object_Handler:Com.Telerik.Testing.IThreadUtilsInvoker, TestStudio.Android")]
		[Java.Interop.JavaTypeParameters (new string [] {"TParams","TProgress","TResponse"})]
		global::Android.OS.AsyncTask ExecuteAsyncTask (global::Android.OS.AsyncTask p0, params global::Java.Lang.Object[] p1);
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing']/interface[@name='ThreadUtils']/method[@name='executingOnUIThread' and count(parameter)=0]"
		[Register ("executingOnUIThread", "()Z", "GetExecutingOnUIThreadHandler:Com.Telerik.Testing.IThreadUtilsInvoker, TestStudio.Android")]
		bool ExecutingOnUIThread ();
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing']/interface[@name='ThreadUtils']/method[@name='postSync' and count(parameter)=2 and parameter[1][@type='android.os.Handler'] and parameter[2][@type='java.lang.Runnable']]"
		[Register ("postSync", "(Landroid/os/Handler;Ljava/lang/Runnable;)V", "GetPostSync_Landroid_os_Handler_Ljava_lang_Runnable_Handler:Com.Telerik.Testing.IThreadUtilsInvoker, TestStudio.Android")]
		void PostSync (global::Android.OS.Handler p0, global::Java.Lang.IRunnable p1);
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing']/interface[@name='ThreadUtils']/method[@name='postToBackgroundThread' and count(parameter)=1 and parameter[1][@type='java.lang.Runnable']]"
		[Register ("postToBackgroundThread", "(Ljava/lang/Runnable;)Ljava/lang/Thread;", "GetPostToBackgroundThread_Ljava_lang_Runnable_Handler:Com.Telerik.Testing.IThreadUtilsInvoker, TestStudio.Android")]
		global::Java.Lang.Thread PostToBackgroundThread (global::Java.Lang.IRunnable p0);
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing']/interface[@name='ThreadUtils']/method[@name='sleep' and count(parameter)=1 and parameter[1][@type='long']]"
		[Register ("sleep", "(J)V", "GetSleep_JHandler:Com.Telerik.Testing.IThreadUtilsInvoker, TestStudio.Android")]
		void Sleep (long p0);
	}
}
