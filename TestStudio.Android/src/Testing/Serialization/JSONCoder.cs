using System;
using Android.Runtime;

namespace Com.Telerik.Testing.Serialization {
	// Bound type that the binding names but did not hold; only what its callers use.
	[Register ("com/telerik/testing/serialization/JSONCoder", DoNotGenerateAcw=true)]
	public class JSONCoder : global::Java.Lang.Object {

		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telerik/testing/serialization/JSONCoder", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (JSONCoder); }
		}

		protected JSONCoder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
