/*
 * Binds an abstract Java descriptor that holds a Query in a Java field and leaves performOperation
 * to subclasses. The Query property reads and writes that field through a cached field ID.
 * SetJsonQuery and GetTargetForQuery call Java methods using the same lookup-once,
 * virtual-or-non-virtual dispatch as the other bound members. Because the managed class is
 * abstract, the internal QueryDescriptorInvoker, registered for the same Java class, gives a
 * concrete managed type for wrapping Java instances. The invoker's PerformOperation dispatches
 * virtually in Java, so the wrapped object's Java class supplies the behavior.
 */
using System;
using Android.Runtime;

namespace Com.Telerik.Testingextension.Automation {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telerik.testingextension.automation']/class[@name='QueryDescriptor']"
	[global::Android.Runtime.Register ("com/telerik/testingextension/automation/QueryDescriptor", DoNotGenerateAcw=true)]
	public abstract class QueryDescriptor : global::Com.Telerik.Testingextension.Automation.Descriptor {
		/// <summary>
		/// Mirrors the Java constant kQUERY. As a C# const, its value is copied into calling code
		/// at compile time, so changing it means recompiling the callers.
		/// </summary>
		[global::Android.Runtime.Register ("kQUERY")]
		protected const string KQUERY = "query";
		/// <summary>
		/// JNI ID of the Java field query. Whichever accessor runs first resolves it, and both
		/// share it afterwards. The const below it, 3000, is likewise compiled into callers.
		/// </summary>
		static IntPtr query_jfieldId;
		// Metadata.xml XPath field reference: path="/api/package[@name='com.telerik.testingextension.automation']/class[@name='QueryDescriptor']/field[@name='sWaitForControlTimeoutMs']"
		[Register ("sWaitForControlTimeoutMs")]
		public const long SWaitForControlTimeoutMs = (long) 3000L;

		/// <summary>
		/// Hides the base Descriptor's class handle, so class_ref resolves this Java class.
		/// </summary>
		internal static new IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telerik/testingextension/automation/QueryDescriptor", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Subclasses such as the invoker override this again. The virtual branch is therefore
		/// taken when the runtime type equals the type that declared the override, and the
		/// non-virtual branch is taken for further managed subclasses.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (QueryDescriptor); }
		}

		/// <summary>
		/// Adopts an existing Java object. QueryDescriptorInvoker reaches the base class through
		/// this constructor.
		/// </summary>
		protected QueryDescriptor (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::Android.Runtime.Register ("query")]
		protected unsafe global::Com.Telerik.Testing.Api.Query.Query Query {
			// The getter reads the Java field on every access, and the returned wrapper takes over
			// the local reference from GetObjectField. Only the field ID is kept on the managed
			// side.
			get {
				if (query_jfieldId == IntPtr.Zero)
					query_jfieldId = JNIEnv.GetFieldID (class_ref, "query", "Lcom/telerik/testing/api/query/Query;");
				return global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Query> (JNIEnv.GetObjectField (Handle, query_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
			// The setter makes a local reference for value just for SetField, which stores it in
			// the Java field. The finally block releases that local reference even if SetField
			// throws.
			set {
				if (query_jfieldId == IntPtr.Zero)
					query_jfieldId = JNIEnv.GetFieldID (class_ref, "query", "Lcom/telerik/testing/api/query/Query;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, query_jfieldId, native_value);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		static IntPtr id_ctor_Lcom_telerik_testing_DependencyProvider_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.telerik.testingextension.automation']/class[@name='QueryDescriptor']/constructor[@name='QueryDescriptor' and count(parameter)=1 and parameter[1][@type='com.telerik.testing.DependencyProvider']]"
		[Register (".ctor", "(Lcom/telerik/testing/DependencyProvider;)V", "")]
		public unsafe QueryDescriptor (global::Com.Telerik.Testing.IDependencyProvider p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Follows the same creation rules as the other bound constructors: stop if a peer
			// already exists, create by managed type for subclasses, and otherwise create through
			// the cached constructor ID.
			if (Handle != IntPtr.Zero)
				return;

			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () != typeof (QueryDescriptor)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(Lcom/telerik/testing/DependencyProvider;)V", __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(Lcom/telerik/testing/DependencyProvider;)V", __args);
				return;
			}

			if (id_ctor_Lcom_telerik_testing_DependencyProvider_ == IntPtr.Zero)
				id_ctor_Lcom_telerik_testing_DependencyProvider_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/telerik/testing/DependencyProvider;)V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args);
		}

		static Delegate cb_getTargetForQuery_J;
#pragma warning disable 0169
		/// <summary>
		/// Delegate for Java calls to getTargetForQuery, created on first request and cached.
		/// </summary>
		static Delegate GetGetTargetForQuery_JHandler ()
		{
			if (cb_getTargetForQuery_J == null)
				cb_getTargetForQuery_J = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long, IntPtr>) n_GetTargetForQuery_J);
			return cb_getTargetForQuery_J;
		}

		/// <summary>
		/// The long arrives as a plain value with no reference to convert. The managed result goes
		/// back to Java as a new local reference.
		/// </summary>
		static IntPtr n_GetTargetForQuery_J (IntPtr jnienv, IntPtr native__this, long p0)
		{
			global::Com.Telerik.Testingextension.Automation.QueryDescriptor __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.QueryDescriptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GetTargetForQuery (p0));
		}
#pragma warning restore 0169

		static IntPtr id_getTargetForQuery_J;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingextension.automation']/class[@name='QueryDescriptor']/method[@name='getTargetForQuery' and count(parameter)=1 and parameter[1][@type='long']]"
		[Register ("getTargetForQuery", "(J)Lcom/telerik/testing/api/query/Query;", "GetGetTargetForQuery_JHandler")]
		public virtual unsafe global::Com.Telerik.Testing.Api.Query.Query GetTargetForQuery (long p0)
		{
			if (id_getTargetForQuery_J == IntPtr.Zero)
				id_getTargetForQuery_J = JNIEnv.GetMethodID (class_ref, "getTargetForQuery", "(J)Lcom/telerik/testing/api/query/Query;");
			// The long goes by value in one JValue slot, so there is nothing to keep alive or
			// release afterwards. GetObject takes over the local reference of the returned Query.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Query> (JNIEnv.CallObjectMethod  (Handle, id_getTargetForQuery_J, __args), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Query> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getTargetForQuery", "(J)Lcom/telerik/testing/api/query/Query;"), __args), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Handler pieces for the abstract PerformOperation. They are used when a managed subclass
		/// overrides it and Java calls performOperation on that object.
		/// </summary>
		static Delegate cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
#pragma warning disable 0169
		static Delegate GetPerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_Handler ()
		{
			if (cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ == null)
				cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_PerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_);
			return cb_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
		}

		/// <summary>
		/// Forwards to the virtual PerformOperation so the managed subclass's implementation runs.
		/// The references are borrowed from Java, hence DoNotTransfer.
		/// </summary>
		static void n_PerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Telerik.Testingextension.Automation.QueryDescriptor __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.QueryDescriptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testing.Api.Query.Query p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Query> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback p1 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.PerformOperation (p0, p1);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingextension.automation']/class[@name='QueryDescriptor']/method[@name='performOperation' and count(parameter)=2 and parameter[1][@type='com.telerik.testing.api.query.Query'] and parameter[2][@type='com.telerik.testingextension.automation.Descriptor.Callback']]"
		[Register ("performOperation", "(Lcom/telerik/testing/api/query/Query;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V", "GetPerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_Handler")]
		protected abstract void PerformOperation (global::Com.Telerik.Testing.Api.Query.Query p0, global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback p1);

		/// <summary>
		/// Delegate for Java calls to setJsonQuery, built once and cached.
		/// </summary>
		static Delegate cb_setJsonQuery_Lcom_telerik_testing_api_query_Query_;
#pragma warning disable 0169
		static Delegate GetSetJsonQuery_Lcom_telerik_testing_api_query_Query_Handler ()
		{
			if (cb_setJsonQuery_Lcom_telerik_testing_api_query_Query_ == null)
				cb_setJsonQuery_Lcom_telerik_testing_api_query_Query_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetJsonQuery_Lcom_telerik_testing_api_query_Query_);
			return cb_setJsonQuery_Lcom_telerik_testing_api_query_Query_;
		}

		/// <summary>
		/// Wraps the borrowed Query and calls the virtual SetJsonQuery, so a managed override
		/// receives it.
		/// </summary>
		static void n_SetJsonQuery_Lcom_telerik_testing_api_query_Query_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Testingextension.Automation.QueryDescriptor __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.QueryDescriptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testing.Api.Query.Query p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Query> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetJsonQuery (p0);
		}
#pragma warning restore 0169

		static IntPtr id_setJsonQuery_Lcom_telerik_testing_api_query_Query_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingextension.automation']/class[@name='QueryDescriptor']/method[@name='setJsonQuery' and count(parameter)=1 and parameter[1][@type='com.telerik.testing.api.query.Query']]"
		[Register ("setJsonQuery", "(Lcom/telerik/testing/api/query/Query;)V", "GetSetJsonQuery_Lcom_telerik_testing_api_query_Query_Handler")]
		public virtual unsafe void SetJsonQuery (global::Com.Telerik.Testing.Api.Query.Query p0)
		{
			if (id_setJsonQuery_Lcom_telerik_testing_api_query_Query_ == IntPtr.Zero)
				id_setJsonQuery_Lcom_telerik_testing_api_query_Query_ = JNIEnv.GetMethodID (class_ref, "setJsonQuery", "(Lcom/telerik/testing/api/query/Query;)V");
			// The Query travels as its handle in a single JValue; any use of it happens in the
			// Java method.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setJsonQuery_Lcom_telerik_testing_api_query_Query_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setJsonQuery", "(Lcom/telerik/testing/api/query/Query;)V"), __args);
		}
	}

	/// <summary>
	/// Registered under the same Java class name, so a Java QueryDescriptor object can get a
	/// concrete managed wrapper even though QueryDescriptor itself is abstract.
	/// </summary>
	[global::Android.Runtime.Register ("com/telerik/testingextension/automation/QueryDescriptor", DoNotGenerateAcw=true)]
	internal class QueryDescriptorInvoker : QueryDescriptor {

		public QueryDescriptorInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

		/// <summary>
		/// Returning the invoker type makes GetType() equal ThresholdType for invoker instances.
		/// The inherited SetJsonQuery and GetTargetForQuery then take the virtual branch, and Java
		/// picks the concrete implementation.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (QueryDescriptorInvoker); }
		}

		static IntPtr id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingextension.automation']/class[@name='QueryDescriptor']/method[@name='performOperation' and count(parameter)=2 and parameter[1][@type='com.telerik.testing.api.query.Query'] and parameter[2][@type='com.telerik.testingextension.automation.Descriptor.Callback']]"
		[Register ("performOperation", "(Lcom/telerik/testing/api/query/Query;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V", "GetPerformOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_Handler")]
		protected override unsafe void PerformOperation (global::Com.Telerik.Testing.Api.Query.Query p0, global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback p1)
		{
			// The ID is looked up on the Java QueryDescriptor class. Calling it virtually runs
			// whatever performOperation the wrapped Java object's class defines.
			if (id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ == IntPtr.Zero)
				id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_ = JNIEnv.GetMethodID (class_ref, "performOperation", "(Lcom/telerik/testing/api/query/Query;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			// No ThresholdType check is made here; the call dispatches virtually on the Java
			// object.
			JNIEnv.CallVoidMethod  (Handle, id_performOperation_Lcom_telerik_testing_api_query_Query_Lcom_telerik_testingextension_automation_Descriptor_Callback_, __args);
			// Keeps both arguments reachable until the Java call returns, since only their handles
			// were passed.
			global::System.GC.KeepAlive (p0);
			global::System.GC.KeepAlive (p1);
		}

	}
}
