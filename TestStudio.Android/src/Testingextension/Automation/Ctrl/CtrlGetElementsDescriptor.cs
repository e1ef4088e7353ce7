/*
 * Binds the Java class CtrlGetElementsDescriptor, derived from Descriptor, so managed code can
 * build one around a DependencyProvider or adopt an existing Java instance. Construction creates
 * either the Java type that matches a managed subclass or this exact class through its cached
 * constructor ID. The provider must stay reachable until the JNI calls end.
 */
#pragma warning disable 1591

using System;
using Android.Runtime;

namespace Com.Telerik.Testingextension.Automation.Ctrl {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telerik.testingextension.automation.ctrl']/class[@name='CtrlGetElementsDescriptor']"
	[global::Android.Runtime.Register ("com/telerik/testingextension/automation/ctrl/CtrlGetElementsDescriptor", DoNotGenerateAcw=true)]
	public class CtrlGetElementsDescriptor : global::Com.Telerik.Testingextension.Automation.Descriptor {

		internal static new IntPtr java_class_handle;
		/// <summary>
		/// Looks up the Java class once and keeps the handle in java_class_handle for reuse.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telerik/testingextension/automation/ctrl/CtrlGetElementsDescriptor", ref java_class_handle);
			}
		}

		/// <summary>
		/// Names the Java class whose implementation managed subclasses fall back to.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (CtrlGetElementsDescriptor); }
		}

		/// <summary>
		/// Adopts a Java object that already exists, with ownership as given by transfer.
		/// </summary>
		protected CtrlGetElementsDescriptor (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor_Lcom_telerik_testing_DependencyProvider_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.telerik.testingextension.automation.ctrl']/class[@name='CtrlGetElementsDescriptor']/constructor[@name='CtrlGetElementsDescriptor' and count(parameter)=1 and parameter[1][@type='com.telerik.testing.DependencyProvider']]"
		[Register (".ctor", "(Lcom/telerik/testing/DependencyProvider;)V", "")]
		public unsafe CtrlGetElementsDescriptor (global::Com.Telerik.Testing.IDependencyProvider p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// An attached handle means the Java side already exists, so construction stops here.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JValue* __args = stackalloc JValue [1];
				// Packs the provider into the single JNI argument slot used by both creation
				// paths.
				__args [0] = new JValue (p0);
				// Subclasses get an instance of their own Java type, so that Java can call their
				// overrides.
				if (GetType () != typeof (CtrlGetElementsDescriptor)) {
					SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(Lcom/telerik/testing/DependencyProvider;)V", __args),
						JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "(Lcom/telerik/testing/DependencyProvider;)V", __args);
					return;
				}

				// The method ID is cached in a static field after the first lookup.
				if (id_ctor_Lcom_telerik_testing_DependencyProvider_ == IntPtr.Zero)
					id_ctor_Lcom_telerik_testing_DependencyProvider_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/telerik/testing/DependencyProvider;)V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args);
			} finally {
				// Prevents the provider from being collected while its handle is still in use by
				// the JNI calls above.
				GC.KeepAlive (p0);
			}
		}

	}
}
#pragma warning restore 0169
