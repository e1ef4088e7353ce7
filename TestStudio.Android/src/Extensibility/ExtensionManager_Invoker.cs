/*
 * Lets managed code call loadExtensions on a Java object that implements ExtensionManager, and
 * lets Java reach a managed implementation through n_LoadExtensions. The constructor checks the
 * handle's type and keeps a global reference to the object's class. The method ID is resolved
 * against that reference on the first call and cached. Dispose releases the reference.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;

namespace Com.Telerik.Extensibility {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telerik.extensibility']/interface[@name='ExtensionManager']"
	[global::Android.Runtime.Register ("com/telerik/extensibility/ExtensionManager", DoNotGenerateAcw=true)]
	internal class IExtensionManagerInvoker : global::Java.Lang.Object, global::Com.Telerik.Extensibility.IExtensionManager {

		/// <summary>
		/// Class handle for the interface itself, looked up once per process and used only by
		/// Validate to check that a handle really implements it.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/telerik/extensibility/ExtensionManager");

		IntPtr class_ref;

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IExtensionManagerInvoker); }
		}

		public static new global::Com.Telerik.Extensibility.IExtensionManager GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Telerik.Extensibility.IExtensionManager> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
					JNIEnv.GetClassNameFromInstance (handle), "com.telerik.extensibility.ExtensionManager"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// Validate runs inside the base-constructor argument, so a handle of the wrong type throws
		/// before any wrapper is built.
		/// </summary>
		public IExtensionManagerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			// The local reference from GetObjectClass is freed at once, because only the global
			// copy needs to outlive this call.
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_loadExtensions;
		static Delegate GetLoadExtensionsHandler ()
		{
			if (cb_loadExtensions == null)
				cb_loadExtensions = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_LoadExtensions);
			return cb_loadExtensions;
		}

		static void n_LoadExtensions (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer is used because the Java caller still owns native__this, so the
			// wrapper must not release it.
			global::Com.Telerik.Extensibility.IExtensionManager __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Extensibility.IExtensionManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.LoadExtensions ();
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
