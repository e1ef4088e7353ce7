/*
 * Wraps a Java object implementing com.telerik.extensibility.WebViewAutomationExtensionManager as
 * IWebViewAutomationExtensionManager, in the same pattern as the extension wrapper. That pattern
 * is a validated handle, a global reference to the object's class held until Dispose, method IDs
 * cached per instance on first call, and static callbacks for calls arriving from Java.
 * GetExtensionForView maps an Android View to the IWebViewAutomationExtension that Java picks for
 * it. LoadExtensions forwards the base IExtensionManager call with no arguments.
 */
using System;
using Android.Runtime;

namespace Com.Telerik.Extensibility {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telerik.extensibility']/interface[@name='WebViewAutomationExtensionManager']"
	[Register ("com/telerik/extensibility/WebViewAutomationExtensionManager", DoNotGenerateAcw=true)]
	internal class IWebViewAutomationExtensionManagerInvoker : global::Java.Lang.Object, global::Com.Telerik.Extensibility.IWebViewAutomationExtensionManager {
		/// <summary>
		/// Set from the object's class in the constructor and deleted in Dispose.
		/// </summary>
		IntPtr class_ref;

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IWebViewAutomationExtensionManagerInvoker); }
		}

		public static global::Com.Telerik.Extensibility.IWebViewAutomationExtensionManager GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Telerik.Extensibility.IWebViewAutomationExtensionManager> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Throws InvalidCastException naming both Java types when the handle's object is not a
			// WebViewAutomationExtensionManager.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.telerik.extensibility.WebViewAutomationExtensionManager"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IWebViewAutomationExtensionManagerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The class is taken from the validated Handle, so class_ref is the concrete
			// implementation class rather than the interface.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_getExtensionForView_Landroid_view_View_;
#pragma warning disable 0169
		static Delegate GetGetExtensionForView_Landroid_view_View_Handler ()
		{
			if (cb_getExtensionForView_Landroid_view_View_ == null)
				cb_getExtensionForView_Landroid_view_View_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetExtensionForView_Landroid_view_View_);
			return cb_getExtensionForView_Landroid_view_View_;
		}

		static IntPtr n_GetExtensionForView_Landroid_view_View_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Extensibility.IWebViewAutomationExtensionManager __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Extensibility.IWebViewAutomationExtensionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The View handle stays owned by Java; only a managed wrapper is looked up or created
			// for it.
			global::Android.Views.View p0 = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GetExtensionForView (p0));
		}
#pragma warning restore 0169

		IntPtr id_getExtensionForView_Landroid_view_View_;
		public unsafe global::Com.Telerik.Extensibility.IWebViewAutomationExtension GetExtensionForView (global::Android.Views.View p0)
		{
			if (id_getExtensionForView_Landroid_view_View_ == IntPtr.Zero)
				id_getExtensionForView_Landroid_view_View_ = JNIEnv.GetMethodID (class_ref, "getExtensionForView", "(Landroid/view/View;)Lcom/telerik/extensibility/WebViewAutomationExtension;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// The returned extension's local reference is handed to its managed wrapper, which
			// becomes responsible for freeing it.
			return global::Java.Lang.Object.GetObject<global::Com.Telerik.Extensibility.IWebViewAutomationExtension> (JNIEnv.CallObjectMethod (Handle, id_getExtensionForView_Landroid_view_View_, __args), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_loadExtensions;
#pragma warning disable 0169
		static Delegate GetLoadExtensionsHandler ()
		{
			if (cb_loadExtensions == null)
				cb_loadExtensions = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_LoadExtensions);
			return cb_loadExtensions;
		}

		static void n_LoadExtensions (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telerik.Extensibility.IWebViewAutomationExtensionManager __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Extensibility.IWebViewAutomationExtensionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Java's loadExtensions has no parameters or result, so the callback only locates the
			// managed object and calls it.
			__this.LoadExtensions ();
		}
#pragma warning restore 0169

		IntPtr id_loadExtensions;
		public unsafe void LoadExtensions ()
		{
			if (id_loadExtensions == IntPtr.Zero)
				id_loadExtensions = JNIEnv.GetMethodID (class_ref, "loadExtensions", "()V");
			// No arguments array is needed because the JNI signature is ()V.
			JNIEnv.CallVoidMethod (Handle, id_loadExtensions);
		}

		/// <summary>
		/// Static reference to the interface class, used by Validate for the IsInstanceOf check.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/telerik/extensibility/WebViewAutomationExtensionManager");
	}
}
