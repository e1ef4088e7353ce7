/*
 * Wraps a Java Activity interface object whose only member here is TitleFormatted, read through a
 * lazily resolved getTitle method ID. The constructor validates the handle and keeps a global
 * class reference that Dispose releases. When Java calls in, the static n_GetTitle callback serves
 * the same property from a managed implementation.
 */
using Android.Runtime;
using Com.Telerik.Testing.Api;
using Java.Interop;
using System;
namespace Com.Telerik.Testing.Api {
	[global::Android.Runtime.Register ("com/telerik/testing/api/Activity", DoNotGenerateAcw=true)]
	internal partial class IActivityInvoker : Java.Lang.Object, IActivity {
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/telerik/testing/api/Activity");
		IntPtr class_ref;

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IActivityInvoker); }
		}

		public static IActivity? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return Java.Lang.Object.GetObject<IActivity> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// A handle whose object does not implement the Java Activity interface is rejected
			// here, before the base constructor takes the handle.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.telerik.testing.api.Activity"));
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
		public IActivityInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			var __class_ref = JNIEnv.GetObjectClass (Handle);
			// A global reference keeps the class usable across JNI calls after this constructor
			// returns. The local reference is deleted to free its slot.
			class_ref = JNIEnv.NewGlobalRef (__class_ref);
			JNIEnv.DeleteLocalRef (__class_ref);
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
			// The Java object is looked up without taking ownership, since Java still holds the
			// reference it passed in.
			var __this = Java.Lang.Object.GetObject<Com.Telerik.Testing.Api.IActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return CharSequence.ToLocalJniHandle (__this.TitleFormatted);
		}
#pragma warning restore 0169

		IntPtr id_getTitle;
		public unsafe global::Java.Lang.ICharSequence? TitleFormatted {
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "AOT101:AOT analysis cannot validate NewGlobalRef use here; this is expected and safe", Justification = "This is ImplementedBy types, so the Java > C# delegation needs to be preserved")]
			get {
				// The method ID is cached per instance, so each new wrapper pays one GetMethodID
				// lookup on its first TitleFormatted read.
				if (id_getTitle == IntPtr.Zero)
					id_getTitle = JNIEnv.GetMethodID (class_ref, "getTitle", "()Ljava/lang/CharSequence;");
				var __ret = global::Java.Lang.Object.GetObject<Java.Lang.ICharSequence> (JNIEnv.CallObjectMethod  (Handle, id_getTitle), JniHandleOwnership.TransferLocalRef);
				return __ret;
			}
		}

	}
}
