/*
 * Wraps the Java class com/telerik/testingrecorder/translators/SelectRowTranslator as a managed
 * TranslatorBase, so C# code can create and hold its instances. class_ref looks up the Java class
 * handle and caches it in java_class_handle. The public constructor builds a new Java object
 * through JNI, passing one reflection-utils argument, and binds its handle to this managed
 * instance. The protected constructor instead wraps a Java object that already exists.
 */
using System;
using Android.Runtime;

namespace Com.Telerik.Testingrecorder.Translators
{
    [global::Android.Runtime.Register ("com/telerik/testingrecorder/translators/SelectRowTranslator", DoNotGenerateAcw=true)]
    public class SelectRowTranslator : global::Com.Telerik.Testingrecorder.Translators.TranslatorBase
    {
        internal static new IntPtr java_class_handle;
        internal static new IntPtr class_ref {
            get {
                // FindClass fills java_class_handle on the first read, and later reads reuse that
                // cached handle.
                return JNIEnv.FindClass ("com/telerik/testingrecorder/translators/SelectRowTranslator", ref java_class_handle);
            }
        }

        /// <summary>
        /// ThresholdClass and ThresholdType give the base class the Java class and managed type for
        /// this level of the hierarchy.
        /// </summary>
        protected override IntPtr ThresholdClass {
            get { return class_ref; }
        }

        protected override global::System.Type ThresholdType {
            get { return typeof (SelectRowTranslator); }
        }

        protected SelectRowTranslator (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        static IntPtr id_ctor_Lcom_telerik_testing_ReflectionUtils_;

            // Metadata.xml XPath constructor reference: path="/api/package[@name='com.telerik.testingrecorder.translators']/class[@name='SelectRowTranslator']/constructor[@name='SelectRowTranslator' and count(parameter)=1 and parameter[1][@type='com.telerik.testing.ReflectionUtils']]"
        [global::Android.Runtime.RegisterAttribute (".ctor", "(Lcom/telerik/testing/ReflectionUtils;)V", "")]
        public unsafe SelectRowTranslator (global::Com.Telerik.Testing.IReflectionUtils p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A nonzero Handle means this instance is already bound to a Java object, so no second
            // object is created.
            if (Handle != IntPtr.Zero)
                return;

            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (p0);
            // A managed subclass must build the Java peer of its own runtime type, and the cached
            // constructor ID below belongs to this class only, so this path looks up the
            // constructor from GetType().
            if (GetType () != typeof (SelectRowTranslator)) {
                SetHandle (
                        JNIEnv.StartCreateInstance (GetType (), "(Lcom/telerik/testing/ReflectionUtils;)V", __args),
                        JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance (Handle, "(Lcom/telerik/testing/ReflectionUtils;)V", __args);
                return;
            }

            // The method ID of the one-argument constructor is looked up on first use and then
            // kept in the static field.
            if (id_ctor_Lcom_telerik_testing_ReflectionUtils_ == IntPtr.Zero)
                id_ctor_Lcom_telerik_testing_ReflectionUtils_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/telerik/testing/ReflectionUtils;)V");
            SetHandle (
                    JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_telerik_testing_ReflectionUtils_, __args),
                    JniHandleOwnership.TransferLocalRef);
            JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_telerik_testing_ReflectionUtils_, __args);
            // Keeps p0 reachable until the JNI calls that read its value from __args have
            // finished.
            GC.KeepAlive (p0);
        }
    }
}
