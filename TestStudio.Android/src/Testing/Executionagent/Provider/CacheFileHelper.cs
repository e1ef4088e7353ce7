/*
 * Exposes a Java helper class and its nested enum to C# through JNI, so managed code can call the
 * Java static methods `read` and `write`. Every call follows the same path: resolve and cache a
 * method or field ID against the class handle, pack the arguments into a stack-allocated JValue
 * array, invoke the static Java member, and convert the returned local reference into a managed
 * string, wrapper or array. `Read` takes a ContentResolver and a CacheId and returns a string,
 * while `Write` sends a string for a CacheId. CacheId values come from the static properties,
 * `FromInt`, `ValueOf` or `Values` and are passed back into `Read` and `Write`.
 */
using System;
using Android.Runtime;

#pragma warning disable 1591

namespace Com.Telerik.Testing.Executionagent.Provider {

	/// <summary>
	/// Setting DoNotGenerateAcw=true binds this type to a Java class that already exists rather
	/// than generating a callable wrapper, so that class must be present at runtime.
	/// </summary>
	[global::Android.Runtime.Register ("com/telerik/testing/executionagent/provider/CacheFileHelper", DoNotGenerateAcw=true)]
	public sealed class CacheFileHelper : global::Java.Lang.Object {


		/// <summary>
		/// Starts as zero. FindClass fills it through the ref argument on the first lookup, and
		/// later lookups reuse it.
		/// </summary>
		internal static IntPtr java_class_handle;
		/// <summary>
		/// Every method ID lookup and static call in the outer class uses this as the target class.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telerik/testing/executionagent/provider/CacheFileHelper", ref java_class_handle);
			}
		}

		/// <summary>
		/// Tells the Java.Lang.Object base which Java class this wrapper stands for.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (CacheFileHelper); }
		}

		/// <summary>
		/// The runtime uses this constructor to wrap an existing Java reference. `transfer` says
		/// whether the wrapper takes over, copies or leaves that handle.
		/// </summary>
		internal CacheFileHelper (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Holds the cached JNI method ID for `read`. It stays zero until the first call to Read.
		/// </summary>
		static IntPtr id_read_Landroid_content_ContentResolver_Lcom_telerik_testing_executionagent_provider_CacheFileHelper_CacheId_;
		[global::Android.Runtime.Register ("read", "(Landroid/content/ContentResolver;Lcom/telerik/testing/executionagent/provider/CacheFileHelper$CacheId;)Ljava/lang/String;", "")]
		public unsafe static string Read (global::Android.Content.ContentResolver p0, global::Com.Telerik.Testing.Executionagent.Provider.CacheFileHelper.CacheId p1)
		{
			// The lookup is lazy and runs only once. The signature string must match the Java
			// method exactly, or GetStaticMethodID fails.
			if (id_read_Landroid_content_ContentResolver_Lcom_telerik_testing_executionagent_provider_CacheFileHelper_CacheId_ == IntPtr.Zero)
				id_read_Landroid_content_ContentResolver_Lcom_telerik_testing_executionagent_provider_CacheFileHelper_CacheId_ = JNIEnv.GetStaticMethodID (class_ref, "read", "(Landroid/content/ContentResolver;Lcom/telerik/testing/executionagent/provider/CacheFileHelper$CacheId;)Ljava/lang/String;");
			// The stack-allocated argument block needs no cleanup and is released when the method
			// returns.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			// TransferLocalRef lets GetString release the Java local reference after it builds the
			// managed string.
			string __ret = global::Android.Runtime.JNIEnv.GetString (JNIEnv.CallStaticObjectMethod  (class_ref, id_read_Landroid_content_ContentResolver_Lcom_telerik_testing_executionagent_provider_CacheFileHelper_CacheId_, __args), JniHandleOwnership.TransferLocalRef);
			// Only raw handles were placed in the JValues, so these KeepAlive calls stop the
			// managed wrappers from being collected before the Java call completes.
			GC.KeepAlive (p0);
			GC.KeepAlive (p1);
			return __ret;
		}

		static IntPtr id_write_Landroid_content_ContentResolver_Ljava_lang_String_Lcom_telerik_testing_executionagent_provider_CacheFileHelper_CacheId_;
		[global::Android.Runtime.Register ("write", "(Landroid/content/ContentResolver;Ljava/lang/String;Lcom/telerik/testing/executionagent/provider/CacheFileHelper$CacheId;)V", "")]
		public unsafe static void Write (global::Android.Content.ContentResolver p0, string p1, global::Com.Telerik.Testing.Executionagent.Provider.CacheFileHelper.CacheId p2)
		{
			if (id_write_Landroid_content_ContentResolver_Ljava_lang_String_Lcom_telerik_testing_executionagent_provider_CacheFileHelper_CacheId_ == IntPtr.Zero)
				id_write_Landroid_content_ContentResolver_Ljava_lang_String_Lcom_telerik_testing_executionagent_provider_CacheFileHelper_CacheId_ = JNIEnv.GetStaticMethodID (class_ref, "write", "(Landroid/content/ContentResolver;Ljava/lang/String;Lcom/telerik/testing/executionagent/provider/CacheFileHelper$CacheId;)V");
			// NewString creates a Java local reference that this method owns.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				JValue* __args = stackalloc JValue [3];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (native_p1);
				__args [2] = new JValue (p2);
				JNIEnv.CallStaticVoidMethod  (class_ref, id_write_Landroid_content_ContentResolver_Ljava_lang_String_Lcom_telerik_testing_executionagent_provider_CacheFileHelper_CacheId_, __args);
			} finally {
				// Runs in finally, so the string's local reference is freed even if the Java call
				// throws. Without it, repeated writes would pile up local references.
				JNIEnv.DeleteLocalRef (native_p1);
				GC.KeepAlive (p0);
				GC.KeepAlive (p2);
			}
		}

		/// <summary>
		/// Binds the Java enum nested inside the outer class, named with `$`. Each constant is
		/// reached through a static field on that nested class.
		/// </summary>
		[global::Android.Runtime.Register ("com/telerik/testing/executionagent/provider/CacheFileHelper$CacheId", DoNotGenerateAcw=true)]
		public sealed class CacheId : global::Java.Lang.Enum {

			/// <summary>
			/// Holds the cached field ID for the DEFAULT constant, resolved on first access.
			/// </summary>
			static IntPtr DEFAULT_jfieldId;

			[global::Android.Runtime.Register ("DEFAULT")]
			public static global::Com.Telerik.Testing.Executionagent.Provider.CacheFileHelper.CacheId Default {
				get {
					// Inside this nested class, `class_ref` refers to CacheId's own handle and not
					// the outer one, so the field lookup resolves against the enum class.
					if (DEFAULT_jfieldId == IntPtr.Zero)
						DEFAULT_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "DEFAULT", "Lcom/telerik/testing/executionagent/provider/CacheFileHelper$CacheId;");
					// The static field is fetched again on every read, and GetObject wraps the
					// returned local reference as a CacheId.
					return global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Executionagent.Provider.CacheFileHelper.CacheId> (JNIEnv.GetStaticObjectField (class_ref, DEFAULT_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Holds the cached field ID for IMAGE. It follows the same lazy pattern as DEFAULT.
			/// </summary>
			static IntPtr IMAGE_jfieldId;

			[global::Android.Runtime.Register ("IMAGE")]
			public static global::Com.Telerik.Testing.Executionagent.Provider.CacheFileHelper.CacheId Image {
				get {
					if (IMAGE_jfieldId == IntPtr.Zero)
						IMAGE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "IMAGE", "Lcom/telerik/testing/executionagent/provider/CacheFileHelper$CacheId;");
					return global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Executionagent.Provider.CacheFileHelper.CacheId> (JNIEnv.GetStaticObjectField (class_ref, IMAGE_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Holds the cached field ID for RECORDING, resolved on first access.
			/// </summary>
			static IntPtr RECORDING_jfieldId;

			[global::Android.Runtime.Register ("RECORDING")]
			public static global::Com.Telerik.Testing.Executionagent.Provider.CacheFileHelper.CacheId Recording {
				get {
					if (RECORDING_jfieldId == IntPtr.Zero)
						RECORDING_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "RECORDING", "Lcom/telerik/testing/executionagent/provider/CacheFileHelper$CacheId;");
					return global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Executionagent.Provider.CacheFileHelper.CacheId> (JNIEnv.GetStaticObjectField (class_ref, RECORDING_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Holds the cached field ID for RESULT, resolved on first access.
			/// </summary>
			static IntPtr RESULT_jfieldId;

			[global::Android.Runtime.Register ("RESULT")]
			public static global::Com.Telerik.Testing.Executionagent.Provider.CacheFileHelper.CacheId Result {
				get {
					if (RESULT_jfieldId == IntPtr.Zero)
						RESULT_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "RESULT", "Lcom/telerik/testing/executionagent/provider/CacheFileHelper$CacheId;");
					return global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Executionagent.Provider.CacheFileHelper.CacheId> (JNIEnv.GetStaticObjectField (class_ref, RESULT_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}


			/// <summary>
			/// This handle is separate from the outer class's handle and caches the lookup of the
			/// nested enum class.
			/// </summary>
			internal static IntPtr java_class_handle;
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/telerik/testing/executionagent/provider/CacheFileHelper$CacheId", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CacheId); }
			}

			internal CacheId (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Cached method ID for `fromInt`, which converts an integer code into a CacheId on the
			/// Java side.
			/// </summary>
			static IntPtr id_fromInt_I;
			[global::Android.Runtime.Register ("fromInt", "(I)Lcom/telerik/testing/executionagent/provider/CacheFileHelper$CacheId;", "")]
			public unsafe static global::Com.Telerik.Testing.Executionagent.Provider.CacheFileHelper.CacheId FromInt (int p0)
			{
				if (id_fromInt_I == IntPtr.Zero)
					id_fromInt_I = JNIEnv.GetStaticMethodID (class_ref, "fromInt", "(I)Lcom/telerik/testing/executionagent/provider/CacheFileHelper$CacheId;");
				// The argument is a plain int, so no wrapper has to be kept alive after the call.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				global::Com.Telerik.Testing.Executionagent.Provider.CacheFileHelper.CacheId __ret = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Executionagent.Provider.CacheFileHelper.CacheId> (JNIEnv.CallStaticObjectMethod  (class_ref, id_fromInt_I, __args), JniHandleOwnership.TransferLocalRef);

				return __ret;
			}

			/// <summary>
			/// Cached method ID for `toInt`, the reverse of FromInt, which returns the integer code
			/// the Java side assigns to a constant.
			/// </summary>
			static IntPtr id_toInt_Lcom_telerik_testing_executionagent_provider_CacheFileHelper_CacheId_;
			[global::Android.Runtime.Register ("toInt", "(Lcom/telerik/testing/executionagent/provider/CacheFileHelper$CacheId;)I", "")]
			public unsafe static int ToInt (global::Com.Telerik.Testing.Executionagent.Provider.CacheFileHelper.CacheId p0)
			{
				if (id_toInt_Lcom_telerik_testing_executionagent_provider_CacheFileHelper_CacheId_ == IntPtr.Zero)
					id_toInt_Lcom_telerik_testing_executionagent_provider_CacheFileHelper_CacheId_ = JNIEnv.GetStaticMethodID (class_ref, "toInt", "(Lcom/telerik/testing/executionagent/provider/CacheFileHelper$CacheId;)I");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				int __ret = JNIEnv.CallStaticIntMethod  (class_ref, id_toInt_Lcom_telerik_testing_executionagent_provider_CacheFileHelper_CacheId_, __args);
				// Keeps the CacheId wrapper alive until the Java call has read its handle.
				GC.KeepAlive (p0);
				return __ret;
			}

			/// <summary>
			/// Cached method ID for the enum's `valueOf`. A standard Java enum `valueOf` throws
			/// when no constant has the given name.
			/// </summary>
			static IntPtr id_valueOf_Ljava_lang_String_;
			[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/telerik/testing/executionagent/provider/CacheFileHelper$CacheId;", "")]
			public unsafe static global::Com.Telerik.Testing.Executionagent.Provider.CacheFileHelper.CacheId ValueOf (string p0)
			{
				if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
					id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/telerik/testing/executionagent/provider/CacheFileHelper$CacheId;");
				// The temporary Java string is deleted in finally, even when `valueOf` throws.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				try {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_p0);
					global::Com.Telerik.Testing.Executionagent.Provider.CacheFileHelper.CacheId __ret = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Executionagent.Provider.CacheFileHelper.CacheId> (JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
					return __ret;
				} finally {
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			/// <summary>
			/// Cached method ID for `values`, which returns the enum's constants in declaration
			/// order.
			/// </summary>
			static IntPtr id_values;
			[global::Android.Runtime.Register ("values", "()[Lcom/telerik/testing/executionagent/provider/CacheFileHelper$CacheId;", "")]
			public static global::Com.Telerik.Testing.Executionagent.Provider.CacheFileHelper.CacheId[] Values ()
			{
				if (id_values == IntPtr.Zero)
					id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/telerik/testing/executionagent/provider/CacheFileHelper$CacheId;");
				// GetArray converts the returned Java array into a managed CacheId[] and releases
				// the local reference because of TransferLocalRef.
				return (global::Com.Telerik.Testing.Executionagent.Provider.CacheFileHelper.CacheId[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (global::Com.Telerik.Testing.Executionagent.Provider.CacheFileHelper.CacheId));
			}

		}

	}
}
#pragma warning restore 1591
