/*
 * Wraps the Java class PropertyClause so that C# code can call its four instance methods, and so
 * that Java can call back into C# overrides of them. Each outgoing call works the same way. It
 * looks up a JNI method ID once and keeps it in a static field. It packs the argument into a
 * one-slot JValue buffer. It then calls Java virtually when the object is exactly this type, and
 * non-virtually against ThresholdClass when it is a C# subclass. Incoming calls go the other way:
 * a handler returns a cached delegate around an n_ method, which rebuilds the managed wrappers and
 * calls the virtual C# method. All method IDs and the class handle are shared static state, filled
 * the first time they are used.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;

namespace Com.Telerik.Testing.Api.Query.Clauses
{
	//Metadata.xml XPath class reference: path="/api/package[@name='com.telerik.testing.api.query.clauses']/class[@name='PropertyClause']"
	[global::Android.Runtime.Register ("com/telerik/testing/api/query/clauses/PropertyClause", DoNotGenerateAcw=true)]
	[global::Java.Interop.JavaTypeParameters (new string [] {"TValue"})]
	public class PropertyClause : global::Java.Lang.Object, global::Com.Telerik.Testing.Api.Query.Clauses.IQueryClause
	{


		// Holds the JNI class reference. FindClass fills it by ref on the first lookup, and every
		// later lookup reuses it, so all members below share one handle.
		internal static IntPtr java_class_handle;
		// Used both to look up method IDs and as ThresholdClass, so method IDs are resolved
		// against PropertyClause itself.
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telerik/testing/api/query/clauses/PropertyClause", ref java_class_handle);
			}
		}

		// The methods below compare the runtime type with ThresholdType to choose between virtual
		// and non-virtual dispatch. ThresholdClass is the Java class that the non-virtual call
		// goes to.
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (PropertyClause); }
		}

		// Binds a wrapper to an existing Java object. The transfer value decides whether this
		// wrapper takes ownership of the passed reference.
		protected PropertyClause (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Delegate that Java uses for the native callback of encodeWithJsonCoder. It is cached so
		// that each request gets the same delegate and the delegate stays reachable.
		static Delegate cb_encodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_;
#pragma warning disable 0169
		// The Register attribute on EncodeWithJsonCoder names this method, and the runtime finds
		// it by that name. Nothing in C# calls it, which is why the unused-member warning is
		// switched off around it.
		static Delegate GetEncodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_Handler ()
		{
			if (cb_encodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_ == null)
				cb_encodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_EncodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_);
			return cb_encodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_;
		}

		// Runs when Java calls encodeWithJsonCoder on an object backed by C#. It resolves the
		// wrappers for this object and for the coder without taking ownership of either handle,
		// then calls the virtual managed method so that overrides run.
		static void n_EncodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Testing.Api.Query.Clauses.PropertyClause __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Clauses.PropertyClause> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testing.Serialization.JSONCoder p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Serialization.JSONCoder> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.EncodeWithJsonCoder (p0);
		}
#pragma warning restore 0169

		static IntPtr id_encodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_;
		[Register ("encodeWithJsonCoder", "(Lcom/telerik/testing/serialization/JSONCoder;)V", "GetEncodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_Handler")]
		public virtual unsafe void EncodeWithJsonCoder (global::Com.Telerik.Testing.Serialization.JSONCoder p0)
		{
			// A zero ID means the method has not been looked up yet. It is looked up once against
			// class_ref and then reused.
			if (id_encodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_ == IntPtr.Zero)
				id_encodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_ = JNIEnv.GetMethodID (class_ref, "encodeWithJsonCoder", "(Lcom/telerik/testing/serialization/JSONCoder;)V");


			// The buffer has one JValue slot per Java parameter and lives only for this call.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);

			// For an exact PropertyClause the call is virtual, so Java's own dispatch applies. For
			// a C# subclass the call is non-virtual and goes straight to PropertyClause's Java
			// code. A virtual call in that case would come back through the n_ callback into the
			// subclass override and loop forever.
			if (((object) this).GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_encodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_, __args);
			else {
				// This branch looks up the method ID against ThresholdClass on every call instead
				// of using the cached field.
				JNIEnv.CallNonvirtualVoidMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "encodeWithJsonCoder", "(Lcom/telerik/testing/serialization/JSONCoder;)V"), __args);
				// Keeps the coder wrapper alive until the Java call has returned, so its handle
				// cannot be released mid-call.
				global::System.GC.KeepAlive (p0);
			}
		}

		// Cached callback delegate for initWithJsonCoder. It follows the same pattern as
		// encodeWithJsonCoder above.
		static Delegate cb_initWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_;
#pragma warning disable 0169
		static Delegate GetInitWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_Handler ()
		{
			if (cb_initWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_ == null)
				cb_initWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_InitWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_);
			return cb_initWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_;
		}

		// Java entry point for initWithJsonCoder. It forwards to the virtual managed method
		// without taking ownership of either handle.
		static void n_InitWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Testing.Api.Query.Clauses.PropertyClause __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Clauses.PropertyClause> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testing.Serialization.JSONCoder p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Serialization.JSONCoder> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.InitWithJsonCoder (p0);
		}
#pragma warning restore 0169

		static IntPtr id_initWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_;
		[Register ("initWithJsonCoder", "(Lcom/telerik/testing/serialization/JSONCoder;)V", "GetInitWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_Handler")]
		public virtual unsafe void InitWithJsonCoder (global::Com.Telerik.Testing.Serialization.JSONCoder p0)
		{
			// The method ID is resolved lazily, once, against PropertyClause's class reference.
			if (id_initWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_ == IntPtr.Zero)
				id_initWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_ = JNIEnv.GetMethodID (class_ref, "initWithJsonCoder", "(Lcom/telerik/testing/serialization/JSONCoder;)V");


			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);

			// Uses the same dispatch rule as EncodeWithJsonCoder: virtual for the exact type,
			// non-virtual against ThresholdClass for subclasses.
			if (((object) this).GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_initWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_, __args);
			else {
				JNIEnv.CallNonvirtualVoidMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "initWithJsonCoder", "(Lcom/telerik/testing/serialization/JSONCoder;)V"), __args);
				global::System.GC.KeepAlive (p0);
			}
		}

		// The callback delegate's signature returns bool, which matches the Z (boolean) return in
		// the Java signature.
		static Delegate cb_matchesView_Lcom_telerik_testing_api_query_ViewCrawler_;
#pragma warning disable 0169
		static Delegate GetMatchesView_Lcom_telerik_testing_api_query_ViewCrawler_Handler ()
		{
			if (cb_matchesView_Lcom_telerik_testing_api_query_ViewCrawler_ == null)
				cb_matchesView_Lcom_telerik_testing_api_query_ViewCrawler_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_MatchesView_Lcom_telerik_testing_api_query_ViewCrawler_);
			return cb_matchesView_Lcom_telerik_testing_api_query_ViewCrawler_;
		}

		// Hands the managed result back to Java as the boolean return value.
		static bool n_MatchesView_Lcom_telerik_testing_api_query_ViewCrawler_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Testing.Api.Query.Clauses.PropertyClause __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Clauses.PropertyClause> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testing.Api.Query.IViewCrawler p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.IViewCrawler> (native_p0, JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.MatchesView (p0);
			return __ret;
		}
#pragma warning restore 0169

		static IntPtr id_matchesView_Lcom_telerik_testing_api_query_ViewCrawler_;
		[Register ("matchesView", "(Lcom/telerik/testing/api/query/ViewCrawler;)Z", "GetMatchesView_Lcom_telerik_testing_api_query_ViewCrawler_Handler")]
		public virtual unsafe bool MatchesView (global::Com.Telerik.Testing.Api.Query.IViewCrawler p0)
		{
			if (id_matchesView_Lcom_telerik_testing_api_query_ViewCrawler_ == IntPtr.Zero)
				id_matchesView_Lcom_telerik_testing_api_query_ViewCrawler_ = JNIEnv.GetMethodID (class_ref, "matchesView", "(Lcom/telerik/testing/api/query/ViewCrawler;)Z");


			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);

			bool __ret;
			// Either branch produces the boolean that is returned unchanged. The ViewCrawler is
			// passed as its wrapper's handle.
			if (((object) this).GetType () == ThresholdType)
				__ret = JNIEnv.CallBooleanMethod  (((global::Java.Lang.Object) this).Handle, id_matchesView_Lcom_telerik_testing_api_query_ViewCrawler_, __args);
			else
				__ret = JNIEnv.CallNonvirtualBooleanMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "matchesView", "(Lcom/telerik/testing/api/query/ViewCrawler;)Z"), __args);
			// KeepAlive runs after both branches here, so the crawler wrapper outlives the Java
			// call in either case.
			global::System.GC.KeepAlive (p0);
			return __ret;
		}

		// The Java parameter is java.lang.Object because the class's TValue type parameter is
		// erased on the Java side.
		static Delegate cb_propertyMatchesValue_Ljava_lang_Object_;
#pragma warning disable 0169
		static Delegate GetPropertyMatchesValue_Ljava_lang_Object_Handler ()
		{
			if (cb_propertyMatchesValue_Ljava_lang_Object_ == null)
				cb_propertyMatchesValue_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_PropertyMatchesValue_Ljava_lang_Object_);
			return cb_propertyMatchesValue_Ljava_lang_Object_;
		}

		// The value arrives as a plain Java.Lang.Object wrapper, whatever TValue is.
		static bool n_PropertyMatchesValue_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Testing.Api.Query.Clauses.PropertyClause __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Clauses.PropertyClause> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Object p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_p0, JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.PropertyMatchesValue (p0);
			return __ret;
		}
#pragma warning restore 0169

		static IntPtr id_propertyMatchesValue_Ljava_lang_Object_;
		[Register ("propertyMatchesValue", "(Ljava/lang/Object;)Z", "GetPropertyMatchesValue_Ljava_lang_Object_Handler")]
		public virtual unsafe bool PropertyMatchesValue (global::Java.Lang.Object p0)
		{
			if (id_propertyMatchesValue_Ljava_lang_Object_ == IntPtr.Zero)
				id_propertyMatchesValue_Ljava_lang_Object_ = JNIEnv.GetMethodID (class_ref, "propertyMatchesValue", "(Ljava/lang/Object;)Z");
			// Unlike the other methods, this one converts the argument into a local JNI reference
			// that it owns, and passes that reference to Java.
			IntPtr native_p0 = JNIEnv.ToLocalJniHandle (p0);
			try {

				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);

				bool __ret;
				if (((object) this).GetType () == ThresholdType)
					__ret = JNIEnv.CallBooleanMethod  (((global::Java.Lang.Object) this).Handle, id_propertyMatchesValue_Ljava_lang_Object_, __args);
				else
					__ret = JNIEnv.CallNonvirtualBooleanMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "propertyMatchesValue", "(Ljava/lang/Object;)Z"), __args);
				return __ret;
			} finally {
				// Frees the local reference on every exit path, including when the Java call
				// throws. Without this, repeated calls would pile up local references.
				JNIEnv.DeleteLocalRef (native_p0);
				global::System.GC.KeepAlive (p0);
			}
		}

	}
}
