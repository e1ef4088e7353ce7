/*
 * Wraps a Java Application interface object so managed code can read CurrentActivity, which
 * returns the activity as a wrapped IActivity rather than an Android Activity. The constructor
 * validates the handle and stores a global class reference that Dispose releases. Getter calls
 * resolve getCurrentActivity lazily against that reference. The static n_GetCurrentActivity
 * callback serves the same property to Java from a managed implementation.
 */
using System;
using Java.Interop;

using Com.Telerik.Testing.Api;

using Android.Runtime;

namespace Com.Telerik.Testing.Api {
	[global::Android.Runtime.Register ("com/telerik/testing/api/Application", DoNotGenerateAcw=true)]
	internal partial class IApplicationInvoker : Java.Lang.Object, IApplication {
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/telerik/testing/api/Application");
		IntPtr class_ref;

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IApplicationInvoker); }
		}

		public static IApplication? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return Java.Lang.Object.GetObject<IApplication> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Rejects handles to objects that do not implement the Java Application interface,
			// throwing before the base constructor runs.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new System.InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.telerik.testing.api.Application"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (class_ref);
			// Cleared so that repeated Dispose calls do not free the reference twice.
			class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "AOT101:AOT analysis cannot validate NewGlobalRef use here; this is expected and safe", Justification = "These are ImplementedBy types, so the Java > C# delegation needs to be preserved")]
		public IApplicationInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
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
			var __this = Java.Lang.Object.GetObject<Com.Telerik.Testing.Api.IApplication> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The managed IActivity goes back to Java as a new local reference, returned from the
			// call.
			return JNIEnv.ToLocalJniHandle (__this.CurrentActivity);
		}
#pragma warning restore 0169

		IntPtr id_getCurrentActivity;
		public unsafe global::Com.Telerik.Testing.Api.IActivity? CurrentActivity {
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "AOT101:AOT analysis cannot validate NewGlobalRef use here; this is expected and safe", Justification = "This is ImplementedBy types, so the Java > C# delegation needs to be preserved")]
			get {
				// Resolved on the first read and kept for this instance.
				if (id_getCurrentActivity == IntPtr.Zero)
					id_getCurrentActivity = JNIEnv.GetMethodID (class_ref, "getCurrentActivity", "()Lcom/telerik/testing/api/Activity;");
				// The return signature names the Java Activity interface, so the result is wrapped
				// as IActivity. TransferLocalRef hands the local reference to the wrapper, which
				// releases it.
				var __ret = global::Java.Lang.Object.GetObject<Com.Telerik.Testing.Api.IActivity> (JNIEnv.CallObjectMethod  (Handle, id_getCurrentActivity), JniHandleOwnership.TransferLocalRef);
				return __ret;
			}
		}

	}
}
