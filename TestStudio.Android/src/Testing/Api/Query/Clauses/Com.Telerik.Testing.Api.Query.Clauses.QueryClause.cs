/*
 * Wraps any Java object that implements the QueryClause interface so that C# can call it through
 * IQueryClause. Construction first checks, through Validate, that the handle is an instance of the
 * interface. It then keeps a global reference to the object's concrete Java class, and the method
 * IDs of that instance are resolved against that class. Outgoing calls are always plain virtual
 * calls on the wrapped handle. The static n_ methods and their cached delegates carry calls from
 * Java into a managed IQueryClause. Dispose releases the class reference before the base class
 * releases the object.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;

namespace Com.Telerik.Testing.Api.Query.Clauses
{
	//Metadata.xml XPath interface reference: path="/api/package[@name='com.telerik.testing.api.query.clauses']/interface[@name='QueryClause']"
	[Register ("com/telerik/testing/api/query/clauses/QueryClause", DoNotGenerateAcw=true)]
	internal class IQueryClauseInvoker : global::Java.Lang.Object, global::Com.Telerik.Testing.Api.Query.Clauses.IQueryClause {

		/// <summary>
		/// Class reference for the interface, looked up once when the type is first initialized. It
		/// is used only for the instance check in Validate.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/telerik/testing/api/query/clauses/QueryClause");

		/// <summary>
		/// The concrete Java class of the wrapped object, held per instance as a global reference
		/// so it stays valid across JNI frames. Dispose releases it.
		/// </summary>
		IntPtr class_ref;

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IQueryClauseInvoker); }
		}

		/// <summary>
		/// Hides the inherited GetObject so that callers get the interface type back directly.
		/// </summary>
		public static new Com.Telerik.Testing.Api.Query.Clauses.IQueryClause GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<Com.Telerik.Testing.Api.Query.Clauses.IQueryClause> (handle, transfer);
		}

		/// <summary>
		/// Runs as the argument to the base constructor, so a handle of the wrong type throws
		/// before any wrapper is bound. The message names both the actual Java class and the
		/// interface.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.telerik.testing.api.query.clauses.QueryClause"));
			return handle;
		}

		/// <summary>
		/// Deletes the global class reference at most once and zeroes the field, so a second
		/// Dispose does not delete it again. It then lets the base class release the object handle.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// GetObjectClass returns a local reference. It is promoted to a global one and the local
		/// reference is freed at once.
		/// </summary>
		public IQueryClauseInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Cached delegate through which Java calls into a managed implementation of matchesView.
		/// </summary>
		static Delegate cb_matchesView_Lcom_telerik_testing_api_query_ViewCrawler_;
#pragma warning disable 0169
		static Delegate GetMatchesView_Lcom_telerik_testing_api_query_ViewCrawler_Handler ()
		{
			if (cb_matchesView_Lcom_telerik_testing_api_query_ViewCrawler_ == null)
				cb_matchesView_Lcom_telerik_testing_api_query_ViewCrawler_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_MatchesView_Lcom_telerik_testing_api_query_ViewCrawler_);
			return cb_matchesView_Lcom_telerik_testing_api_query_ViewCrawler_;
		}

		/// <summary>
		/// Resolves the target as IQueryClause and calls through the interface, so any managed
		/// implementation receives the call.
		/// </summary>
		static bool n_MatchesView_Lcom_telerik_testing_api_query_ViewCrawler_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Testing.Api.Query.Clauses.IQueryClause __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Clauses.IQueryClause> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testing.Api.Query.IViewCrawler p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.IViewCrawler> (native_p0, JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.MatchesView (p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// This is an instance field, not a static one, because the ID belongs to this object's
		/// concrete class and different implementations need their own lookups.
		/// </summary>
		IntPtr id_matchesView_Lcom_telerik_testing_api_query_ViewCrawler_;
		public unsafe bool MatchesView (global::Com.Telerik.Testing.Api.Query.IViewCrawler p0)
		{
			if (id_matchesView_Lcom_telerik_testing_api_query_ViewCrawler_ == IntPtr.Zero)
				id_matchesView_Lcom_telerik_testing_api_query_ViewCrawler_ = JNIEnv.GetMethodID (class_ref, "matchesView", "(Lcom/telerik/testing/api/query/ViewCrawler;)Z");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// Always a virtual call, so the wrapped object's own Java implementation runs. The
			// boolean it returns is passed through as-is.
			bool __ret = JNIEnv.CallBooleanMethod (Handle, id_matchesView_Lcom_telerik_testing_api_query_ViewCrawler_, __args);
			return __ret;
		}

		/// <summary>
		/// Callback delegate for encodeWithJsonCoder, cached on first request.
		/// </summary>
		static Delegate cb_encodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_;
#pragma warning disable 0169
		static Delegate GetEncodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_Handler ()
		{
			if (cb_encodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_ == null)
				cb_encodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_EncodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_);
			return cb_encodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_;
		}

		/// <summary>
		/// Forwards a Java call into the managed interface method without taking ownership of
		/// either handle.
		/// </summary>
		static void n_EncodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Testing.Api.Query.Clauses.IQueryClause __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Clauses.IQueryClause> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testing.Serialization.JSONCoder p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Serialization.JSONCoder> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.EncodeWithJsonCoder (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance ID, resolved lazily against the concrete class in class_ref.
		/// </summary>
		IntPtr id_encodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_;
		public unsafe void EncodeWithJsonCoder (global::Com.Telerik.Testing.Serialization.JSONCoder p0)
		{
			if (id_encodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_ == IntPtr.Zero)
				id_encodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_ = JNIEnv.GetMethodID (class_ref, "encodeWithJsonCoder", "(Lcom/telerik/testing/serialization/JSONCoder;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_encodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_, __args);
		}

		/// <summary>
		/// Callback delegate for initWithJsonCoder, cached the same way.
		/// </summary>
		static Delegate cb_initWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_;
#pragma warning disable 0169
		static Delegate GetInitWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_Handler ()
		{
			if (cb_initWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_ == null)
				cb_initWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_InitWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_);
			return cb_initWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_;
		}

		/// <summary>
		/// Rebuilds the wrappers for the target and the coder, then calls through the interface.
		/// </summary>
		static void n_InitWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Testing.Api.Query.Clauses.IQueryClause __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Clauses.IQueryClause> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testing.Serialization.JSONCoder p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Serialization.JSONCoder> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.InitWithJsonCoder (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance ID, because each wrapped object may have a different concrete class.
		/// </summary>
		IntPtr id_initWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_;
		public unsafe void InitWithJsonCoder (global::Com.Telerik.Testing.Serialization.JSONCoder p0)
		{
			if (id_initWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_ == IntPtr.Zero)
				id_initWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_ = JNIEnv.GetMethodID (class_ref, "initWithJsonCoder", "(Lcom/telerik/testing/serialization/JSONCoder;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// Forwards to the wrapped object's implementation. Nothing comes back, since the Java
			// method returns void.
			JNIEnv.CallVoidMethod (Handle, id_initWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_, __args);
		}

	}
}
