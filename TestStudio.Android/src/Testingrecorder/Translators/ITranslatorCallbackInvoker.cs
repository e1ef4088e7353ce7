/*
 * Lets managed code call a Java object that implements the translator callback interface, and lets
 * Java call a managed implementation, through one method that records a JSON descriptor together
 * with a string. Setup follows the translation-manager wrapper: the concrete class is held by a
 * global reference from the constructor until Dispose, and the method ID is cached per instance.
 */
using System;
using System.Text;
using Android.Runtime;
using Org.Json;

namespace Com.Telerik.Testingrecorder.Translators
{
	[global::Android.Runtime.Register ("com/telerik/testingrecorder/translators/ITranslatorCallback", DoNotGenerateAcw=true)]
	internal class ITranslatorCallbackInvoker : global::Java.Lang.Object, ITranslatorCallback
	{
		/// <summary>
		/// Interface class, looked up at type initialization. Validate checks incoming handles
		/// against it.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/telerik/testingrecorder/translators/ITranslatorCallback");

		IntPtr class_ref;

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override Type ThresholdType {
			get { return typeof (ITranslatorCallbackInvoker); }
		}

		public static global::Com.Telerik.Testingrecorder.Translators.ITranslatorCallback GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingrecorder.Translators.ITranslatorCallback> (handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor, so an object that does not implement the interface
		/// throws InvalidCastException naming its real class.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.telerik.testingrecorder.translators.ITranslatorCallback"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public ITranslatorCallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// Promotes the class to a global reference that outlives this JNI frame, and then the
			// local reference is dropped.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_recordDescriptor_Lorg_json_JSONObject_Ljava_lang_String_;
		static Delegate GetRecordDescriptor_Lorg_json_JSONObject_Ljava_lang_String_Handler ()
		{
			if (cb_recordDescriptor_Lorg_json_JSONObject_Ljava_lang_String_ == null)
				cb_recordDescriptor_Lorg_json_JSONObject_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_RecordDescriptor_Lorg_json_JSONObject_Ljava_lang_String_);
			return cb_recordDescriptor_Lorg_json_JSONObject_Ljava_lang_String_;
		}

		static void n_RecordDescriptor_Lorg_json_JSONObject_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Telerik.Testingrecorder.Translators.ITranslatorCallback __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingrecorder.Translators.ITranslatorCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Org.Json.JSONObject p0 = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native_p0, JniHandleOwnership.DoNotTransfer);
			// The Java string is converted into a managed string, and the JNI frame keeps
			// ownership of its reference.
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.RecordDescriptor (p0, p1);
		}

		IntPtr id_recordDescriptor_Lorg_json_JSONObject_Ljava_lang_String_;
		public unsafe void RecordDescriptor (global::Org.Json.JSONObject p0, string p1)
		{
			if (id_recordDescriptor_Lorg_json_JSONObject_Ljava_lang_String_ == IntPtr.Zero)
				id_recordDescriptor_Lorg_json_JSONObject_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "recordDescriptor", "(Lorg/json/JSONObject;Ljava/lang/String;)V");
			// NewString returns a local reference that has to be released by hand. It is deleted
			// right after the call, so repeated recording does not fill the local reference table.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			JValue* __args = stackalloc JValue [2];
			// Arguments are stored in the Java method's order: the JSON object first, then the
			// string.
			__args [0] = new JValue (p0);
			__args [1] = new JValue (native_p1);
			JNIEnv.CallVoidMethod (Handle, id_recordDescriptor_Lorg_json_JSONObject_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_p1);
		}

	}
}
