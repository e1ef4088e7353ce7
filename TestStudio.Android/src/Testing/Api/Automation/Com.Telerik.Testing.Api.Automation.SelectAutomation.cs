/*
 * Lets managed code call the two setSelection overloads on a Java object that implements
 * SelectAutomation, and routes Java calls of either overload to a managed implementation.
 * Construction validates the handle and keeps a global reference to the object's runtime class.
 * Each managed overload uses that class to resolve its own method ID on first call. Arguments
 * travel in a stack-allocated JValue array, so they are valid only for the duration of the JNI
 * call. Dispose releases the class reference.
 */
using System;
using Android.Runtime;

namespace Com.Telerik.Testing.Api.Automation {

    // This class is never instantiated by managed code, because its Acw class has all _DoNotGenAcw constructors
    [global::Android.Runtime.Register ("com/telerik/testing/api/automation/SelectAutomation", DoNotGenerateAcw=true)]
    internal class ISelectAutomationInvoker : global::Java.Lang.Object, ISelectAutomation {
    	/// <summary>
    	/// Runtime class of the wrapped object, held as a global reference until Dispose. Both
    	/// method lookups depend on it.
    	/// </summary>
    	IntPtr class_ref;

    	public static new ISelectAutomation GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
    	{
    		return global::Java.Lang.Object.GetObject<ISelectAutomation> (handle, transfer);
    	}

    	/// <summary>
    	/// Evaluated before the base constructor runs. When the handle does not implement the
    	/// interface, it throws InvalidCastException naming the actual Java class.
    	/// </summary>
    	static IntPtr Validate (IntPtr handle)
    	{
    		if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
    			throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
    						global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "com.telerik.testing.api.automation.SelectAutomation"));
    		return handle;
    	}

    	protected override void Dispose (bool disposing)
    	{
    		// Zeroing the field after the delete keeps a repeated Dispose from freeing the same
    		// global reference twice.
    		if (this.class_ref != IntPtr.Zero)
    			global::Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
    		this.class_ref = IntPtr.Zero;
    		base.Dispose (disposing);
    	}

#pragma warning disable 0169
    	static IntPtr java_class_ref = global::Android.Runtime.JNIEnv.FindClass ("com/telerik/testing/api/automation/SelectAutomation");

    	protected override IntPtr ThresholdClass {
    		get { return this.class_ref; }
    	}

    	protected override global::System.Type ThresholdType {
    		get { return typeof (ISelectAutomationInvoker); }
    	}

    	public ISelectAutomationInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
    	{
    		IntPtr local_ref = JNIEnv.GetObjectClass  (((global::Java.Lang.Object) this).Handle);
    		this.class_ref = JNIEnv.NewGlobalRef (local_ref);
    		JNIEnv.DeleteLocalRef (local_ref);
    	}
    	/// <summary>
    	/// Delegate for the (Query, int) overload, built once by the getter below and then reused
    	/// from this static field.
    	/// </summary>
    	static Delegate cb_setSelection_Lcom_telerik_testing_api_query_Query_I;

    	static Delegate GetSetSelection_Lcom_telerik_testing_api_query_Query_IHandler ()
    	{
    		if (cb_setSelection_Lcom_telerik_testing_api_query_Query_I == null)
    			cb_setSelection_Lcom_telerik_testing_api_query_Query_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int>) n_SetSelection_Lcom_telerik_testing_api_query_Query_I);
    		return cb_setSelection_Lcom_telerik_testing_api_query_Query_I;
    	}

    	/// <summary>
    	/// Wraps the receiver and Query handles without taking ownership. The int arrives by value
    	/// and is forwarded unchanged.
    	/// </summary>
    	static void n_SetSelection_Lcom_telerik_testing_api_query_Query_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
    	{
    		ISelectAutomation __this = global::Java.Lang.Object.GetObject<ISelectAutomation> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
    		global::Com.Telerik.Testing.Api.Query.Query p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Query> (native_p0, JniHandleOwnership.DoNotTransfer);
    		__this.SetSelection (p0, p1);
    	}
#pragma warning restore 0169

    	IntPtr id_setSelection_Lcom_telerik_testing_api_query_Query_I;
    	public unsafe void SetSelection (global::Com.Telerik.Testing.Api.Query.Query p0, int p1)
    	{
    		// JNI tells the overloads apart only by signature, (Query;I)V here and (Query;II)V
    		// below, so each overload keeps its own cached method ID.
    		if (id_setSelection_Lcom_telerik_testing_api_query_Query_I == IntPtr.Zero)
    			id_setSelection_Lcom_telerik_testing_api_query_Query_I = JNIEnv.GetMethodID (class_ref, "setSelection", "(Lcom/telerik/testing/api/query/Query;I)V");
    		JValue* __args = stackalloc JValue [2];
    		__args [0] = new JValue (p0);
    		__args [1] = new JValue (p1);
    		JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_setSelection_Lcom_telerik_testing_api_query_Query_I, __args);
    	}

#pragma warning disable 0169
    	static Delegate cb_setSelection_Lcom_telerik_testing_api_query_Query_II;

    	static Delegate GetSetSelection_Lcom_telerik_testing_api_query_Query_IIHandler ()
    	{
    		if (cb_setSelection_Lcom_telerik_testing_api_query_Query_II == null)
    			cb_setSelection_Lcom_telerik_testing_api_query_Query_II = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int, int>) n_SetSelection_Lcom_telerik_testing_api_query_Query_II);
    		return cb_setSelection_Lcom_telerik_testing_api_query_Query_II;
    	}

    	/// <summary>
    	/// Same marshalling as the two-argument handler, with both int values passed straight
    	/// through.
    	/// </summary>
    	static void n_SetSelection_Lcom_telerik_testing_api_query_Query_II (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, int p2)
    	{
    		ISelectAutomation __this = global::Java.Lang.Object.GetObject<ISelectAutomation> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
    		global::Com.Telerik.Testing.Api.Query.Query p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Query> (native_p0, JniHandleOwnership.DoNotTransfer);
    		__this.SetSelection (p0, p1, p2);
    	}
#pragma warning restore 0169

    	IntPtr id_setSelection_Lcom_telerik_testing_api_query_Query_II;
    	public unsafe void SetSelection (global::Com.Telerik.Testing.Api.Query.Query p0, int p1, int p2)
    	{
    		if (id_setSelection_Lcom_telerik_testing_api_query_Query_II == IntPtr.Zero)
    			id_setSelection_Lcom_telerik_testing_api_query_Query_II = JNIEnv.GetMethodID (class_ref, "setSelection", "(Lcom/telerik/testing/api/query/Query;II)V");
    		// Three slots in order: the Query object, then the two ints, matching the parameter
    		// order of the Java signature.
    		JValue* __args = stackalloc JValue [3];
    		__args [0] = new JValue (p0);
    		__args [1] = new JValue (p1);
    		__args [2] = new JValue (p2);
    		JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_setSelection_Lcom_telerik_testing_api_query_Query_II, __args);
    	}

    }
}
