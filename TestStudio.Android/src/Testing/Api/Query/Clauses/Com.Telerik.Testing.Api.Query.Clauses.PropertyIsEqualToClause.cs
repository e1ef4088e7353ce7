/*
 * Binds the Java class PropertyIsEqualToClause, a subclass of PropertyClause. It adds constructors
 * that create a new Java instance from a dependency provider, or from a provider plus a property
 * name and value, and a static factory that returns the created clause as an IQueryClause. The
 * static members are redeclared and ThresholdClass and ThresholdType are overridden. As a result,
 * the methods inherited from PropertyClause treat this class as the exact type: they call Java
 * virtually for it and non-virtually against this Java class for C# subclasses of it. Both
 * constructors build the Java object in two steps, start and then finish, and bind the handle in
 * between.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;

namespace Com.Telerik.Testing.Api.Query.Clauses
{
	//Metadata.xml XPath class reference: path="/api/package[@name='com.telerik.testing.api.query.clauses']/class[@name='PropertyIsEqualToClause']"
	[global::Android.Runtime.Register ("com/telerik/testing/api/query/clauses/PropertyIsEqualToClause", DoNotGenerateAcw=true)]
	[global::Java.Interop.JavaTypeParameters (new string [] {"TValue"})]
	public class PropertyIsEqualToClause : global::Com.Telerik.Testing.Api.Query.Clauses.PropertyClause
	{


		// The new modifier hides the base class's statics, so this class gets its own class
		// handle. Without it, class_ref here would resolve to PropertyClause.
		internal static new IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telerik/testing/api/query/clauses/PropertyIsEqualToClause", ref java_class_handle);
			}
		}

		// Makes the inherited PropertyClause methods use this Java class as the target of
		// non-virtual calls.
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (PropertyIsEqualToClause); }
		}

		// Binds a wrapper to an existing Java object, with ownership decided by transfer.
		protected PropertyIsEqualToClause (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Cached ID of the three-argument Java constructor, shared by all instances.
		static IntPtr id_ctor_Lcom_telerik_testing_DependencyProvider_Ljava_lang_String_Ljava_lang_Object_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.telerik.testing.api.query.clauses']/class[@name='PropertyIsEqualToClause']/constructor[@name='PropertyIsEqualToClause' and count(parameter)=3 and parameter[1][@type='com.telerik.testing.DependencyProvider'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='TValue']]"
		[Register (".ctor", "(Lcom/telerik/testing/DependencyProvider;Ljava/lang/String;Ljava/lang/Object;)V", "")]
		protected unsafe PropertyIsEqualToClause (global::Com.Telerik.Testing.IDependencyProvider p0, string p1, global::Java.Lang.Object p2) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base constructor is given a zero handle. A non-zero Handle here therefore means
			// the object is already bound to a Java instance, and creating a second one is
			// skipped.
			if (Handle != IntPtr.Zero)
				return;

			// The name becomes a new Java string and the value becomes a local reference. The
			// finally block below frees both.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			IntPtr native_p2 = JNIEnv.ToLocalJniHandle (p2);
			try {
				JValue* __args = stackalloc JValue [3];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (native_p1);
				__args [2] = new JValue (native_p2);
				// For a C# subclass, the Java object is created from the subclass's own type with
				// the same signature, so the Java peer matches the managed type. The exact type
				// instead uses the cached constructor ID on class_ref.
				if (((object) this).GetType () != typeof (PropertyIsEqualToClause)) {
					// TransferLocalRef hands the new local reference to the wrapper, so it is not
					// freed by hand here.
					SetHandle (
							JNIEnv.StartCreateInstance (((object) this).GetType (), "(Lcom/telerik/testing/DependencyProvider;Ljava/lang/String;Ljava/lang/Object;)V", __args),
							JniHandleOwnership.TransferLocalRef);
					// Runs the constructor once the handle is bound, passing the same three
					// arguments.
					JNIEnv.FinishCreateInstance (Handle, "(Lcom/telerik/testing/DependencyProvider;Ljava/lang/String;Ljava/lang/Object;)V", __args);
					return;
				}

				if (id_ctor_Lcom_telerik_testing_DependencyProvider_Ljava_lang_String_Ljava_lang_Object_ == IntPtr.Zero)
					id_ctor_Lcom_telerik_testing_DependencyProvider_Ljava_lang_String_Ljava_lang_Object_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/telerik/testing/DependencyProvider;Ljava/lang/String;Ljava/lang/Object;)V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_Ljava_lang_String_Ljava_lang_Object_, __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_Ljava_lang_String_Ljava_lang_Object_, __args);
			} finally {
				// Frees the temporary string and value references whether creation succeeds or
				// throws.
				JNIEnv.DeleteLocalRef (native_p1);
				JNIEnv.DeleteLocalRef (native_p2);
				// The provider is passed as its wrapper's handle rather than as a new reference,
				// so it only needs to stay alive, not be freed.
				global::System.GC.KeepAlive (p0);
				global::System.GC.KeepAlive (p2);
			}
		}

		static IntPtr id_ctor_Lcom_telerik_testing_DependencyProvider_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.telerik.testing.api.query.clauses']/class[@name='PropertyIsEqualToClause']/constructor[@name='PropertyIsEqualToClause' and count(parameter)=1 and parameter[1][@type='com.telerik.testing.DependencyProvider']]"
		[Register (".ctor", "(Lcom/telerik/testing/DependencyProvider;)V", "")]
		public unsafe PropertyIsEqualToClause (global::Com.Telerik.Testing.IDependencyProvider p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// This constructor creates no temporary references, so it needs no try/finally. The
			// same subclass check picks the creation path.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (((object) this).GetType () != typeof (PropertyIsEqualToClause)) {
				SetHandle (
						JNIEnv.StartCreateInstance (((object) this).GetType (), "(Lcom/telerik/testing/DependencyProvider;)V", __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(Lcom/telerik/testing/DependencyProvider;)V", __args);
				return;
			}

			// The one-argument constructor ID is cached apart from the three-argument one, because
			// the signatures differ.
			if (id_ctor_Lcom_telerik_testing_DependencyProvider_ == IntPtr.Zero)
				id_ctor_Lcom_telerik_testing_DependencyProvider_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/telerik/testing/DependencyProvider;)V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args);
			// Keeps the provider wrapper alive until the exact-type creation has finished.
			global::System.GC.KeepAlive (p0);
		}

		static IntPtr id_createWithPropertyAndValue_Lcom_telerik_testing_DependencyProvider_Ljava_lang_String_Ljava_lang_Object_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api.query.clauses']/class[@name='PropertyIsEqualToClause']/method[@name='createWithPropertyAndValue' and count(parameter)=3 and parameter[1][@type='com.telerik.testing.DependencyProvider'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='TValue']]"
		[Register ("createWithPropertyAndValue", "(Lcom/telerik/testing/DependencyProvider;Ljava/lang/String;Ljava/lang/Object;)Lcom/telerik/testing/api/query/clauses/QueryClause;", "")]
		[global::Java.Interop.JavaTypeParameters (new string [] {"TValue"})]
		public static unsafe global::Com.Telerik.Testing.Api.Query.Clauses.IQueryClause CreateWithPropertyAndValue (global::Com.Telerik.Testing.IDependencyProvider p0, string p1, global::Java.Lang.Object p2)
		{
			// The factory is static, so its ID comes from GetStaticMethodID. The Java return type
			// is the QueryClause interface, not this class.
			if (id_createWithPropertyAndValue_Lcom_telerik_testing_DependencyProvider_Ljava_lang_String_Ljava_lang_Object_ == IntPtr.Zero)
				id_createWithPropertyAndValue_Lcom_telerik_testing_DependencyProvider_Ljava_lang_String_Ljava_lang_Object_ = JNIEnv.GetStaticMethodID (class_ref, "createWithPropertyAndValue", "(Lcom/telerik/testing/DependencyProvider;Ljava/lang/String;Ljava/lang/Object;)Lcom/telerik/testing/api/query/clauses/QueryClause;");
			IntPtr native_p1 = JNIEnv.NewString (p1);
			IntPtr native_p2 = JNIEnv.ToLocalJniHandle (p2);
			try {
				JValue* __args = stackalloc JValue [3];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (native_p1);
				__args [2] = new JValue (native_p2);
				// The returned local reference is handed to the wrapper that GetObject produces.
				// The result is typed only as IQueryClause and may be any implementation.
				global::Com.Telerik.Testing.Api.Query.Clauses.IQueryClause __ret = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Clauses.IQueryClause> (JNIEnv.CallStaticObjectMethod  (class_ref, id_createWithPropertyAndValue_Lcom_telerik_testing_DependencyProvider_Ljava_lang_String_Ljava_lang_Object_, __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				// Frees the temporary name and value references on every exit path.
				JNIEnv.DeleteLocalRef (native_p1);
				JNIEnv.DeleteLocalRef (native_p2);
				global::System.GC.KeepAlive (p0);
				global::System.GC.KeepAlive (p2);
			}
		}

	}
}
