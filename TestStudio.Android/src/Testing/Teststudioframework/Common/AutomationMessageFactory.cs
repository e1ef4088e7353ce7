/*
 * Lets C# code call two Java types through JNI. AutomationMessageFactory wraps three static Java
 * methods that return JSONObject or AutomationMessage objects; each one looks up its method ID
 * once, turns any string argument into a temporary Java string, calls the method and wraps the
 * returned reference as a managed object. IJSONCodingInvoker wraps any Java object that implements
 * JSONCoding. Its constructor first checks the object against the interface class, then keeps a
 * global reference to the object's runtime class, and each method call is looked up on that class.
 * The n_ callbacks carry calls the other way, from Java into a managed IJSONCoding implementation.
 */
using System;
using Android.Runtime;
using Com.Telerik.Testing.Teststudioframework.Common;

namespace Com.Telerik.Testing.Teststudioframework.Common
{
    [global::Android.Runtime.Register ("com/telerik/testing/teststudioframework/common/AutomationMessageFactory", DoNotGenerateAcw = true)]
    public class AutomationMessageFactory : global::Java.Lang.Object
    {
        /// <summary>
        /// Filled by FindClass on the first read of class_ref; it is passed by ref, so later reads
        /// reuse the handle already found.
        /// </summary>
        internal static IntPtr java_class_handle;
        internal static IntPtr class_ref {
            get {
                return JNIEnv.FindClass ("com/telerik/testing/teststudioframework/common/AutomationMessageFactory", ref java_class_handle);
            }
        }

        protected override IntPtr ThresholdClass {
            get { return class_ref; }
        }

        protected override global::System.Type ThresholdType {
            get { return typeof (AutomationMessageFactory); }
        }

        /// <summary>
        /// Wraps a Java object that already exists; whether this wrapper owns the handle depends on
        /// transfer.
        /// </summary>
        protected AutomationMessageFactory (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        static IntPtr id_ctor;
        [global::Android.Runtime.Register (".ctor", "()V", "")]
        public unsafe AutomationMessageFactory () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A handle that is already set means the Java peer exists, so no second Java object is
            // created.
            if (Handle != IntPtr.Zero)
                return;

            // A managed subclass needs its own Java peer, so it is built from the subclass type
            // and the "()V" signature rather than from this class's cached constructor ID.
            if (GetType () != typeof (AutomationMessageFactory)) {
                SetHandle (
                        global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "()V"),
                        JniHandleOwnership.TransferLocalRef);
                global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
                return;
            }

            // The constructor ID is looked up only on the first construction and is then reused
            // from the static field.
            if (id_ctor == IntPtr.Zero)
                id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
            // TransferLocalRef hands the new local reference to this wrapper, which then owns it.
            SetHandle (
                    global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor),
                    JniHandleOwnership.TransferLocalRef);

            global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
        }

        static IntPtr id_failurePayload_Ljava_lang_String_;
        [global::Android.Runtime.Register ("failurePayload", "(Ljava/lang/String;)Lorg/json/JSONObject;", "")]
        public static unsafe global::Org.Json.JSONObject FailurePayload (string p0)
        {
            // The static method ID is resolved once per process and cached; every later call skips
            // the lookup.
            if (id_failurePayload_Ljava_lang_String_ == IntPtr.Zero)
                id_failurePayload_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "failurePayload", "(Ljava/lang/String;)Lorg/json/JSONObject;");
            // NewString creates a Java local reference, and the finally block deletes it whether
            // the call returns or throws.
            IntPtr native_p0 = JNIEnv.NewString (p0);
            try {
                JValue* __args = stackalloc JValue [1];
                __args [0] = new JValue (native_p0);
                var __rm = global::Android.Runtime.JNIEnv.CallStaticObjectMethod  (class_ref, id_failurePayload_Ljava_lang_String_, __args);
                // TransferLocalRef gives the returned reference to the new managed wrapper, so the
                // caller does not free it.
                return global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (__rm, JniHandleOwnership.TransferLocalRef);
            } finally {
                JNIEnv.DeleteLocalRef (native_p0);
            }
        }

        static IntPtr id_messageWithJSONString_Ljava_lang_String_;
        [global::Android.Runtime.Register ("messageWithJSONString", "(Ljava/lang/String;)Lcom/telerik/testing/teststudioframework/common/AutomationMessage;", "")]
        public static unsafe global::Com.Telerik.Testing.Teststudioframework.Common.AutomationMessage MessageWithJSONString (string p0)
        {
            // Uses the same cached-ID pattern as FailurePayload, but the Java result is wrapped as
            // an AutomationMessage.
            if (id_messageWithJSONString_Ljava_lang_String_ == IntPtr.Zero)
                id_messageWithJSONString_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "messageWithJSONString", "(Ljava/lang/String;)Lcom/telerik/testing/teststudioframework/common/AutomationMessage;");
            IntPtr native_p0 = JNIEnv.NewString (p0);
            try {
                JValue* __args = stackalloc JValue [1];
                __args [0] = new JValue (native_p0);
                var __rm = global::Android.Runtime.JNIEnv.CallStaticObjectMethod  (class_ref, id_messageWithJSONString_Ljava_lang_String_, __args);
                return global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Teststudioframework.Common.AutomationMessage> (__rm, JniHandleOwnership.TransferLocalRef);
            } finally {
                JNIEnv.DeleteLocalRef (native_p0);
            }
        }

        static IntPtr id_successPayload;
        [global::Android.Runtime.Register ("successPayload", "()Lorg/json/JSONObject;", "")]
        public static unsafe global::Org.Json.JSONObject SuccessPayload ()
        {
            if (id_successPayload == IntPtr.Zero)
                id_successPayload = JNIEnv.GetStaticMethodID (class_ref, "successPayload", "()Lorg/json/JSONObject;");
            // With no arguments there is no argument array to build and no temporary string to
            // delete.
            var __rm = global::Android.Runtime.JNIEnv.CallStaticObjectMethod  (class_ref, id_successPayload);
            return global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (__rm, JniHandleOwnership.TransferLocalRef);
        }

    }
}

namespace Com.Telerik.Testing.Serialization {
	[Register ("com/telerik/testing/serialization/JSONCoding", DoNotGenerateAcw = true)]
	internal class IJSONCodingInvoker : global::Java.Lang.Object, IJSONCoding {
		/// <summary>
		/// A per-instance global reference to the wrapped object's runtime class; method IDs are
		/// looked up on it, and Dispose releases it.
		/// </summary>
		IntPtr class_ref;

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IJSONCodingInvoker); }
		}

		/// <summary>
		/// Goes through the shared object lookup, so a handle that already has a managed peer can
		/// come back as that peer rather than as a new invoker.
		/// </summary>
		public static IJSONCoding GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IJSONCoding> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Validate runs inside the base constructor call, so a handle of the wrong type throws
			// InvalidCastException before this wrapper ever takes it over.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.telerik.testing.serialization.JSONCoding"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Setting the field to zero after deleting it means a second Dispose does not delete
			// the same global reference again.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

	public IJSONCodingInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference. It is promoted to a global one so it stays
			// valid after this call, and the local copy is deleted at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_encodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_;
		/// <summary>
		/// This field is per instance, not static, because the ID is resolved against this
		/// instance's class_ref.
		/// </summary>
		IntPtr id_encodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_;
#pragma warning disable 0169
		/// <summary>
		/// Creates the delegate that wraps n_EncodeWithJsonCoder on the first request and returns
		/// the same cached delegate after that.
		/// </summary>
		static Delegate GetEncodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_Handler ()
		{
			if (cb_encodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_ == null)
				cb_encodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_EncodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_);
			return cb_encodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_;
		}

		/// <summary>
		/// Runs when Java calls into a managed implementation. DoNotTransfer leaves both references
		/// owned by the Java caller, and the call is forwarded to the managed EncodeWithJsonCoder.
		/// </summary>
		static void n_EncodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Testing.Serialization.IJSONCoding __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Serialization.IJSONCoding> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testing.Serialization.JSONCoder p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Serialization.JSONCoder> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.EncodeWithJsonCoder (p0);
		}
#pragma warning restore 0169

		public unsafe void EncodeWithJsonCoder (global::Com.Telerik.Testing.Serialization.JSONCoder p0)
		{
			// The lookup happens on the first call through this wrapper and is cached for its
			// later calls.
			if (id_encodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_ == IntPtr.Zero)
				id_encodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_ = JNIEnv.GetMethodID (class_ref, "encodeWithJsonCoder", "(Lcom/telerik/testing/serialization/JSONCoder;)V");
			JValue* __args = stackalloc JValue [1];
			// The cast to IJavaObject makes the JValue carry p0's Java handle.
			__args [0] = new JValue ((IJavaObject) p0);
			JNIEnv.CallVoidMethod  (Handle, id_encodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_, __args);
		}

		static Delegate cb_initWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_;
		IntPtr id_initWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_;
#pragma warning disable 0169
		static Delegate GetInitWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_Handler ()
		{
			if (cb_initWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_ == null)
				cb_initWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_InitWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_);
			return cb_initWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_;
		}

		/// <summary>
		/// Mirrors n_EncodeWithJsonCoder: it resolves the target and the argument without taking
		/// ownership, then calls the managed InitWithJsonCoder.
		/// </summary>
		static void n_InitWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Testing.Serialization.IJSONCoding __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Serialization.IJSONCoding> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testing.Serialization.JSONCoder p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Serialization.JSONCoder> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.InitWithJsonCoder (p0);
		}
#pragma warning restore 0169

		public unsafe void InitWithJsonCoder (global::Com.Telerik.Testing.Serialization.JSONCoder p0)
		{
			// Like EncodeWithJsonCoder, this ID is resolved once per wrapper against the runtime
			// class, not against the interface class.
			if (id_initWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_ == IntPtr.Zero)
				id_initWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_ = JNIEnv.GetMethodID (class_ref, "initWithJsonCoder", "(Lcom/telerik/testing/serialization/JSONCoder;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue ((IJavaObject) p0);
			JNIEnv.CallVoidMethod  (Handle, id_initWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_, __args);
		}

		/// <summary>
		/// A static reference to the JSONCoding interface class, which Validate uses for its
		/// instance check; it differs from the per-instance class_ref, which points to the object's
		/// concrete class.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/telerik/testing/serialization/JSONCoding");
	}
}
