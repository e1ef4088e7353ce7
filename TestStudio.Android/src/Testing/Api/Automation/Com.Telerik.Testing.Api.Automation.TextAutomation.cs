/*
 * Exposes the Java TextAutomation interface to managed code in two layers. The extension methods
 * accept a .NET string, wrap it in a Java string for the call to the ICharSequence overload, and
 * dispose that wrapper afterwards. The invoker wraps a Java object implementing the interface. It
 * validates the handle, keeps a global reference to the object's runtime class, and resolves each
 * Java method ID lazily against that class. It also frees the local references it creates for text
 * arguments after each call. The static handlers carry Java-side calls of hardwareTypeText,
 * setText, softwarePressKey and softwareTypeText to a managed implementation.
 */
using System;
using Android.Runtime;

namespace Com.Telerik.Testing.Api.Automation {
    /// <summary>
    /// Convenience overloads that take a string instead of an ICharSequence. For example,
    /// SetText(q, "abc") builds a Java string holding abc, calls the ITextAutomation.SetText
    /// overload with it and then disposes the wrapper. A null string is passed on as null, and
    /// nothing is disposed.
    /// </summary>
    public static class ITextAutomationExtensions {

    	public static void HardwareTypeText (this Com.Telerik.Testing.Api.Automation.ITextAutomation self, global::Com.Telerik.Testing.Api.Query.Query p0, string p1)
    	{
    		// Java.Lang.String implements ICharSequence, so it can be handed straight to the
    		// interface overload.
    		global::Java.Lang.String native_p1 = p1 == null ? null : new global::Java.Lang.String (p1);
    		self.HardwareTypeText (p0, native_p1);
    		// The wrapper exists only for this call, so its Java peer is released here instead of
    		// lingering until collection.
    		if (native_p1 != null)
    			native_p1.Dispose ();
    	}

    	public static void SetText (this Com.Telerik.Testing.Api.Automation.ITextAutomation self, global::Com.Telerik.Testing.Api.Query.Query p0, string p1)
    	{
    		global::Java.Lang.String native_p1 = p1 == null ? null : new global::Java.Lang.String (p1);
    		self.SetText (p0, native_p1);
    		if (native_p1 != null)
    			native_p1.Dispose ();
    	}

    	public static void SoftwareTypeText (this Com.Telerik.Testing.Api.Automation.ITextAutomation self, global::Com.Telerik.Testing.Api.Query.Query p0, string p1)
    	{
    		global::Java.Lang.String native_p1 = p1 == null ? null : new global::Java.Lang.String (p1);
    		self.SoftwareTypeText (p0, native_p1);
    		if (native_p1 != null)
    			native_p1.Dispose ();
    	}
    }

    // This class is never instantiated by managed code, because its Acw class has all _DoNotGenAcw constructors
    [global::Android.Runtime.Register ("com/telerik/testing/api/automation/TextAutomation", DoNotGenerateAcw=true)]
    internal class ITextAutomationInvoker : global::Java.Lang.Object, ITextAutomation {
    	/// <summary>
    	/// Global reference to the wrapped object's runtime class. Every method ID in this class is
    	/// resolved against it.
    	/// </summary>
    	IntPtr class_ref;

    	public static new ITextAutomation GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
    	{
    		return global::Java.Lang.Object.GetObject<ITextAutomation> (handle, transfer);
    	}

    	/// <summary>
    	/// Runs as the base constructor argument, so an incompatible handle raises
    	/// InvalidCastException, naming the actual Java class, before any wrapper state is set up.
    	/// </summary>
    	static IntPtr Validate (IntPtr handle)
    	{
    		if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
    			throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
    						global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "com.telerik.testing.api.automation.TextAutomation"));
    		return handle;
    	}

    	/// <summary>
    	/// Frees the global class reference and zeroes the field, so a second Dispose skips the
    	/// delete, then lets the base class finish disposal.
    	/// </summary>
    	protected override void Dispose (bool disposing)
    	{
    		if (this.class_ref != IntPtr.Zero)
    			global::Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
    		this.class_ref = IntPtr.Zero;
    		base.Dispose (disposing);
    	}

#pragma warning disable 0169
    	static IntPtr java_class_ref = global::Android.Runtime.JNIEnv.FindClass ("com/telerik/testing/api/automation/TextAutomation");

    	protected override IntPtr ThresholdClass {
    		get { return this.class_ref; }
    	}

    	protected override global::System.Type ThresholdType {
    		get { return typeof (ITextAutomationInvoker); }
    	}

    	public ITextAutomationInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
    	{
    		// The class handle from GetObjectClass is a local reference valid only for the current
    		// JNI frame, so it is promoted to a global one and the local is freed.
    		IntPtr local_ref = JNIEnv.GetObjectClass  (((global::Java.Lang.Object) this).Handle);
    		this.class_ref = JNIEnv.NewGlobalRef (local_ref);
    		JNIEnv.DeleteLocalRef (local_ref);
    	}
    	/// <summary>
    	/// Cached delegate for Java calls of hardwareTypeText; the getter below creates it on first
    	/// request.
    	/// </summary>
    	static Delegate cb_hardwareTypeText_Lcom_telerik_testing_api_query_Query_Ljava_lang_CharSequence_;

    	static Delegate GetHardwareTypeText_Lcom_telerik_testing_api_query_Query_Ljava_lang_CharSequence_Handler ()
    	{
    		if (cb_hardwareTypeText_Lcom_telerik_testing_api_query_Query_Ljava_lang_CharSequence_ == null)
    			cb_hardwareTypeText_Lcom_telerik_testing_api_query_Query_Ljava_lang_CharSequence_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_HardwareTypeText_Lcom_telerik_testing_api_query_Query_Ljava_lang_CharSequence_);
    		return cb_hardwareTypeText_Lcom_telerik_testing_api_query_Query_Ljava_lang_CharSequence_;
    	}

    	/// <summary>
    	/// Entry point for Java-side calls. The receiver, Query and CharSequence handles are
    	/// wrapped as managed objects without taking ownership, since the Java caller still owns
    	/// them. It then invokes the managed HardwareTypeText.
    	/// </summary>
    	static void n_HardwareTypeText_Lcom_telerik_testing_api_query_Query_Ljava_lang_CharSequence_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
    	{
    		ITextAutomation __this = global::Java.Lang.Object.GetObject<ITextAutomation> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
    		global::Com.Telerik.Testing.Api.Query.Query p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Query> (native_p0, JniHandleOwnership.DoNotTransfer);
    		global::Java.Lang.ICharSequence p1 = global::Java.Lang.Object.GetObject<global::Java.Lang.ICharSequence> (native_p1, JniHandleOwnership.DoNotTransfer);
    		__this.HardwareTypeText (p0, p1);
    	}
#pragma warning restore 0169

    	IntPtr id_hardwareTypeText_Lcom_telerik_testing_api_query_Query_Ljava_lang_CharSequence_;
    	public unsafe void HardwareTypeText (global::Com.Telerik.Testing.Api.Query.Query p0, global::Java.Lang.ICharSequence p1)
    	{
    		// Resolved once per instance and cached. The signature (Query, CharSequence) returning
    		// void picks the Java method.
    		if (id_hardwareTypeText_Lcom_telerik_testing_api_query_Query_Ljava_lang_CharSequence_ == IntPtr.Zero)
    			id_hardwareTypeText_Lcom_telerik_testing_api_query_Query_Ljava_lang_CharSequence_ = JNIEnv.GetMethodID (class_ref, "hardwareTypeText", "(Lcom/telerik/testing/api/query/Query;Ljava/lang/CharSequence;)V");
    		// ToLocalJniHandle produces a local JNI reference for the text. This method owns that
    		// reference and deletes it after the call, which keeps the local reference table from
    		// growing.
    		IntPtr native_p1 = CharSequence.ToLocalJniHandle (p1);
    		// Two-slot argument array on the stack: the Query object first, then the handle of the
    		// text.
    		JValue* __args = stackalloc JValue [2];
    		__args [0] = new JValue (p0);
    		__args [1] = new JValue (native_p1);
    		JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_hardwareTypeText_Lcom_telerik_testing_api_query_Query_Ljava_lang_CharSequence_, __args);
    		// Deleted only after CallVoidMethod returns, because the Java method reads the
    		// argument during the call.
    		JNIEnv.DeleteLocalRef (native_p1);
    	}

#pragma warning disable 0169
    	static Delegate cb_setText_Lcom_telerik_testing_api_query_Query_Ljava_lang_CharSequence_;

    	static Delegate GetSetText_Lcom_telerik_testing_api_query_Query_Ljava_lang_CharSequence_Handler ()
    	{
    		if (cb_setText_Lcom_telerik_testing_api_query_Query_Ljava_lang_CharSequence_ == null)
    			cb_setText_Lcom_telerik_testing_api_query_Query_Ljava_lang_CharSequence_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetText_Lcom_telerik_testing_api_query_Query_Ljava_lang_CharSequence_);
    		return cb_setText_Lcom_telerik_testing_api_query_Query_Ljava_lang_CharSequence_;
    	}

    	/// <summary>
    	/// Same marshalling as the hardwareTypeText handler, forwarding to the managed SetText.
    	/// </summary>
    	static void n_SetText_Lcom_telerik_testing_api_query_Query_Ljava_lang_CharSequence_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
    	{
    		ITextAutomation __this = global::Java.Lang.Object.GetObject<ITextAutomation> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
    		global::Com.Telerik.Testing.Api.Query.Query p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Query> (native_p0, JniHandleOwnership.DoNotTransfer);
    		global::Java.Lang.ICharSequence p1 = global::Java.Lang.Object.GetObject<global::Java.Lang.ICharSequence> (native_p1, JniHandleOwnership.DoNotTransfer);
    		__this.SetText (p0, p1);
    	}
#pragma warning restore 0169

    	IntPtr id_setText_Lcom_telerik_testing_api_query_Query_Ljava_lang_CharSequence_;
    	public unsafe void SetText (global::Com.Telerik.Testing.Api.Query.Query p0, global::Java.Lang.ICharSequence p1)
    	{
    		if (id_setText_Lcom_telerik_testing_api_query_Query_Ljava_lang_CharSequence_ == IntPtr.Zero)
    			id_setText_Lcom_telerik_testing_api_query_Query_Ljava_lang_CharSequence_ = JNIEnv.GetMethodID (class_ref, "setText", "(Lcom/telerik/testing/api/query/Query;Ljava/lang/CharSequence;)V");
    		// As in HardwareTypeText, the text becomes a local reference that is released after
    		// the Java setText call returns.
    		IntPtr native_p1 = CharSequence.ToLocalJniHandle (p1);
    		JValue* __args = stackalloc JValue [2];
    		__args [0] = new JValue (p0);
    		__args [1] = new JValue (native_p1);
    		JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_setText_Lcom_telerik_testing_api_query_Query_Ljava_lang_CharSequence_, __args);
    		JNIEnv.DeleteLocalRef (native_p1);
    	}

#pragma warning disable 0169
    	static Delegate cb_softwarePressKey_Lcom_telerik_testing_api_query_Query_I;

    	static Delegate GetSoftwarePressKey_Lcom_telerik_testing_api_query_Query_IHandler ()
    	{
    		if (cb_softwarePressKey_Lcom_telerik_testing_api_query_Query_I == null)
    			cb_softwarePressKey_Lcom_telerik_testing_api_query_Query_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int>) n_SoftwarePressKey_Lcom_telerik_testing_api_query_Query_I);
    		return cb_softwarePressKey_Lcom_telerik_testing_api_query_Query_I;
    	}

    	/// <summary>
    	/// The key code is a plain int in the JNI signature, so no reference is created or freed
    	/// for it.
    	/// </summary>
    	static void n_SoftwarePressKey_Lcom_telerik_testing_api_query_Query_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
    	{
    		ITextAutomation __this = global::Java.Lang.Object.GetObject<ITextAutomation> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
    		global::Com.Telerik.Testing.Api.Query.Query p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Query> (native_p0, JniHandleOwnership.DoNotTransfer);
    		__this.SoftwarePressKey (p0, p1);
    	}
#pragma warning restore 0169

    	IntPtr id_softwarePressKey_Lcom_telerik_testing_api_query_Query_I;
    	public unsafe void SoftwarePressKey (global::Com.Telerik.Testing.Api.Query.Query p0, int p1)
    	{
    		// Signature (Query, int) returning void. Unlike the text methods, no local reference
    		// cleanup follows the call.
    		if (id_softwarePressKey_Lcom_telerik_testing_api_query_Query_I == IntPtr.Zero)
    			id_softwarePressKey_Lcom_telerik_testing_api_query_Query_I = JNIEnv.GetMethodID (class_ref, "softwarePressKey", "(Lcom/telerik/testing/api/query/Query;I)V");
    		JValue* __args = stackalloc JValue [2];
    		__args [0] = new JValue (p0);
    		__args [1] = new JValue (p1);
    		JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_softwarePressKey_Lcom_telerik_testing_api_query_Query_I, __args);
    	}

#pragma warning disable 0169
    	static Delegate cb_softwareTypeText_Lcom_telerik_testing_api_query_Query_Ljava_lang_CharSequence_;

    	static Delegate GetSoftwareTypeText_Lcom_telerik_testing_api_query_Query_Ljava_lang_CharSequence_Handler ()
    	{
    		if (cb_softwareTypeText_Lcom_telerik_testing_api_query_Query_Ljava_lang_CharSequence_ == null)
    			cb_softwareTypeText_Lcom_telerik_testing_api_query_Query_Ljava_lang_CharSequence_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_SoftwareTypeText_Lcom_telerik_testing_api_query_Query_Ljava_lang_CharSequence_);
    		return cb_softwareTypeText_Lcom_telerik_testing_api_query_Query_Ljava_lang_CharSequence_;
    	}

    	/// <summary>
    	/// Entry point for Java-side calls of softwareTypeText, marshalled like the other text
    	/// handlers.
    	/// </summary>
    	static void n_SoftwareTypeText_Lcom_telerik_testing_api_query_Query_Ljava_lang_CharSequence_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
    	{
    		ITextAutomation __this = global::Java.Lang.Object.GetObject<ITextAutomation> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
    		global::Com.Telerik.Testing.Api.Query.Query p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Query> (native_p0, JniHandleOwnership.DoNotTransfer);
    		global::Java.Lang.ICharSequence p1 = global::Java.Lang.Object.GetObject<global::Java.Lang.ICharSequence> (native_p1, JniHandleOwnership.DoNotTransfer);
    		__this.SoftwareTypeText (p0, p1);
    	}
#pragma warning restore 0169

    	IntPtr id_softwareTypeText_Lcom_telerik_testing_api_query_Query_Ljava_lang_CharSequence_;
    	public unsafe void SoftwareTypeText (global::Com.Telerik.Testing.Api.Query.Query p0, global::Java.Lang.ICharSequence p1)
    	{
    		if (id_softwareTypeText_Lcom_telerik_testing_api_query_Query_Ljava_lang_CharSequence_ == IntPtr.Zero)
    			id_softwareTypeText_Lcom_telerik_testing_api_query_Query_Ljava_lang_CharSequence_ = JNIEnv.GetMethodID (class_ref, "softwareTypeText", "(Lcom/telerik/testing/api/query/Query;Ljava/lang/CharSequence;)V");
    		// Local reference for the text, owned here and deleted once the Java call returns.
    		IntPtr native_p1 = CharSequence.ToLocalJniHandle (p1);
    		JValue* __args = stackalloc JValue [2];
    		__args [0] = new JValue (p0);
    		__args [1] = new JValue (native_p1);
    		JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_softwareTypeText_Lcom_telerik_testing_api_query_Query_Ljava_lang_CharSequence_, __args);
    		JNIEnv.DeleteLocalRef (native_p1);
    	}

    }
}
