/*
 * Exposes the Java PluginDependencies class's static initializeDependencyProvider method to
 * managed code, passing a managed dependency provider across JNI. The class handle and the method
 * ID are both looked up on first use and kept in static fields, so later calls skip the lookups.
 */
using System;
using System.Runtime.CompilerServices;

using Android.Runtime;

namespace Com.Telerik.Testing.Annotations {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telerik.testing.annotations']/class[@name='PluginDependencies']"
	[Register ("com/telerik/testing/annotations/PluginDependencies", DoNotGenerateAcw=true)]
	public class PluginDependencies : global::Java.Lang.Object {

		internal static IntPtr java_class_handle;
		/// <summary>
		/// FindClass with a ref argument fills java_class_handle on first use and returns the
		/// stored handle after that.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telerik/testing/annotations/PluginDependencies", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (PluginDependencies); }
		}

		/// <summary>
		/// Used when an existing Java reference is wrapped; ownership of that reference follows the
		/// transfer value.
		/// </summary>
		protected PluginDependencies (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_initializeDependencyProvider_Lcom_telerik_testing_DependencyProvider_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.annotations']/class[@name='PluginDependencies']/method[@name='initializeDependencyProvider' and count(parameter)=1 and parameter[1][@type='com.telerik.testing.DependencyProvider']]"
		[Register ("initializeDependencyProvider", "(Lcom/telerik/testing/DependencyProvider;)V", "")]
		public static unsafe void InitializeDependencyProvider (global::Com.Telerik.Testing.IDependencyProvider p0)
		{
			if (id_initializeDependencyProvider_Lcom_telerik_testing_DependencyProvider_ == IntPtr.Zero)
				id_initializeDependencyProvider_Lcom_telerik_testing_DependencyProvider_ = JNIEnv.GetStaticMethodID (class_ref, "initializeDependencyProvider", "(Lcom/telerik/testing/DependencyProvider;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallStaticVoidMethod (class_ref, id_initializeDependencyProvider_Lcom_telerik_testing_DependencyProvider_, __args);
			// Keeps p0 reachable until the Java call has returned, so its handle is not finalized
			// mid-call.
			global::System.GC.KeepAlive (p0);
		}

	}

}
