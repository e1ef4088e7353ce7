/*
 * Lets managed code drive a Java object that implements the ScrollAutomation interface, and lets
 * Java calls reach a managed implementation. The constructor validates the handle and keeps a
 * global reference to the object's runtime class. ScrollToView resolves the Java method against
 * that class on first use, caches the method ID and invokes it through JNI. Dispose frees the
 * class reference.
 */
using System;
using Android.Runtime;

namespace Com.Telerik.Testing.Api.Automation {

    // This class is never instantiated by managed code, because its Acw class has all _DoNotGenAcw constructors
    [global::Android.Runtime.Register ("com/telerik/testing/api/automation/ScrollAutomation", DoNotGenerateAcw=true)]
    internal class IScrollAutomationInvoker : global::Java.Lang.Object, IScrollAutomation {
    	/// <summary>
    	/// Global reference to the wrapped object's runtime class. It must stay live for
    	/// ScrollToView's method lookup and is zeroed in Dispose.
    	/// </summary>
    	IntPtr class_ref;

    	public static new IScrollAutomation GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
    	{
    		return global::Java.Lang.Object.GetObject<IScrollAutomation> (handle, transfer);
    	}

    	/// <summary>
    	/// Called from the base constructor argument, so a handle that is not an instance of the
    	/// Java interface throws InvalidCastException before the wrapper exists.
    	/// </summary>
    	static IntPtr Validate (IntPtr handle)
    	{
    		if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
    			throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
    						global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "com.telerik.testing.api.automation.ScrollAutomation"));
    		return handle;
    	}

    	protected override void Dispose (bool disposing)
    	{
    		if (this.class_ref != IntPtr.Zero)
    			global::Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
    		this.class_ref = IntPtr.Zero;
    		base.Dispose (disposing);
    	}

#pragma warning disable 0169
    	static IntPtr java_class_ref = global::Android.Runtime.JNIEnv.FindClass ("com/telerik/testing/api/automation/ScrollAutomation");

    	protected override IntPtr ThresholdClass {
    		get { return this.class_ref; }
    	}

    	protected override global::System.Type ThresholdType {
    		get { return typeof (IScrollAutomationInvoker); }
    	}

    	public IScrollAutomationInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
    	{
    		// GetObjectClass yields a local reference tied to the current JNI frame, so it is
    		// promoted to a global one and the local is freed at once.
    		IntPtr local_ref = JNIEnv.GetObjectClass  (((global::Java.Lang.Object) this).Handle);
    		this.class_ref = JNIEnv.NewGlobalRef (local_ref);
    		JNIEnv.DeleteLocalRef (local_ref);
    	}
    	static Delegate cb_scrollToView_Landroid_view_View_;

    	static Delegate GetScrollToView_Landroid_view_View_Handler ()
    	{
    		if (cb_scrollToView_Landroid_view_View_ == null)
    			cb_scrollToView_Landroid_view_View_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_ScrollToView_Landroid_view_View_);
    		return cb_scrollToView_Landroid_view_View_;
    	}

    	/// <summary>
    	/// Entry point for a call made on the Java side. It wraps the receiver and View handles
    	/// without taking ownership and forwards to the managed ScrollToView.
    	/// </summary>
    	static void n_ScrollToView_Landroid_view_View_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
    	{
    		IScrollAutomation __this = global::Java.Lang.Object.GetObject<IScrollAutomation> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
    		global::Android.Views.View p0 = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_p0, JniHandleOwnership.DoNotTransfer);
    		__this.ScrollToView (p0);
    	}
#pragma warning restore 0169

    	IntPtr id_scrollToView_Landroid_view_View_;
    	public unsafe void ScrollToView (global::Android.Views.View p0)
    	{
    		// Zero means the method ID for the signature (View) returning void is not yet
    		// resolved; the lookup happens once per instance.
    		if (id_scrollToView_Landroid_view_View_ == IntPtr.Zero)
    			id_scrollToView_Landroid_view_View_ = JNIEnv.GetMethodID (class_ref, "scrollToView", "(Landroid/view/View;)V");
    		JValue* __args = stackalloc JValue [1];
    		__args [0] = new JValue (p0);
    		JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_scrollToView_Landroid_view_View_, __args);
    	}

    }
}
