/*
 * Wraps a Java ActivityWatcher so managed code can read the current activity and a screenshot
 * string, add and remove ActivityChangeListener objects, and start or stop watching within an
 * Android Context. Each Java method has two paths. An instance member resolves its method ID
 * against the class reference on first call and invokes it through JNI. A static n_ callback,
 * wrapped in a cached delegate, lets Java call a managed implementation. Listener and context
 * arguments cross as JValue-wrapped handles, string results are converted with GetString or
 * NewString, and Dispose releases the global class reference.
 */
using Android.Runtime;
using Com.Telerik.Testing.Api;
using Java.Interop;
using System;
namespace Com.Telerik.Testing.Api {
	[global::Android.Runtime.Register ("com/telerik/testing/api/ActivityWatcher", DoNotGenerateAcw=true)]
	internal partial class IActivityWatcherInvoker : Java.Lang.Object, IActivityWatcher {
		/// <summary>
		/// Shared by every instance and resolved when the type is first used. Validate checks
		/// incoming handles against it.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/telerik/testing/api/ActivityWatcher");
		IntPtr class_ref;

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IActivityWatcherInvoker); }
		}

		public static IActivityWatcher? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return Java.Lang.Object.GetObject<IActivityWatcher> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Throws InvalidCastException naming the handle's actual Java class, before the base
			// constructor wraps the handle.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.telerik.testing.api.ActivityWatcher"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Only this wrapper's own global class reference is freed here; the static
			// java_class_ref is left alone.
			if (class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (class_ref);
			class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "AOT101:AOT analysis cannot validate NewGlobalRef use here; this is expected and safe", Justification = "These are ImplementedBy types, so the Java > C# delegation needs to be preserved")]
		public IActivityWatcherInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The class is taken from the object itself, so the method IDs below resolve against
			// its runtime class.
			var __class_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (__class_ref);
			JNIEnv.DeleteLocalRef (__class_ref);
		}

		static Delegate? cb_getCurrentActivity;
#pragma warning disable 0169
		static Delegate? GetGetCurrentActivityHandler ()
		{
			if (cb_getCurrentActivity == null)
				cb_getCurrentActivity = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetCurrentActivity);
			return cb_getCurrentActivity;
		}

		static IntPtr n_GetCurrentActivity (IntPtr jnienv, IntPtr native__this)
		{
			var __this = Java.Lang.Object.GetObject<Com.Telerik.Testing.Api.IActivityWatcher> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Returns a fresh local reference to the managed CurrentActivity, which Java receives
			// as the method result.
			return JNIEnv.ToLocalJniHandle (__this.CurrentActivity);
		}
#pragma warning restore 0169

		IntPtr id_getCurrentActivity;
		public unsafe global::Android.App.Activity? CurrentActivity {
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "AOT101:AOT analysis cannot validate NewGlobalRef use here; this is expected and safe", Justification = "This is ImplementedBy types, so the Java > C# delegation needs to be preserved")]
			get {
				// The result is not cached in this wrapper, so every read of CurrentActivity makes
				// a new JNI call to the Java object.
				if (id_getCurrentActivity == IntPtr.Zero)
					id_getCurrentActivity = JNIEnv.GetMethodID (class_ref, "getCurrentActivity", "()Landroid/app/Activity;");
				// TransferLocalRef lets the wrapper release the local reference that
				// CallObjectMethod returns.
				var __ret = global::Java.Lang.Object.GetObject<Android.App.Activity> (JNIEnv.CallObjectMethod  (Handle, id_getCurrentActivity), JniHandleOwnership.TransferLocalRef);
				return __ret;
			}
		}



		static Delegate? cb_getScreenshotOfCurrentActivity;
#pragma warning disable 0169
		static Delegate? GetGetScreenshotOfCurrentActivityHandler ()
		{
			// A Func rather than an Action, because the Java method returns a String handle.
			if (cb_getScreenshotOfCurrentActivity == null)
				cb_getScreenshotOfCurrentActivity = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetScreenshotOfCurrentActivity);
			return cb_getScreenshotOfCurrentActivity;
		}

		static IntPtr n_GetScreenshotOfCurrentActivity (IntPtr jnienv, IntPtr native__this)
		{
			var __this = Java.Lang.Object.GetObject<Com.Telerik.Testing.Api.IActivityWatcher> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// NewString creates a Java string from the managed value and returns it as a local
			// reference for Java to receive.
			return JNIEnv.NewString (__this.ScreenshotOfCurrentActivity);
		}
#pragma warning restore 0169

		IntPtr id_getScreenshotOfCurrentActivity;
		public unsafe string? ScreenshotOfCurrentActivity {
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "AOT101:AOT analysis cannot validate NewGlobalRef use here; this is expected and safe", Justification = "This is ImplementedBy types, so the Java > C# delegation needs to be preserved")]
			get {
				if (id_getScreenshotOfCurrentActivity == IntPtr.Zero)
					id_getScreenshotOfCurrentActivity = JNIEnv.GetMethodID (class_ref, "getScreenshotOfCurrentActivity", "()Ljava/lang/String;");
				// GetString turns the Java string into a managed string and, because of
				// TransferLocalRef, releases the returned local reference.
				var __ret = JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getScreenshotOfCurrentActivity), JniHandleOwnership.TransferLocalRef);
				return __ret;
			}
		}

		static Delegate? cb_addListener_Lcom_telerik_testing_api_ActivityChangeListener_;
#pragma warning disable 0169
		static Delegate? GetAddListener_Lcom_telerik_testing_api_ActivityChangeListener_Handler ()
		{
			// Both listener callbacks share the Action<IntPtr, IntPtr, IntPtr> shape: the JNI
			// environment, the watcher handle and the listener handle.
			if (cb_addListener_Lcom_telerik_testing_api_ActivityChangeListener_ == null)
				cb_addListener_Lcom_telerik_testing_api_ActivityChangeListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_AddListener_Lcom_telerik_testing_api_ActivityChangeListener_);
			return cb_addListener_Lcom_telerik_testing_api_ActivityChangeListener_;
		}

		static void n_AddListener_Lcom_telerik_testing_api_ActivityChangeListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = Java.Lang.Object.GetObject<Com.Telerik.Testing.Api.IActivityWatcher> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Both the watcher handle and the listener handle stay owned by Java; only managed
			// wrappers are obtained for them.
			var p0 = Java.Lang.Object.GetObject<Com.Telerik.Testing.Api.IActivityChangeListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			// The ! only silences nullability warnings, so a null listener from Java is passed on
			// as null.
			__this.AddListener (p0!);
		}
#pragma warning restore 0169

		IntPtr id_addListener_Lcom_telerik_testing_api_ActivityChangeListener_;
		public unsafe void AddListener (Com.Telerik.Testing.Api.IActivityChangeListener? p0)
		{
			if (id_addListener_Lcom_telerik_testing_api_ActivityChangeListener_ == IntPtr.Zero)
				id_addListener_Lcom_telerik_testing_api_ActivityChangeListener_ = JNIEnv.GetMethodID (class_ref, "addListener", "(Lcom/telerik/testing/api/ActivityChangeListener;)V");
			// The one-element argument array lives on the stack. It is gone when the method
			// returns, after CallVoidMethod has used it.
			JValue* __args = stackalloc JValue [1];
			// JValue carries the listener's JNI handle. For a managed
			// IActivityChangeListenerImplementor, that handle is its Java peer.
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod  (Handle, id_addListener_Lcom_telerik_testing_api_ActivityChangeListener_, __args);
		}

		static Delegate? cb_removeListener_Lcom_telerik_testing_api_ActivityChangeListener_;
#pragma warning disable 0169
		static Delegate? GetRemoveListener_Lcom_telerik_testing_api_ActivityChangeListener_Handler ()
		{
			if (cb_removeListener_Lcom_telerik_testing_api_ActivityChangeListener_ == null)
				cb_removeListener_Lcom_telerik_testing_api_ActivityChangeListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_RemoveListener_Lcom_telerik_testing_api_ActivityChangeListener_);
			return cb_removeListener_Lcom_telerik_testing_api_ActivityChangeListener_;
		}

		static void n_RemoveListener_Lcom_telerik_testing_api_ActivityChangeListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = Java.Lang.Object.GetObject<Com.Telerik.Testing.Api.IActivityWatcher> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var p0 = Java.Lang.Object.GetObject<Com.Telerik.Testing.Api.IActivityChangeListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.RemoveListener (p0!);
		}
#pragma warning restore 0169

		IntPtr id_removeListener_Lcom_telerik_testing_api_ActivityChangeListener_;
		public unsafe void RemoveListener (Com.Telerik.Testing.Api.IActivityChangeListener? p0)
		{
			if (id_removeListener_Lcom_telerik_testing_api_ActivityChangeListener_ == IntPtr.Zero)
				id_removeListener_Lcom_telerik_testing_api_ActivityChangeListener_ = JNIEnv.GetMethodID (class_ref, "removeListener", "(Lcom/telerik/testing/api/ActivityChangeListener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod  (Handle, id_removeListener_Lcom_telerik_testing_api_ActivityChangeListener_, __args);
		}

		static Delegate? cb_startWatchingActivitiesInContext_Landroid_content_Context_;
#pragma warning disable 0169
		static Delegate? GetStartWatchingActivitiesInContext_Landroid_content_Context_Handler ()
		{
			if (cb_startWatchingActivitiesInContext_Landroid_content_Context_ == null)
				cb_startWatchingActivitiesInContext_Landroid_content_Context_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_StartWatchingActivitiesInContext_Landroid_content_Context_);
			return cb_startWatchingActivitiesInContext_Landroid_content_Context_;
		}

		static void n_StartWatchingActivitiesInContext_Landroid_content_Context_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = Java.Lang.Object.GetObject<Com.Telerik.Testing.Api.IActivityWatcher> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The Context is wrapped without taking ownership of the handle Java passed in.
			var p0 = Java.Lang.Object.GetObject<Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.StartWatchingActivitiesInContext (p0!);
		}
#pragma warning restore 0169

		IntPtr id_startWatchingActivitiesInContext_Landroid_content_Context_;
		public unsafe void StartWatchingActivitiesInContext (global::Android.Content.Context? p0)
		{
			if (id_startWatchingActivitiesInContext_Landroid_content_Context_ == IntPtr.Zero)
				id_startWatchingActivitiesInContext_Landroid_content_Context_ = JNIEnv.GetMethodID (class_ref, "startWatchingActivitiesInContext", "(Landroid/content/Context;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod  (Handle, id_startWatchingActivitiesInContext_Landroid_content_Context_, __args);
		}

		static Delegate? cb_stopWatching;
#pragma warning disable 0169
		static Delegate? GetStopWatchingHandler ()
		{
			if (cb_stopWatching == null)
				cb_stopWatching = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_StopWatching);
			return cb_stopWatching;
		}

		static void n_StopWatching (IntPtr jnienv, IntPtr native__this)
		{
			var __this = Java.Lang.Object.GetObject<Com.Telerik.Testing.Api.IActivityWatcher> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// StopWatching takes no arguments, so the callback needs only the watcher handle.
			__this.StopWatching ();
		}
#pragma warning restore 0169

		IntPtr id_stopWatching;
		public unsafe void StopWatching ()
		{
			if (id_stopWatching == IntPtr.Zero)
				id_stopWatching = JNIEnv.GetMethodID (class_ref, "stopWatching", "()V");
			// No argument array is passed, because the Java method takes none.
			JNIEnv.CallVoidMethod  (Handle, id_stopWatching);
		}

	}
}
