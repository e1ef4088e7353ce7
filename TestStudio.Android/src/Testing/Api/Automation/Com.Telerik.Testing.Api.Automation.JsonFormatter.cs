/*
 * Wraps two Java types so managed code can use them through JNI. The first is an invoker that
 * forwards one object-to-object formatting call to any Java object implementing the formatter
 * interface. The second is a class whose properties read and write the fields of a Java
 * motion-event record in place. The invoker checks the handle's Java type before taking it, keeps
 * a global reference to the object's concrete class for method lookups, and caches the method ID
 * on first use. The record class resolves its Java class once through a static handle and caches
 * each field ID statically, so each property access is a direct JNI get or set on the wrapped
 * instance.
 */
using System;
using Android.Runtime;

namespace Com.Telerik.Testing.Api.Automation {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telerik.testing.api.automation']/interface[@name='JsonFormatter']"
	[Register ("com/telerik/testing/api/automation/JsonFormatter", DoNotGenerateAcw=true)]
	internal class IJsonFormatterInvoker : Java.Lang.Object, IJsonFormatter {
		/// <summary>
		/// Global reference to the runtime class of the wrapped object, not the interface class;
		/// the method ID is looked up on it. It stays valid until Dispose releases it.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Interface class, resolved once when the type initializes; used only by Validate to
		/// type-check incoming handles.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/telerik/testing/api/automation/JsonFormatter");

		public static new IJsonFormatter GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return Java.Lang.Object.GetObject<IJsonFormatter> (handle, transfer);
		}

		/// <summary>
		/// Runs inside the constructor's base call, so a handle of the wrong Java type throws
		/// InvalidCastException, naming its actual class, before the base wrapper takes ownership
		/// of it.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.telerik.testing.api.automation.JsonFormatter"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// The zero check plus the reset below make a repeated Dispose skip the delete instead
			// of releasing the same global reference twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// Per-instance cache of the JNI method ID; zero means not yet looked up, and
		/// PrimitiveFieldsToJson fills it on its first call.
		/// </summary>
		IntPtr id_primitiveFieldsToJson_Ljava_lang_Object_;

		public IJsonFormatterInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference, valid only in the current native frame, so
			// it is promoted to a global one and the local one is freed at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (((Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_primitiveFieldsToJson_Ljava_lang_Object_;
#pragma warning disable 0169
		/// <summary>
		/// Builds the JNI-callable delegate around n_PrimitiveFieldsToJson_Ljava_lang_Object_ on
		/// the first request and returns the same delegate afterwards.
		/// </summary>
		static Delegate GetPrimitiveFieldsToJson_Ljava_lang_Object_Handler ()
		{
			if (cb_primitiveFieldsToJson_Ljava_lang_Object_ == null)
				cb_primitiveFieldsToJson_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_PrimitiveFieldsToJson_Ljava_lang_Object_);
			return cb_primitiveFieldsToJson_Ljava_lang_Object_;
		}

		/// <summary>
		/// Entry point when Java calls the method on a managed implementation. Both incoming
		/// references still belong to the Java caller, hence DoNotTransfer. The managed result goes
		/// back as a new local reference for Java to own.
		/// </summary>
		static IntPtr n_PrimitiveFieldsToJson_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Testing.Api.Automation.IJsonFormatter __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Automation.IJsonFormatter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Object p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.PrimitiveFieldsToJson (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// Gives the Java.Lang.Object base the concrete class held in class_ref as this wrapper's
		/// Java class.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override Type ThresholdType {
			get { return typeof (IJsonFormatterInvoker); }
		}

		/// <summary>
		/// Calls the Java method with signature (Object)Object. One argument slot is
		/// stack-allocated, and the returned local reference is transferred to the result wrapper,
		/// so it is released along with that wrapper.
		/// </summary>
		public unsafe global::Java.Lang.Object PrimitiveFieldsToJson (global::Java.Lang.Object p0)
		{
			if (id_primitiveFieldsToJson_Ljava_lang_Object_ == IntPtr.Zero)
				id_primitiveFieldsToJson_Ljava_lang_Object_ = JNIEnv.GetMethodID (class_ref, "primitiveFieldsToJson", "(Ljava/lang/Object;)Ljava/lang/Object;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (JNIEnv.CallObjectMethod (Handle, id_primitiveFieldsToJson_Ljava_lang_Object_, __args), JniHandleOwnership.TransferLocalRef);
		}

	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.telerik.testing.api.automation']/class[@name='MotionEventAutomation.EventData']"
	[global::Android.Runtime.Register ("com/telerik/testing/api/automation/MotionEventAutomation$EventData", DoNotGenerateAcw=true)]
	public class MotionEventAutomationEventData : global::Java.Lang.Object {
		// Metadata.xml XPath field reference: path="/api/package[@name='com.telerik.testing.api.automation']/class[@name='MotionEventAutomation.EventData']/field[@name='action']"
		[global::Android.Runtime.Register ("action")]
		public int Action {
			get {
				// The field ID is resolved on first access with JNI descriptor "I" (Java int) and
				// cached in a static, because field IDs belong to the class and are shared by
				// every instance.
				if (action_jfieldId == IntPtr.Zero)
					action_jfieldId = JNIEnv.GetFieldID (class_ref, "action", "I");
				return JNIEnv.GetIntField (Handle, action_jfieldId);
			}
			set {
				if (action_jfieldId == IntPtr.Zero)
					action_jfieldId = JNIEnv.GetFieldID (class_ref, "action", "I");
				try {
					 JNIEnv.SetField (Handle, action_jfieldId, value);
				} finally {
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telerik.testing.api.automation']/class[@name='MotionEventAutomation.EventData']/field[@name='delay']"
		[global::Android.Runtime.Register ("delay")]
		public int Delay {
			get {
				if (delay_jfieldId == IntPtr.Zero)
					delay_jfieldId = JNIEnv.GetFieldID (class_ref, "delay", "I");
				return JNIEnv.GetIntField (Handle, delay_jfieldId);
			}
			set {
				if (delay_jfieldId == IntPtr.Zero)
					delay_jfieldId = JNIEnv.GetFieldID (class_ref, "delay", "I");
				try {
					 JNIEnv.SetField (Handle, delay_jfieldId, value);
				} finally {
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telerik.testing.api.automation']/class[@name='MotionEventAutomation.EventData']/field[@name='downTime']"
		[global::Android.Runtime.Register ("downTime")]
		public long DownTime {
			get {
				// "J" is the JNI descriptor for a Java long, which matches the 64-bit C# long this
				// property uses.
				if (downTime_jfieldId == IntPtr.Zero)
					downTime_jfieldId = JNIEnv.GetFieldID (class_ref, "downTime", "J");
				return JNIEnv.GetLongField (Handle, downTime_jfieldId);
			}
			set {
				if (downTime_jfieldId == IntPtr.Zero)
					downTime_jfieldId = JNIEnv.GetFieldID (class_ref, "downTime", "J");
				try {
					 JNIEnv.SetField (Handle, downTime_jfieldId, value);
				} finally {
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telerik.testing.api.automation']/class[@name='MotionEventAutomation.EventData']/field[@name='pointerCoords']"
		[global::Android.Runtime.Register ("pointerCoords")]
		public global::System.Collections.Generic.IList<global::Android.Views.MotionEvent.PointerCoords> PointerCoords {
			get {
				// "[Landroid/view/MotionEvent$PointerCoords;" names an array of PointerCoords; the
				// local reference from GetObjectField is handed to the returned list with
				// TransferLocalRef.
				if (pointerCoords_jfieldId == IntPtr.Zero)
					pointerCoords_jfieldId = JNIEnv.GetFieldID (class_ref, "pointerCoords", "[Landroid/view/MotionEvent$PointerCoords;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, pointerCoords_jfieldId);
				return global::Android.Runtime.JavaArray<global::Android.Views.MotionEvent.PointerCoords>.FromJniHandle (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (pointerCoords_jfieldId == IntPtr.Zero)
					pointerCoords_jfieldId = JNIEnv.GetFieldID (class_ref, "pointerCoords", "[Landroid/view/MotionEvent$PointerCoords;");
				// Builds a local Java array from value and stores it in the field. The finally
				// block deletes that local reference whether or not SetField throws, because the
				// field keeps its own reference to the array.
				IntPtr native_value = global::Android.Runtime.JavaArray<global::Android.Views.MotionEvent.PointerCoords>.ToLocalJniHandle (value);
				try {
					 JNIEnv.SetField (Handle, pointerCoords_jfieldId, native_value);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telerik.testing.api.automation']/class[@name='MotionEventAutomation.EventData']/field[@name='pointerCount']"
		[global::Android.Runtime.Register ("pointerCount")]
		public int PointerCount {
			get {
				if (pointerCount_jfieldId == IntPtr.Zero)
					pointerCount_jfieldId = JNIEnv.GetFieldID (class_ref, "pointerCount", "I");
				return JNIEnv.GetIntField (Handle, pointerCount_jfieldId);
			}
			set {
				if (pointerCount_jfieldId == IntPtr.Zero)
					pointerCount_jfieldId = JNIEnv.GetFieldID (class_ref, "pointerCount", "I");
				try {
					 JNIEnv.SetField (Handle, pointerCount_jfieldId, value);
				} finally {
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telerik.testing.api.automation']/class[@name='MotionEventAutomation.EventData']/field[@name='pointerIds']"
		[global::Android.Runtime.Register ("pointerIds")]
		public global::System.Collections.Generic.IList<int> PointerIds {
			get {
				// "[I" is the JNI descriptor for an int array; the getter and setter handle the
				// array reference the same way as PointerCoords.
				if (pointerIds_jfieldId == IntPtr.Zero)
					pointerIds_jfieldId = JNIEnv.GetFieldID (class_ref, "pointerIds", "[I");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, pointerIds_jfieldId);
				return global::Android.Runtime.JavaArray<int>.FromJniHandle (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (pointerIds_jfieldId == IntPtr.Zero)
					pointerIds_jfieldId = JNIEnv.GetFieldID (class_ref, "pointerIds", "[I");
				IntPtr native_value = global::Android.Runtime.JavaArray<int>.ToLocalJniHandle (value);
				try {
					 JNIEnv.SetField (Handle, pointerIds_jfieldId, native_value);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}
		/// <summary>
		/// Static field-ID caches, one per Java field; each stays zero until the matching property
		/// is first read or written.
		/// </summary>
		private static IntPtr action_jfieldId;
		private static IntPtr delay_jfieldId;
		private static IntPtr downTime_jfieldId;
		private static IntPtr pointerCoords_jfieldId;
		private static IntPtr pointerCount_jfieldId;
		private static IntPtr pointerIds_jfieldId;
		internal static IntPtr java_class_handle;
		/// <summary>
		/// FindClass with the ref argument fills java_class_handle on the first call and returns
		/// the cached handle afterwards, so every field lookup and ThresholdClass share one class
		/// reference.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telerik/testing/api/automation/MotionEventAutomation$EventData", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (MotionEventAutomationEventData); }
		}

		/// <summary>
		/// The only constructor here: it wraps an existing Java object handle with the given
		/// ownership, so instances are built around objects that already exist on the Java side.
		/// </summary>
		protected MotionEventAutomationEventData (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor_JIIarrayIarrayLandroid_view_MotionEvent_PointerCoords_I;
	}
}
