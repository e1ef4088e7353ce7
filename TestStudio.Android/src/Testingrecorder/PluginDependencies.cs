/*
 * Exposes one static Java method that installs a dependency provider. No instance is created here,
 * and the protected constructor only wraps an existing handle. The class and the method ID are
 * looked up on first use and kept in static fields.
 */
using System;
using Android.Runtime;
using Com.Telerik.Testing;

namespace Com.Telerik.Testingrecorder
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telerik.testingrecorder']/class[@name='PluginDependencies']"
	[global::Android.Runtime.Register ("com/telerik/testingrecorder/PluginDependencies", DoNotGenerateAcw=true)]
	public class PluginDependencies : global::Java.Lang.Object
	{

		internal static new IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				// Passing the field by ref caches the class handle, so only the first access
				// searches for the class.
				return JNIEnv.FindClass ("com/telerik/testingrecorder/PluginDependencies", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (PluginDependencies); }
		}

		protected PluginDependencies (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// A static cache is enough here because the method belongs to one fixed class.
		/// </summary>
		static IntPtr id_initializeDependencyProvider_Lcom_telerik_testing_DependencyProvider_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingrecorder']/class[@name='PluginDependencies']/method[@name='initializeDependencyProvider' and count(parameter)=1 and parameter[1][@type='com.telerik.testing.DependencyProvider']]"
		[global::Android.Runtime.Register ("initializeDependencyProvider", "(Lcom/telerik/testing/DependencyProvider;)V", "")]
		public static unsafe void InitializeDependencyProvider (global::Com.Telerik.Testing.IDependencyProvider p0)
		{
			if (id_initializeDependencyProvider_Lcom_telerik_testing_DependencyProvider_ == IntPtr.Zero)
				id_initializeDependencyProvider_Lcom_telerik_testing_DependencyProvider_ = JNIEnv.GetStaticMethodID (class_ref, "initializeDependencyProvider", "(Lcom/telerik/testing/DependencyProvider;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallStaticVoidMethod  (class_ref, id_initializeDependencyProvider_Lcom_telerik_testing_DependencyProvider_, __args);
			// Keeps the provider's managed wrapper alive until the Java call returns, so its
			// handle cannot be collected while Java is still using the argument.
			GC.KeepAlive (p0);
		}

	}
}
