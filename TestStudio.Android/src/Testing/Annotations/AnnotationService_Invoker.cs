/*
 * Wraps a Java AnnotationService so managed code can clear it, display it, and have it highlight a
 * touch event or a rectangle. Java can also call a managed implementation through the static n_*
 * callbacks. Outgoing calls resolve their method ID on first use against the object's class
 * reference and cache it in a per-instance field. Any argument is passed in a one-element
 * stack-allocated JValue array. Incoming calls go through delegates that the Get*Handler methods
 * create on first request and keep in static fields, and each callback finds the managed object
 * for native__this and forwards to it.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;

namespace Com.Telerik.Testing.Annotations {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telerik.testing.annotations']/interface[@name='AnnotationService']"
	[global::Android.Runtime.Register ("com/telerik/testing/annotations/AnnotationService", DoNotGenerateAcw=true)]
	internal class IAnnotationServiceInvoker : global::Java.Lang.Object, global::Com.Telerik.Testing.Annotations.IAnnotationService {

		/// <summary>
		/// Looked up once when the type is first used and kept for the life of the process;
		/// Validate checks each incoming handle against it.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/telerik/testing/annotations/AnnotationService");

		/// <summary>
		/// Per-instance global reference to the wrapped object's runtime class, non-zero from
		/// construction until Dispose.
		/// </summary>
		IntPtr class_ref;

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IAnnotationServiceInvoker); }
		}

		public static new global::Com.Telerik.Testing.Annotations.IAnnotationService GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Annotations.IAnnotationService> (handle, transfer);
		}

		/// <summary>
		/// Static and called from the base-constructor argument list, so it runs before this object
		/// exists and rejects a handle of the wrong type early.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
					JNIEnv.GetClassNameFromInstance (handle), "com.telerik.testing.annotations.AnnotationService"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// Holding a global rather than a local reference keeps class_ref valid across later calls,
		/// on any thread, until Dispose.
		/// </summary>
		public IAnnotationServiceInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_clear;
		static Delegate GetClearHandler ()
		{
			if (cb_clear == null)
				cb_clear = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Clear);
			return cb_clear;
		}

		/// <summary>
		/// Entry point Java reaches for clear; the delegate from GetClearHandler points here.
		/// </summary>
		static void n_Clear (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telerik.Testing.Annotations.IAnnotationService __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Annotations.IAnnotationService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Clear ();
		}

		IntPtr id_clear;
		public void Clear ()
		{
			// Signature ()V means no arguments and no return value, which matches the plain
			// CallVoidMethod below with no argument array.
			if (id_clear == IntPtr.Zero)
				id_clear = JNIEnv.GetMethodID (class_ref, "clear", "()V");
			JNIEnv.CallVoidMethod  (Handle, id_clear);
		}

		static Delegate cb_display;
		static Delegate GetDisplayHandler ()
		{
			if (cb_display == null)
				cb_display = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Display);
			return cb_display;
		}

		/// <summary>
		/// Forwards display from Java. The managed object is looked up from native__this, so the
		/// same static callback serves every instance.
		/// </summary>
		static void n_Display (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telerik.Testing.Annotations.IAnnotationService __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Annotations.IAnnotationService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Display ();
		}

		IntPtr id_display;
		public void Display ()
		{
			if (id_display == IntPtr.Zero)
				id_display = JNIEnv.GetMethodID (class_ref, "display", "()V");
			JNIEnv.CallVoidMethod  (Handle, id_display);
		}

		static Delegate cb_highlightMotionEvent_Landroid_view_MotionEvent_;
#pragma warning disable 0169
		static Delegate GetHighlightMotionEvent_Landroid_view_MotionEvent_Handler ()
		{
			if (cb_highlightMotionEvent_Landroid_view_MotionEvent_ == null)
				cb_highlightMotionEvent_Landroid_view_MotionEvent_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_HighlightMotionEvent_Landroid_view_MotionEvent_);
			return cb_highlightMotionEvent_Landroid_view_MotionEvent_;
		}

		static void n_HighlightMotionEvent_Landroid_view_MotionEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Testing.Annotations.IAnnotationService __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Annotations.IAnnotationService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The event is wrapped with DoNotTransfer, leaving the caller's reference untouched.
			global::Android.Views.MotionEvent p0 = global::Java.Lang.Object.GetObject<global::Android.Views.MotionEvent> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.HighlightMotionEvent (p0);
		}
#pragma warning restore 0169

		IntPtr id_highlightMotionEvent_Landroid_view_MotionEvent_;
		public unsafe void HighlightMotionEvent (global::Android.Views.MotionEvent p0)
		{
			if (id_highlightMotionEvent_Landroid_view_MotionEvent_ == IntPtr.Zero)
				id_highlightMotionEvent_Landroid_view_MotionEvent_ = JNIEnv.GetMethodID (class_ref, "highlightMotionEvent", "(Landroid/view/MotionEvent;)V");
			// The MotionEvent goes to Java as an object reference in the single JValue slot.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod  (Handle, id_highlightMotionEvent_Landroid_view_MotionEvent_, __args);
		}

		static Delegate cb_highlightRect_Landroid_graphics_RectF_;
#pragma warning disable 0169
		static Delegate GetHighlightRect_Landroid_graphics_RectF_Handler ()
		{
			if (cb_highlightRect_Landroid_graphics_RectF_ == null)
				cb_highlightRect_Landroid_graphics_RectF_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_HighlightRect_Landroid_graphics_RectF_);
			return cb_highlightRect_Landroid_graphics_RectF_;
		}

		static void n_HighlightRect_Landroid_graphics_RectF_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Testing.Annotations.IAnnotationService __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Annotations.IAnnotationService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.RectF p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.RectF> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.HighlightRect (p0);
		}
#pragma warning restore 0169

		IntPtr id_highlightRect_Landroid_graphics_RectF_;
		public unsafe void HighlightRect (global::Android.Graphics.RectF p0)
		{
			// Same shape as HighlightMotionEvent but with a RectF. The ID is resolved with the
			// (Landroid/graphics/RectF;)V signature, so it only finds a method taking exactly that
			// type.
			if (id_highlightRect_Landroid_graphics_RectF_ == IntPtr.Zero)
				id_highlightRect_Landroid_graphics_RectF_ = JNIEnv.GetMethodID (class_ref, "highlightRect", "(Landroid/graphics/RectF;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod  (Handle, id_highlightRect_Landroid_graphics_RectF_, __args);
		}

	}

}
