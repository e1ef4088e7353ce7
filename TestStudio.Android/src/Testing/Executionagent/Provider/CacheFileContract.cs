/*
 * Makes a Java class's content-provider constants available to C#. The string constants are copied
 * in as C# consts. The four Uri fields are read through JNI each time they are accessed. Each Uri
 * getter looks up its Java field ID once and keeps it in a static IntPtr, then reads the field
 * from the class reference returned by class_ref. The parameterless constructor creates the
 * matching Java object, and it takes a separate path when a managed subclass is being built.
 */
using System;
using Android.Runtime;

namespace Com.Telerik.Testing.Executionagent.Provider {
	[global::Android.Runtime.RegisterAttribute ("com/telerik/testing/executionagent/provider/CacheFileContract", DoNotGenerateAcw=true)]
	public sealed class CacheFileContract : global::Java.Lang.Object {

		[global::Android.Runtime.RegisterAttribute ("CONTENT_AUTHORITY")]
		public const string ContentAuthority = (string) "com.telerik.testing.executionagent.provider";
		[global::Android.Runtime.RegisterAttribute ("CONTENT_TYPE_ITEM")]
		public const string ContentTypeItem = (string) "vnd.android.cursor.item/vnd.com.telerik.testing.executionagent.provider.cache";

		/// <summary>
		/// Holds the JNI field ID for CONTENT_URI_DEFAULT and stays zero until the first read of
		/// ContentUriDefault.
		/// </summary>
		static IntPtr CONTENT_URI_DEFAULT_jfieldId;

		// Metadata.xml XPath field reference: path="/package[@name='com.telerik.testing.executionagent.provider']/class[@name='CacheFileContract']/field[@name='CONTENT_URI_DEFAULT']"
		[global::Android.Runtime.RegisterAttribute ("CONTENT_URI_DEFAULT")]
		public static global::Android.Net.Uri ContentUriDefault {
			get {
				// The field ID is looked up only while the cached value is still zero, so every
				// later access skips GetStaticFieldID.
				if (CONTENT_URI_DEFAULT_jfieldId == IntPtr.Zero)
					CONTENT_URI_DEFAULT_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "CONTENT_URI_DEFAULT", "Landroid/net/Uri;");
				// GetStaticObjectField returns a local reference, and TransferLocalRef passes its
				// ownership to GetObject, so the getter does not release it itself.
				return global::Java.Lang.Object.GetObject<global::Android.Net.Uri> (JNIEnv.GetStaticObjectField (class_ref, CONTENT_URI_DEFAULT_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr CONTENT_URI_IMAGE_jfieldId;

		// Metadata.xml XPath field reference: path="/package[@name='com.telerik.testing.executionagent.provider']/class[@name='CacheFileContract']/field[@name='CONTENT_URI_IMAGE']"
		[global::Android.Runtime.RegisterAttribute ("CONTENT_URI_IMAGE")]
		public static global::Android.Net.Uri ContentUriImage {
			get {
				// Uses the same one-time field-ID lookup as ContentUriDefault, with its own cache
				// field.
				if (CONTENT_URI_IMAGE_jfieldId == IntPtr.Zero)
					CONTENT_URI_IMAGE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "CONTENT_URI_IMAGE", "Landroid/net/Uri;");
				return global::Java.Lang.Object.GetObject<global::Android.Net.Uri> (JNIEnv.GetStaticObjectField (class_ref, CONTENT_URI_IMAGE_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr CONTENT_URI_RECORDING_jfieldId;

		// Metadata.xml XPath field reference: path="/package[@name='com.telerik.testing.executionagent.provider']/class[@name='CacheFileContract']/field[@name='CONTENT_URI_RECORDING']"
		[global::Android.Runtime.RegisterAttribute ("CONTENT_URI_RECORDING")]
		public static global::Android.Net.Uri ContentUriRecording {
			get {
				// Uses the same one-time field-ID lookup as ContentUriDefault, with its own cache
				// field.
				if (CONTENT_URI_RECORDING_jfieldId == IntPtr.Zero)
					CONTENT_URI_RECORDING_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "CONTENT_URI_RECORDING", "Landroid/net/Uri;");
				return global::Java.Lang.Object.GetObject<global::Android.Net.Uri> (JNIEnv.GetStaticObjectField (class_ref, CONTENT_URI_RECORDING_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr CONTENT_URI_RESULT_jfieldId;

		// Metadata.xml XPath field reference: path="/package[@name='com.telerik.testing.executionagent.provider']/class[@name='CacheFileContract']/field[@name='CONTENT_URI_RESULT']"
		[global::Android.Runtime.RegisterAttribute ("CONTENT_URI_RESULT")]
		public static global::Android.Net.Uri ContentUriResult {
			get {
				// Uses the same one-time field-ID lookup as ContentUriDefault, with its own cache
				// field.
				if (CONTENT_URI_RESULT_jfieldId == IntPtr.Zero)
					CONTENT_URI_RESULT_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "CONTENT_URI_RESULT", "Landroid/net/Uri;");
				return global::Java.Lang.Object.GetObject<global::Android.Net.Uri> (JNIEnv.GetStaticObjectField (class_ref, CONTENT_URI_RESULT_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		[global::Android.Runtime.RegisterAttribute ("PATH_DEFAULT")]
		public const string PathDefault = (string) "cache/0";
		[global::Android.Runtime.RegisterAttribute ("PATH_IMAGE")]
		public const string PathImage = (string) "cache/image";
		[global::Android.Runtime.RegisterAttribute ("PATH_RECORDING")]
		public const string PathRecording = (string) "cache/recording";
		[global::Android.Runtime.RegisterAttribute ("PATH_RESULT")]
		public const string PathResult = (string) "cache/result";
		/// <summary>
		/// Filled in by FindClass through its ref parameter, so the Java class is resolved once and
		/// then reused.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				// Every Uri getter and the constructor get their class reference through this
				// property.
				return JNIEnv.FindClass ("com/telerik/testing/executionagent/provider/CacheFileContract", ref java_class_handle);
			}
		}

		/// <summary>
		/// Tells the Java.Lang.Object base which Java class this type is bound to.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (CacheFileContract); }
		}

		/// <summary>
		/// Wraps an existing Java object, and transfer decides whether this wrapper takes over the
		/// reference.
		/// </summary>
		internal CacheFileContract (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/package[@name='com.telerik.testing.executionagent.provider']/class[@name='CacheFileContract']/constructor[@name='CacheFileContract' and count(parameter)=0]"
		[global::Android.Runtime.RegisterAttribute (".ctor", "()V", "")]
		public CacheFileContract () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle that is already set means the Java object exists, so nothing more is
			// created.
			if (Handle != IntPtr.Zero)
				return;

			// For a managed subclass, the instance is created from the runtime type with the "()V"
			// signature, so the subclass's Java counterpart is built instead of this class.
			if (GetType () != typeof (CacheFileContract)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "()V", new JValue [0]),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "()V", new JValue [0]);
				return;
			}

			// Otherwise the Java constructor ID is resolved once and kept in id_ctor.
			if (id_ctor == IntPtr.Zero)
				id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor, new JValue [0]),
					JniHandleOwnership.TransferLocalRef);
			// Construction is finished only after SetHandle has attached the new reference to this
			// wrapper.
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor, new JValue [0]);
		}
	}
}
