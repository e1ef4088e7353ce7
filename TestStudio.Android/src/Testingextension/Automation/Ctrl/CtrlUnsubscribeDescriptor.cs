/*
 * Binds the Java class CtrlUnsubscribeDescriptor, derived from Descriptor, so managed code can
 * make one from a DependencyProvider or wrap one that Java created. A managed subclass's instance
 * is built from its own Java type. An instance of exactly this type calls the Java constructor
 * through an ID cached in a static field. The argument is kept alive until construction ends.
 */
#pragma warning disable 1591

using System;
using Android.Runtime;

namespace Com.Telerik.Testingextension.Automation.Ctrl {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telerik.testingextension.automation.ctrl']/class[@name='CtrlUnsubscribeDescriptor']"
	[global::Android.Runtime.Register ("com/telerik/testingextension/automation/ctrl/CtrlUnsubscribeDescriptor", DoNotGenerateAcw=true)]
	public class CtrlUnsubscribeDescriptor : global::Com.Telerik.Testingextension.Automation.Descriptor {

		internal static new IntPtr java_class_handle;
		/// <summary>
		/// Finds the Java class when first needed and caches the handle in java_class_handle.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telerik/testingextension/automation/ctrl/CtrlUnsubscribeDescriptor", ref java_class_handle);
			}
		}

		/// <summary>
		/// Identifies this Java class to the runtime as the target for non-virtual calls.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (CtrlUnsubscribeDescriptor); }
		}

		/// <summary>
		/// Attaches to an existing Java object using the stated ownership transfer.
		/// </summary>
		protected CtrlUnsubscribeDescriptor (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor_Lcom_telerik_testing_DependencyProvider_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.telerik.testingextension.automation.ctrl']/class[@name='CtrlUnsubscribeDescriptor']/constructor[@name='CtrlUnsubscribeDescriptor' and count(parameter)=1 and parameter[1][@type='com.telerik.testing.DependencyProvider']]"
		[Register (".ctor", "(Lcom/telerik/testing/DependencyProvider;)V", "")]
		public unsafe CtrlUnsubscribeDescriptor (global::Com.Telerik.Testing.IDependencyProvider p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle already present means Java made the object, so nothing more is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JValue* __args = stackalloc JValue [1];
				// The provider goes into a stack buffer with one slot, shared by both creation
				// branches.
				__args [0] = new JValue (p0);
				// Subclass instances are created as their own Java type, not as this class.
				if (GetType () != typeof (CtrlUnsubscribeDescriptor)) {
					SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(Lcom/telerik/testing/DependencyProvider;)V", __args),
						JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "(Lcom/telerik/testing/DependencyProvider;)V", __args);
					return;
				}

				// The constructor ID is fetched on first use only and then kept in a static field.
				if (id_ctor_Lcom_telerik_testing_DependencyProvider_ == IntPtr.Zero)
					id_ctor_Lcom_telerik_testing_DependencyProvider_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/telerik/testing/DependencyProvider;)V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args);
			} finally {
				// Ensures the provider outlives the native calls that reference it through __args.
				GC.KeepAlive (p0);
			}
		}

	}
}
#pragma warning restore 0169
