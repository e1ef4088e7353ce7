/*
 * Binds the Java class ZoomDescriptor, a QueryDescriptor subclass, so managed code can construct
 * it from a DependencyProvider, call its zoom setters and query methods, and override them. Each
 * bound method caches its Java method ID in a static field. It then dispatches virtually when the
 * object is exactly ZoomDescriptor, and otherwise calls this class's Java implementation
 * non-virtually so that a managed override calling base does not loop back into itself. The n_
 * methods are how Java reaches those managed overrides. ZoomType holds the integer codes None, In
 * and Out.
 */
#pragma warning disable 1591

using System;
using Android.Runtime;

namespace Com.Telerik.Testingextension.Automation.Descriptors {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='ZoomDescriptor']"
	[global::Android.Runtime.Register ("com/telerik/testingextension/automation/descriptors/ZoomDescriptor", DoNotGenerateAcw=true)]
	public class ZoomDescriptor : global::Com.Telerik.Testingextension.Automation.QueryDescriptor {

		internal static new IntPtr java_class_handle;
		/// <summary>
		/// Class handle, resolved on first access and cached in java_class_handle. The method IDs
		/// below are looked up against it.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telerik/testingextension/automation/descriptors/ZoomDescriptor", ref java_class_handle);
			}
		}

		/// <summary>
		/// Together with ThresholdType, this decides the dispatch in every bound method. A
		/// subclass's runtime type differs from ThresholdType, so its calls go non-virtually to
		/// this class.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (ZoomDescriptor); }
		}

		/// <summary>
		/// Wraps a Java object that already exists, under the given ownership, without running a
		/// Java constructor.
		/// </summary>
		protected ZoomDescriptor (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor_Lcom_telerik_testing_DependencyProvider_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='ZoomDescriptor']/constructor[@name='ZoomDescriptor' and count(parameter)=1 and parameter[1][@type='com.telerik.testing.DependencyProvider']]"
		[Register (".ctor", "(Lcom/telerik/testing/DependencyProvider;)V", "")]
		public unsafe ZoomDescriptor (global::Com.Telerik.Testing.IDependencyProvider p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle that is already set means Java created the object and the managed wrapper
			// is only being attached, so no second Java instance is made.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// A stack-allocated buffer with one slot carries the provider to the Java
				// constructor on either path.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// A managed subclass is created through its own Java type, so that Java calls to
				// methods it overrides reach the managed code.
				if (GetType () != typeof (ZoomDescriptor)) {
					SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(Lcom/telerik/testing/DependencyProvider;)V", __args),
						JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "(Lcom/telerik/testing/DependencyProvider;)V", __args);
					return;
				}

				// Looked up once. The static ID then serves every construction of this exact type.
				if (id_ctor_Lcom_telerik_testing_DependencyProvider_ == IntPtr.Zero)
					id_ctor_Lcom_telerik_testing_DependencyProvider_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/telerik/testing/DependencyProvider;)V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args);
			} finally {
				// Keeps the provider reachable until the JNI calls that read its handle from
				// __args have returned.
				GC.KeepAlive (p0);
			}
		}

		static Delegate cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on PerformOperation names this handler. It builds the marshaling
		/// delegate for n_PerformOperation on the first call and returns that same delegate
		/// afterwards.
		/// </summary>
		static Delegate GetPerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_Handler ()
		{
			if (cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ == null)
				cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_PerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_);
			return cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
		}

		/// <summary>
		/// Java enters here when a managed subclass overrides PerformOperation. None of the three
		/// handles is owned by this method, so each lookup uses DoNotTransfer and no reference is
		/// freed.
		/// </summary>
		static void n_PerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Telerik.Testingextension.Automation.Descriptors.ZoomDescriptor __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptors.ZoomDescriptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Telerik.Testing.Api.Query.Query p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Query> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback p1 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback> (native_p1, JniHandleOwnership.DoNotTransfer)!;
			// Calls the override, if there is one, on the resolved managed instance.
			__this.PerformOperation (p0, p1);
		}
#pragma warning restore 0169

		static IntPtr id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='ZoomDescriptor']/method[@name='performOperation' and count(parameter)=2 and parameter[1][@type='com.telerik.testing.api.query.Query'] and parameter[2][@type='com.telerik.testingextension.automation.Descriptor.Callback']]"
		[Register ("performOperation", "(Lcom/telerik/testing/api/query/Query;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V", "GetPerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_Handler")]
		protected unsafe override void PerformOperation (global::Com.Telerik.Testing.Api.Query.Query? p0, global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback? p1)
		{
			// The ID is resolved on the first call and reused afterwards.
			if (id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ == IntPtr.Zero)
				id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ = JNIEnv.GetMethodID (class_ref, "performOperation", "(Lcom/telerik/testing/api/query/Query;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V");
			try {
				// The query and the callback are each marshaled into one of two JNI argument
				// slots.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				// Virtual dispatch only when the object is exactly ZoomDescriptor. For a subclass,
				// the Java implementation of this class is called non-virtually, which stops a
				// managed override that calls base from being dispatched back to itself.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "performOperation", "(Lcom/telerik/testing/api/query/Query;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V"), __args);
			} finally {
				// Both arguments stay alive until the Java call has returned, because their
				// handles are in __args.
				GC.KeepAlive (p0);
				GC.KeepAlive (p1);
			}
		}

		static Delegate cb_setZoomIn;
#pragma warning disable 0169
		/// <summary>
		/// Handler named by the Register attribute on SetZoomIn. It creates the delegate for
		/// n_SetZoomIn once and then reuses it.
		/// </summary>
		static Delegate GetSetZoomInHandler ()
		{
			if (cb_setZoomIn == null)
				cb_setZoomIn = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_SetZoomIn);
			return cb_setZoomIn;
		}

		/// <summary>
		/// Called from Java on a managed subclass. It looks up the managed peer without taking
		/// ownership and runs its SetZoomIn.
		/// </summary>
		static void n_SetZoomIn (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telerik.Testingextension.Automation.Descriptors.ZoomDescriptor __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptors.ZoomDescriptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SetZoomIn ();
		}
#pragma warning restore 0169

		static IntPtr id_setZoomIn;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='ZoomDescriptor']/method[@name='setZoomIn' and count(parameter)=0]"
		[Register ("setZoomIn", "()V", "GetSetZoomInHandler")]
		public virtual unsafe void SetZoomIn ()
		{
			if (id_setZoomIn == IntPtr.Zero)
				id_setZoomIn = JNIEnv.GetMethodID (class_ref, "setZoomIn", "()V");
			// Same rule as the other methods: virtual on exact instances, non-virtual to this Java
			// class for managed subclasses.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setZoomIn);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setZoomIn", "()V"));
		}

		static Delegate cb_setZoomOut;
#pragma warning disable 0169
		/// <summary>
		/// Creates the n_SetZoomOut delegate lazily and caches it, for the handler named in
		/// SetZoomOut's Register attribute.
		/// </summary>
		static Delegate GetSetZoomOutHandler ()
		{
			if (cb_setZoomOut == null)
				cb_setZoomOut = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_SetZoomOut);
			return cb_setZoomOut;
		}

		static void n_SetZoomOut (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telerik.Testingextension.Automation.Descriptors.ZoomDescriptor __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptors.ZoomDescriptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SetZoomOut ();
		}
#pragma warning restore 0169

		static IntPtr id_setZoomOut;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='ZoomDescriptor']/method[@name='setZoomOut' and count(parameter)=0]"
		[Register ("setZoomOut", "()V", "GetSetZoomOutHandler")]
		public virtual unsafe void SetZoomOut ()
		{
			// The ID is cached after the first lookup. Dispatch below follows the same exact-type
			// check as SetZoomIn.
			if (id_setZoomOut == IntPtr.Zero)
				id_setZoomOut = JNIEnv.GetMethodID (class_ref, "setZoomOut", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setZoomOut);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setZoomOut", "()V"));
		}

		static Delegate cb_updateFindable_Lcom_telerik_testing_api_query_Query_;
#pragma warning disable 0169
		/// <summary>
		/// Builds and caches the delegate behind the handler name in UpdateFindable's Register
		/// attribute. The Func returns IntPtr because the Java method returns a Query.
		/// </summary>
		static Delegate GetUpdateFindable_Lcom_telerik_testing_api_query_Query_Handler ()
		{
			if (cb_updateFindable_Lcom_telerik_testing_api_query_Query_ == null)
				cb_updateFindable_Lcom_telerik_testing_api_query_Query_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_UpdateFindable_Lcom_telerik_testing_api_query_Query_);
			return cb_updateFindable_Lcom_telerik_testing_api_query_Query_;
		}

		/// <summary>
		/// Resolves the instance and the query without taking ownership, then calls the managed
		/// UpdateFindable.
		/// </summary>
		static IntPtr n_UpdateFindable_Lcom_telerik_testing_api_query_Query_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Testingextension.Automation.Descriptors.ZoomDescriptor __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptors.ZoomDescriptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Telerik.Testing.Api.Query.Query p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Query> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			// The managed result is turned into a new local reference, which becomes the Java
			// method's return value.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.UpdateFindable (p0));
			return __ret;
		}
#pragma warning restore 0169

		static IntPtr id_updateFindable_Lcom_telerik_testing_api_query_Query_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='ZoomDescriptor']/method[@name='updateFindable' and count(parameter)=1 and parameter[1][@type='com.telerik.testing.api.query.Query']]"
		[Register ("updateFindable", "(Lcom/telerik/testing/api/query/Query;)Lcom/telerik/testing/api/query/Query;", "GetUpdateFindable_Lcom_telerik_testing_api_query_Query_Handler")]
		protected virtual unsafe global::Com.Telerik.Testing.Api.Query.Query? UpdateFindable (global::Com.Telerik.Testing.Api.Query.Query? p0)
		{
			// Resolved on first use against class_ref and cached for later calls.
			if (id_updateFindable_Lcom_telerik_testing_api_query_Query_ == IntPtr.Zero)
				id_updateFindable_Lcom_telerik_testing_api_query_Query_ = JNIEnv.GetMethodID (class_ref, "updateFindable", "(Lcom/telerik/testing/api/query/Query;)Lcom/telerik/testing/api/query/Query;");
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				global::Com.Telerik.Testing.Api.Query.Query? __ret;
				// Either call returns a local reference. TransferLocalRef gives it to the
				// resulting Query wrapper, which then owns it.
				if (GetType () == ThresholdType)
					__ret = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Query> (JNIEnv.CallObjectMethod  (Handle, id_updateFindable_Lcom_telerik_testing_api_query_Query_, __args), JniHandleOwnership.TransferLocalRef);
				else
					__ret = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Query> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "updateFindable", "(Lcom/telerik/testing/api/query/Query;)Lcom/telerik/testing/api/query/Query;"), __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				// Keeps the query argument alive until the Java call has used its handle.
				GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='ZoomDescriptor.ZoomType']"
		[Register ("com/telerik/testingextension/automation/descriptors/ZoomDescriptor$ZoomType", DoNotGenerateAcw=true)]
		public class ZoomType : global::Java.Lang.Object {

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='ZoomDescriptor.ZoomType']/field[@name='IN']"
			[Register ("IN")]
			public const int In = (int) 1;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='ZoomDescriptor.ZoomType']/field[@name='NONE']"
			[Register ("NONE")]
			public const int None = (int) 0;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='ZoomDescriptor.ZoomType']/field[@name='OUT']"
			[Register ("OUT")]
			public const int Out = (int) 2;

			internal static new IntPtr java_class_handle;
			/// <summary>
			/// Looks up the nested Java class ZoomDescriptor$ZoomType on first access and caches
			/// its handle in java_class_handle.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/telerik/testingextension/automation/descriptors/ZoomDescriptor$ZoomType", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (ZoomType); }
			}

			/// <summary>
			/// Attaches to an existing Java ZoomType object under the stated ownership.
			/// </summary>
			protected ZoomType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static IntPtr id_ctor;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='ZoomDescriptor.ZoomType']/constructor[@name='ZoomDescriptor.ZoomType' and count(parameter)=0]"
			[Register (".ctor", "()V", "")]
			public unsafe ZoomType () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Nothing is created when a Java object is already attached.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// A managed subclass gets its own Java type. Only an object of exactly
					// ZoomType uses the no-argument constructor ID cached in id_ctor.
					if (GetType () != typeof (ZoomType)) {
						SetHandle (
								JNIEnv.StartCreateInstance (GetType (), "()V"),
								JniHandleOwnership.TransferLocalRef);
						JNIEnv.FinishCreateInstance (Handle, "()V");
						return;
					}

					if (id_ctor == IntPtr.Zero)
						id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
					SetHandle (
							JNIEnv.StartCreateInstance (class_ref, id_ctor),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
				} finally {
				}
			}

		}

	}
}
#pragma warning restore 0169
