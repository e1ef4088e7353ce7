/*
 * Wraps the Java class com/telerik/testingrecorder/translators/SetDateTranslator as a managed
 * TranslatorBase. class_ref caches the Java class handle in java_class_handle. The public
 * constructor takes no arguments, creates the Java object through JNI and binds it to this
 * instance. The protected constructor wraps a Java object that already exists.
 */
using System;
using Android.Runtime;

namespace Com.Telerik.Testingrecorder.Translators
{
    /// <summary>
    /// Is Set Date translator
    /// </summary>
    [global::Android.Runtime.Register ("com/telerik/testingrecorder/translators/SetDateTranslator", DoNotGenerateAcw=true)]
    public class SetDateTranslator : global::Com.Telerik.Testingrecorder.Translators.TranslatorBase
    {
        internal static new IntPtr java_class_handle;
        internal static new IntPtr class_ref {
            get {
                // The first read stores the class handle in java_class_handle, and later reads
                // reuse it.
                return JNIEnv.FindClass ("com/telerik/testingrecorder/translators/SetDateTranslator", ref java_class_handle);
            }
        }

        protected override IntPtr ThresholdClass {
            get { return class_ref; }
        }

        protected override global::System.Type ThresholdType {
            get { return typeof (SetDateTranslator); }
        }

        protected SetDateTranslator (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        static IntPtr id_ctor;

            // Metadata.xml XPath constructor reference: path="/api/package[@name='com.telerik.testingrecorder.translators']/class[@name='SetDateTranslator']/constructor[@name='SetDateTranslator' and count(parameter)=0]"
        [global::Android.Runtime.RegisterAttribute (".ctor", "()V", "")]
        public SetDateTranslator () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // If a handle is already set, the Java object exists, so the constructor returns
            // without creating another.
            if (Handle != IntPtr.Zero)
                return;

            // A managed subclass must get the Java peer of its own type rather than this class, so
            // its constructor is found from GetType() instead of the cached id_ctor.
            if (GetType () != typeof (SetDateTranslator)) {
                SetHandle (
                        JNIEnv.StartCreateInstance (GetType (), "()V"),
                        JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance (Handle, "()V");
                return;
            }

            // The no-argument constructor ID is looked up only while id_ctor is still zero, and is
            // then reused.
            if (id_ctor == IntPtr.Zero)
                id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
            SetHandle (
                    JNIEnv.StartCreateInstance (class_ref, id_ctor),
                    JniHandleOwnership.TransferLocalRef);
            JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
        }
    }
}
