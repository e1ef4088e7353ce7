/*
 * Forwards property reads to a Java object implementing the property automation interface, through
 * three overloads: by view, name and expected class; by query and name; and by query, name and
 * class. Each overload has its own cached method ID, because JNI identifies a method by name plus
 * signature and all three share one name. Managed calls copy the name into a temporary Java string
 * and free it after the call. Java calls arrive through the n_ handlers, which convert the
 * arguments without taking ownership and hand the result back as a new local reference.
 */
using System;
using Android.Runtime;

namespace Com.Telerik.Testing.Api.Automation {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telerik.testing.api.automation']/interface[@name='PropertyAutomation']"
	[Register ("com/telerik/testing/api/automation/PropertyAutomation", DoNotGenerateAcw=true)]
	internal class IPropertyAutomationInvoker : Java.Lang.Object, IPropertyAutomation {
		/// <summary>
		/// Global reference to the wrapped object's concrete class; all three method IDs are looked
		/// up on it, so it must stay valid until Dispose.
		/// </summary>
		IntPtr class_ref;

		static IntPtr java_class_ref = JNIEnv.FindClass ("com/telerik/testing/api/automation/PropertyAutomation");

		public static new IPropertyAutomation GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return Java.Lang.Object.GetObject<IPropertyAutomation> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Rejects a handle that is not an instance of the interface before the base
			// constructor takes ownership, with an InvalidCastException naming the handle's real
			// class.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.telerik.testing.api.automation.PropertyAutomation"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Deleting only when non-zero and then zeroing makes repeated Dispose calls harmless
			// to the global reference table.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// Three method-ID caches, one per overload signature; each stays zero until its own
		/// overload is first called.
		/// </summary>
		IntPtr id_getPropertyValue_Landroid_view_View_Ljava_lang_String_Ljava_lang_Class_;
		IntPtr id_getPropertyValue_Lcom_telerik_testing_api_query_Query_Ljava_lang_String_;
		IntPtr id_getPropertyValue_Lcom_telerik_testing_api_query_Query_Ljava_lang_String_Ljava_lang_Class_;

		public IPropertyAutomationInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The class reference from GetObjectClass is local to this native frame, so it is
			// promoted to a global reference for later lookups and the local one is freed.
			IntPtr local_ref = JNIEnv.GetObjectClass (((Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_getPropertyValue_Landroid_view_View_Ljava_lang_String_Ljava_lang_Class_;
#pragma warning disable 0169
		/// <summary>
		/// Wraps the view-overload callback into a JNI-callable delegate on the first request and
		/// reuses it afterwards.
		/// </summary>
		static Delegate GetGetPropertyValue_Landroid_view_View_Ljava_lang_String_Ljava_lang_Class_Handler ()
		{
			if (cb_getPropertyValue_Landroid_view_View_Ljava_lang_String_Ljava_lang_Class_ == null)
				cb_getPropertyValue_Landroid_view_View_Ljava_lang_String_Ljava_lang_Class_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_GetPropertyValue_Landroid_view_View_Ljava_lang_String_Ljava_lang_Class_);
			return cb_getPropertyValue_Landroid_view_View_Ljava_lang_String_Ljava_lang_Class_;
		}

		/// <summary>
		/// Java-to-managed entry for the view overload. The view, name and class are wrapped or
		/// converted with DoNotTransfer because the Java caller still owns them. The returned
		/// object is passed back as a fresh local reference.
		/// </summary>
		static IntPtr n_GetPropertyValue_Landroid_view_View_Ljava_lang_String_Ljava_lang_Class_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			global::Com.Telerik.Testing.Api.Automation.IPropertyAutomation __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Automation.IPropertyAutomation> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Views.View p0 = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_p0, JniHandleOwnership.DoNotTransfer);
			string p1 = global::Android.Runtime.JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Class p2 = global::Java.Lang.Object.GetObject<global::Java.Lang.Class> (native_p2, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GetPropertyValue (p0, p1, p2));
		}
#pragma warning restore 0169

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override Type ThresholdType {
			get { return typeof (IPropertyAutomationInvoker); }
		}

		/// <summary>
		/// Signature (View;String;Class)Object. The name is copied into a new local Java string,
		/// and the result is wrapped with TransferLocalRef before that string is deleted. The
		/// return value therefore never depends on the temporary reference.
		/// </summary>
		public unsafe global::Java.Lang.Object GetPropertyValue (global::Android.Views.View p0, string p1, global::Java.Lang.Class p2)
		{
			if (id_getPropertyValue_Landroid_view_View_Ljava_lang_String_Ljava_lang_Class_ == IntPtr.Zero)
				id_getPropertyValue_Landroid_view_View_Ljava_lang_String_Ljava_lang_Class_ = JNIEnv.GetMethodID (class_ref, "getPropertyValue", "(Landroid/view/View;Ljava/lang/String;Ljava/lang/Class;)Ljava/lang/Object;");
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (native_p1);
			__args [2] = new JValue (p2);
			global::Java.Lang.Object __ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (JNIEnv.CallObjectMethod (Handle, id_getPropertyValue_Landroid_view_View_Ljava_lang_String_Ljava_lang_Class_, __args), JniHandleOwnership.TransferLocalRef);
			// Releases the local string NewString created; the argument is no longer needed once
			// the Java call has returned.
			global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
			return __ret;
		}

		static Delegate cb_getPropertyValue_Lcom_telerik_testing_api_query_Query_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetGetPropertyValue_Lcom_telerik_testing_api_query_Query_Ljava_lang_String_Handler ()
		{
			if (cb_getPropertyValue_Lcom_telerik_testing_api_query_Query_Ljava_lang_String_ == null)
				cb_getPropertyValue_Lcom_telerik_testing_api_query_Query_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_GetPropertyValue_Lcom_telerik_testing_api_query_Query_Ljava_lang_String_);
			return cb_getPropertyValue_Lcom_telerik_testing_api_query_Query_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed entry for the two-argument query overload; the query and name are
		/// converted without taking ownership, exactly as in the view handler.
		/// </summary>
		static IntPtr n_GetPropertyValue_Lcom_telerik_testing_api_query_Query_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Telerik.Testing.Api.Automation.IPropertyAutomation __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Automation.IPropertyAutomation> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testing.Api.Query.Query p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Query> (native_p0, JniHandleOwnership.DoNotTransfer);
			string p1 = global::Android.Runtime.JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GetPropertyValue (p0, p1));
		}
#pragma warning restore 0169

		/// <summary>
		/// Signature (Query;String)Object, so only two argument slots are allocated; the string
		/// handling and result ownership match the view overload.
		/// </summary>
		public unsafe global::Java.Lang.Object GetPropertyValue (global::Com.Telerik.Testing.Api.Query.Query p0, string p1)
		{
			if (id_getPropertyValue_Lcom_telerik_testing_api_query_Query_Ljava_lang_String_ == IntPtr.Zero)
				id_getPropertyValue_Lcom_telerik_testing_api_query_Query_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "getPropertyValue", "(Lcom/telerik/testing/api/query/Query;Ljava/lang/String;)Ljava/lang/Object;");
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (native_p1);
			global::Java.Lang.Object __ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (JNIEnv.CallObjectMethod (Handle, id_getPropertyValue_Lcom_telerik_testing_api_query_Query_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
			global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
			return __ret;
		}

		static Delegate cb_getPropertyValue_Lcom_telerik_testing_api_query_Query_Ljava_lang_String_Ljava_lang_Class_;
#pragma warning disable 0169
		static Delegate GetGetPropertyValue_Lcom_telerik_testing_api_query_Query_Ljava_lang_String_Ljava_lang_Class_Handler ()
		{
			if (cb_getPropertyValue_Lcom_telerik_testing_api_query_Query_Ljava_lang_String_Ljava_lang_Class_ == null)
				cb_getPropertyValue_Lcom_telerik_testing_api_query_Query_Ljava_lang_String_Ljava_lang_Class_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_GetPropertyValue_Lcom_telerik_testing_api_query_Query_Ljava_lang_String_Ljava_lang_Class_);
			return cb_getPropertyValue_Lcom_telerik_testing_api_query_Query_Ljava_lang_String_Ljava_lang_Class_;
		}

		/// <summary>
		/// Java-to-managed entry for the query-plus-class overload; the class argument is wrapped
		/// as a Java.Lang.Class without taking the caller's reference.
		/// </summary>
		static IntPtr n_GetPropertyValue_Lcom_telerik_testing_api_query_Query_Ljava_lang_String_Ljava_lang_Class_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			global::Com.Telerik.Testing.Api.Automation.IPropertyAutomation __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Automation.IPropertyAutomation> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testing.Api.Query.Query p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Query> (native_p0, JniHandleOwnership.DoNotTransfer);
			string p1 = global::Android.Runtime.JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Class p2 = global::Java.Lang.Object.GetObject<global::Java.Lang.Class> (native_p2, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GetPropertyValue (p0, p1, p2));
		}
#pragma warning restore 0169

		/// <summary>
		/// Signature (Query;String;Class)Object with three argument slots. Its method ID is cached
		/// apart from the two-argument query overload, because the extra Class parameter makes a
		/// distinct JNI method.
		/// </summary>
		public unsafe global::Java.Lang.Object GetPropertyValue (global::Com.Telerik.Testing.Api.Query.Query p0, string p1, global::Java.Lang.Class p2)
		{
			if (id_getPropertyValue_Lcom_telerik_testing_api_query_Query_Ljava_lang_String_Ljava_lang_Class_ == IntPtr.Zero)
				id_getPropertyValue_Lcom_telerik_testing_api_query_Query_Ljava_lang_String_Ljava_lang_Class_ = JNIEnv.GetMethodID (class_ref, "getPropertyValue", "(Lcom/telerik/testing/api/query/Query;Ljava/lang/String;Ljava/lang/Class;)Ljava/lang/Object;");
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (native_p1);
			__args [2] = new JValue (p2);
			global::Java.Lang.Object __ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (JNIEnv.CallObjectMethod (Handle, id_getPropertyValue_Lcom_telerik_testing_api_query_Query_Ljava_lang_String_Ljava_lang_Class_, __args), JniHandleOwnership.TransferLocalRef);
			global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
			return __ret;
		}

	}
}
