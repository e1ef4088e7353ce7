using System;
using Android.Runtime;

namespace Com.Telerik.Testingextension {
	// Bound type that the binding names but did not hold; only what its callers use.
	[Register ("com/telerik/testingextension/Result", DoNotGenerateAcw=true)]
	public class Result : global::Java.Lang.Object {

		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telerik/testingextension/Result", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (Result); }
		}

		protected Result (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
