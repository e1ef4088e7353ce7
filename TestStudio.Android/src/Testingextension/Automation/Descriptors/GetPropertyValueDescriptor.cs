/*
 * Wraps the Java class GetPropertyValueDescriptor for C# through JNI; apart from construction with
 * a dependency provider, its only member is PerformOperation, forwarded in both directions. C#
 * calls go into Java virtually for the exact type, and non-virtually through ThresholdClass for a
 * C# subclass. Java calls come back through the cached delegate from the handler getter into
 * n_PerformOperation, which forwards to the virtual C# method.
 */
using System;
using Android.Runtime;
using Com.Telerik.Testing;
using Com.Telerik.Testing.Api.Query;
using Com.Telerik.Testingextension.Automation;
using Com.Telerik.Testingextension.Automation.Descriptors;

namespace Com.Telerik.Testingextension.Automation.Descriptors
{
	//
	// Summary:
	//     Represents a 'Get Property Value' descriptor.
	[global::Android.Runtime.Register("com/telerik/testingextension/automation/descriptors/GetPropertyValueDescriptor", DoNotGenerateAcw=true)]
	public class GetPropertyValueDescriptor : global::Com.Telerik.Testingextension.Automation.QueryDescriptor
	{
		/// <summary>
		/// Cached class handle that FindClass fills on first use of class_ref.
		/// </summary>
		internal static new IntPtr java_class_handle;

		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telerik/testingextension/automation/descriptors/GetPropertyValueDescriptor", ref java_class_handle);
			}
		}

		/// <summary>
		/// Members compare GetType() with ThresholdType to decide whether a call must go
		/// non-virtually to this Java class.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (GetPropertyValueDescriptor); }
		}

		/// <summary>
		/// Used by the runtime to wrap an existing Java object.
		/// </summary>
		protected GetPropertyValueDescriptor (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static IntPtr id_ctor_Lcom_telerik_testing_DependencyProvider_;
		//
		// Summary:
		//     Initializes a new instance of Com.Telerik.Testingextension.Automation.Descriptors.GetPropertyValueDescriptor.
		[global::Android.Runtime.Register(".ctor", "(Lcom/telerik/testing/DependencyProvider;)V", "")]
		public unsafe GetPropertyValueDescriptor (global::Com.Telerik.Testing.IDependencyProvider p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The handle is already set when the runtime built this wrapper around an existing
			// Java object, so nothing is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// A C# subclass is instantiated from its own type, so its Java peer matches the
				// subclass.
				if (GetType () != typeof (GetPropertyValueDescriptor)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(Lcom/telerik/testing/DependencyProvider;)V", __args),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "(Lcom/telerik/testing/DependencyProvider;)V", __args);
					return;
				}

				// The constructor ID is resolved once and reused.
				if (id_ctor_Lcom_telerik_testing_DependencyProvider_ == IntPtr.Zero)
					id_ctor_Lcom_telerik_testing_DependencyProvider_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/telerik/testing/DependencyProvider;)V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args);
			} finally {
				// Runs on every path, including the early return, and keeps the provider alive
				// until Java has used its reference.
				GC.KeepAlive(p0);
			}
		}

		static Delegate cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
#pragma warning disable 0169
		/// <summary>
		/// Creates the delegate once; Register on PerformOperation names this getter so the runtime
		/// can bind the Java method to it.
		/// </summary>
		static Delegate GetPerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_Handler ()
		{
			if (cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ == null)
				cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_PerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_);
			return cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
		}

		/// <summary>
		/// Entry point for calls from Java. It resolves C# peers for the descriptor, query and
		/// callback without taking ownership, then calls the virtual method.
		/// </summary>
		static void n_PerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Telerik.Testingextension.Automation.Descriptors.GetPropertyValueDescriptor __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptors.GetPropertyValueDescriptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testing.Api.Query.Query p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Query> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback p1 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.PerformOperation (p0, p1);
		}
#pragma warning restore 0169

		static IntPtr id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
		//
		// Summary:
		//     Performs the operation using the current get property value descriptor.
		//
		// Parameters:
		//   p0:
		//     A query to determine the time to perform the operation.
		//
		//   p1:
		//     The callback.
		[global::Android.Runtime.Register ("performOperation", "(Lcom/telerik/testing/api/query/Query;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V", "GetPerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_Handler")]
		protected override unsafe void PerformOperation (global::Com.Telerik.Testing.Api.Query.Query p0, global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback p1)
		{
			if (id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ == IntPtr.Zero)
				id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ = JNIEnv.GetMethodID (class_ref, "performOperation", "(Lcom/telerik/testing/api/query/Query;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V");

			JValue* __args = stackalloc JValue[2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			// A subclass calls non-virtually, so this class's Java implementation runs instead of
			// dispatching back into a C# override.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod(Handle, id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "performOperation", "(Lcom/telerik/testing/api/query/Query;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V"), __args);
			// Keeps both arguments reachable until the Java call returns.
			GC.KeepAlive (p0);
			GC.KeepAlive (p1);
		}

	}
}
