/*
 * Binds the Java class com.telerik.extensibility.PluginDependencies so C# can call its static
 * initializeDependencyProvider method through JNI. No public constructor is exposed, so the class
 * is used only through that static call or by wrapping an existing Java instance.
 */
using System;
using Android.Runtime;
using Com.Telerik.Testing;

namespace Com.Telerik.Extensibility {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telerik.extensibility']/class[@name='PluginDependencies']"
	[global::Android.Runtime.Register ("com/telerik/extensibility/PluginDependencies", DoNotGenerateAcw=true)]
	public class PluginDependencies : global::Java.Lang.Object {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.extensibility']/class[@name='PluginDependencies']/method[@name='initializeDependencyProvider' and count(parameter)=1 and parameter[1][@type='com.telerik.testing.DependencyProvider']]"
		[Register ("initializeDependencyProvider", "(Lcom/telerik/testing/DependencyProvider;)V", "")]
		public unsafe static void InitializeDependencyProvider (global::Com.Telerik.Testing.IDependencyProvider p0)
		{
			// The JNI method ID is looked up on the first call and kept in the static field for
			// later calls.
			if (id_initializeDependencyProvider_Lcom_telerik_testing_DependencyProvider_ == IntPtr.Zero)
				id_initializeDependencyProvider_Lcom_telerik_testing_DependencyProvider_ = JNIEnv.GetStaticMethodID (class_ref, "initializeDependencyProvider", "(Lcom/telerik/testing/DependencyProvider;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallStaticVoidMethod (class_ref, id_initializeDependencyProvider_Lcom_telerik_testing_DependencyProvider_, __args);
			// Keeps the managed wrapper of p0 reachable until the Java call returns, so its handle
			// is not released mid-call.
			GC.KeepAlive (p0);
		}
		static IntPtr id_initializeDependencyProvider_Lcom_telerik_testing_DependencyProvider_;
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				// FindClass stores the class reference in java_class_handle on first use and
				// returns the stored value afterwards.
				return JNIEnv.FindClass ("com/telerik/extensibility/PluginDependencies", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (PluginDependencies); }
		}

		protected PluginDependencies (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
