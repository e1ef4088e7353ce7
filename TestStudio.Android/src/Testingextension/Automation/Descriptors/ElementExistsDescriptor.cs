/*
 * Binds a Java query descriptor and lets its operation run from managed code, and also lets Java
 * run a managed subclass's override of that operation. Construction creates or adopts the Java
 * peer. PerformOperation forwards a query and a callback through JNI, and the static handler and
 * n_PerformOperation carry calls the other way. Class and method IDs are kept in static fields
 * after the first lookup.
 */
using System;
using Android.Runtime;
using Com.Telerik.Testing.Api.Query;

namespace Com.Telerik.Testingextension.Automation.Descriptors
{
	[global::Android.Runtime.Register ("com/telerik/testingextension/automation/descriptors/ElementExistsDescriptor", DoNotGenerateAcw=true)]
	public class ElementExistsDescriptor : global::Com.Telerik.Testingextension.Automation.QueryDescriptor
	{
		/// <summary>
		/// This holds this type's Java class reference once FindClass resolves it. It hides the
		/// base field so this type's lookups resolve to its own Java class.
		/// </summary>
		internal static new IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telerik/testingextension/automation/descriptors/ElementExistsDescriptor", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (ElementExistsDescriptor); }
		}

		/// <summary>
		/// This constructor wraps an existing Java handle without creating anything new.
		/// </summary>
		protected ElementExistsDescriptor (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static IntPtr id_ctor_Lcom_telerik_testing_DependencyProvider_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='ElementExistsDescriptor']/constructor[@name='ElementExistsDescriptor' and count(parameter)=1 and parameter[1][@type='com.telerik.testing.DependencyProvider']]"
		[Register (".ctor", "(Lcom/telerik/testing/DependencyProvider;)V", "")]
		public unsafe ElementExistsDescriptor (global::Com.Telerik.Testing.IDependencyProvider p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// An already-set handle means the peer was made elsewhere, for example by Java, so
			// nothing more is created.
			if (Handle != IntPtr.Zero)
				return;

			var __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// A managed subclass gets its own Java peer, found from the runtime type, so its
			// overrides are reachable. Only the exact type uses the cached constructor ID.
			if (GetType () != typeof (ElementExistsDescriptor)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(Lcom/telerik/testing/DependencyProvider;)V", __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(Lcom/telerik/testing/DependencyProvider;)V", __args);
				return;
			}

			// The constructor ID is fetched on first use and kept for every later instance.
			if (id_ctor_Lcom_telerik_testing_DependencyProvider_ == IntPtr.Zero)
				id_ctor_Lcom_telerik_testing_DependencyProvider_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/telerik/testing/DependencyProvider;)V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args);
			// This prevents the provider wrapper from being collected before the native
			// constructor is done with it.
			GC.KeepAlive (p0);
		}

		static Delegate cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
#pragma warning disable 0169
		/// <summary>
		/// Returns the delegate Java uses to call into a managed performOperation override. It is
		/// created once and then reused.
		/// </summary>
		static Delegate GetPerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_Handler ()
		{
			if (cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ == null)
				cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_PerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_);
			return cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
		}

		/// <summary>
		/// Turns the raw JNI handles into wrappers without taking ownership of them, then calls the
		/// virtual managed method so that a subclass override runs.
		/// </summary>
		static void n_PerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			ElementExistsDescriptor __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptors.ElementExistsDescriptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testing.Api.Query.Query p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Query> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback p1 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.PerformOperation (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// This is the cached method ID for the virtual call path.
		/// </summary>
		static IntPtr id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='ElementExistsDescriptor']/method[@name='performOperation' and count(parameter)=2 and parameter[1][@type='com.telerik.testing.api.query.Query'] and parameter[2][@type='com.telerik.testingextension.automation.Descriptor.Callback']]"
		[Register ("performOperation", "(Lcom/telerik/testing/api/query/Query;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V", "GetPerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_Handler")]
		protected override unsafe void PerformOperation (global::Com.Telerik.Testing.Api.Query.Query p0, global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback p1)
		{
			if (id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ == IntPtr.Zero)
				id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ = JNIEnv.GetMethodID (class_ref, "performOperation", "(Lcom/telerik/testing/api/query/Query;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V");
			// The query and the callback are packed as the two JNI arguments, in that order.
			var __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			// The exact binding type calls Java virtually. A managed subclass calls the Java
			// implementation non-virtually, because a virtual call would come back through
			// n_PerformOperation into the override and loop. The non-virtual path looks up its
			// method ID each time.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "performOperation", "(Lcom/telerik/testing/api/query/Query;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V"), __args);
			// Both wrappers stay reachable until the native call has returned.
			GC.KeepAlive (p0);
			GC.KeepAlive (p1);
		}

	}
}
