using System;
using Android.Runtime;

namespace Com.Telerik.Testingrecorder.Gestures {
	// Bound type that the binding names but did not hold; only what its callers use.
	[Register ("com/telerik/testingrecorder/gestures/GestureTouch", DoNotGenerateAcw=true)]
	public class GestureTouch : global::Java.Lang.Object {

		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telerik/testingrecorder/gestures/GestureTouch", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (GestureTouch); }
		}

		protected GestureTouch (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
