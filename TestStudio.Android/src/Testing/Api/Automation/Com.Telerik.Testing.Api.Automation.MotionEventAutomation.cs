/*
 * Links managed code to a Java object implementing the motion-event automation interface in both
 * directions. DispatchEvents sends a view and an array of event records to Java. n_DispatchEvents
 * handles the reverse call, from Java into a managed implementation. Each direction turns the
 * array into the other runtime's form and copies the elements back after the call, so a slot the
 * callee replaces shows up in the caller's array. The constructor validates the handle's type and
 * holds a global reference to the object's class until Dispose, and the method ID is looked up on
 * the first call.
 */
using System;
using Android.Runtime;

namespace Com.Telerik.Testing.Api.Automation {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telerik.testing.api.automation']/interface[@name='MotionEventAutomation']"
	[Register ("com/telerik/testing/api/automation/MotionEventAutomation", DoNotGenerateAcw=true)]
	internal class IMotionEventAutomationInvoker : Java.Lang.Object, IMotionEventAutomation {
		/// <summary>
		/// Global reference to the wrapped object's concrete class; created in the constructor and
		/// released once by Dispose.
		/// </summary>
		IntPtr class_ref;

		static IntPtr java_class_ref = JNIEnv.FindClass ("com/telerik/testing/api/automation/MotionEventAutomation");

		public static new IMotionEventAutomation GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return Java.Lang.Object.GetObject<IMotionEventAutomation> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Checked before the base constructor takes the handle, so a wrong-typed object fails
			// with InvalidCastException naming its actual class.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.telerik.testing.api.automation.MotionEventAutomation"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// Method-ID cache for dispatchEvents; zero until the first DispatchEvents call resolves
		/// it.
		/// </summary>
		IntPtr id_dispatchEvents_Landroid_view_View_arrayLcom_telerik_testing_api_automation_MotionEventAutomation_EventData_;

		public IMotionEventAutomationInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (((Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_dispatchEvents_Landroid_view_View_arrayLcom_telerik_testing_api_automation_MotionEventAutomation_EventData_;
#pragma warning disable 0169
		static Delegate GetDispatchEvents_Landroid_view_View_arrayLcom_telerik_testing_api_automation_MotionEventAutomation_EventData_Handler ()
		{
			if (cb_dispatchEvents_Landroid_view_View_arrayLcom_telerik_testing_api_automation_MotionEventAutomation_EventData_ == null)
				cb_dispatchEvents_Landroid_view_View_arrayLcom_telerik_testing_api_automation_MotionEventAutomation_EventData_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_DispatchEvents_Landroid_view_View_arrayLcom_telerik_testing_api_automation_MotionEventAutomation_EventData_);
			return cb_dispatchEvents_Landroid_view_View_arrayLcom_telerik_testing_api_automation_MotionEventAutomation_EventData_;
		}

		/// <summary>
		/// GetArray builds a managed array of record wrappers from the Java array without taking
		/// the caller's reference. After the implementation runs, CopyArray writes the managed
		/// elements back into the Java array, so Java sees any slot that was replaced.
		/// </summary>
		static void n_DispatchEvents_Landroid_view_View_arrayLcom_telerik_testing_api_automation_MotionEventAutomation_EventData_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Telerik.Testing.Api.Automation.IMotionEventAutomation __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Automation.IMotionEventAutomation> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Views.View p0 = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testing.Api.Automation.MotionEventAutomationEventData[] p1 = (global::Com.Telerik.Testing.Api.Automation.MotionEventAutomationEventData[]) global::Android.Runtime.JNIEnv.GetArray (native_p1, JniHandleOwnership.DoNotTransfer, typeof (global::Com.Telerik.Testing.Api.Automation.MotionEventAutomationEventData));
			__this.DispatchEvents (p0, p1);
			if (p1 != null)
				global::Android.Runtime.JNIEnv.CopyArray (p1, native_p1);
		}
#pragma warning restore 0169

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override Type ThresholdType {
			get { return typeof (IMotionEventAutomationInvoker); }
		}

		public unsafe void DispatchEvents (global::Android.Views.View p0, global::Com.Telerik.Testing.Api.Automation.MotionEventAutomationEventData[] p1)
		{
			if (id_dispatchEvents_Landroid_view_View_arrayLcom_telerik_testing_api_automation_MotionEventAutomation_EventData_ == IntPtr.Zero)
				id_dispatchEvents_Landroid_view_View_arrayLcom_telerik_testing_api_automation_MotionEventAutomation_EventData_ = JNIEnv.GetMethodID (class_ref, "dispatchEvents", "(Landroid/view/View;[Lcom/telerik/testing/api/automation/MotionEventAutomation$EventData;)V");
			// NewArray creates a local Java array holding the records' Java objects. The trailing
			// V in the signature means the call returns nothing.
			IntPtr native_p1 = JNIEnv.NewArray (p1);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (native_p1);
			JNIEnv.CallVoidMethod (Handle, id_dispatchEvents_Landroid_view_View_arrayLcom_telerik_testing_api_automation_MotionEventAutomation_EventData_, __args);
			// Copies the elements from the Java array back into p1, so replacements made on the
			// Java side reach the managed caller, and then frees the local array; both steps run
			// only for a non-null p1.
			if (p1 != null) {
				global::Android.Runtime.JNIEnv.CopyArray (native_p1, p1);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
			}
		}

	}
}
