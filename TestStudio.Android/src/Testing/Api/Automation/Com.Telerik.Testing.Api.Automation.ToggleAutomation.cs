/*
 * Lets managed code call setChecked on a Java object that implements ToggleAutomation, and lets
 * Java calls of setChecked reach a managed implementation. The constructor checks the handle and
 * keeps a global reference to the object's runtime class. SetChecked resolves its method ID
 * against that class on first use, caches it and invokes it through JNI. Dispose releases the
 * class reference.
 */
using System;
using Android.Runtime;

namespace Com.Telerik.Testing.Api.Automation {

    // This class is never instantiated by managed code, because its Acw class has all _DoNotGenAcw constructors
    [global::Android.Runtime.Register ("com/telerik/testing/api/automation/ToggleAutomation", DoNotGenerateAcw=true)]
    internal class IToggleAutomationInvoker : global::Java.Lang.Object, IToggleAutomation {
    	/// <summary>
    	/// Runtime class of the wrapped object, held globally so the lazy method lookup in
    	/// SetChecked can use it later.
    	/// </summary>
    	IntPtr class_ref;

    	public static new IToggleAutomation GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
    	{
    		return global::Java.Lang.Object.GetObject<IToggleAutomation> (handle, transfer);
    	}

    	/// <summary>
    	/// Evaluated as the base constructor argument, so a handle that is not a ToggleAutomation
    	/// instance throws InvalidCastException first.
    	/// </summary>
    	static IntPtr Validate (IntPtr handle)
    	{
    		if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
    			throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
    						global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "com.telerik.testing.api.automation.ToggleAutomation"));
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
    	static IntPtr java_class_ref = global::Android.Runtime.JNIEnv.FindClass ("com/telerik/testing/api/automation/ToggleAutomation");

    	protected override IntPtr ThresholdClass {
    		get { return this.class_ref; }
    	}

    	protected override global::System.Type ThresholdType {
    		get { return typeof (IToggleAutomationInvoker); }
    	}

    	public IToggleAutomationInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
    	{
    		// The local class reference is promoted to a global one and freed at once, since it
    		// would not outlive the current JNI frame.
    		IntPtr local_ref = JNIEnv.GetObjectClass  (((global::Java.Lang.Object) this).Handle);
    		this.class_ref = JNIEnv.NewGlobalRef (local_ref);
    		JNIEnv.DeleteLocalRef (local_ref);
    	}
    	static Delegate cb_setChecked_Lcom_telerik_testing_api_query_Query_Z;

    	static Delegate GetSetChecked_Lcom_telerik_testing_api_query_Query_ZHandler ()
    	{
    		if (cb_setChecked_Lcom_telerik_testing_api_query_Query_Z == null)
    			cb_setChecked_Lcom_telerik_testing_api_query_Query_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, bool>) n_SetChecked_Lcom_telerik_testing_api_query_Query_Z);
    		return cb_setChecked_Lcom_telerik_testing_api_query_Query_Z;
    	}

    	/// <summary>
    	/// Entry point for Java-side calls. The boolean state arrives already converted, so only
    	/// the receiver and Query handles need wrapping, without taking ownership.
    	/// </summary>
    	static void n_SetChecked_Lcom_telerik_testing_api_query_Query_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, bool p1)
    	{
    		IToggleAutomation __this = global::Java.Lang.Object.GetObject<IToggleAutomation> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
    		global::Com.Telerik.Testing.Api.Query.Query p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Query> (native_p0, JniHandleOwnership.DoNotTransfer);
    		__this.SetChecked (p0, p1);
    	}
#pragma warning restore 0169

    	IntPtr id_setChecked_Lcom_telerik_testing_api_query_Query_Z;
    	public unsafe void SetChecked (global::Com.Telerik.Testing.Api.Query.Query p0, bool p1)
    	{
    		// Z in the signature is the JNI code for boolean, so the Java method takes (Query,
    		// boolean) and returns void.
    		if (id_setChecked_Lcom_telerik_testing_api_query_Query_Z == IntPtr.Zero)
    			id_setChecked_Lcom_telerik_testing_api_query_Query_Z = JNIEnv.GetMethodID (class_ref, "setChecked", "(Lcom/telerik/testing/api/query/Query;Z)V");
    		JValue* __args = stackalloc JValue [2];
    		__args [0] = new JValue (p0);
    		__args [1] = new JValue (p1);
    		JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_setChecked_Lcom_telerik_testing_api_query_Query_Z, __args);
    	}

    }
}
