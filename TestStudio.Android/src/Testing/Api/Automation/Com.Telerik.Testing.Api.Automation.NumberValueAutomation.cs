/*
 * Lets managed code set a numeric value on whatever a query selects. SetValue forwards the call to
 * a Java object implementing the number-value interface, and
 * n_SetValue_Lcom_telerik_testing_api_query_Query_D takes the same call from Java into a managed
 * implementation. The constructor rejects handles of the wrong Java type and holds a global
 * reference to the object's class until Dispose. The method ID is resolved on the first SetValue
 * call and reused afterwards.
 */
using System;
using Android.Runtime;

namespace Com.Telerik.Testing.Api.Automation {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telerik.testing.api.automation']/interface[@name='NumberValueAutomation']"
	[Register ("com/telerik/testing/api/automation/NumberValueAutomation", DoNotGenerateAcw=true)]
	internal class INumberValueAutomationInvoker : Java.Lang.Object, INumberValueAutomation {
		IntPtr class_ref;

		static IntPtr java_class_ref = JNIEnv.FindClass ("com/telerik/testing/api/automation/NumberValueAutomation");

		public static new INumberValueAutomation GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return Java.Lang.Object.GetObject<INumberValueAutomation> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.telerik.testing.api.automation.NumberValueAutomation"));
			return handle;
		}

		/// <summary>
		/// Resetting class_ref to zero after the delete keeps a repeated Dispose from releasing the
		/// same global reference again.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// Per-instance method ID; zero until the first SetValue call resolves it against
		/// class_ref.
		/// </summary>
		IntPtr id_setValue_Lcom_telerik_testing_api_query_Query_D;

		public INumberValueAutomationInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (((Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_setValue_Lcom_telerik_testing_api_query_Query_D;
#pragma warning disable 0169
		/// <summary>
		/// Creates the JNI-callable delegate once; the Action type mirrors the native shape:
		/// environment, instance, query reference and a raw double.
		/// </summary>
		static Delegate GetSetValue_Lcom_telerik_testing_api_query_Query_DHandler ()
		{
			if (cb_setValue_Lcom_telerik_testing_api_query_Query_D == null)
				cb_setValue_Lcom_telerik_testing_api_query_Query_D = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, double>) n_SetValue_Lcom_telerik_testing_api_query_Query_D);
			return cb_setValue_Lcom_telerik_testing_api_query_Query_D;
		}

		/// <summary>
		/// The double arrives as a plain value, so only the instance and the query references need
		/// wrapping, and both are wrapped without taking ownership from the Java caller.
		/// </summary>
		static void n_SetValue_Lcom_telerik_testing_api_query_Query_D (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, double p1)
		{
			global::Com.Telerik.Testing.Api.Automation.INumberValueAutomation __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Automation.INumberValueAutomation> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testing.Api.Query.Query p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Query> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetValue (p0, p1);
		}
#pragma warning restore 0169

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override Type ThresholdType {
			get { return typeof (INumberValueAutomationInvoker); }
		}

		public unsafe void SetValue (global::Com.Telerik.Testing.Api.Query.Query p0, double p1)
		{
			// In (Query;D)V, D is a Java double and V a void return, so the C# double goes
			// straight into the second JValue slot without conversion.
			if (id_setValue_Lcom_telerik_testing_api_query_Query_D == IntPtr.Zero)
				id_setValue_Lcom_telerik_testing_api_query_Query_D = JNIEnv.GetMethodID (class_ref, "setValue", "(Lcom/telerik/testing/api/query/Query;D)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			JNIEnv.CallVoidMethod (Handle, id_setValue_Lcom_telerik_testing_api_query_Query_D, __args);
		}
	}
}
