/*
 * Wraps a Java descriptor class so managed code can create it and call its performOperation and
 * setText methods through JNI, and so Java can call back into managed overrides of them. Each
 * managed call caches a JNI method ID and packs its arguments into a stack-allocated JValue array.
 * It then makes a virtual or nonvirtual call, depending on whether the runtime type is this class
 * or a managed subclass. Java-to-managed calls enter through static n_ methods. They are reached
 * by delegates that the handler getters named in each Register attribute create once and cache.
 * The class reference, method IDs and delegates are static fields shared by every instance.
 */
using System;
using Android.Runtime;

namespace Com.Telerik.Testingextension.Automation.Descriptors
{
	[global::Android.Runtime.Register ("com/telerik/testingextension/automation/descriptors/SetTextDescriptor", DoNotGenerateAcw=true)]
	public class SetTextDescriptor : global::Com.Telerik.Testingextension.Automation.QueryDescriptor {

		/// <summary>
		/// Holds the JNI class reference for this type, passed by ref to FindClass so the lookup
		/// result is kept and reused. The new modifier hides the base class's field of the same
		/// name, so this wrapper keeps its own class rather than the base's.
		/// </summary>
		internal new static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telerik/testingextension/automation/descriptors/SetTextDescriptor", ref java_class_handle);
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType mark this class as the point where Java dispatch stops;
		/// the methods below compare GetType() against ThresholdType to detect a managed subclass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (SetTextDescriptor); }
		}

		/// <summary>
		/// Wraps an existing Java object; transfer tells the base class whether this wrapper takes
		/// over the given reference or leaves it with the caller.
		/// </summary>
		protected SetTextDescriptor (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// JNI method ID of the Java constructor taking a DependencyProvider, resolved on the first
		/// direct construction of this exact type and reused afterwards.
		/// </summary>
		static IntPtr id_ctor_Lcom_telerik_testing_DependencyProvider_;
		/// <summary>
		/// Creates a new Java object and binds it to this wrapper. The base call passes
		/// IntPtr.Zero, so there is no handle until one of the two creation paths below sets it.
		/// </summary>
		[Register (".ctor", "(Lcom/telerik/testing/DependencyProvider;)V", "")]
		public unsafe SetTextDescriptor (global::Com.Telerik.Testing.IDependencyProvider p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a handle is already bound by the time this body runs, no second Java instance is
			// created.
			if (Handle != IntPtr.Zero)
				return;

			// One slot, matching the single DependencyProvider parameter of the constructor
			// signature; the array lives only as long as this call frame.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// A managed subclass needs a Java peer of its own runtime type, so creation goes
			// through GetType() with the signature string instead of this class's cached
			// constructor ID, and then returns early.
			if (GetType () != typeof (SetTextDescriptor)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(Lcom/telerik/testing/DependencyProvider;)V", __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(Lcom/telerik/testing/DependencyProvider;)V", __args);
				return;
			}

			// Exact-type path: resolve <init> once, create the object, take over its local
			// reference, and finish construction.
			if (id_ctor_Lcom_telerik_testing_DependencyProvider_ == IntPtr.Zero)
				id_ctor_Lcom_telerik_testing_DependencyProvider_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/telerik/testing/DependencyProvider;)V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args);
			// Keeps p0 reachable until the Java constructor has returned, because the argument
			// array holds only its handle.
			GC.KeepAlive (p0);
		}

		/// <summary>
		/// Delegate through which Java invokes performOperation on this object, built on first
		/// request by the getter below and then reused.
		/// </summary>
		static Delegate cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on PerformOperation, so the runtime can obtain the
		/// delegate when it binds the Java method to managed code.
		/// </summary>
		static Delegate GetPerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_Handler ()
		{
			if (cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ == null)
				cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_PerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_);
			return cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
		}

		/// <summary>
		/// Turns the raw this, Query and Callback references into managed wrappers without taking
		/// ownership of them. It then calls the virtual PerformOperation, so a managed override
		/// runs.
		/// </summary>
		static void n_PerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Telerik.Testingextension.Automation.Descriptors.SetTextDescriptor __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptors.SetTextDescriptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testing.Api.Query.Query p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Query> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback p1 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.PerformOperation (p0, p1);
		}
#pragma warning restore 0169

		static IntPtr id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
		[Register ("performOperation", "(Lcom/telerik/testing/api/query/Query;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V", "GetPerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_Handler")]
		protected override unsafe void PerformOperation (global::Com.Telerik.Testing.Api.Query.Query p0, global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback p1)
		{
			if (id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ == IntPtr.Zero)
				id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ = JNIEnv.GetMethodID (class_ref, "performOperation", "(Lcom/telerik/testing/api/query/Query;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			// For an object of exactly this type, a plain virtual call lets Java dispatch
			// normally. For a managed subclass, a nonvirtual call on ThresholdClass runs the Java
			// implementation directly, instead of dispatching back through the n_ callback into
			// the override.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "performOperation", "(Lcom/telerik/testing/api/query/Query;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V"), __args);
			// Both arguments stay reachable until the JNI call returns, since only their handles
			// were passed.
			GC.KeepAlive (p0);
			GC.KeepAlive (p1);
		}

		static Delegate cb_setText_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetText_Ljava_lang_String_Handler ()
		{
			if (cb_setText_Ljava_lang_String_ == null)
				cb_setText_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetText_Ljava_lang_String_);
			return cb_setText_Ljava_lang_String_;
		}

		/// <summary>
		/// Copies the Java string into a managed string while leaving the caller's reference alone,
		/// then calls the virtual SetText.
		/// </summary>
		static void n_SetText_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Testingextension.Automation.Descriptors.SetTextDescriptor __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptors.SetTextDescriptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetText (p0);
		}
#pragma warning restore 0169

		static IntPtr id_setText_Ljava_lang_String_;
		[Register ("setText", "(Ljava/lang/String;)V", "GetSetText_Ljava_lang_String_Handler")]
		public virtual unsafe void SetText (string p0)
		{
			if (id_setText_Ljava_lang_String_ == IntPtr.Zero)
				id_setText_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setText", "(Ljava/lang/String;)V");
			// NewString gives this method a local Java reference of its own, which the finally
			// block deletes even if the call throws.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				// Same virtual or nonvirtual choice as in PerformOperation; the nonvirtual branch
				// looks up its method ID on each call rather than using the cached one.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setText_Ljava_lang_String_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setText", "(Ljava/lang/String;)V"), __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

	}
}
