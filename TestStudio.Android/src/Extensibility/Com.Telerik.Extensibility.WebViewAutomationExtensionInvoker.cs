/*
 * Wraps a Java object that implements com.telerik.extensibility.WebViewAutomationExtension so C#
 * can use it as IWebViewAutomationExtension. It also supplies the callbacks Java uses to reach a
 * managed implementation. The public instance members forward calls to Java through JNI, using
 * method IDs resolved against the wrapped object's own class. The static n_ methods go the other
 * way: they receive calls from Java, find the managed object behind the handle and call its
 * member. The Get...Handler methods build those delegates once each and are found by name through
 * the connector strings in the interface's Register attributes.
 */
using System;
using Android.Runtime;

namespace Com.Telerik.Extensibility {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telerik.extensibility']/interface[@name='WebViewAutomationExtension']"
	[Register ("com/telerik/extensibility/WebViewAutomationExtension", DoNotGenerateAcw=true)]
	internal class IWebViewAutomationExtensionInvoker : global::Java.Lang.Object, global::Com.Telerik.Extensibility.IWebViewAutomationExtension {
		/// <summary>
		/// Global reference to the concrete Java class of the wrapped object. It is taken in the
		/// constructor and released in Dispose, and method IDs are resolved against it.
		/// </summary>
		IntPtr class_ref;

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IWebViewAutomationExtensionInvoker); }
		}

		public static global::Com.Telerik.Extensibility.IWebViewAutomationExtension GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Telerik.Extensibility.IWebViewAutomationExtension> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Runs before the base constructor stores the handle, so an object that does not
			// implement the interface throws InvalidCastException before the wrapper owns it.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.telerik.extensibility.WebViewAutomationExtension"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Deleting the global reference and then zeroing the field keeps a second Dispose from
			// deleting it twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IWebViewAutomationExtensionInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference that is valid only in the current JNI
			// frame. It is promoted to a global one and the local reference is freed.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_getWebViewType;
#pragma warning disable 0169
		static Delegate GetGetWebViewTypeHandler ()
		{
			// The delegate is created on the first request and the same instance is returned on
			// every later one.
			if (cb_getWebViewType == null)
				cb_getWebViewType = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetWebViewType);
			return cb_getWebViewType;
		}

		static IntPtr n_GetWebViewType (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer is used because the handle belongs to the Java caller. The result goes
			// back as a fresh local reference through ToLocalJniHandle.
			global::Com.Telerik.Extensibility.IWebViewAutomationExtension __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Extensibility.IWebViewAutomationExtension> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.WebViewType);
		}
#pragma warning restore 0169

		IntPtr id_getWebViewType;
		public unsafe global::Java.Lang.Class WebViewType {
			get {
				// The method ID is resolved on first use and cached per instance, as for every
				// other member of this class.
				if (id_getWebViewType == IntPtr.Zero)
					id_getWebViewType = JNIEnv.GetMethodID (class_ref, "getWebViewType", "()Ljava/lang/Class;");
				// CallObjectMethod returns a local reference, and TransferLocalRef lets the
				// returned wrapper take it over and free it.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Class> (JNIEnv.CallObjectMethod (Handle, id_getWebViewType), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_createWithFindable_Lcom_telerik_testing_api_query_Query_;
#pragma warning disable 0169
		static Delegate GetCreateWithFindable_Lcom_telerik_testing_api_query_Query_Handler ()
		{
			if (cb_createWithFindable_Lcom_telerik_testing_api_query_Query_ == null)
				cb_createWithFindable_Lcom_telerik_testing_api_query_Query_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_CreateWithFindable_Lcom_telerik_testing_api_query_Query_);
			return cb_createWithFindable_Lcom_telerik_testing_api_query_Query_;
		}

		static IntPtr n_CreateWithFindable_Lcom_telerik_testing_api_query_Query_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Extensibility.IWebViewAutomationExtension __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Extensibility.IWebViewAutomationExtension> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Both the query and the extension come from Java handles the caller still owns, so
			// neither is transferred.
			global::Com.Telerik.Testing.Api.Query.Query p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Query> (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.CreateWithFindable (p0));
		}
#pragma warning restore 0169

		IntPtr id_createWithFindable_Lcom_telerik_testing_api_query_Query_;
		public unsafe global::Com.Telerik.Testing.Api.Automation.IWebAutomationWebViewWrapper CreateWithFindable (global::Com.Telerik.Testing.Api.Query.Query p0)
		{
			if (id_createWithFindable_Lcom_telerik_testing_api_query_Query_ == IntPtr.Zero)
				id_createWithFindable_Lcom_telerik_testing_api_query_Query_ = JNIEnv.GetMethodID (class_ref, "createWithFindable", "(Lcom/telerik/testing/api/query/Query;)Lcom/telerik/testing/api/automation/WebAutomation$WebViewWrapper;");
			JValue* __args = stackalloc JValue [1];
			// JValue wraps the handle of p0 so it can be passed as the single JNI argument.
			__args [0] = new JValue (p0);
			return global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Automation.IWebAutomationWebViewWrapper> (JNIEnv.CallObjectMethod (Handle, id_createWithFindable_Lcom_telerik_testing_api_query_Query_, __args), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_createWithIdentifier_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetCreateWithIdentifier_Ljava_lang_String_Handler ()
		{
			if (cb_createWithIdentifier_Ljava_lang_String_ == null)
				cb_createWithIdentifier_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_CreateWithIdentifier_Ljava_lang_String_);
			return cb_createWithIdentifier_Ljava_lang_String_;
		}

		static IntPtr n_CreateWithIdentifier_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Extensibility.IWebViewAutomationExtension __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Extensibility.IWebViewAutomationExtension> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Java string is read into a managed string without taking ownership of its
			// reference.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.CreateWithIdentifier (p0));
		}
#pragma warning restore 0169

		IntPtr id_createWithIdentifier_Ljava_lang_String_;
		public unsafe global::Com.Telerik.Testing.Api.Automation.IWebAutomationWebViewWrapper CreateWithIdentifier (string p0)
		{
			if (id_createWithIdentifier_Ljava_lang_String_ == IntPtr.Zero)
				id_createWithIdentifier_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "createWithIdentifier", "(Ljava/lang/String;)Lcom/telerik/testing/api/automation/WebAutomation$WebViewWrapper;");
			// NewString creates a Java string local reference that must be freed after the call.
			// That happens only once the result has been wrapped.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			global::Com.Telerik.Testing.Api.Automation.IWebAutomationWebViewWrapper __ret = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Automation.IWebAutomationWebViewWrapper> (JNIEnv.CallObjectMethod (Handle, id_createWithIdentifier_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
			JNIEnv.DeleteLocalRef (native_p0);
			return __ret;
		}

		static Delegate cb_init_Lcom_telerik_testing_DependencyProvider_;
#pragma warning disable 0169
		static Delegate GetInit_Lcom_telerik_testing_DependencyProvider_Handler ()
		{
			if (cb_init_Lcom_telerik_testing_DependencyProvider_ == null)
				cb_init_Lcom_telerik_testing_DependencyProvider_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Init_Lcom_telerik_testing_DependencyProvider_);
			return cb_init_Lcom_telerik_testing_DependencyProvider_;
		}

		static void n_Init_Lcom_telerik_testing_DependencyProvider_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Extensibility.IWebViewAutomationExtension __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Extensibility.IWebViewAutomationExtension> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testing.IDependencyProvider p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.IDependencyProvider> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Java's init has no return value, so this callback returns nothing to Java.
			__this.Init (p0);
		}
#pragma warning restore 0169

		IntPtr id_init_Lcom_telerik_testing_DependencyProvider_;
		public unsafe void Init (global::Com.Telerik.Testing.IDependencyProvider p0)
		{
			if (id_init_Lcom_telerik_testing_DependencyProvider_ == IntPtr.Zero)
				id_init_Lcom_telerik_testing_DependencyProvider_ = JNIEnv.GetMethodID (class_ref, "init", "(Lcom/telerik/testing/DependencyProvider;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_init_Lcom_telerik_testing_DependencyProvider_, __args);
		}

		/// <summary>
		/// Resolved once when the type is initialized and used only by Validate, unlike class_ref,
		/// which is per instance.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/telerik/extensibility/WebViewAutomationExtension");
	}
}
