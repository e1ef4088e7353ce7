/*
 * Managed wrapper for the Java gesture translator, derived from the translator base class, adding
 * only construction. The parameterless constructor creates the backing Java object: an instance of
 * this Java class, or for a managed subclass, one of the subclass's own Java type.
 */
using System;
using Android.Runtime;
using Org.Json;

namespace Com.Telerik.Testingrecorder.Translators
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telerik.testingrecorder.translators']/class[@name='GestureTranslator']"
	[global::Android.Runtime.Register ("com/telerik/testingrecorder/translators/GestureTranslator", DoNotGenerateAcw=true)]
	public class GestureTranslator : global::Com.Telerik.Testingrecorder.Translators.TranslatorBase
	{

		internal static new IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telerik/testingrecorder/translators/GestureTranslator", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (GestureTranslator); }
		}

		protected GestureTranslator (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.telerik.testingrecorder.translators']/class[@name='GestureTranslator']/constructor[@name='GestureTranslator' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe GestureTranslator () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle that is already set means a Java object already backs this instance, so no
			// second one is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// A managed subclass needs a Java object of its own type, created from the runtime
				// type and the constructor signature, so the object matches the subclass rather
				// than this class.
				if (GetType () != typeof (GestureTranslator)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "()V"),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}

				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				// Exact type case: calls the Java no-argument constructor, whose ID is cached
				// statically. TransferLocalRef lets the wrapper take over the returned local
				// reference.
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor),
						JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			} finally {
			}
		}

	}
}
