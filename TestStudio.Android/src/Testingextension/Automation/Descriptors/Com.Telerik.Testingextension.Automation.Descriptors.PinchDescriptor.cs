/*
 * Wraps a Java query descriptor for a pinch gesture, together with a nested Java enum that selects
 * the pinch direction. The descriptor is created through JNI, with a two-step allocation so Java
 * code run during construction can reach the managed object, and performOperation is forwarded to
 * the Java implementation. Java calls to performOperation come back through a static bridge
 * method, so a managed subclass can override it. The nested enum reads its constants from static
 * fields of the Java enum class, looking up each field ID on first access and wrapping the
 * returned object on every read. The class reference and IDs are cached per class in static
 * fields, separate from those of the base class.
 */
using System;
using Android.Runtime;

namespace Com.Telerik.Testingextension.Automation.Descriptors
{
	/// <summary>
	/// <para>A query descriptor representing a pinch gesture.
	///  </para>
	/// </summary>
	[global::Android.Runtime.Register ("com/telerik/testingextension/automation/descriptors/PinchDescriptor", DoNotGenerateAcw=true)]
	public class PinchDescriptor : global::Com.Telerik.Testingextension.Automation.QueryDescriptor {

		/// <summary>
		/// Declared with new so this class caches its own Java class reference and does not share
		/// the base class's field.
		/// </summary>
		internal static new IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telerik/testingextension/automation/descriptors/PinchDescriptor", ref java_class_handle);
			}
		}

		/// <summary>
		/// Names the Java class whose own performOperation implementation runs when the object is a
		/// managed subclass.
		/// </summary>
		protected override global::System.IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Compared with GetType() in PerformOperation to tell an instance of exactly this class
		/// from a managed subclass.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (PinchDescriptor); }
		}

		/// <summary>
		/// Called by the runtime to wrap a Java instance that already exists instead of creating a
		/// new one.
		/// </summary>
		protected PinchDescriptor (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static IntPtr id_ctor_Lcom_telerik_testing_DependencyProvider_;
		/// <summary>
		/// <para> 
		/// Constructor for PinchDescriptor. </para>
		/// </summary>
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='PinchDescriptor']/constructor[@name='PinchDescriptor' and count(parameter)=1 and parameter[1][@type='com.telerik.testing.DependencyProvider']]"
		[Register (".ctor", "(Lcom/telerik/testing/DependencyProvider;)V", "")]
		public unsafe PinchDescriptor (global::Com.Telerik.Testing.IDependencyProvider p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means the runtime already bound a Java instance to this object, so
			// no new Java object is made.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// For a managed subclass, the Java type to create is resolved from GetType()
				// rather than using this class's cached constructor ID.
				if (GetType () != typeof (PinchDescriptor)) {
					SetHandle (
							global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Lcom/telerik/testing/DependencyProvider;)V", __args),
							JniHandleOwnership.TransferLocalRef);
					global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Lcom/telerik/testing/DependencyProvider;)V", __args);
					return;
				}

				// The constructor method ID is resolved on the first direct construction and
				// reused afterwards.
				if (id_ctor_Lcom_telerik_testing_DependencyProvider_ == IntPtr.Zero)
					id_ctor_Lcom_telerik_testing_DependencyProvider_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/telerik/testing/DependencyProvider;)V");
				// SetHandle takes ownership of the local reference returned by the allocation; the
				// Java constructor then runs on that bound object.
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args);
			} finally {
				// Runs even if construction throws, and keeps p0 alive until the JNI calls that
				// read its handle have returned.
				GC.KeepAlive (p0);
			}
		}

		static Delegate cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
#pragma warning disable 0169
		/// <summary>
		/// Returns the delegate the runtime binds to Java's performOperation, creating it on first
		/// request and reusing it.
		/// </summary>
		static Delegate GetPerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_Handler ()
		{
			if (cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ == null)
				cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_PerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_);
			return cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
		}

		/// <summary>
		/// Converts the raw JNI receiver and arguments to managed objects without taking ownership
		/// of them and calls the virtual PerformOperation, so an override in a managed subclass
		/// handles calls made from Java.
		/// </summary>
		static void n_PerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			PinchDescriptor __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptors.PinchDescriptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testing.Api.Query.Query p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Query> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback p1 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.PerformOperation (p0, p1);
		}
#pragma warning restore 0169

		static IntPtr id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='PinchDescriptor']/method[@name='performOperation' and count(parameter)=2 and parameter[1][@type='com.telerik.testing.api.query.Query'] and parameter[2][@type='com.telerik.testingextension.automation.Descriptor.Callback']]"
		[Register ("performOperation", "(Lcom/telerik/testing/api/query/Query;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V", "GetPerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_Handler")]
		protected override unsafe void PerformOperation (global::Com.Telerik.Testing.Api.Query.Query p0, global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback p1)
		{
			// The virtual-call method ID is cached after the first call; the subclass branch below
			// looks the ID up on ThresholdClass at each call.
			if (id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ == IntPtr.Zero)
				id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ = JNIEnv.GetMethodID (class_ref, "performOperation", "(Lcom/telerik/testing/api/query/Query;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V");

			try {
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				// An exact instance takes a normal virtual call; a managed subclass takes a
				// non-virtual call on ThresholdClass so that calling the base implementation does
				// not re-enter the subclass override through its Java peer.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle,  id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "performOperation", "(Lcom/telerik/testing/api/query/Query;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V"), __args);
			} finally {
				// Both arguments stay reachable until the Java call has returned, since only their
				// handles were passed.
				GC.KeepAlive (p0);
				GC.KeepAlive (p1);
			}
		}

		/// <summary>
		/// <para>The type of pinch gesture to perform.</para>
		/// </summary>
		[global::Android.Runtime.Register ("com/telerik/testingextension/automation/descriptors/PinchDescriptor$PinchDescriptorType", DoNotGenerateAcw=true)]
		public sealed class PinchDescriptorType : global::Java.Lang.Enum {

			/// <summary>
			/// Field ID of the Java PinchIn constant, zero until PinchIn is first read.
			/// </summary>
			static IntPtr PinchIn_jfieldId;

			/// <summary>
			/// Caches the Java enum class reference for the nested type, kept apart from the outer
			/// class's cache.
			/// </summary>
			internal static new IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/telerik/testingextension/automation/descriptors/PinchDescriptor$PinchDescriptorType", ref java_class_handle);
				}
			}

			/// <summary>
			/// Points at the Java enum class itself.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (PinchDescriptorType); }
			}

			/// <summary>
			/// Internal because the enum's instances come only from Java, through GetObject in the
			/// constant getters.
			/// </summary>
			internal PinchDescriptorType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			static IntPtr PinchOut_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='PinchDescriptor.PinchDescriptorType']/field[@name='PinchIn'][@present='1']"
			[Register ("PinchIn")]
			public static PinchDescriptor.PinchDescriptorType PinchIn {
				// Each read fetches the static field from Java again and returns the managed
				// wrapper GetObject gives for that reference.
				get {
					if (PinchIn_jfieldId == IntPtr.Zero)
						PinchIn_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "PinchIn", "Lcom/telerik/testingextension/automation/descriptors/PinchDescriptor$PinchDescriptorType;");
					// GetStaticObjectField returns a local reference, and TransferLocalRef lets
					// GetObject take it over.
					return global::Java.Lang.Object.GetObject<PinchDescriptor.PinchDescriptorType> (JNIEnv.GetStaticObjectField (class_ref, PinchIn_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// <para>Performs a gesture with two contact points, both moving in opposite direction.</para>
			/// </summary>
			// Metadata.xml XPath field reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='PinchDescriptor.PinchDescriptorType']/field[@name='PinchOut'][@present='1']"
			[Register ("PinchOut")]
			public static PinchDescriptor.PinchDescriptorType PinchOut {
				// Works like PinchIn, with its own cached field ID for the PinchOut constant.
				get {
					if (PinchOut_jfieldId == IntPtr.Zero)
						PinchOut_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "PinchOut", "Lcom/telerik/testingextension/automation/descriptors/PinchDescriptor$PinchDescriptorType;");
					return global::Java.Lang.Object.GetObject<PinchDescriptor.PinchDescriptorType> (JNIEnv.GetStaticObjectField (class_ref, PinchOut_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}
		}
	}
}
