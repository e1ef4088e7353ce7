/*
 * Binds a Java singleton class to .NET through JNI: a static INSTANCE field, a string property,
 * and three methods that clear, add and remove subscribers by name. Each managed member looks up
 * its JNI method ID once and caches it in a static field. String arguments become Java local
 * references that are freed in a finally block. A call is made virtually when the object is
 * exactly this type and nonvirtually otherwise. The n_ callbacks and their Get…Handler factories
 * carry calls the other way, from Java into managed overrides, and all lookups share the class
 * handle cached through class_ref.
 */
using System;
using Android.Runtime;

namespace Com.Telerik.Testingextension
{
    /// <summary>
    /// DoNotGenerateAcw = true means no Android Callable Wrapper is produced for this type, so it
    /// wraps a Java class that already exists.
    /// </summary>
    [Register("com/telerik/testingextension/TestStudio", DoNotGenerateAcw = true)]
    public class TestStudio : global::Java.Lang.Object
    {
        /// <summary>
        /// A zero value means the static field ID has not been looked up yet; after the first read
        /// of Instance it holds the ID.
        /// </summary>
        static IntPtr INSTANCE_jfieldId;

        [Register("INSTANCE")]
        public static TestStudio Instance
        {
            get
            {
                if (INSTANCE_jfieldId == System.IntPtr.Zero)
                    INSTANCE_jfieldId = JNIEnv.GetStaticFieldID(class_ref, "INSTANCE", "Lcom/telerik/testingextension/TestStudio;");

                // The field is read again on every access, so a change on the Java side is seen.
                // TransferLocalRef gives the returned local reference to the wrapper, which
                // releases it.
                return global::Java.Lang.Object.GetObject<TestStudio>(JNIEnv.GetStaticObjectField(class_ref, INSTANCE_jfieldId), JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Filled in by JNIEnv.FindClass through its ref argument on first use, then reused by
        /// every later lookup.
        /// </summary>
        internal static IntPtr java_class_handle;

        internal static IntPtr class_ref
        {
            get { return JNIEnv.FindClass("com/telerik/testingextension/TestStudio", ref java_class_handle); }
        }

        /// <summary>
        /// ThresholdClass and ThresholdType choose between virtual and nonvirtual calls. For
        /// example, if a managed subclass overrides Subscribe and calls the base method, GetType()
        /// is not typeof(TestStudio), so the Java method of this class runs directly instead of
        /// dispatching back into the override.
        /// </summary>
        protected override IntPtr ThresholdClass
        {
            get { return class_ref; }
        }

        protected override Type ThresholdType
        {
            get { return typeof(TestStudio); }
        }

        /// <summary>
        /// Wraps an existing Java object; transfer decides whether this wrapper takes ownership of
        /// javaReference.
        /// </summary>
        protected TestStudio(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Holds the callback delegate so it is created only once and stays referenced while Java
        /// may call it.
        /// </summary>
        static Delegate cb_getEventSenderId;

        /// <summary>
        /// This is the connector named in the getter's Register attribute; it wraps
        /// n_GetEventSenderId for native registration.
        /// </summary>
        static Delegate GetGetEventSenderIdHandler()
        {
            if (cb_getEventSenderId == null)
                cb_getEventSenderId = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetEventSenderId);
            return cb_getEventSenderId;
        }

        static IntPtr n_GetEventSenderId(IntPtr jnienv, IntPtr native__this)
        {
            // DoNotTransfer is used because the this reference belongs to the JNI caller and must
            // not be freed here.
            TestStudio instance = global::Java.Lang.Object.GetObject<TestStudio>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Reads the managed property, which may be an override, and returns it to Java as a
            // new Java string.
            return JNIEnv.NewString(instance.EventSenderId);
        }

        static Delegate cb_setEventSenderId_Ljava_lang_String_;

        static Delegate GetSetEventSenderId_Ljava_lang_String_Handler()
        {
            if (cb_setEventSenderId_Ljava_lang_String_ == null)
                cb_setEventSenderId_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_SetEventSenderId_Ljava_lang_String_);
            return cb_setEventSenderId_Ljava_lang_String_;
        }

        static void n_SetEventSenderId_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            TestStudio instance = global::Java.Lang.Object.GetObject<TestStudio>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The Java string stays owned by the caller; only its contents are copied into a
            // managed string.
            string senderId = JNIEnv.GetString(native_p0, JniHandleOwnership.DoNotTransfer);
            instance.EventSenderId = senderId;
        }

        /// <summary>
        /// Method IDs cached on first use; zero means not looked up yet.
        /// </summary>
        static IntPtr id_getEventSenderId;
        static IntPtr id_setEventSenderId_Ljava_lang_String_;

        public virtual unsafe string EventSenderId
        {
            [Register("getEventSenderId", "()Ljava/lang/String;", "GetGetEventSenderIdHandler")]
            get
            {
                if (id_getEventSenderId == IntPtr.Zero)
                    id_getEventSenderId = JNIEnv.GetMethodID(class_ref, "getEventSenderId", "()Ljava/lang/String;");

                // When the object is exactly this type, a normal virtual Java call is made.
                if (GetType() == ThresholdType)
                    return JNIEnv.GetString(JNIEnv.CallObjectMethod(Handle, id_getEventSenderId), JniHandleOwnership.TransferLocalRef);

                // This path calls GetMethodID again on every call rather than using the cached ID.
                return JNIEnv.GetString(JNIEnv.CallNonvirtualObjectMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "getEventSenderId", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
            }
            [Register("setEventSenderId", "(Ljava/lang/String;)V", "GetSetEventSenderId_Ljava_lang_String_Handler")]
            set
            {
                if (id_setEventSenderId_Ljava_lang_String_ == IntPtr.Zero)
                    id_setEventSenderId_Ljava_lang_String_ = JNIEnv.GetMethodID(class_ref, "setEventSenderId", "(Ljava/lang/String;)V");

                // This local reference must be deleted after the call; the finally block frees it
                // even if the Java call throws.
                IntPtr nativeValue = JNIEnv.NewString(value);
                try
                {
                    // A single stack-allocated JValue carries the one string argument.
                    JValue* args = stackalloc JValue[1];
                    args[0] = new JValue(nativeValue);

                    if (GetType() == ThresholdType)
                    {
                        JNIEnv.CallVoidMethod(Handle, id_setEventSenderId_Ljava_lang_String_, args);
                        // Returning here skips the nonvirtual call below; the finally block still
                        // frees nativeValue.
                        return;
                    }

                    JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "setEventSenderId", "(Ljava/lang/String;)V"), args);
                }
                finally
                {
                    JNIEnv.DeleteLocalRef(nativeValue);
                }
            }
        }

        static Delegate cb_clearSubscribers;

        /// <summary>
        /// Connector for ClearSubscribers, named in its Register attribute.
        /// </summary>
        static Delegate GetClearSubscribersHandler()
        {
            if (cb_clearSubscribers == null)
                cb_clearSubscribers = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr>)n_ClearSubscribers);
            return cb_clearSubscribers;
        }

        static void n_ClearSubscribers(IntPtr jnienv, IntPtr native__this)
        {
            // Wraps the Java this without ownership, then calls the managed method, which may be
            // an override.
            TestStudio instance = global::Java.Lang.Object.GetObject<TestStudio>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            instance.ClearSubscribers();
        }

        static IntPtr id_clearSubscribers;

        [Register("clearSubscribers", "()V", "GetClearSubscribersHandler")]
        public virtual void ClearSubscribers()
        {
            if (id_clearSubscribers == IntPtr.Zero)
                id_clearSubscribers = JNIEnv.GetMethodID(class_ref, "clearSubscribers", "()V");

            // Same dispatch rule as the property, with no arguments to marshal.
            if (GetType() == ThresholdType)
            {
                JNIEnv.CallVoidMethod(Handle, id_clearSubscribers);
                return;
            }

            JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "clearSubscribers", "()V"));
        }

        static Delegate cb_subscribe_Ljava_lang_String_;

        static Delegate GetSubscribe_Ljava_lang_String_Handler()
        {
            if (cb_subscribe_Ljava_lang_String_ == null)
                cb_subscribe_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr, bool>)n_Subscribe_Ljava_lang_String_);
            return cb_subscribe_Ljava_lang_String_;
        }

        static bool n_Subscribe_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            // Both the receiver and the name argument are borrowed from the caller, so neither is
            // freed here.
            TestStudio instance = global::Java.Lang.Object.GetObject<TestStudio>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            string name = JNIEnv.GetString(native_p0, JniHandleOwnership.DoNotTransfer);
            // The managed bool result is returned to Java as its boolean return value.
            return instance.Subscribe(name);
        }

        static IntPtr id_subscribe_Ljava_lang_String_;

        [Register("subscribe", "(Ljava/lang/String;)Z", "GetSubscribe_Ljava_lang_String_Handler")]
        public virtual unsafe bool Subscribe(string p0)
        {
            if (id_subscribe_Ljava_lang_String_ == IntPtr.Zero)
                id_subscribe_Ljava_lang_String_ = JNIEnv.GetMethodID(class_ref, "subscribe", "(Ljava/lang/String;)Z");

            // p0 is turned into a Java string local reference that lives only for this call.
            IntPtr nativeName = JNIEnv.NewString(p0);
            try
            {
                JValue* args = stackalloc JValue[1];
                args[0] = new JValue(nativeName);

                bool result;
                // CallBooleanMethod is used for an exact-type object; a subclass goes through the
                // nonvirtual branch.
                if (GetType() == ThresholdType)
                    result = JNIEnv.CallBooleanMethod(Handle, id_subscribe_Ljava_lang_String_, args);
                else
                    result = JNIEnv.CallNonvirtualBooleanMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "subscribe", "(Ljava/lang/String;)Z"), args);
                return result;
            }
            finally
            {
                // Frees the argument reference whichever branch ran and whether or not the call
                // threw.
                JNIEnv.DeleteLocalRef(nativeName);
            }
        }

        static Delegate cb_unsubscribe_Ljava_lang_String_;

        static Delegate GetUnsubscribe_Ljava_lang_String_Handler()
        {
            if (cb_unsubscribe_Ljava_lang_String_ == null)
                cb_unsubscribe_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr, bool>)n_Unsubscribe_Ljava_lang_String_);
            return cb_unsubscribe_Ljava_lang_String_;
        }

        static bool n_Unsubscribe_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            // Mirrors n_Subscribe_Ljava_lang_String_ for removal: both references are borrowed,
            // and the result passes straight back to Java.
            TestStudio instance = global::Java.Lang.Object.GetObject<TestStudio>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            string name = JNIEnv.GetString(native_p0, JniHandleOwnership.DoNotTransfer);
            return instance.Unsubscribe(name);
        }

        static IntPtr id_unsubscribe_Ljava_lang_String_;

        [Register("unsubscribe", "(Ljava/lang/String;)Z", "GetUnsubscribe_Ljava_lang_String_Handler")]
        public virtual unsafe bool Unsubscribe(string p0)
        {
            if (id_unsubscribe_Ljava_lang_String_ == IntPtr.Zero)
                id_unsubscribe_Ljava_lang_String_ = JNIEnv.GetMethodID(class_ref, "unsubscribe", "(Ljava/lang/String;)Z");

            IntPtr nativeName = JNIEnv.NewString(p0);
            try
            {
                JValue* args = stackalloc JValue[1];
                args[0] = new JValue(nativeName);

                bool result;
                // Dispatch follows the same exact-type check as Subscribe.
                if (GetType() == ThresholdType)
                    result = JNIEnv.CallBooleanMethod(Handle, id_unsubscribe_Ljava_lang_String_, args);
                else
                    result = JNIEnv.CallNonvirtualBooleanMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "unsubscribe", "(Ljava/lang/String;)Z"), args);
                return result;
            }
            finally
            {
                // The argument local reference is released here so that repeated calls do not
                // build up local references.
                JNIEnv.DeleteLocalRef(nativeName);
            }
        }
    }
}
