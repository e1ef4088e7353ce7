/*
 * Wraps a Java ToggleDescriptor, a QueryDescriptor subtype, so managed code can create it from a
 * dependency provider, run its performOperation step and set its checked flag through JNI.
 * PerformOperation and SetChecked each have an outgoing path through a cached method ID and an
 * incoming n_ callback that lets a managed subclass override them. The static class reference,
 * method IDs and callback delegates are filled lazily on first use and shared by all instances.
 */
using System;
using Android.Runtime;

namespace Com.Telerik.Testingextension.Automation.Descriptors
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='ToggleDescriptor']"
	[global::Android.Runtime.Register ("com/telerik/testingextension/automation/descriptors/ToggleDescriptor", DoNotGenerateAcw=true)]
	public class ToggleDescriptor : global::Com.Telerik.Testingextension.Automation.QueryDescriptor {
		/// <summary>
		/// Cached global class reference, set by the first class_ref read.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telerik/testingextension/automation/descriptors/ToggleDescriptor", ref java_class_handle);
			}
		}
		/// <summary>
		/// Together with ThresholdType, decides how outgoing calls are made. An instance that is
		/// exactly ToggleDescriptor uses virtual dispatch, while a managed subclass makes a
		/// nonvirtual call into this Java class.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}
		protected override global::System.Type ThresholdType {
			get { return typeof (ToggleDescriptor); }
		}
		/// <summary>
		/// Wrapping constructor for a Java ToggleDescriptor that already exists.
		/// </summary>
		protected ToggleDescriptor (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		static IntPtr id_ctor_Lcom_telerik_testing_DependencyProvider_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='ToggleDescriptor']/constructor[@name='ToggleDescriptor' and count(parameter)=1 and parameter[1][@type='com.telerik.testing.DependencyProvider']]"
		[Register (".ctor", "(Lcom/telerik/testing/DependencyProvider;)V", "")]
		public unsafe ToggleDescriptor (global::Com.Telerik.Testing.IDependencyProvider p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The object is already bound to a Java object, as when Java created this instance and
			// the runtime is building its peer, so it returns without creating another.
			if (Handle != IntPtr.Zero)
				return;

			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// Managed subclasses need a Java object of their own Java type, found from GetType(),
			// so their overrides can be called back.
			if (GetType () != typeof (ToggleDescriptor)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(Lcom/telerik/testing/DependencyProvider;)V", __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(Lcom/telerik/testing/DependencyProvider;)V", __args);
				return;
			}

			// Direct construction: the constructor ID is cached on first use, then reused.
			if (id_ctor_Lcom_telerik_testing_DependencyProvider_ == IntPtr.Zero)
				id_ctor_Lcom_telerik_testing_DependencyProvider_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/telerik/testing/DependencyProvider;)V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args);
			// Holds p0 until the Java constructor is done with its reference.
			GC.KeepAlive (p0);
		}

		static Delegate cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
#pragma warning disable 0169
		/// <summary>
		/// Connector named in PerformOperation's Register attribute; it builds the JNI-to-managed
		/// delegate once and returns the same one afterwards.
		/// </summary>
		static Delegate GetPerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_Handler ()
		{
			if (cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ == null)
				cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_PerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_);
			return cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
		}

		/// <summary>
		/// Java-to-managed bridge. It maps the receiver, query and callback handles to managed
		/// objects without taking over the references, then calls the virtual PerformOperation so a
		/// subclass override runs.
		/// </summary>
		static void n_PerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			ToggleDescriptor __this = global::Java.Lang.Object.GetObject<Com.Telerik.Testingextension.Automation.Descriptors.ToggleDescriptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testing.Api.Query.Query p0 = global::Java.Lang.Object.GetObject<Com.Telerik.Testing.Api.Query.Query> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback p1 = global::Java.Lang.Object.GetObject<Com.Telerik.Testingextension.Automation.Descriptor.ICallback> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.PerformOperation (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for performOperation, filled on the first outgoing call.
		/// </summary>
		static IntPtr id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='ToggleDescriptor']/method[@name='performOperation' and count(parameter)=2 and parameter[1][@type='com.telerik.testing.api.query.Query'] and parameter[2][@type='com.telerik.testingextension.automation.Descriptor.Callback']]"
		[Register ("performOperation", "(Lcom/telerik/testing/api/query/Query;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V", "GetPerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_Handler")]
		protected override unsafe void PerformOperation (global::Com.Telerik.Testing.Api.Query.Query p0, global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback p1)
		{
			if (id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ == IntPtr.Zero)
				id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ = JNIEnv.GetMethodID (class_ref, "performOperation", "(Lcom/telerik/testing/api/query/Query;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			// The nonvirtual branch stops a subclass's base call from looping. A virtual call
			// would reach the Java override, which calls back into the managed override.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "performOperation", "(Lcom/telerik/testing/api/query/Query;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V"), __args);
			global::System.GC.KeepAlive (p0);
			global::System.GC.KeepAlive (p1);
		}

		static Delegate cb_setChecked_Z;
#pragma warning disable 0169
		/// <summary>
		/// Connector for setChecked; the delegate takes the JNI environment, the receiver handle
		/// and the boolean.
		/// </summary>
		static Delegate GetSetChecked_ZHandler ()
		{
			if (cb_setChecked_Z == null)
				cb_setChecked_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetChecked_Z);
			return cb_setChecked_Z;
		}

		/// <summary>
		/// Called from Java for setChecked; it resolves the managed peer and forwards the flag to
		/// the virtual SetChecked.
		/// </summary>
		static void n_SetChecked_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Java.Lang.Object.GetObject<Com.Telerik.Testingextension.Automation.Descriptors.ToggleDescriptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).SetChecked (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached JNI method ID for setChecked(boolean).
		/// </summary>
		static IntPtr id_setChecked_Z;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='ToggleDescriptor']/method[@name='setChecked' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setChecked", "(Z)V", "GetSetChecked_ZHandler")]
		public virtual unsafe void SetChecked (bool p0)
		{
			if (id_setChecked_Z == IntPtr.Zero)
				id_setChecked_Z = JNIEnv.GetMethodID (class_ref, "setChecked", "(Z)V");
			// The boolean is the single JNI argument, and with no reference arguments nothing
			// needs to be kept alive after the call.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// An exact ToggleDescriptor makes a virtual call, and a managed subclass makes a
			// nonvirtual call into the Java class, as in PerformOperation.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setChecked_Z, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setChecked", "(Z)V"), __args);
		}

	}
}
