/*
 * Wraps a Java ActivityInternal object so managed code can read its NativeActivity and
 * TitleFormatted. It also gives Java static n_ callbacks that read the same two properties from a
 * managed implementation. Both getters follow one pattern: resolve the method ID lazily against
 * the class reference taken in the constructor, call the Java method, then wrap the returned local
 * reference as a managed object. The callback delegates are created once and cached in static
 * fields, and the class reference is released in Dispose.
 */
using Android.Runtime;
using Com.Telerik.Testing.Api;
using Java.Interop;
using System;
namespace Com.Telerik.Testing.Api {
	[global::Android.Runtime.Register ("com/telerik/testing/api/ActivityInternal", DoNotGenerateAcw=true)]
	internal partial class IActivityInternalInvoker : Java.Lang.Object, IActivityInternal {
		/// <summary>
		/// Resolved once, when the type is first used, and read only by Validate to check incoming
		/// handles.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/telerik/testing/api/ActivityInternal");
		IntPtr class_ref;

		protected override IntPtr ThresholdClass {
			// Reported to the Java.Lang.Object base as this wrapper's Java class. It is the
			// object's runtime class, which may be a subclass of ActivityInternal.
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IActivityInternalInvoker); }
		}

		public static IActivityInternal? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return Java.Lang.Object.GetObject<IActivityInternal> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.telerik.testing.api.ActivityInternal"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (class_ref);
			class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "AOT101:AOT analysis cannot validate NewGlobalRef use here; this is expected and safe", Justification = "These are ImplementedBy types, so the Java > C# delegation needs to be preserved")]
		public IActivityInternalInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			var __class_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (__class_ref);
			JNIEnv.DeleteLocalRef (__class_ref);
		}

		static Delegate? cb_getNativeActivity;
#pragma warning disable 0169
		static Delegate? GetGetNativeActivityHandler ()
		{
			// Built on the first request and reused, so each later request returns the same
			// delegate instance.
			if (cb_getNativeActivity == null)
				cb_getNativeActivity = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetNativeActivity);
			return cb_getNativeActivity;
		}

		static IntPtr n_GetNativeActivity (IntPtr jnienv, IntPtr native__this)
		{
			var __this = Java.Lang.Object.GetObject<Com.Telerik.Testing.Api.IActivityInternal> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The managed Activity is handed back to Java as a new local reference, which becomes
			// the return value of the Java call.
			return JNIEnv.ToLocalJniHandle (__this.NativeActivity);
		}
#pragma warning restore 0169

		IntPtr id_getNativeActivity;
		public unsafe global::Android.App.Activity? NativeActivity {
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "AOT101:AOT analysis cannot validate NewGlobalRef use here; this is expected and safe", Justification = "This is ImplementedBy types, so the Java > C# delegation needs to be preserved")]
			get {
				if (id_getNativeActivity == IntPtr.Zero)
					id_getNativeActivity = JNIEnv.GetMethodID (class_ref, "getNativeActivity", "()Landroid/app/Activity;");
				// TransferLocalRef gives the wrapper ownership of the local reference that
				// CallObjectMethod returned, so it is released rather than leaked. A null Java
				// result comes back as null.
				var __ret = global::Java.Lang.Object.GetObject<Android.App.Activity> (JNIEnv.CallObjectMethod  (Handle, id_getNativeActivity), JniHandleOwnership.TransferLocalRef);
				return __ret;
			}
		}



		static Delegate? cb_getTitle;
#pragma warning disable 0169
		static Delegate? GetGetTitleHandler ()
		{
			if (cb_getTitle == null)
				cb_getTitle = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetTitle);
			return cb_getTitle;
		}

		static IntPtr n_GetTitle (IntPtr jnienv, IntPtr native__this)
		{
			var __this = Java.Lang.Object.GetObject<Com.Telerik.Testing.Api.IActivityInternal> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// CharSequence.ToLocalJniHandle turns the managed ICharSequence into a local Java
			// reference for the return.
			return CharSequence.ToLocalJniHandle (__this.TitleFormatted);
		}
#pragma warning restore 0169

		IntPtr id_getTitle;
		public unsafe global::Java.Lang.ICharSequence? TitleFormatted {
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "AOT101:AOT analysis cannot validate NewGlobalRef use here; this is expected and safe", Justification = "This is ImplementedBy types, so the Java > C# delegation needs to be preserved")]
			get {
				if (id_getTitle == IntPtr.Zero)
					id_getTitle = JNIEnv.GetMethodID (class_ref, "getTitle", "()Ljava/lang/CharSequence;");
				var __ret = global::Java.Lang.Object.GetObject<Java.Lang.ICharSequence> (JNIEnv.CallObjectMethod  (Handle, id_getTitle), JniHandleOwnership.TransferLocalRef);
				return __ret;
			}
		}

	}
}
