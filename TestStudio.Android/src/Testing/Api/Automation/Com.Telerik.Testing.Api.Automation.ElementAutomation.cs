/*
 * Wraps a Java object that implements the ElementAutomation interface so managed code can read its
 * elements as a JSON object and look up a view by an integer identifier. Each member has a
 * matching static callback that lets Java call a managed implementation. The constructor checks
 * the handle's type and keeps the runtime class as a global reference. The Java method IDs are
 * looked up on that class the first time they are used and then cached, and Dispose deletes the
 * class reference.
 */
using System;
using Android.Runtime;

namespace Com.Telerik.Testing.Api.Automation {
	[global::Android.Runtime.Register ("com/telerik/testing/api/automation/ElementAutomation", DoNotGenerateAcw=true)]
	internal class IElementAutomationInvoker : Java.Lang.Object, IElementAutomation {
		/// <summary>
		/// Used in this class only by Validate, to reject handles whose object does not implement
		/// the Java interface.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/telerik/testing/api/automation/ElementAutomation");

		/// <summary>
		/// Global reference to the object's runtime class, created in the constructor; both cached
		/// method IDs are looked up on it.
		/// </summary>
		IntPtr class_ref;

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IElementAutomationInvoker); }
		}

		public static IElementAutomation GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return Java.Lang.Object.GetObject<IElementAutomation> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// This check runs before the base constructor, so a mismatched handle raises
			// InvalidCastException before anything is wrapped.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.telerik.testing.api.automation.ElementAutomation"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			// Clearing the field after deletion means a repeated Dispose call skips the delete.
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IElementAutomationInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The local class reference would become invalid when the current JNI frame ends, so a
			// global copy is kept and the local one is freed.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_getElements;
#pragma warning disable 0169
		static Delegate GetGetElementsHandler ()
		{
			// The delegate is created on the first request and reused from the static field after
			// that.
			if (cb_getElements == null)
				cb_getElements = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetElements);
			return cb_getElements;
		}

		static IntPtr n_GetElements (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telerik.Testing.Api.Automation.IElementAutomation __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Automation.IElementAutomation> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed result is handed back to Java as a new local handle, which is what a JNI
			// native method returns.
			return JNIEnv.ToLocalJniHandle (__this.Elements);
		}
#pragma warning restore 0169

		IntPtr id_getElements;
		public global::Org.Json.JSONObject Elements {
			get {
				// Resolved against class_ref on the first read only, so the method lookup happens
				// once per instance.
				if (id_getElements == IntPtr.Zero)
					id_getElements = JNIEnv.GetMethodID (class_ref, "getElements", "()Lorg/json/JSONObject;");
				// CallObjectMethod returns a local reference that this code owns, so
				// TransferLocalRef lets the wrapper take it over and release it.
				return global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (JNIEnv.CallObjectMethod (Handle, id_getElements), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_findViewByIdentifier_I;
#pragma warning disable 0169
		static Delegate GetFindViewByIdentifier_IHandler ()
		{
			if (cb_findViewByIdentifier_I == null)
				cb_findViewByIdentifier_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_FindViewByIdentifier_I);
			return cb_findViewByIdentifier_I;
		}

		static IntPtr n_FindViewByIdentifier_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			// The incoming handle is borrowed from Java, so it is wrapped with DoNotTransfer, and
			// the int identifier is passed on unchanged.
			global::Com.Telerik.Testing.Api.Automation.IElementAutomation __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Automation.IElementAutomation> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.FindViewByIdentifier (p0));
		}
#pragma warning restore 0169

		IntPtr id_findViewByIdentifier_I;
		public unsafe global::Android.Views.View FindViewByIdentifier (int p0)
		{
			// The "(I)" part of the signature means the argument must be a Java int, which matches
			// p0.
			if (id_findViewByIdentifier_I == IntPtr.Zero)
				id_findViewByIdentifier_I = JNIEnv.GetMethodID (class_ref, "findViewByIdentifier", "(I)Landroid/view/View;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// The returned View's local reference is handed to the wrapper through
			// TransferLocalRef.
			return global::Java.Lang.Object.GetObject<global::Android.Views.View> (JNIEnv.CallObjectMethod (Handle, id_findViewByIdentifier_I, __args), JniHandleOwnership.TransferLocalRef);
		}

	}

}
