using System;
using Android.Runtime;

namespace Com.Telerik.Testingextension.Automation {

	public abstract partial class Descriptor {

		// Bound type that the binding names but did not hold (CloseDescriptor.CloseResult derives from it);
		// a descriptor's result, reported through Callback.ReportResult.
		[global::Android.Runtime.Register ("com/telerik/testingextension/automation/Descriptor$Result", DoNotGenerateAcw=true)]
		public class Result : global::Com.Telerik.Testingextension.Result {

			internal static new IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/telerik/testingextension/automation/Descriptor$Result", ref java_class_handle);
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
}
