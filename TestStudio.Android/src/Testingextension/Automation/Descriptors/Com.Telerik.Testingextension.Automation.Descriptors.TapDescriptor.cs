/*
 * Wraps a Java TapDescriptor object, a QueryDescriptor subtype, so managed code can create it and
 * run its performOperation step through JNI, and exposes the six constants of its nested TapType
 * enum. Construction either adopts an existing Java handle or builds a Java instance from a
 * dependency provider, and outgoing calls go through cached JNI method IDs. When a managed
 * subclass overrides PerformOperation, calls from Java come back in through the registered n_
 * callback, which maps the raw handles to managed peers and invokes the override. Class
 * references, method IDs, field IDs and the callback delegate are static and filled on first use.
 */
using System;
using Android.Runtime;

namespace Com.Telerik.Testingextension.Automation.Descriptors
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='TapDescriptor']"
	[global::Android.Runtime.Register ("com/telerik/testingextension/automation/descriptors/TapDescriptor", DoNotGenerateAcw=true)]
	public class TapDescriptor : global::Com.Telerik.Testingextension.Automation.QueryDescriptor {
		/// <summary>
		/// Global reference to the Java class, zero until the first class_ref read fills it, and
		/// reused from then on.
		/// </summary>
		internal static IntPtr java_class_handle;
		/// <summary>
		/// Resolves the Java class through JNIEnv.FindClass, which stores the result in
		/// java_class_handle so later reads skip the lookup.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telerik/testingextension/automation/descriptors/TapDescriptor", ref java_class_handle);
			}
		}
		/// <summary>
		/// ThresholdClass and ThresholdType mark where this wrapper stops. Calls from an instance
		/// whose managed type is exactly TapDescriptor use normal virtual dispatch. Instances of a
		/// managed subclass call this class's Java method nonvirtually instead.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}
		protected override global::System.Type ThresholdType {
			get { return typeof (TapDescriptor); }
		}
		/// <summary>
		/// Used by the runtime to wrap a Java object that already exists; transfer says whether the
		/// wrapper takes over the given reference.
		/// </summary>
		protected TapDescriptor (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		/// <summary>
		/// JNI method ID of the Java constructor taking a DependencyProvider, looked up once on the
		/// first direct construction.
		/// </summary>
		static IntPtr id_ctor_Lcom_telerik_testing_DependencyProvider_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='TapDescriptor']/constructor[@name='TapDescriptor' and count(parameter)=1 and parameter[1][@type='com.telerik.testing.DependencyProvider']]"
		[Register (".ctor", "(Lcom/telerik/testing/DependencyProvider;)V", "")]
		public unsafe TapDescriptor (global::Com.Telerik.Testing.IDependencyProvider p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The object may already have a handle when the Java side created it first and the
			// runtime is now building its managed peer; a second Java instance must not be made
			// then.
			if (Handle != IntPtr.Zero)
				return;

			// Arguments are packed on the stack as JNI values, with p0 passed as its Java
			// reference.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// For a managed subclass, the Java object must be created from the subclass's own Java
			// type so its overrides can be reached. The constructor is therefore matched by
			// signature against GetType() instead of using the cached ID.
			if (GetType () != typeof (TapDescriptor)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(Lcom/telerik/testing/DependencyProvider;)V", __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(Lcom/telerik/testing/DependencyProvider;)V", __args);
				return;
			}

			// Exact TapDescriptor: cache the constructor ID and create a plain Java TapDescriptor.
			if (id_ctor_Lcom_telerik_testing_DependencyProvider_ == IntPtr.Zero)
				id_ctor_Lcom_telerik_testing_DependencyProvider_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/telerik/testing/DependencyProvider;)V");
			// TransferLocalRef hands the new local reference to SetHandle, which takes it over as
			// this instance's handle.
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args);
			// Keeps p0 reachable until the Java constructor has returned, so its Java reference
			// stays valid for the whole call.
			GC.KeepAlive (p0);
		}

		/// <summary>
		/// Callback delegate, built lazily and held in a static field so the same delegate is
		/// handed out on every request.
		/// </summary>
		static Delegate cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
#pragma warning disable 0169
		/// <summary>
		/// Named as the connector in the Register attribute of PerformOperation. The runtime calls
		/// it when a managed subclass overrides that method, to bind the Java method to
		/// n_PerformOperation.
		/// </summary>
		static Delegate GetPerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_Handler ()
		{
			if (cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ == null)
				cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_PerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_);
			return cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
		}

		/// <summary>
		/// Entry point for Java calls to performOperation on an object whose managed type overrides
		/// it.
		/// </summary>
		static void n_PerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			// Each raw handle is mapped to its managed peer with DoNotTransfer, because the
			// references belong to the calling JNI frame.
			TapDescriptor __this = global::Java.Lang.Object.GetObject<Com.Telerik.Testingextension.Automation.Descriptors.TapDescriptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testing.Api.Query.Query p0 = global::Java.Lang.Object.GetObject<Com.Telerik.Testing.Api.Query.Query> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback p1 = global::Java.Lang.Object.GetObject<Com.Telerik.Testingextension.Automation.Descriptor.ICallback> (native_p1, JniHandleOwnership.DoNotTransfer);
			// The virtual call runs the subclass override.
			__this.PerformOperation (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for the outgoing performOperation call, filled on first use.
		/// </summary>
		static IntPtr id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='TapDescriptor']/method[@name='performOperation' and count(parameter)=2 and parameter[1][@type='com.telerik.testing.api.query.Query'] and parameter[2][@type='com.telerik.testingextension.automation.Descriptor.Callback']]"
		[Register ("performOperation", "(Lcom/telerik/testing/api/query/Query;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V", "GetPerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_Handler")]
		protected override unsafe void PerformOperation (global::Com.Telerik.Testing.Api.Query.Query p0, global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback p1)
		{
			// The ID is looked up once against this class and reused for every exact-type call.
			if (id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ == IntPtr.Zero)
				id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ = JNIEnv.GetMethodID (class_ref, "performOperation", "(Lcom/telerik/testing/api/query/Query;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			// Exact type makes a virtual JNI call, letting Java pick the implementation. A
			// subclass makes a nonvirtual call to TapDescriptor's own Java method. That way a
			// managed override calling base.PerformOperation reaches the Java code instead of
			// being dispatched back into the override again.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "performOperation", "(Lcom/telerik/testing/api/query/Query;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V"), __args);
			// p0 and p1 stay reachable until the JNI call has finished with their references.
			global::System.GC.KeepAlive (p0);
			global::System.GC.KeepAlive (p1);
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='TapDescriptor.TapType']"
		[global::Android.Runtime.Register ("com/telerik/testingextension/automation/descriptors/TapDescriptor$TapType", DoNotGenerateAcw=true)]
		public sealed class TapType : global::Java.Lang.Enum {
			/// <summary>
			/// Wraps the Java enum TapDescriptor$TapType and caches its class reference in its own
			/// static field, the same way the outer class does.
			/// </summary>
			internal static IntPtr java_class_handle;
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/telerik/testingextension/automation/descriptors/TapDescriptor$TapType", ref java_class_handle);
				}
			}
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}
			protected override global::System.Type ThresholdType {
				get { return typeof (TapType); }
			}
			/// <summary>
			/// Only the runtime and this assembly can create these wrappers; each adopts a
			/// reference to an existing Java enum constant.
			/// </summary>
			internal TapType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
			/// <summary>
			/// Each constant below caches its JNI field ID on the first read. Every read then
			/// fetches the Java static field and wraps the returned local reference, taking it over
			/// with TransferLocalRef.
			/// </summary>
			static IntPtr AtLocation_jfieldId;
			[Register ("AtLocation")]
			public static global::Com.Telerik.Testingextension.Automation.Descriptors.TapDescriptor.TapType AtLocation {
				get {
					if (AtLocation_jfieldId == IntPtr.Zero)
						AtLocation_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "AtLocation", "Lcom/telerik/testingextension/automation/descriptors/TapDescriptor$TapType;");
					return global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptors.TapDescriptor.TapType>(JNIEnv.GetStaticObjectField (class_ref, AtLocation_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}
			/// <summary>
			/// Auto constant, read with the same lookup as AtLocation.
			/// </summary>
			static IntPtr Auto_jfieldId;
			[Register ("Auto")]
			public static global::Com.Telerik.Testingextension.Automation.Descriptors.TapDescriptor.TapType Auto {
				get {
					if (Auto_jfieldId == IntPtr.Zero)
						Auto_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Auto", "Lcom/telerik/testingextension/automation/descriptors/TapDescriptor$TapType;");
					return global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptors.TapDescriptor.TapType>(JNIEnv.GetStaticObjectField (class_ref, Auto_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}
			/// <summary>
			/// Center constant, read through its own cached field ID.
			/// </summary>
			static IntPtr Center_jfieldId;
			[Register ("Center")]
			public static global::Com.Telerik.Testingextension.Automation.Descriptors.TapDescriptor.TapType Center {
				get {
					if (Center_jfieldId == IntPtr.Zero)
						Center_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Center", "Lcom/telerik/testingextension/automation/descriptors/TapDescriptor$TapType;");
					return global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptors.TapDescriptor.TapType>(JNIEnv.GetStaticObjectField (class_ref, Center_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}
			/// <summary>
			/// CenterLeft constant, same pattern as the others.
			/// </summary>
			static IntPtr CenterLeft_jfieldId;
			[Register ("CenterLeft")]
			public static global::Com.Telerik.Testingextension.Automation.Descriptors.TapDescriptor.TapType CenterLeft {
				get {
					if (CenterLeft_jfieldId == IntPtr.Zero)
						CenterLeft_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "CenterLeft", "Lcom/telerik/testingextension/automation/descriptors/TapDescriptor$TapType;");
					return global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptors.TapDescriptor.TapType>(JNIEnv.GetStaticObjectField (class_ref, CenterLeft_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}
			/// <summary>
			/// CenterRight constant, same pattern as the others.
			/// </summary>
			static IntPtr CenterRight_jfieldId;
			[Register ("CenterRight")]
			public static global::Com.Telerik.Testingextension.Automation.Descriptors.TapDescriptor.TapType CenterRight {
				get {
					if (CenterRight_jfieldId == IntPtr.Zero)
						CenterRight_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "CenterRight", "Lcom/telerik/testingextension/automation/descriptors/TapDescriptor$TapType;");
					return global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptors.TapDescriptor.TapType>(JNIEnv.GetStaticObjectField (class_ref, CenterRight_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}
			/// <summary>
			/// TapAndHold constant, same pattern as the others.
			/// </summary>
			static IntPtr TapAndHold_jfieldId;
			[Register ("TapAndHold")]
			public static global::Com.Telerik.Testingextension.Automation.Descriptors.TapDescriptor.TapType TapAndHold {
				get {
					if (TapAndHold_jfieldId == IntPtr.Zero)
						TapAndHold_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "TapAndHold", "Lcom/telerik/testingextension/automation/descriptors/TapDescriptor$TapType;");
					return global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptors.TapDescriptor.TapType>(JNIEnv.GetStaticObjectField (class_ref, TapAndHold_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}
		}

	}
}
