/*
 * Wraps a Java query descriptor for pressing a software key, letting managed code create it and
 * run its performOperation. The constructor allocates the Java object, binds it to Handle, and
 * only then runs the Java constructor, using either this class or the Java peer of a managed
 * subclass. PerformOperation forwards to Java, choosing virtual or non-virtual dispatch by
 * comparing GetType() with ThresholdType. Java calls come back through n_PerformOperation, which
 * the handler getter registers, so managed overrides take effect. The Java class reference and
 * method IDs are resolved on first use and stay in static fields.
 */
using System;
using Android.Runtime;

namespace Com.Telerik.Testingextension.Automation.Descriptors
{
	/// <summary>
	/// <para>This descriptor represents a command, which will press on software key.</para>
	/// </summary>
	[global::Android.Runtime.Register ("com/telerik/testingextension/automation/descriptors/PressSoftwareKeyDescriptor", DoNotGenerateAcw=true)]
	public class PressSoftwareKeyDescriptor : global::Com.Telerik.Testingextension.Automation.QueryDescriptor {

		/// <summary>
		/// Shadows the base class's cache with new so this class keeps its own Java class
		/// reference.
		/// </summary>
		internal static new IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telerik/testingextension/automation/descriptors/PressSoftwareKeyDescriptor", ref java_class_handle);
			}
		}

		/// <summary>
		/// Names the class whose performOperation runs non-virtually when the object is a managed
		/// subclass.
		/// </summary>
		protected override global::System.IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// The exact managed type; any other GetType() result means a managed subclass.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (PressSoftwareKeyDescriptor); }
		}

		/// <summary>
		/// The runtime calls this to wrap an existing Java object, passing whether the reference is
		/// to be taken over.
		/// </summary>
		protected PressSoftwareKeyDescriptor (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static IntPtr id_ctor_Lcom_telerik_testing_DependencyProvider_;
		/// <summary>
		/// <para> 
		/// Constructor for PressSoftwareKeyDescriptor. </para>
		/// </summary>
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='PressSoftwareKeyDescriptor']/constructor[@name='PressSoftwareKeyDescriptor' and count(parameter)=1 and parameter[1][@type='com.telerik.testing.DependencyProvider']]"
		[Register (".ctor", "(Lcom/telerik/testing/DependencyProvider;)V", "")]
		public unsafe PressSoftwareKeyDescriptor (global::Com.Telerik.Testing.IDependencyProvider p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Stops here when the runtime has already bound a Java instance, so no duplicate Java
			// object is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Holds p0's handle on the stack for the creation calls only.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// Subclass instances are created by type and signature, since the cached
				// constructor ID belongs to this class alone.
				if (GetType () != typeof (PressSoftwareKeyDescriptor)) {
					SetHandle (
							global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Lcom/telerik/testing/DependencyProvider;)V", __args),
							JniHandleOwnership.TransferLocalRef);
					global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Lcom/telerik/testing/DependencyProvider;)V", __args);
					return;
				}

				// Resolved once on the first direct construction, then reused by later instances.
				if (id_ctor_Lcom_telerik_testing_DependencyProvider_ == IntPtr.Zero)
					id_ctor_Lcom_telerik_testing_DependencyProvider_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/telerik/testing/DependencyProvider;)V");
				// Binding the handle before the Java constructor runs lets callbacks made during
				// construction find this object.
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args);
			} finally {
				// Keeps p0's managed wrapper reachable until the JNI calls that use its handle are
				// done, even if one of them throws.
				GC.KeepAlive (p0);
			}
		}

		static Delegate cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
#pragma warning disable 0169
		/// <summary>
		/// Gives the runtime the delegate for Java's performOperation; it is built on the first
		/// request and then reused.
		/// </summary>
		static Delegate GetPerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_Handler ()
		{
			if (cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ == null)
				cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_PerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_);
			return cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
		}

		/// <summary>
		/// Bridges a Java call: it wraps the receiver, query and callback without taking their
		/// references and calls the virtual method, so a managed override runs.
		/// </summary>
		static void n_PerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			PressSoftwareKeyDescriptor __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptors.PressSoftwareKeyDescriptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testing.Api.Query.Query p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Query> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback p1 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.PerformOperation (p0, p1);
		}
#pragma warning restore 0169

		static IntPtr id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='PressSoftwareKeyDescriptor']/method[@name='performOperation' and count(parameter)=2 and parameter[1][@type='com.telerik.testing.api.query.Query'] and parameter[2][@type='com.telerik.testingextension.automation.Descriptor.Callback']]"
		[Register ("performOperation", "(Lcom/telerik/testing/api/query/Query;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V", "GetPerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_Handler")]
		protected override unsafe void PerformOperation (global::Com.Telerik.Testing.Api.Query.Query p0, global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback p1)
		{
			// The method ID for the virtual call is looked up on first use and kept.
			if (id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ == IntPtr.Zero)
				id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ = JNIEnv.GetMethodID (class_ref, "performOperation", "(Lcom/telerik/testing/api/query/Query;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V");

			try {
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				// A virtual call from a subclass would go back through its Java peer to the
				// subclass override and loop, so subclasses get a non-virtual call on
				// ThresholdClass instead.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle,  id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "performOperation", "(Lcom/telerik/testing/api/query/Query;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V"), __args);
			} finally {
				// The query and callback must outlive the Java call, since only their handles were
				// passed in the argument array.
				GC.KeepAlive (p0);
				GC.KeepAlive (p1);
			}
		}

	}
}
