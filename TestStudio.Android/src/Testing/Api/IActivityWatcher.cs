/*
 * Tracks the current Android Activity and works together with IActivityChangeListener, whose
 * OnActivityChange callback receives this watcher and an Activity. AddListener and RemoveListener
 * manage those listeners. StartWatchingActivitiesInContext takes an Android Context, and
 * StopWatching takes no arguments, so they form a start/stop pair. The same watcher also gives the
 * current Activity and a screenshot of it as a string. Each call forwards through the invoker
 * class named in the Register attributes.
 */
using System;
using Android.Runtime;

namespace Com.Telerik.Testing.Api
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telerik.testing.api']/interface[@name='ActivityWatcher']"
	[Register ("com/telerik/testing/api/ActivityWatcher", "", "Com.Telerik.Testing.Api.IActivityWatcherInvoker")]
	public interface IActivityWatcher : IJavaObject
	{

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api']/interface[@name='ActivityWatcher']/method[@name='getCurrentActivity' and count(parameter)=0]"
		global::Android.App.Activity CurrentActivity {
			// Binds Java getCurrentActivity with signature ()Landroid/app/Activity;, so this
			// returns the platform Activity directly, unlike IApplication.CurrentActivity, which
			// returns the wrapped IActivity.
			[Register ("getCurrentActivity", "()Landroid/app/Activity;", "GetGetCurrentActivityHandler:Com.Telerik.Testing.Api.IActivityWatcherInvoker, TestStudio.Android")] get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api']/interface[@name='ActivityWatcher']/method[@name='getScreenshotOfCurrentActivity' and count(parameter)=0]"
		string ScreenshotOfCurrentActivity {
			// Binds the parameterless Java getter getScreenshotOfCurrentActivity; its
			// ()Ljava/lang/String; signature means the screenshot arrives as a Java string
			// marshalled to a .NET string, not as an image object.
			[Register ("getScreenshotOfCurrentActivity", "()Ljava/lang/String;", "GetGetScreenshotOfCurrentActivityHandler:Com.Telerik.Testing.Api.IActivityWatcherInvoker, TestStudio.Android")] get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api']/interface[@name='ActivityWatcher']/method[@name='addListener' and count(parameter)=1 and parameter[1][@type='com.telerik.testing.api.ActivityChangeListener']]"
		[Register ("addListener", "(Lcom/telerik/testing/api/ActivityChangeListener;)V", "GetAddListener_Lcom_telerik_testing_api_ActivityChangeListener_Handler:Com.Telerik.Testing.Api.IActivityWatcherInvoker, TestStudio.Android")]
		void AddListener (global::Com.Telerik.Testing.Api.IActivityChangeListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api']/interface[@name='ActivityWatcher']/method[@name='removeListener' and count(parameter)=1 and parameter[1][@type='com.telerik.testing.api.ActivityChangeListener']]"
		[Register ("removeListener", "(Lcom/telerik/testing/api/ActivityChangeListener;)V", "GetRemoveListener_Lcom_telerik_testing_api_ActivityChangeListener_Handler:Com.Telerik.Testing.Api.IActivityWatcherInvoker, TestStudio.Android")]
		void RemoveListener (global::Com.Telerik.Testing.Api.IActivityChangeListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api']/interface[@name='ActivityWatcher']/method[@name='startWatchingActivitiesInContext' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("startWatchingActivitiesInContext", "(Landroid/content/Context;)V", "GetStartWatchingActivitiesInContext_Landroid_content_Context_Handler:Com.Telerik.Testing.Api.IActivityWatcherInvoker, TestStudio.Android")]
		void StartWatchingActivitiesInContext (global::Android.Content.Context p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api']/interface[@name='ActivityWatcher']/method[@name='stopWatching' and count(parameter)=0]"
		[Register ("stopWatching", "()V", "GetStopWatchingHandler:Com.Telerik.Testing.Api.IActivityWatcherInvoker, TestStudio.Android")]
		void StopWatching ();

	}
}
