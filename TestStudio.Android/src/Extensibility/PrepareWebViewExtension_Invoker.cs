/*
 * Bridges a Java PrepareWebViewExtension so managed code can read the class of web view it
 * targets, initialise it with an Instrumentation and a dependency provider, and prepare a given
 * view. Outgoing calls use method IDs that are looked up lazily on the instance's class reference
 * and cached per instance, with arguments carried in stack-allocated JValue arrays. Incoming calls
 * from Java arrive at the static n_* methods, whose delegates the Get*Handler methods create once
 * and cache. Each n_* method forwards to the managed implementation found for native__this.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;

namespace Com.Telerik.Extensibility {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telerik.extensibility']/interface[@name='PrepareWebViewExtension']"
	[global::Android.Runtime.Register ("com/telerik/extensibility/PrepareWebViewExtension", DoNotGenerateAcw=true)]
	internal class IPrepareWebViewExtensionInvoker : global::Java.Lang.Object, global::Com.Telerik.Extensibility.IPrepareWebViewExtension {

		/// <summary>
		/// Interface class looked up once for the whole process; only Validate uses it.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/telerik/extensibility/PrepareWebViewExtension");

		IntPtr class_ref;

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IPrepareWebViewExtensionInvoker); }
		}

		public static new global::Com.Telerik.Extensibility.IPrepareWebViewExtension GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Telerik.Extensibility.IPrepareWebViewExtension> (handle, transfer);
		}

		/// <summary>
		/// Checks against the interface rather than a concrete class, so any Java implementation
		/// passes and anything else throws InvalidCastException with both class names.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
					JNIEnv.GetClassNameFromInstance (handle), "com.telerik.extensibility.PrepareWebViewExtension"));
			return handle;
		}

		/// <summary>
		/// Deletes the class global reference before the base disposal and zeroes the field, so a
		/// second Dispose skips the delete.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IPrepareWebViewExtensionInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass gives the concrete implementation class, so the method IDs below
			// resolve to that class's methods.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_getWebViewType;
		static Delegate GetGetWebViewTypeHandler ()
		{
			if (cb_getWebViewType == null)
				cb_getWebViewType = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetWebViewType);
			return cb_getWebViewType;
		}

		static IntPtr n_GetWebViewType (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telerik.Extensibility.IPrepareWebViewExtension __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Extensibility.IPrepareWebViewExtension> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// WebViewType returns a managed Class wrapper; ToLocalJniHandle gives Java a new local
			// reference to the underlying class object.
			return JNIEnv.ToLocalJniHandle (__this.WebViewType);
		}

		IntPtr id_getWebViewType;
		public global::Java.Lang.Class WebViewType {
			get {
				if (id_getWebViewType == IntPtr.Zero)
					id_getWebViewType = JNIEnv.GetMethodID (class_ref, "getWebViewType", "()Ljava/lang/Class;");
				// The getter makes the Java call every time it is read; only the method ID is
				// cached. The returned local reference is passed to GetObject with
				// TransferLocalRef, so it is released through the wrapper.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Class> (JNIEnv.CallObjectMethod (Handle, id_getWebViewType), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_init_Landroid_app_Instrumentation_Lcom_telerik_testing_DependencyProvider_;
		static Delegate GetInit_Landroid_app_Instrumentation_Lcom_telerik_testing_DependencyProvider_Handler ()
		{
			if (cb_init_Landroid_app_Instrumentation_Lcom_telerik_testing_DependencyProvider_ == null)
				cb_init_Landroid_app_Instrumentation_Lcom_telerik_testing_DependencyProvider_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_Init_Landroid_app_Instrumentation_Lcom_telerik_testing_DependencyProvider_);
			return cb_init_Landroid_app_Instrumentation_Lcom_telerik_testing_DependencyProvider_;
		}

		static void n_Init_Landroid_app_Instrumentation_Lcom_telerik_testing_DependencyProvider_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Telerik.Extensibility.IPrepareWebViewExtension __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Extensibility.IPrepareWebViewExtension> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.App.Instrumentation p0 = global::Java.Lang.Object.GetObject<global::Android.App.Instrumentation> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Both arguments are wrapped with DoNotTransfer because the references belong to the
			// JNI caller for the duration of the call.
			global::Com.Telerik.Testing.IDependencyProvider p1 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.IDependencyProvider> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.Init (p0, p1);
		}

		IntPtr id_init_Landroid_app_Instrumentation_Lcom_telerik_testing_DependencyProvider_;
		public unsafe void Init (global::Android.App.Instrumentation p0, global::Com.Telerik.Testing.IDependencyProvider p1)
		{
			if (id_init_Landroid_app_Instrumentation_Lcom_telerik_testing_DependencyProvider_ == IntPtr.Zero)
				id_init_Landroid_app_Instrumentation_Lcom_telerik_testing_DependencyProvider_ = JNIEnv.GetMethodID (class_ref, "init", "(Landroid/app/Instrumentation;Lcom/telerik/testing/DependencyProvider;)V");
			// Two slots in the order of the Java signature: Instrumentation first,
			// DependencyProvider second. Swapping them would pass mistyped objects to init.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			JNIEnv.CallVoidMethod  (Handle, id_init_Landroid_app_Instrumentation_Lcom_telerik_testing_DependencyProvider_, __args);
		}

		static Delegate cb_prepareWebView_Landroid_view_View_;
#pragma warning disable 0169
		static Delegate GetPrepareWebView_Landroid_view_View_Handler ()
		{
			if (cb_prepareWebView_Landroid_view_View_ == null)
				cb_prepareWebView_Landroid_view_View_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_PrepareWebView_Landroid_view_View_);
			return cb_prepareWebView_Landroid_view_View_;
		}

		static void n_PrepareWebView_Landroid_view_View_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Extensibility.IPrepareWebViewExtension __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Extensibility.IPrepareWebViewExtension> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Views.View p0 = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.PrepareWebView (p0);
		}
#pragma warning restore 0169

		IntPtr id_prepareWebView_Landroid_view_View_;
		public unsafe void PrepareWebView (global::Android.Views.View p0)
		{
			// The method ID is cached per wrapper, so each new wrapper of the same object looks it
			// up again on its first call.
			if (id_prepareWebView_Landroid_view_View_ == IntPtr.Zero)
				id_prepareWebView_Landroid_view_View_ = JNIEnv.GetMethodID (class_ref, "prepareWebView", "(Landroid/view/View;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod  (Handle, id_prepareWebView_Landroid_view_View_, __args);
		}

	}

}
