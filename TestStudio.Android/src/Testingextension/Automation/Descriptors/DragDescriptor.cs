/*
 * Binds a Java query descriptor whose operation runs against a query and reports through a
 * callback, with calls crossing in both directions. A managed call to PerformOperation goes to
 * Java through JNI. When Java calls performOperation on a managed subclass, the call arrives
 * through the delegate named in the registration and is routed into the managed override. The
 * nested DragDescriptorType exposes two constants of a Java enum. Every class, method and field ID
 * is fetched lazily and cached in a static field, so repeated calls skip the lookups.
 */
using System;
using Android.Runtime;
using Com.Telerik.Testing.Api.Query;

namespace Com.Telerik.Testingextension.Automation.Descriptors
{
	[global::Android.Runtime.Register ("com/telerik/testingextension/automation/descriptors/DragDescriptor", DoNotGenerateAcw=true)]
	public class DragDescriptor : global::Com.Telerik.Testingextension.Automation.QueryDescriptor
	{
		/// <summary>
		/// This is a per-type cache of the Java class reference that FindClass fills on first
		/// access. Because it hides the base field, lookups in this type resolve to this Java class
		/// and not to the parent query descriptor.
		/// </summary>
		internal static new IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telerik/testingextension/automation/descriptors/DragDescriptor", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (DragDescriptor); }
		}

		/// <summary>
		/// This constructor adopts an existing Java object handle, and the transfer value says who
		/// owns the reference.
		/// </summary>
		protected DragDescriptor (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static IntPtr id_ctor_Lcom_telerik_testing_DependencyProvider_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='DragDescriptor']/constructor[@name='DragDescriptor' and count(parameter)=1 and parameter[1][@type='com.telerik.testing.DependencyProvider']]"
		[Register (".ctor", "(Lcom/telerik/testing/DependencyProvider;)V", "")]
		public unsafe DragDescriptor (global::Com.Telerik.Testing.IDependencyProvider p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If the runtime already attached a Java peer, which happens when Java created the
			// object, construction stops here.
			if (Handle != IntPtr.Zero)
				return;

			var __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// A managed subclass is instantiated through the Java peer class of its runtime type
			// so Java calls reach its overrides. The exact binding type uses the cached
			// constructor ID below.
			if (GetType () != typeof (DragDescriptor)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(Lcom/telerik/testing/DependencyProvider;)V", __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(Lcom/telerik/testing/DependencyProvider;)V", __args);
				return;
			}

			// The constructor method ID is resolved on first construction only.
			if (id_ctor_Lcom_telerik_testing_DependencyProvider_ == IntPtr.Zero)
				id_ctor_Lcom_telerik_testing_DependencyProvider_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/telerik/testing/DependencyProvider;)V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args);
			// The provider's wrapper must stay alive until the native constructor has consumed its
			// handle.
			GC.KeepAlive (p0);
		}

		/// <summary>
		/// This caches the marshalling delegate so it is wrapped only once.
		/// </summary>
		static Delegate cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
#pragma warning disable 0169
		/// <summary>
		/// The registration attribute on PerformOperation names this method as the one to call when
		/// Java needs a handler for performOperation on a managed subclass. The first call wraps
		/// n_PerformOperation with JNINativeWrapper.CreateDelegate, and later calls return the same
		/// delegate.
		/// </summary>
		static Delegate GetPerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_Handler ()
		{
			if (cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ == null)
				cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_PerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_);
			return cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
		}

		/// <summary>
		/// Java enters here when a managed subclass's peer receives performOperation. The three
		/// handles are turned into managed objects, and then the virtual managed method is called.
		/// </summary>
		static void n_PerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			// DoNotTransfer leaves the incoming references owned by the JNI call, so getting the
			// wrappers does not release them.
			DragDescriptor __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptors.DragDescriptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testing.Api.Query.Query p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Query> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback p1 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback> (native_p1, JniHandleOwnership.DoNotTransfer);
			// This virtual call dispatches to the subclass override. If the subclass calls the
			// base method, the non-virtual branch below runs the Java implementation.
			__this.PerformOperation (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// This caches the method ID that the virtual JNI call uses for the exact binding type.
		/// </summary>
		static IntPtr id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='DragDescriptor']/method[@name='performOperation' and count(parameter)=2 and parameter[1][@type='com.telerik.testing.api.query.Query'] and parameter[2][@type='com.telerik.testingextension.automation.Descriptor.Callback']]"
		[Register ("performOperation", "(Lcom/telerik/testing/api/query/Query;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V", "GetPerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_Handler")]
		protected override unsafe void PerformOperation (global::Com.Telerik.Testing.Api.Query.Query p0, global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback p1)
		{
			if (id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ == IntPtr.Zero)
				id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ = JNIEnv.GetMethodID (class_ref, "performOperation", "(Lcom/telerik/testing/api/query/Query;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V");
			// The two JNI arguments are stack-allocated in parameter order: the query first, then
			// the callback.
			var __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			// For the exact binding type, a normal virtual call is enough. For a managed subclass,
			// a virtual call would land in the Java peer and route back into the managed override,
			// recursing forever, so the Java implementation of this class is called non-virtually
			// instead. That branch looks up its method ID on every call.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "performOperation", "(Lcom/telerik/testing/api/query/Query;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V"), __args);
			// This keeps both argument wrappers alive until the native call has used their
			// handles.
			GC.KeepAlive (p0);
			GC.KeepAlive (p1);
		}

		/// <summary>
		/// Wraps a Java enum nested in the drag descriptor. The internal constructor means its
		/// instances come only from the static properties below or from Java.
		/// </summary>
		[global::Android.Runtime.Register ("com/telerik/testingextension/automation/descriptors/DragDescriptor$DragDescriptorType", DoNotGenerateAcw=true)]
		public sealed class DragDescriptorType : global::Java.Lang.Enum
		{

			/// <summary>
			/// This is the field ID for DragToDisplacement, looked up the first time the property
			/// is read.
			/// </summary>
			static IntPtr DragToDisplacement_jfieldId;

			public static global::Com.Telerik.Testingextension.Automation.Descriptors.DragDescriptor.DragDescriptorType DragToDisplacement {
				[Register ("DragToDisplacement")]
				get {
					// Inside this nested type, class_ref means the enum's own class reference and
					// not the outer descriptor's.
					if (DragToDisplacement_jfieldId == IntPtr.Zero)
						DragToDisplacement_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "DragToDisplacement", "Lcom/telerik/testingextension/automation/descriptors/DragDescriptor$DragDescriptorType;");
					// Each read fetches the static field from Java again. TransferLocalRef hands
					// the returned local reference to the wrapper so it is released.
					return global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptors.DragDescriptor.DragDescriptorType> (JNIEnv.GetStaticObjectField (class_ref, DragToDisplacement_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// This is the field ID for DragToPoint, cached on first read.
			/// </summary>
			static IntPtr DragToPoint_jfieldId;

			public static global::Com.Telerik.Testingextension.Automation.Descriptors.DragDescriptor.DragDescriptorType DragToPoint {
				[Register ("DragToPoint")]
				get {
					if (DragToPoint_jfieldId == IntPtr.Zero)
						DragToPoint_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "DragToPoint", "Lcom/telerik/testingextension/automation/descriptors/DragDescriptor$DragDescriptorType;");
					// As with DragToDisplacement, each read goes to Java, and the wrapper takes
					// over the local reference.
					return global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptors.DragDescriptor.DragDescriptorType> (JNIEnv.GetStaticObjectField (class_ref, DragToPoint_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// This caches the enum's Java class reference and hides the one inherited from the
			/// enum base type.
			/// </summary>
			internal new static IntPtr java_class_handle;
			internal new static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/telerik/testingextension/automation/descriptors/DragDescriptor$DragDescriptorType", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (DragDescriptor.DragDescriptorType); }
			}

			/// <summary>
			/// This constructor only wraps handles. It is internal, so code outside the assembly
			/// cannot make new enum values.
			/// </summary>
			internal DragDescriptorType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

		}
	}
}
