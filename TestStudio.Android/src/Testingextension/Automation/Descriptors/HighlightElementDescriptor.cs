/*
 * Wraps the Java class HighlightElementDescriptor for C# through JNI, in the same shape as the
 * other descriptor wrappers: a constructor taking a dependency provider, and PerformOperation
 * forwarded between C# and Java. C# calls into Java are virtual for the exact type and non-virtual
 * through ThresholdClass for a C# subclass. Java calls back through the delegate cached by the
 * handler getter into n_PerformOperation, which forwards to the virtual C# method.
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
	//     Represents a highlight element descriptor.
	[global::Android.Runtime.Register("com/telerik/testingextension/automation/descriptors/HighlightElementDescriptor", DoNotGenerateAcw=true)]
	public class HighlightElementDescriptor : global::Com.Telerik.Testingextension.Automation.QueryDescriptor
	{
		/// <summary>
		/// Class handle that class_ref fills on first access and reuses afterwards.
		/// </summary>
		internal static new IntPtr java_class_handle;

		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telerik/testingextension/automation/descriptors/HighlightElementDescriptor", ref java_class_handle);
			}
		}

		/// <summary>
		/// GetType() is compared with ThresholdType to decide whether a call must reach this Java
		/// class non-virtually.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (HighlightElementDescriptor); }
		}

		/// <summary>
		/// Used by the runtime when it wraps a Java object that already exists.
		/// </summary>
		protected HighlightElementDescriptor (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static IntPtr id_ctor_Lcom_telerik_testing_DependencyProvider_;
		//
		// Summary:
		//     Initializes a new instance of Com.Telerik.Testingextension.Automation.Descriptors.HighlightElementDescriptor.
		[global::Android.Runtime.Register(".ctor", "(Lcom/telerik/testing/DependencyProvider;)V", "")]
		public unsafe HighlightElementDescriptor (global::Com.Telerik.Testing.IDependencyProvider p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// An existing handle means a Java object is already attached, so construction stops
			// here.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// A subclass instance is created from the subclass's own type, so the Java peer
				// matches it; StartCreateInstance allocates the object and FinishCreateInstance
				// runs the constructor.
				if (GetType () != typeof (HighlightElementDescriptor)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(Lcom/telerik/testing/DependencyProvider;)V", __args),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "(Lcom/telerik/testing/DependencyProvider;)V", __args);
					return;
				}

				// For the exact type, the constructor ID is cached after its first lookup.
				if (id_ctor_Lcom_telerik_testing_DependencyProvider_ == IntPtr.Zero)
					id_ctor_Lcom_telerik_testing_DependencyProvider_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/telerik/testing/DependencyProvider;)V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args);
			} finally {
				// Holds the provider alive on every exit path, including the early return for
				// subclasses.
				GC.KeepAlive(p0);
			}
		}

		static Delegate cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
#pragma warning disable 0169
		/// <summary>
		/// Caches the delegate after the first request; the runtime finds this getter through the
		/// name in PerformOperation's Register attribute.
		/// </summary>
		static Delegate GetPerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_Handler ()
		{
			if (cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ == null)
				cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_PerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_);
			return cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
		}

		/// <summary>
		/// Called from Java. It resolves C# peers for the handles without owning them, then
		/// dispatches to the virtual PerformOperation.
		/// </summary>
		static void n_PerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Telerik.Testingextension.Automation.Descriptors.HighlightElementDescriptor __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptors.HighlightElementDescriptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testing.Api.Query.Query p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Query> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback p1 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.PerformOperation (p0, p1);
		}
#pragma warning restore 0169

		static IntPtr id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
		//
		// Summary:
		//     Performs the operation using the current highlight element descriptor.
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
			// A non-virtual call for subclasses stops dispatch from looping back into a C#
			// override.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod(Handle, id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "performOperation", "(Lcom/telerik/testing/api/query/Query;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V"), __args);
			// Both arguments stay reachable until Java returns.
			GC.KeepAlive (p0);
			GC.KeepAlive (p1);
		}

	}
}
