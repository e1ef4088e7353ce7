/*
 * Wraps a Java query descriptor so managed code can create it and run its performOperation, and so
 * Java calls to performOperation reach managed overrides. Construction and calls go through JNI,
 * using a class reference and method IDs that are looked up on first use and kept in static
 * fields. Managed calls choose virtual or non-virtual dispatch by comparing the runtime type with
 * ThresholdType. Java calls enter through the static n_ method, which the handler getter hands to
 * the runtime. PerformOperation needs a Java instance bound to Handle, set either by the public
 * constructor or by the runtime through the protected one.
 */
using System;
using Android.Runtime;

namespace Com.Telerik.Testingextension.Automation.Descriptors
{
	/// <summary>
	/// <para>A query descriptor representing the new Automate(URL) API.
	///  </para>
	/// </summary>
	[global::Android.Runtime.Register ("com/telerik/testingextension/automation/descriptors/NewAutomateWebDescriptor", DoNotGenerateAcw=true)]
	public class NewAutomateWebDescriptor : global::Com.Telerik.Testingextension.Automation.QueryDescriptor {

		/// <summary>
		/// Holds the Java class reference once FindClass has resolved it; class_ref passes it by
		/// ref so the lookup runs only while it is still zero.
		/// </summary>
		internal static new IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telerik/testingextension/automation/descriptors/NewAutomateWebDescriptor", ref java_class_handle);
			}
		}

		/// <summary>
		/// Names the Java class whose own performOperation implementation runs when the object is a
		/// managed subclass.
		/// </summary>
		protected override global::System.IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (NewAutomateWebDescriptor); }
		}

		/// <summary>
		/// Used by the runtime to wrap an existing Java instance; the transfer value says whether
		/// this wrapper takes over the passed reference.
		/// </summary>
		protected NewAutomateWebDescriptor (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static IntPtr id_ctor_Lcom_telerik_testing_DependencyProvider_;
		/// <summary>
		/// <para> 
		/// Constructor for NewAutomateWebDescriptor. </para>
		/// </summary>
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='NewAutomateWebDescriptor']/constructor[@name='NewAutomateWebDescriptor' and count(parameter)=1 and parameter[1][@type='com.telerik.testing.DependencyProvider']]"
		[Register (".ctor", "(Lcom/telerik/testing/DependencyProvider;)V", "")]
		public unsafe NewAutomateWebDescriptor (global::Com.Telerik.Testing.IDependencyProvider p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Handle is already non-zero when the runtime bound a Java instance to this object
			// before the constructor body ran; returning then avoids creating a second Java
			// object.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// The argument array lives on the stack and is only valid for the JNI calls below.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// A managed subclass needs a Java object of its own peer type, found from
				// GetType(), so its overrides are reachable from Java; the cached constructor ID
				// fits this class only.
				if (GetType () != typeof (NewAutomateWebDescriptor)) {
					SetHandle (
							global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Lcom/telerik/testing/DependencyProvider;)V", __args),
							JniHandleOwnership.TransferLocalRef);
					global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Lcom/telerik/testing/DependencyProvider;)V", __args);
					return;
				}

				if (id_ctor_Lcom_telerik_testing_DependencyProvider_ == IntPtr.Zero)
					id_ctor_Lcom_telerik_testing_DependencyProvider_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/telerik/testing/DependencyProvider;)V");
				// The object is allocated and bound to Handle before the Java constructor runs in
				// FinishCreateInstance, so Java calls made during construction can already find
				// this managed object.
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args);
			} finally {
				// Keeps p0 reachable until the JNI calls finish, so the handle copied into the
				// argument array stays valid.
				GC.KeepAlive (p0);
			}
		}

		static Delegate cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on PerformOperation; the runtime calls it to get the
		/// delegate it binds to the Java method, created once and reused.
		/// </summary>
		static Delegate GetPerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_Handler ()
		{
			if (cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ == null)
				cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_PerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_);
			return cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
		}

		/// <summary>
		/// Entry point for Java calls: it finds the managed objects for the receiver and both
		/// arguments, without taking ownership of the references, and calls the virtual
		/// PerformOperation so a managed override runs.
		/// </summary>
		static void n_PerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			NewAutomateWebDescriptor __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptors.NewAutomateWebDescriptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testing.Api.Query.Query p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Query> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback p1 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.PerformOperation (p0, p1);
		}
#pragma warning restore 0169

		static IntPtr id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='NewAutomateWebDescriptor']/method[@name='performOperation' and count(parameter)=2 and parameter[1][@type='com.telerik.testing.api.query.Query'] and parameter[2][@type='com.telerik.testingextension.automation.Descriptor.Callback']]"
		[Register ("performOperation", "(Lcom/telerik/testing/api/query/Query;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V", "GetPerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_Handler")]
		protected override unsafe void PerformOperation (global::Com.Telerik.Testing.Api.Query.Query p0, global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback p1)
		{
			if (id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ == IntPtr.Zero)
				id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ = JNIEnv.GetMethodID (class_ref, "performOperation", "(Lcom/telerik/testing/api/query/Query;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V");

			try {
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				// If the object is exactly this class, a virtual call lets Java pick the
				// implementation; for a managed subclass a virtual call would go back to the
				// subclass override, for example from base.PerformOperation, and loop, so the call
				// is made non-virtually on ThresholdClass.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle,  id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "performOperation", "(Lcom/telerik/testing/api/query/Query;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V"), __args);
			} finally {
				GC.KeepAlive (p0);
				GC.KeepAlive (p1);
			}
		}

	}
}
