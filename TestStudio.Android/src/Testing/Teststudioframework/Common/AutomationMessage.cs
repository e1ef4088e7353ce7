/*
 * Exposes the Java class AutomationMessage to .NET as a bound peer type, with only the members
 * Java.Lang.Object interop needs.
 */
using System;
using Android.Runtime;

namespace Com.Telerik.Testing.Teststudioframework.Common {
	// Bound type that the binding names but did not hold; only what its callers use.
	[Register ("com/telerik/testing/teststudioframework/common/AutomationMessage", DoNotGenerateAcw=true)]
	public class AutomationMessage : global::Java.Lang.Object {

		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				// FindClass stores the class reference in java_class_handle, so the lookup by JNI
				// name happens once.
				return JNIEnv.FindClass ("com/telerik/testing/teststudioframework/common/AutomationMessage", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (AutomationMessage); }
		}

		protected AutomationMessage (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
