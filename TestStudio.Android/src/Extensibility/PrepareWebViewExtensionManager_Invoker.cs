/*
 * Wraps a Java object implementing PrepareWebViewExtensionManager, which also extends
 * ExtensionManager. Through it, managed code can ask for the extension that handles a given view,
 * hand over an Instrumentation, and load extensions. Each public method resolves its Java method
 * ID lazily against the instance's own class reference and caches it in a per-instance field. It
 * then packs any arguments into a stack-allocated JValue array for the JNI call. The static n_*
 * methods run the other way: Java calls them through delegates that the Get*Handler methods build
 * once, and each one finds the managed object behind native__this and forwards the call.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;

namespace Com.Telerik.Extensibility {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telerik.extensibility']/interface[@name='PrepareWebViewExtensionManager']"
	[global::Android.Runtime.Register ("com/telerik/extensibility/PrepareWebViewExtensionManager", DoNotGenerateAcw=true)]
	internal class IPrepareWebViewExtensionManagerInvoker : global::Java.Lang.Object, global::Com.Telerik.Extensibility.IPrepareWebViewExtensionManager, global::Com.Telerik.Extensibility.IExtensionManager {

		/// <summary>
		/// Class handle for the interface, not for any implementation. Validate tests handles
		/// against it, so a mismatch fails with an InvalidCastException that names the actual Java
		/// class.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/telerik/extensibility/PrepareWebViewExtensionManager");

		/// <summary>
		/// Global reference to the wrapped object's runtime class, taken in the constructor and
		/// reported as ThresholdClass. Every method ID in this class is resolved against it, and
		/// Dispose deletes it and resets it to zero so the deletion happens only once.
		/// </summary>
		IntPtr class_ref;

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IPrepareWebViewExtensionManagerInvoker); }
		}

		public static new global::Com.Telerik.Extensibility.IPrepareWebViewExtensionManager GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Telerik.Extensibility.IPrepareWebViewExtensionManager> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
					JNIEnv.GetClassNameFromInstance (handle), "com.telerik.extensibility.PrepareWebViewExtensionManager"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IPrepareWebViewExtensionManagerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_getExtensionForView_Landroid_view_View_;
		/// <summary>
		/// Builds the Java-to-managed delegate on the first request and stores it in the static
		/// field, so later requests reuse the same delegate.
		/// </summary>
		static Delegate GetGetExtensionForView_Landroid_view_View_Handler ()
		{
			if (cb_getExtensionForView_Landroid_view_View_ == null)
				cb_getExtensionForView_Landroid_view_View_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetExtensionForView_Landroid_view_View_);
			return cb_getExtensionForView_Landroid_view_View_;
		}

		static IntPtr n_GetExtensionForView_Landroid_view_View_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Extensibility.IPrepareWebViewExtensionManager __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Extensibility.IPrepareWebViewExtensionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Views.View p0 = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_p0, JniHandleOwnership.DoNotTransfer);
			// The result goes back to Java as a fresh local reference, which the JNI caller then
			// owns.
			return JNIEnv.ToLocalJniHandle (__this.GetExtensionForView (p0));
		}

		IntPtr id_getExtensionForView_Landroid_view_View_;
		public unsafe global::Com.Telerik.Extensibility.IPrepareWebViewExtension GetExtensionForView (global::Android.Views.View p0)
		{
			if (id_getExtensionForView_Landroid_view_View_ == IntPtr.Zero)
				id_getExtensionForView_Landroid_view_View_ = JNIEnv.GetMethodID (class_ref, "getExtensionForView", "(Landroid/view/View;)Lcom/telerik/extensibility/PrepareWebViewExtension;");
			// One JValue per Java parameter, allocated on the stack so the call needs no heap
			// allocation for its arguments.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// CallObjectMethod returns a local reference. TransferLocalRef hands that reference to
			// GetObject, which becomes responsible for releasing it.
			return global::Java.Lang.Object.GetObject<global::Com.Telerik.Extensibility.IPrepareWebViewExtension> (JNIEnv.CallObjectMethod  (Handle, id_getExtensionForView_Landroid_view_View_, __args), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_setInstrumentation_Landroid_app_Instrumentation_;
		static Delegate GetSetInstrumentation_Landroid_app_Instrumentation_Handler ()
		{
			if (cb_setInstrumentation_Landroid_app_Instrumentation_ == null)
				cb_setInstrumentation_Landroid_app_Instrumentation_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetInstrumentation_Landroid_app_Instrumentation_);
			return cb_setInstrumentation_Landroid_app_Instrumentation_;
		}

		static void n_SetInstrumentation_Landroid_app_Instrumentation_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Extensibility.IPrepareWebViewExtensionManager __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Extensibility.IPrepareWebViewExtensionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.App.Instrumentation p0 = global::Java.Lang.Object.GetObject<global::Android.App.Instrumentation> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetInstrumentation (p0);
		}

		IntPtr id_setInstrumentation_Landroid_app_Instrumentation_;
		public unsafe void SetInstrumentation (global::Android.App.Instrumentation p0)
		{
			if (id_setInstrumentation_Landroid_app_Instrumentation_ == IntPtr.Zero)
				id_setInstrumentation_Landroid_app_Instrumentation_ = JNIEnv.GetMethodID (class_ref, "setInstrumentation", "(Landroid/app/Instrumentation;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod  (Handle, id_setInstrumentation_Landroid_app_Instrumentation_, __args);
		}

		static Delegate cb_loadExtensions;
		static Delegate GetLoadExtensionsHandler ()
		{
			if (cb_loadExtensions == null)
				cb_loadExtensions = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_LoadExtensions);
			return cb_loadExtensions;
		}

		/// <summary>
		/// Java reaches loadExtensions through the inherited ExtensionManager interface, so the
		/// managed object is called through that interface to reach its LoadExtensions
		/// implementation.
		/// </summary>
		static void n_LoadExtensions (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telerik.Extensibility.IPrepareWebViewExtensionManager __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Extensibility.IPrepareWebViewExtensionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			((global::Com.Telerik.Extensibility.IExtensionManager) __this).LoadExtensions ();
		}

		IntPtr id_loadExtensions;
		public void LoadExtensions ()
		{
			if (id_loadExtensions == IntPtr.Zero)
				id_loadExtensions = JNIEnv.GetMethodID (class_ref, "loadExtensions", "()V");
			JNIEnv.CallVoidMethod  (Handle, id_loadExtensions);
		}

	}

}
