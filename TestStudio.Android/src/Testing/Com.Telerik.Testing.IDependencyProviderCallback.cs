/*
 * Lets managed code call and implement the Java callback interface DependencyProvider$Callback,
 * whose one method returns a Java object, and exposes the Java class DependencyProvider$INIT. The
 * invoker wraps a Java object that implements the callback. Its constructor checks the object's
 * type and keeps a global reference to its runtime class, and Get resolves and calls the Java
 * method through that reference. When a managed type implements the interface, n_Get is the way
 * Java calls into it. Disposing the invoker releases the class reference.
 */
#pragma warning disable 1591

using System;
using Android.Runtime;

namespace Com.Telerik.Testing {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telerik.testing']/interface[@name='DependencyProvider.Callback']"
	[Register ("com/telerik/testing/DependencyProvider$Callback", "", "Com.Telerik.Testing.IDependencyProviderCallbackInvoker")]
	public interface IDependencyProviderCallback : IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing']/interface[@name='DependencyProvider.Callback']/method[@name='get' and count(parameter)=0]"
		[Register ("get", "()Ljava/lang/Object;", "GetGetHandler:Com.Telerik.Testing.IDependencyProviderCallbackInvoker, TestStudio.Android")]
		Java.Lang.Object? Get ();
	}

	[global::Android.Runtime.Register ("com/telerik/testing/DependencyProvider$Callback", DoNotGenerateAcw=true)]
	internal class IDependencyProviderCallbackInvoker : global::Java.Lang.Object, IDependencyProviderCallback {

		/// <summary>
		/// Global reference to the wrapped object's runtime class. The constructor creates it, Get
		/// resolves its method ID against it, and Dispose deletes it.
		/// </summary>
		IntPtr class_ref;

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IDependencyProviderCallbackInvoker); }
		}

		public static IDependencyProviderCallback? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IDependencyProviderCallback> (handle, transfer);
		}

		/// <summary>
		/// Throws InvalidCastException before the base constructor takes the handle if the object
		/// does not implement the callback interface.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.telerik.testing.DependencyProvider.Callback"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			// Zeroed after deletion so that a second Dispose skips DeleteGlobalRef instead of
			// freeing the same reference twice.
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IDependencyProviderCallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference, which is only valid in the current JNI
			// frame. It is promoted to a global reference and then the local one is freed.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate? cb_get;
		static Delegate GetGetHandler ()
		{
			if (cb_get == null)
				cb_get = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Get);
			return cb_get;
		}

		/// <summary>
		/// Java enters here. It finds the managed implementation behind native__this without taking
		/// ownership of that handle, calls its Get, and returns the result as a new local
		/// reference.
		/// </summary>
		static IntPtr n_Get (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.IDependencyProviderCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.Get ());
		}

		/// <summary>
		/// Instance field, not static, because the method ID is looked up on this instance's
		/// class_ref the first time Get runs.
		/// </summary>
		IntPtr id_get;
		public unsafe global::Java.Lang.Object? Get ()
		{
			if (id_get == IntPtr.Zero)
				id_get = JNIEnv.GetMethodID (class_ref, "get", "()Ljava/lang/Object;");

			return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (JNIEnv.CallObjectMethod  (((global::Java.Lang.Object) this).Handle, id_get), JniHandleOwnership.TransferLocalRef);
		}

		static IntPtr java_class_ref = JNIEnv.FindClass ("com/telerik/testing/DependencyProvider$Callback");

	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.telerik.testing']/class[@name='DependencyProvider.INIT']"
	[global::Android.Runtime.Register ("com/telerik/testing/DependencyProvider$INIT", DoNotGenerateAcw=true)]
	public class DependencyProviderINIT : global::Java.Lang.Object {

		internal static new IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telerik/testing/DependencyProvider$INIT", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (DependencyProviderINIT); }
		}

		protected DependencyProviderINIT (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}


		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.telerik.testing']/class[@name='DependencyProvider.INIT']/constructor[@name='DependencyProvider.INIT' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe DependencyProviderINIT () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle that is already set means the Java object exists and is only being attached
			// to this wrapper, so no second instance is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// A managed subclass is instantiated through its own Java type so that its
				// overrides stay reachable. Only an object of exactly this type calls the
				// no-argument Java constructor directly.
				if (GetType () != typeof (DependencyProviderINIT)) {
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
#pragma warning restore 0169
