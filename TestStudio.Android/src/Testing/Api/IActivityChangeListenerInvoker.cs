/*
 * Lets managed code call a Java object that implements ActivityChangeListener, and lets Java call
 * back into a managed implementation. The constructor checks the handle's Java type, then keeps a
 * global reference to the object's class. OnActivityChange looks up the Java method ID against
 * that class on first use and invokes it through JNI. The static n_ callback runs the other way:
 * it turns raw JNI handles into managed objects before calling the managed listener. Dispose
 * releases the class reference.
 */
using System;
using Java.Interop;

using Com.Telerik.Testing.Api;

using Android.Runtime;

namespace Com.Telerik.Testing.Api {
	[global::Android.Runtime.Register ("com/telerik/testing/api/ActivityChangeListener", DoNotGenerateAcw=true)]
	internal partial class IActivityChangeListenerInvoker : Java.Lang.Object, IActivityChangeListener {
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/telerik/testing/api/ActivityChangeListener");
		IntPtr class_ref;

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IActivityChangeListenerInvoker); }
		}

		public static IActivityChangeListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return Java.Lang.Object.GetObject<IActivityChangeListener> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Runs as the base-constructor argument, so a handle of the wrong Java type throws
			// InvalidCastException before any wrapper is built.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new System.InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.telerik.testing.api.ActivityChangeListener"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Zeroed after release so that a second Dispose does not delete the same global
			// reference twice.
			if (class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (class_ref);
			class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "AOT101:AOT analysis cannot validate NewGlobalRef use here; this is expected and safe", Justification = "These are ImplementedBy types, so the Java > C# delegation needs to be preserved")]
		public IActivityChangeListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass gives a local reference that dies with the current JNI frame. It is
			// promoted to a global one for the wrapper's lifetime, and the local one is freed.
			var __class_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (__class_ref);
			JNIEnv.DeleteLocalRef (__class_ref);
		}

		static Delegate? cb_onActivityChange_Lcom_telerik_testing_api_ActivityWatcher_Landroid_app_Activity_;
#pragma warning disable 0169
		static Delegate? GetOnActivityChange_Lcom_telerik_testing_api_ActivityWatcher_Landroid_app_Activity_Handler ()
		{
			if (cb_onActivityChange_Lcom_telerik_testing_api_ActivityWatcher_Landroid_app_Activity_ == null)
				cb_onActivityChange_Lcom_telerik_testing_api_ActivityWatcher_Landroid_app_Activity_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_OnActivityChange_Lcom_telerik_testing_api_ActivityWatcher_Landroid_app_Activity_);
			return cb_onActivityChange_Lcom_telerik_testing_api_ActivityWatcher_Landroid_app_Activity_;
		}

		static void n_OnActivityChange_Lcom_telerik_testing_api_ActivityWatcher_Landroid_app_Activity_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			// DoNotTransfer leaves the JNI handles owned by the Java caller. The ! only silences
			// nullability warnings, so a null Java argument reaches OnActivityChange as null.
			var __this = Java.Lang.Object.GetObject<Com.Telerik.Testing.Api.IActivityChangeListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var p0 = Java.Lang.Object.GetObject<Com.Telerik.Testing.Api.IActivityWatcher> (native_p0, JniHandleOwnership.DoNotTransfer);
			var p1 = Java.Lang.Object.GetObject<Android.App.Activity> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.OnActivityChange (p0!, p1!);
		}
#pragma warning restore 0169

		IntPtr id_onActivityChange_Lcom_telerik_testing_api_ActivityWatcher_Landroid_app_Activity_;
		public unsafe void OnActivityChange (Com.Telerik.Testing.Api.IActivityWatcher? p0, global::Android.App.Activity? p1)
		{
			// Zero means the ID has not been looked up yet. It is resolved once per instance,
			// against the object's own class.
			if (id_onActivityChange_Lcom_telerik_testing_api_ActivityWatcher_Landroid_app_Activity_ == IntPtr.Zero)
				id_onActivityChange_Lcom_telerik_testing_api_ActivityWatcher_Landroid_app_Activity_ = JNIEnv.GetMethodID (class_ref, "onActivityChange", "(Lcom/telerik/testing/api/ActivityWatcher;Landroid/app/Activity;)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			JNIEnv.CallVoidMethod  (Handle, id_onActivityChange_Lcom_telerik_testing_api_ActivityWatcher_Landroid_app_Activity_, __args);
		}

	}
}
