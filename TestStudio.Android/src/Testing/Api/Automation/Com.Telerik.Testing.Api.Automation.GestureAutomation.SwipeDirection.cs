/*
 * Exposes the Java enum GestureAutomation.SwipeDirection to managed code as a sealed class that
 * derives from Java.Lang.Enum. Its four constants, Down, Left, Right and Up, are static
 * properties. Each property reads its Java static field through JNI and wraps the result. The enum
 * class handle and each field or method ID are looked up on first use and cached in static fields,
 * and ValueOf and Values call the enum's static methods of the same names.
 */
using System;
using Android.Runtime;

namespace Com.Telerik.Testing.Api.Automation {

	[global::Android.Runtime.Register("com/telerik/testing/api/automation/GestureAutomation$SwipeDirection", DoNotGenerateAcw=true)]
	public sealed class GestureAutomationSwipeDirection : global::Java.Lang.Enum {

		/// <summary>
		/// Caches the JNI field ID for the Down constant; it stays zero until the property is first
		/// read.
		/// </summary>
		static IntPtr Down_jfieldId;

		[global::Android.Runtime.Register ("Down")]
		public static global::Com.Telerik.Testing.Api.Automation.GestureAutomationSwipeDirection Down {
			get {
				if (Down_jfieldId == IntPtr.Zero)
					Down_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Down", "Lcom/telerik/testing/api/automation/GestureAutomation$SwipeDirection;");
				// The field ID is cached, but the field itself is read on every access, and the
				// local reference the read returns is owned by the new wrapper.
				return global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Automation.GestureAutomationSwipeDirection>  (JNIEnv.GetStaticObjectField (class_ref, Down_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr Left_jfieldId;

		[global::Android.Runtime.Register ("Left")]
		public static global::Com.Telerik.Testing.Api.Automation.GestureAutomationSwipeDirection Left {
			get {
				if (Left_jfieldId == IntPtr.Zero)
					Left_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Left", "Lcom/telerik/testing/api/automation/GestureAutomation$SwipeDirection;");
				// Left follows the same pattern as Down: the field ID is looked up once and the
				// field is read again on each access.
				return global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Automation.GestureAutomationSwipeDirection>  (JNIEnv.GetStaticObjectField (class_ref, Left_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr Right_jfieldId;

		[global::Android.Runtime.Register ("Right")]
		public static global::Com.Telerik.Testing.Api.Automation.GestureAutomationSwipeDirection Right {
			get {
				if (Right_jfieldId == IntPtr.Zero)
					Right_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Right", "Lcom/telerik/testing/api/automation/GestureAutomation$SwipeDirection;");
				// Right follows the same pattern: a cached field ID and a fresh field read on each
				// access.
				return global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Automation.GestureAutomationSwipeDirection>  (JNIEnv.GetStaticObjectField (class_ref, Right_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr Up_jfieldId;

		[global::Android.Runtime.Register ("Up")]
		public static global::Com.Telerik.Testing.Api.Automation.GestureAutomationSwipeDirection Up {
			get {
				if (Up_jfieldId == IntPtr.Zero)
					Up_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Up", "Lcom/telerik/testing/api/automation/GestureAutomation$SwipeDirection;");
				// Up follows the same pattern: a cached field ID and a fresh field read on each
				// access.
				return global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Automation.GestureAutomationSwipeDirection>  (JNIEnv.GetStaticObjectField (class_ref, Up_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				// The class lookup stores its handle in java_class_handle, so calls after the
				// first reuse the stored handle instead of searching again.
				return JNIEnv.FindClass ("com/telerik/testing/api/automation/GestureAutomation$SwipeDirection", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (GestureAutomationSwipeDirection); }
		}

		/// <summary>
		/// Internal, so wrappers are made only from Java references; the transfer mode tells the
		/// base whether the handle is now owned by this wrapper.
		/// </summary>
		internal GestureAutomationSwipeDirection (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}


		static IntPtr id_valueOf_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api.automation']/class[@name='GestureAutomation.SwipeDirection']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/telerik/testing/api/automation/GestureAutomation$SwipeDirection;", "")]
		public static unsafe global::Com.Telerik.Testing.Api.Automation.GestureAutomationSwipeDirection ValueOf (string p0)
		{
			// Looked up as a static method because valueOf belongs to the enum class, not to any
			// instance.
			if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
				id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/telerik/testing/api/automation/GestureAutomation$SwipeDirection;");
			// The managed string is copied into a new Java string whose local reference must be
			// freed, which is why the call is wrapped in try/finally.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				return global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Automation.GestureAutomationSwipeDirection> (JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
			} finally {
				// Frees the Java string even if valueOf throws; Java's enum valueOf throws
				// IllegalArgumentException for a name that matches no constant, such as
				// "Diagonal".
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		static IntPtr id_values;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api.automation']/class[@name='GestureAutomation.SwipeDirection']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/telerik/testing/api/automation/GestureAutomation$SwipeDirection;", "")]
		public static unsafe global::Com.Telerik.Testing.Api.Automation.GestureAutomationSwipeDirection[] Values ()
		{
			// Cached like the other IDs, so the static values method is looked up only on the
			// first call.
			if (id_values == IntPtr.Zero)
				id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/telerik/testing/api/automation/GestureAutomation$SwipeDirection;");
			// The Java array is converted into a managed array of wrappers in declaration order;
			// Java's values() returns a new array on each call, so changes to the result do not
			// affect later calls.
			return (global::Com.Telerik.Testing.Api.Automation.GestureAutomationSwipeDirection[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (global::Com.Telerik.Testing.Api.Automation.GestureAutomationSwipeDirection));
		}

	}
}
