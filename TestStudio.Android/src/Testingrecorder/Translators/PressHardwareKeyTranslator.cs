/*
 * Managed wrapper for the Java hardware-key translator, built on the translator base class, whose
 * only addition is a parameterless constructor. Construction works like the gesture translator's:
 * it creates the Java object once and chooses how by the runtime type.
 */
using System;
using Android.Runtime;
using Android.Views;
using Org.Json;

namespace Com.Telerik.Testingrecorder.Translators
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telerik.testingrecorder.translators']/class[@name='PressHardwareKeyTranslator']"
	[global::Android.Runtime.Register ("com/telerik/testingrecorder/translators/PressHardwareKeyTranslator", DoNotGenerateAcw=true)]
	public class PressHardwareKeyTranslator : global::Com.Telerik.Testingrecorder.Translators.TranslatorBase
	{

		internal static new IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				// The class lookup is cached in java_class_handle after the first access. The new
				// modifier hides the base class members of the same name, so this class resolves
				// its own Java class.
				return JNIEnv.FindClass ("com/telerik/testingrecorder/translators/PressHardwareKeyTranslator", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (PressHardwareKeyTranslator); }
		}

		protected PressHardwareKeyTranslator (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.telerik.testingrecorder.translators']/class[@name='PressHardwareKeyTranslator']/constructor[@name='PressHardwareKeyTranslator' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe PressHardwareKeyTranslator () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creation when a Java object already backs this instance.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// A managed subclass gets a Java object created from its own runtime type.
				if (GetType () != typeof (PressHardwareKeyTranslator)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "()V"),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}

				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				// The wrapper takes over the local reference from StartCreateInstance before
				// FinishCreateInstance runs the Java constructor on it.
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor),
						JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			} finally {
			}
		}

	}
}
