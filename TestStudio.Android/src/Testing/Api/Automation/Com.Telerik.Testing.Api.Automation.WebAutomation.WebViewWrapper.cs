/*
 * Bridges strings between managed code and a Java object implementing the nested
 * WebAutomation$WebViewWrapper interface, whose evaluateJavascript method takes a string and
 * returns one. Calling EvaluateJavascript from managed code converts the argument to a Java
 * string, invokes the method through a method ID cached on first use, and converts the result
 * back. Java calls reach a managed implementation through the static handler, which does the same
 * conversions in the other direction.
 */
using System;
using Android.Runtime;

namespace Com.Telerik.Testing.Api.Automation {

    // This class is never instantiated by managed code, because its Acw class has all _DoNotGenAcw constructors
    [global::Android.Runtime.Register ("com/telerik/testing/api/automation/WebAutomation$WebViewWrapper", DoNotGenerateAcw=true)]
    internal class IWebAutomationWebViewWrapperInvoker : global::Java.Lang.Object, IWebAutomationWebViewWrapper {
    	IntPtr class_ref;

    	public static new IWebAutomationWebViewWrapper GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
    	{
    		return global::Java.Lang.Object.GetObject<IWebAutomationWebViewWrapper> (handle, transfer);
    	}

    	static IntPtr Validate (IntPtr handle)
    	{
    		// The $ in the JNI class name marks a nested Java type; the error message spells it
    		// with a dot.
    		if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
    			throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
    						global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "com.telerik.testing.api.automation.WebAutomation.WebViewWrapper"));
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
    	static IntPtr java_class_ref = global::Android.Runtime.JNIEnv.FindClass ("com/telerik/testing/api/automation/WebAutomation$WebViewWrapper");

    	protected override IntPtr ThresholdClass {
    		get { return this.class_ref; }
    	}

    	protected override global::System.Type ThresholdType {
    		get { return typeof (IWebAutomationWebViewWrapperInvoker); }
    	}

    	public IWebAutomationWebViewWrapperInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
    	{
    		IntPtr local_ref = JNIEnv.GetObjectClass  (((global::Java.Lang.Object) this).Handle);
    		this.class_ref = JNIEnv.NewGlobalRef (local_ref);
    		JNIEnv.DeleteLocalRef (local_ref);
    	}
    	static Delegate cb_evaluateJavascript_Ljava_lang_String_;

    	static Delegate GetEvaluateJavascript_Ljava_lang_String_Handler ()
    	{
    		if (cb_evaluateJavascript_Ljava_lang_String_ == null)
    			cb_evaluateJavascript_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_EvaluateJavascript_Ljava_lang_String_);
    		return cb_evaluateJavascript_Ljava_lang_String_;
    	}

    	/// <summary>
    	/// The incoming string is read without taking ownership of the caller's reference. The
    	/// managed result is turned into a new Java string, whose local reference is returned to
    	/// the Java caller.
    	/// </summary>
    	static IntPtr n_EvaluateJavascript_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
    	{
    		IWebAutomationWebViewWrapper __this = global::Java.Lang.Object.GetObject<IWebAutomationWebViewWrapper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
    		string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
    		IntPtr __ret = JNIEnv.NewString (__this.EvaluateJavascript (p0));
    		return __ret;
    	}
#pragma warning restore 0169

    	IntPtr id_evaluateJavascript_Ljava_lang_String_;
    	public unsafe string EvaluateJavascript (string p0)
    	{
    		if (id_evaluateJavascript_Ljava_lang_String_ == IntPtr.Zero)
    			id_evaluateJavascript_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "evaluateJavascript", "(Ljava/lang/String;)Ljava/lang/String;");
    		// NewString creates a local reference owned here; it is deleted after the call
    		// returns.
    		IntPtr native_p0 = JNIEnv.NewString (p0);
    		JValue* __args = stackalloc JValue [1];
    		__args [0] = new JValue (native_p0);
    		// CallObjectMethod returns a local reference to the result. TransferLocalRef lets
    		// GetString take over that reference and release it after copying the value into a
    		// .NET string.
    		string __ret = JNIEnv.GetString (JNIEnv.CallObjectMethod  (((global::Java.Lang.Object) this).Handle, id_evaluateJavascript_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
    		JNIEnv.DeleteLocalRef (native_p0);
    		return __ret;
    	}

    }
}
