/*
 * Wraps a Java object that implements the translation-manager interface so managed code can call
 * it, and also lets Java call managed implementations of that interface. The constructor checks
 * the handle against the interface and keeps a global reference to the object's concrete class.
 * Each outgoing method looks up its JNI method ID against that class on first use, caches it on
 * the instance, and calls through JNI. The static n_ methods carry calls the other way: Java
 * reaches them through delegates that the Get...Handler methods build once, and they forward to
 * the managed interface.
 */
using System;
using Android.Runtime;
using Com.Telerik.Testingrecorder.Gestures;
using Com.Telerik.Testingrecorder.Translators;

namespace Com.Telerik.Testingrecorder
{
	[global::Android.Runtime.Register ("com/telerik/testingrecorder/TranslationManager", DoNotGenerateAcw=true)]
	internal class ITranslationManagerInvoker : global::Java.Lang.Object, ITranslationManager
	{
		/// <summary>
		/// Class of the Java interface itself, looked up once when this type is first initialized.
		/// Only Validate uses it, for the instance-of check, and no code here releases it.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/telerik/testingrecorder/TranslationManager");

		/// <summary>
		/// Global reference to the wrapped object's concrete Java class, not to the interface.
		/// Method IDs are resolved against it so they find the implementing methods. The
		/// constructor sets it and Dispose clears it.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Gives the base wrapper the concrete class held in class_ref, not the interface class.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override Type ThresholdType {
			get { return typeof (ITranslationManagerInvoker); }
		}

		/// <summary>
		/// Returns the managed object for a Java handle. The transfer value says whether the
		/// caller's reference is taken over or left alone.
		/// </summary>
		public static global::Com.Telerik.Testingrecorder.ITranslationManager GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingrecorder.ITranslationManager> (handle, transfer);
		}

		/// <summary>
		/// Runs as the argument to the base constructor, before any wrapper state exists. A handle
		/// whose object does not implement the interface therefore throws InvalidCastException
		/// naming its actual class, and no half-built wrapper is left behind.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.telerik.testingrecorder.TranslationManager"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Deletes the global class reference once. Zeroing the field afterwards makes a
			// repeated Dispose skip the delete, and the base wrapper's own disposal runs last.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public ITranslationManagerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference that is valid only in the current JNI
			// frame. It is promoted to a global reference so it outlives this call, and the local
			// one is then deleted so it does not keep a slot in the local reference table.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_cleanTranslatorResources;
		/// <summary>
		/// The delegate wrapping n_CleanTranslatorResources is built on the first request and
		/// reused after that, so Java is handed the same delegate each time.
		/// </summary>
		static Delegate GetCleanTranslatorResourcesHandler ()
		{
			if (cb_cleanTranslatorResources == null)
				cb_cleanTranslatorResources = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_CleanTranslatorResources);
			return cb_cleanTranslatorResources;
		}
	/// <summary>
	/// Entry point from Java. It resolves the managed object behind native__this without taking
	/// ownership, because the reference belongs to the calling JNI frame, and then forwards the
	/// call.
	/// </summary>
	static void n_CleanTranslatorResources (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telerik.Testingrecorder.ITranslationManager __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingrecorder.ITranslationManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.CleanTranslatorResources ();
		}

		/// <summary>
		/// Cached per instance rather than statically, because class_ref can differ between
		/// invokers that wrap objects of different Java classes. Zero means the ID has not been
		/// looked up yet.
		/// </summary>
		IntPtr id_cleanTranslatorResources;
		public void CleanTranslatorResources ()
		{
			if (id_cleanTranslatorResources == IntPtr.Zero)
				id_cleanTranslatorResources = JNIEnv.GetMethodID (class_ref, "cleanTranslatorResources", "()V");
				// Runs on every call, whatever the indentation suggests; only the ID lookup above
				// is conditional.
				JNIEnv.CallVoidMethod  (Handle, id_cleanTranslatorResources);
		}

		static Delegate cb_setCallback_Lcom_telerik_testingrecorder_translators_ITranslatorCallback_;
		static Delegate GetSetCallback_Lcom_telerik_testingrecorder_translators_ITranslatorCallback_Handler ()
		{
			if (cb_setCallback_Lcom_telerik_testingrecorder_translators_ITranslatorCallback_ == null)
				cb_setCallback_Lcom_telerik_testingrecorder_translators_ITranslatorCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetCallback_Lcom_telerik_testingrecorder_translators_ITranslatorCallback_);
			return cb_setCallback_Lcom_telerik_testingrecorder_translators_ITranslatorCallback_;
		}

		static void n_SetCallback_Lcom_telerik_testingrecorder_translators_ITranslatorCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Testingrecorder.ITranslationManager __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingrecorder.ITranslationManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The callback argument is resolved the same way, without ownership, so a Java
			// callback object reaches the managed SetCallback as an ITranslatorCallback.
			global::Com.Telerik.Testingrecorder.Translators.ITranslatorCallback p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingrecorder.Translators.ITranslatorCallback> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetCallback (p0);
		}

		IntPtr id_setCallback_Lcom_telerik_testingrecorder_translators_ITranslatorCallback_;
		public unsafe void SetCallback (global::Com.Telerik.Testingrecorder.Translators.ITranslatorCallback p0)
		{
			if (id_setCallback_Lcom_telerik_testingrecorder_translators_ITranslatorCallback_ == IntPtr.Zero)
				id_setCallback_Lcom_telerik_testingrecorder_translators_ITranslatorCallback_ = JNIEnv.GetMethodID (class_ref, "setCallback", "(Lcom/telerik/testingrecorder/translators/ITranslatorCallback;)V");
			// A single stack-allocated JValue holds the one object argument. It lives only for
			// this call, which is enough because CallVoidMethod reads it before returning.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_setCallback_Lcom_telerik_testingrecorder_translators_ITranslatorCallback_, __args);
		}

		static Delegate cb_translateFinishGestureEvent_Lcom_telerik_testingrecorder_gestures_GestureEvent_;
		static Delegate GetTranslateFinishGestureEvent_Lcom_telerik_testingrecorder_gestures_GestureEvent_Handler ()
		{
			if (cb_translateFinishGestureEvent_Lcom_telerik_testingrecorder_gestures_GestureEvent_ == null)
				cb_translateFinishGestureEvent_Lcom_telerik_testingrecorder_gestures_GestureEvent_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_TranslateFinishGestureEvent_Lcom_telerik_testingrecorder_gestures_GestureEvent_);
			return cb_translateFinishGestureEvent_Lcom_telerik_testingrecorder_gestures_GestureEvent_;
		}

		static void n_TranslateFinishGestureEvent_Lcom_telerik_testingrecorder_gestures_GestureEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Testingrecorder.ITranslationManager __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingrecorder.ITranslationManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The gesture argument is resolved from its Java handle, and the calling frame keeps
			// the reference.
			global::Com.Telerik.Testingrecorder.Gestures.GestureEvent p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingrecorder.Gestures.GestureEvent> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.TranslateFinishGestureEvent (p0);
		}

		IntPtr id_translateFinishGestureEvent_Lcom_telerik_testingrecorder_gestures_GestureEvent_;
		/// <summary>
		/// Follows the same lookup-then-call sequence as SetCallback. The signature string binds
		/// the ID to a void method that takes a GestureEvent, so a mismatch fails at GetMethodID
		/// rather than at the call.
		/// </summary>
		public unsafe void TranslateFinishGestureEvent (global::Com.Telerik.Testingrecorder.Gestures.GestureEvent p0)
		{
			if (id_translateFinishGestureEvent_Lcom_telerik_testingrecorder_gestures_GestureEvent_ == IntPtr.Zero)
				id_translateFinishGestureEvent_Lcom_telerik_testingrecorder_gestures_GestureEvent_ = JNIEnv.GetMethodID (class_ref, "translateFinishGestureEvent", "(Lcom/telerik/testingrecorder/gestures/GestureEvent;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_translateFinishGestureEvent_Lcom_telerik_testingrecorder_gestures_GestureEvent_, __args);
		}

		static Delegate cb_translateKeyDownEvent_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_;
		static Delegate GetTranslateKeyDownEvent_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_Handler ()
		{
			if (cb_translateKeyDownEvent_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_ == null)
				cb_translateKeyDownEvent_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_TranslateKeyDownEvent_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_);
			return cb_translateKeyDownEvent_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_;
		}

		static void n_TranslateKeyDownEvent_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Testingrecorder.ITranslationManager __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingrecorder.ITranslationManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The key event is resolved from its handle without taking ownership.
			global::Com.Telerik.Testingrecorder.Gestures.KeyPressEvent p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingrecorder.Gestures.KeyPressEvent> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.TranslateKeyDownEvent (p0);
		}

		IntPtr id_translateKeyDownEvent_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_;
		/// <summary>
		/// Key-down and key-up share a signature but call different Java methods, so each keeps its
		/// own cached ID.
		/// </summary>
		public unsafe void TranslateKeyDownEvent (global::Com.Telerik.Testingrecorder.Gestures.KeyPressEvent p0)
		{
			if (id_translateKeyDownEvent_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_ == IntPtr.Zero)
				id_translateKeyDownEvent_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_ = JNIEnv.GetMethodID (class_ref, "translateKeyDownEvent", "(Lcom/telerik/testingrecorder/gestures/KeyPressEvent;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_translateKeyDownEvent_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_, __args);
		}

		static Delegate cb_translateKeyUpEvent_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_;
		static Delegate GetTranslateKeyUpEvent_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_Handler ()
		{
			if (cb_translateKeyUpEvent_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_ == null)
				cb_translateKeyUpEvent_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_TranslateKeyUpEvent_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_);
			return cb_translateKeyUpEvent_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_;
		}

		static void n_TranslateKeyUpEvent_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Testingrecorder.ITranslationManager __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingrecorder.ITranslationManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testingrecorder.Gestures.KeyPressEvent p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingrecorder.Gestures.KeyPressEvent> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.TranslateKeyUpEvent (p0);
		}

		IntPtr id_translateKeyUpEvent_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_;
		/// <summary>
		/// Same sequence as TranslateKeyDownEvent, targeting the key-up method.
		/// </summary>
		public unsafe void TranslateKeyUpEvent (global::Com.Telerik.Testingrecorder.Gestures.KeyPressEvent p0)
		{
			if (id_translateKeyUpEvent_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_ == IntPtr.Zero)
				id_translateKeyUpEvent_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_ = JNIEnv.GetMethodID (class_ref, "translateKeyUpEvent", "(Lcom/telerik/testingrecorder/gestures/KeyPressEvent;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_translateKeyUpEvent_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_, __args);
		}

		static Delegate cb_translateStartGestureEvent_Lcom_telerik_testingrecorder_gestures_GestureEvent_;
		static Delegate GetTranslateStartGestureEvent_Lcom_telerik_testingrecorder_gestures_GestureEvent_Handler ()
		{
			if (cb_translateStartGestureEvent_Lcom_telerik_testingrecorder_gestures_GestureEvent_ == null)
				cb_translateStartGestureEvent_Lcom_telerik_testingrecorder_gestures_GestureEvent_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_TranslateStartGestureEvent_Lcom_telerik_testingrecorder_gestures_GestureEvent_);
			return cb_translateStartGestureEvent_Lcom_telerik_testingrecorder_gestures_GestureEvent_;
		}

		static void n_TranslateStartGestureEvent_Lcom_telerik_testingrecorder_gestures_GestureEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Testingrecorder.ITranslationManager __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingrecorder.ITranslationManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testingrecorder.Gestures.GestureEvent p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingrecorder.Gestures.GestureEvent> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.TranslateStartGestureEvent (p0);
		}

		IntPtr id_translateStartGestureEvent_Lcom_telerik_testingrecorder_gestures_GestureEvent_;
		/// <summary>
		/// Counterpart of TranslateFinishGestureEvent for the start of a gesture, with its own
		/// cached method ID.
		/// </summary>
		public unsafe void TranslateStartGestureEvent (global::Com.Telerik.Testingrecorder.Gestures.GestureEvent p0)
		{
			if (id_translateStartGestureEvent_Lcom_telerik_testingrecorder_gestures_GestureEvent_ == IntPtr.Zero)
				id_translateStartGestureEvent_Lcom_telerik_testingrecorder_gestures_GestureEvent_ = JNIEnv.GetMethodID (class_ref, "translateStartGestureEvent", "(Lcom/telerik/testingrecorder/gestures/GestureEvent;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_translateStartGestureEvent_Lcom_telerik_testingrecorder_gestures_GestureEvent_, __args);
		}

	}
}
