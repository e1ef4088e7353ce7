/*
 * Wraps a Java object that implements the DateAutomation interface so managed code can call its
 * setDate method through JNI. It also supplies the callback through which Java reaches a managed
 * implementation of that method. The constructor checks the handle's type and keeps the object's
 * runtime class as a global reference. SetDate looks up its method ID against that class on first
 * use and caches it, and Dispose releases the class reference.
 */
using System;
using Android.Runtime;

namespace Com.Telerik.Testing.Api.Automation {
	[global::Android.Runtime.Register ("com/telerik/testing/api/automation/DateAutomation", DoNotGenerateAcw=true)]
	internal class IDateAutomationInvoker : Java.Lang.Object, IDateAutomation {
		/// <summary>
		/// Looked up once, when the type is initialized, and used in this class only by Validate to
		/// test whether an incoming handle implements the Java interface.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/telerik/testing/api/automation/DateAutomation");

		/// <summary>
		/// Global reference to the wrapped object's concrete class rather than to the interface;
		/// SetDate's cached method ID is looked up on it, so it must stay valid until Dispose.
		/// </summary>
		IntPtr class_ref;

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IDateAutomationInvoker); }
		}

		public static IDateAutomation GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return Java.Lang.Object.GetObject<IDateAutomation> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Runs inside the base-constructor argument, before the base takes ownership, so a
			// handle of the wrong type throws InvalidCastException instead of being wrapped.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.telerik.testing.api.automation.DateAutomation"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			// Zeroing the field after deletion keeps a second Dispose call from deleting the same
			// global reference twice.
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IDateAutomationInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference that lasts only for the current JNI frame,
			// so it is promoted to a global reference and the local one is released at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_setDate_Lcom_telerik_testing_api_query_Query_Ljava_util_Date_;
#pragma warning disable 0169
		static Delegate GetSetDate_Lcom_telerik_testing_api_query_Query_Ljava_util_Date_Handler ()
		{
			// The delegate is built on the first request and kept in the static field, so later
			// requests get the same instance.
			if (cb_setDate_Lcom_telerik_testing_api_query_Query_Ljava_util_Date_ == null)
				cb_setDate_Lcom_telerik_testing_api_query_Query_Ljava_util_Date_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetDate_Lcom_telerik_testing_api_query_Query_Ljava_util_Date_);
			return cb_setDate_Lcom_telerik_testing_api_query_Query_Ljava_util_Date_;
		}

		static void n_SetDate_Lcom_telerik_testing_api_query_Query_Ljava_util_Date_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			// Runs when Java calls setDate on a managed implementation. Java keeps ownership of
			// these handles, so DoNotTransfer wraps them without taking it, and the call is then
			// forwarded to the managed SetDate.
			global::Com.Telerik.Testing.Api.Automation.IDateAutomation __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Automation.IDateAutomation> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testing.Api.Query.Query p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Query> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Java.Util.Date p1 = global::Java.Lang.Object.GetObject<global::Java.Util.Date> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.SetDate (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_setDate_Lcom_telerik_testing_api_query_Query_Ljava_util_Date_;
		public unsafe void SetDate (global::Com.Telerik.Testing.Api.Query.Query p0, global::Java.Util.Date p1)
		{
			// The ID is resolved only while the field is still zero, so later calls skip the
			// lookup.
			if (id_setDate_Lcom_telerik_testing_api_query_Query_Ljava_util_Date_ == IntPtr.Zero)
				id_setDate_Lcom_telerik_testing_api_query_Query_Ljava_util_Date_ = JNIEnv.GetMethodID (class_ref, "setDate", "(Lcom/telerik/testing/api/query/Query;Ljava/util/Date;)V");
			// The two arguments are placed on the stack in the order of the JNI signature, Query
			// first and then Date.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			JNIEnv.CallVoidMethod  (Handle, id_setDate_Lcom_telerik_testing_api_query_Query_Ljava_util_Date_, __args);
		}

	}

}
