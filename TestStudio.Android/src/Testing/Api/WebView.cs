/*
 * Exposes a Java ui element class for a web view, and its nested Builder interface and
 * implementation class, to managed code through JNI. Each wrapper resolves its Java class, caches
 * method IDs in static or instance fields on first use, and then either calls into Java or,
 * through the n_ callbacks, lets Java calls reach managed overrides. Static factory and helper
 * methods turn managed strings into temporary Java strings, free them afterwards, and keep managed
 * arguments alive until the Java call returns. IBuilderInvoker wraps any Java object that
 * implements Builder, while BuilderImpl wraps one concrete Java implementation and can be
 * subclassed from managed code.
 */
using System;
using Android.Runtime;
 
namespace Com.Telerik.Testing.Api {
	/// <summary>
	/// Managed peer of a Java web view element. Every call on it is forwarded over JNI to the Java
	/// object held in Handle.
	/// </summary>
	[Register("com/telerik/testing/api/WebView", DoNotGenerateAcw=true)]
	/// <summary>
	///     An ui element representing a web view
	/// </summary>
	/// <remarks>
	///     An ui element representing a web view
	/// </remarks>
	public class WebView : global::Com.Telerik.Testing.Api.WebViewBase {


	/// <summary>
	/// Cache for the Java class reference. It is filled by FindClass on first use and reused
	/// afterwards; `new` hides the base class's field so this type keeps its own class.
	/// </summary>
	internal static new IntPtr java_class_handle;
	/// <summary>
	/// Every method ID lookup in this class depends on this reference, so it must resolve before
	/// any ID is fetched.
	/// </summary>
	internal static new IntPtr class_ref {
		get {
			return JNIEnv.FindClass ("com/telerik/testing/api/WebView", ref java_class_handle);
		}
	}

	/// <summary>
	/// Compared against the runtime type to choose between a virtual call and a nonvirtual call
	/// into this exact Java class.
	/// </summary>
	protected override IntPtr ThresholdClass {
		get { return WebView.class_ref; }
	}

	protected override global::System.Type ThresholdType {
		get { return typeof (WebView); }
	}

	/// <summary>
	/// Wraps an existing Java handle. `transfer` decides whether this wrapper takes over the
	/// reference or leaves it to the caller.
	/// </summary>
	protected WebView (IntPtr javaReference, JniHandleOwnership transfer) : 
			base (javaReference, transfer)
	{
	}

	/// <summary>
	/// Named in the Register attribute on NativeControl, which lets Java calls reach a managed
	/// override. The delegate is built once and the cached instance is returned on later calls.
	/// </summary>
	static Delegate GetGetNativeControlHandler ()
	{
		if (cb_getNativeControl == null)
			cb_getNativeControl = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetNativeControl);
		return cb_getNativeControl;
	}

	/// <summary>
	/// Runs when Java invokes getNativeControl. It finds the managed peer without taking ownership
	/// of `native__this`, reads the virtual property so a managed override applies, and returns the
	/// result to Java as a new local reference.
	/// </summary>
	static IntPtr n_GetNativeControl (IntPtr jnienv, IntPtr native__this)
	{
		return JNIEnv.ToLocalJniHandle (Java.Lang.Object.GetObject<Com.Telerik.Testing.Api.WebView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).NativeControl);
	}
#pragma warning disable 0169
	static Delegate cb_getNativeControl;
#pragma warning restore 0169

	/// <summary>
	/// Zero means the method ID has not been looked up yet.
	/// </summary>
	static IntPtr id_getNativeControl;
	public unsafe virtual global::Android.Webkit.WebView NativeControl {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api']/class[@name='WebView']/method[@name='getNativeControl' and count(parameter)=0]"
		[Register ("getNativeControl", "()Landroid/webkit/WebView;", "GetGetNativeControlHandler")] get {
			if (id_getNativeControl == IntPtr.Zero)
				id_getNativeControl = JNIEnv.GetMethodID (class_ref, "getNativeControl", "()Landroid/webkit/WebView;");

			// For the exact type, a virtual JNI call honours any Java override. For a managed
			// subclass, the call is made nonvirtually on this class. For example, a subclass
			// overriding NativeControl and calling base lands here with GetType() differing from
			// WebView, so Java's own implementation runs instead of looping back through
			// n_GetNativeControl.
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Android.Webkit.WebView> (JNIEnv.CallObjectMethod (Handle, id_getNativeControl), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Android.Webkit.WebView> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getNativeControl", "()Landroid/webkit/WebView;")), JniHandleOwnership.TransferLocalRef);
		}
	}

	/// <summary>
	/// Static method ID, resolved the first time CreateWithFindable is called.
	/// </summary>
	static IntPtr id_createWithFindable_Lcom_telerik_testing_DependencyProvider_Lcom_telerik_testing_api_query_Query_;
	// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api']/class[@name='WebView']/method[@name='createWithFindable' and count(parameter)=2 and parameter[1][@type='com.telerik.testing.DependencyProvider'] and parameter[2][@type='com.telerik.testing.api.query.Query']]"
	[Register ("createWithFindable", "(Lcom/telerik/testing/DependencyProvider;Lcom/telerik/testing/api/query/Query;)Lcom/telerik/testing/api/WebView;", "")]
	public static unsafe Com.Telerik.Testing.Api.WebView CreateWithFindable (global::Com.Telerik.Testing.IDependencyProvider p0, global::Com.Telerik.Testing.Api.Query.Query p1)
	{
		// Calls the Java static factory with the wrapped handles of both arguments. The returned
		// local reference is owned by the new wrapper.
		if (id_createWithFindable_Lcom_telerik_testing_DependencyProvider_Lcom_telerik_testing_api_query_Query_ == IntPtr.Zero)
			id_createWithFindable_Lcom_telerik_testing_DependencyProvider_Lcom_telerik_testing_api_query_Query_ = JNIEnv.GetStaticMethodID (class_ref, "createWithFindable", "(Lcom/telerik/testing/DependencyProvider;Lcom/telerik/testing/api/query/Query;)Lcom/telerik/testing/api/WebView;");
		Com.Telerik.Testing.Api.WebView __ret = global::Java.Lang.Object.GetObject<Com.Telerik.Testing.Api.WebView> (JNIEnv.CallStaticObjectMethod  (Com.Telerik.Testing.Api.WebView.class_ref, Com.Telerik.Testing.Api.WebView.id_createWithFindable_Lcom_telerik_testing_DependencyProvider_Lcom_telerik_testing_api_query_Query_, new JValue (p0), new JValue (p1)), JniHandleOwnership.TransferLocalRef);
		// Keeps both managed wrappers reachable until the Java call has finished, so their handles
		// stay valid for its whole duration.
		GC.KeepAlive (p0);
		GC.KeepAlive (p1);
		return __ret;
	}

	static IntPtr id_createWithIdentifier_Lcom_telerik_testing_DependencyProvider_Ljava_lang_String_;
	// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api']/class[@name='WebView']/method[@name='createWithIdentifier' and count(parameter)=2 and parameter[1][@type='com.telerik.testing.DependencyProvider'] and parameter[2][@type='java.lang.String']]"
	[Register ("createWithIdentifier", "(Lcom/telerik/testing/DependencyProvider;Ljava/lang/String;)Lcom/telerik/testing/api/WebView;", "")]
	public static unsafe Com.Telerik.Testing.Api.WebView CreateWithIdentifier (global::Com.Telerik.Testing.IDependencyProvider p0, string p1)
	{
		if (id_createWithIdentifier_Lcom_telerik_testing_DependencyProvider_Ljava_lang_String_ == IntPtr.Zero)
			id_createWithIdentifier_Lcom_telerik_testing_DependencyProvider_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "createWithIdentifier", "(Lcom/telerik/testing/DependencyProvider;Ljava/lang/String;)Lcom/telerik/testing/api/WebView;");
		// Creates a Java string as a local reference, which must be deleted once the call ends.
		IntPtr native_p1 = JNIEnv.NewString (p1);
		Com.Telerik.Testing.Api.WebView __ret;
		try {
			__ret = global::Java.Lang.Object.GetObject<Com.Telerik.Testing.Api.WebView> (JNIEnv.CallStaticObjectMethod  (Com.Telerik.Testing.Api.WebView.class_ref, Com.Telerik.Testing.Api.WebView.id_createWithIdentifier_Lcom_telerik_testing_DependencyProvider_Ljava_lang_String_, new JValue (p0), new JValue (native_p1)), JniHandleOwnership.TransferLocalRef);
		} finally {
			// Runs even if the Java call throws, so the temporary string reference is always
			// released.
			JNIEnv.DeleteLocalRef (native_p1);
		}
		// Only p0 is kept alive because the string argument was already copied into a Java string.
		GC.KeepAlive (p0);
		return __ret;
	}

	static IntPtr id_getNativeControl_Lcom_telerik_testing_DependencyProvider_Ljava_lang_String_Lcom_telerik_testing_api_query_Query_;
	// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api']/class[@name='WebView']/method[@name='getNativeControl' and count(parameter)=3 and parameter[1][@type='com.telerik.testing.DependencyProvider'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='com.telerik.testing.api.query.Query']]"
	[Register ("getNativeControl", "(Lcom/telerik/testing/DependencyProvider;Ljava/lang/String;Lcom/telerik/testing/api/query/Query;)Landroid/webkit/WebView;", "")]
	public static unsafe global::Android.Webkit.WebView GetNativeControl (global::Com.Telerik.Testing.IDependencyProvider p0, string p1, global::Com.Telerik.Testing.Api.Query.Query p2)
	{
		// Static overload taking three arguments, separate from the instance property
		// NativeControl. It has no managed callback, so it cannot be overridden from managed code.
		if (id_getNativeControl_Lcom_telerik_testing_DependencyProvider_Ljava_lang_String_Lcom_telerik_testing_api_query_Query_ == IntPtr.Zero)
			id_getNativeControl_Lcom_telerik_testing_DependencyProvider_Ljava_lang_String_Lcom_telerik_testing_api_query_Query_ = JNIEnv.GetStaticMethodID (class_ref, "getNativeControl", "(Lcom/telerik/testing/DependencyProvider;Ljava/lang/String;Lcom/telerik/testing/api/query/Query;)Landroid/webkit/WebView;");
		IntPtr native_p1 = JNIEnv.NewString (p1);
		global::Android.Webkit.WebView __ret;
		try {
			__ret = global::Java.Lang.Object.GetObject<global::Android.Webkit.WebView> (JNIEnv.CallStaticObjectMethod  (Com.Telerik.Testing.Api.WebView.class_ref, Com.Telerik.Testing.Api.WebView.id_getNativeControl_Lcom_telerik_testing_DependencyProvider_Ljava_lang_String_Lcom_telerik_testing_api_query_Query_, new JValue (p0), new JValue (native_p1), new JValue (p2)), JniHandleOwnership.TransferLocalRef);
		} finally {
			// Releases the temporary Java string whether or not the call succeeds.
			JNIEnv.DeleteLocalRef (native_p1);
		}
		// p0 and p2 stay reachable until the Java call has returned.
		GC.KeepAlive (p0);
		GC.KeepAlive (p2);
		return __ret;
	}

	static IntPtr id_prepareWebView_Lcom_telerik_testing_DependencyProvider_Landroid_webkit_WebView_;
	// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api']/class[@name='WebView']/method[@name='prepareWebView' and count(parameter)=2 and parameter[1][@type='com.telerik.testing.DependencyProvider'] and parameter[2][@type='android.webkit.WebView']]"
	[Register ("prepareWebView", "(Lcom/telerik/testing/DependencyProvider;Landroid/webkit/WebView;)V", "")]
	public static unsafe void PrepareWebView (global::Com.Telerik.Testing.IDependencyProvider p0, global::Android.Webkit.WebView p1)
	{
		// Resolves the static void method once, then passes the provider and the Android web view
		// straight to Java.
		if (id_prepareWebView_Lcom_telerik_testing_DependencyProvider_Landroid_webkit_WebView_ == IntPtr.Zero)
			id_prepareWebView_Lcom_telerik_testing_DependencyProvider_Landroid_webkit_WebView_ = JNIEnv.GetStaticMethodID (class_ref, "prepareWebView", "(Lcom/telerik/testing/DependencyProvider;Landroid/webkit/WebView;)V");
		JNIEnv.CallStaticVoidMethod  (Com.Telerik.Testing.Api.WebView.class_ref, Com.Telerik.Testing.Api.WebView.id_prepareWebView_Lcom_telerik_testing_DependencyProvider_Landroid_webkit_WebView_, new JValue (p0), new JValue (p1));
		GC.KeepAlive (p0);
		GC.KeepAlive (p1);
	}

	/// <summary>
	/// Wraps a Java object known only as implementing the Builder interface, for example one handed
	/// over by Java. The IBuilder Register attribute names this type so the runtime uses it for
	/// such objects.
	/// </summary>
	[Register ("com/telerik/testing/api/WebView$Builder", DoNotGenerateAcw=true)]
	internal class IBuilderInvoker : global::Java.Lang.Object, IBuilder {
		/// <summary>
		/// Interface class resolved once, when the type is initialised. It is used only by Validate
		/// to check incoming handles.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/telerik/testing/api/WebView$Builder");
		/// <summary>
		/// Global reference to the concrete runtime class of the wrapped object, owned by this
		/// instance and released in Dispose.
		/// </summary>
		IntPtr class_ref;

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IBuilderInvoker); }
		}

		public static IBuilder GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<Com.Telerik.Testing.Api.WebView.IBuilder> (handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor stores the handle. An object that does not implement
		/// Builder is rejected with an InvalidCastException naming its actual class.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.telerik.testing.api.WebView.Builder"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// The field is zeroed after deletion, so a second Dispose does not delete the same
			// global reference twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// GetObjectClass returns a local reference, which is promoted to a global one so it
		/// outlives the current JNI frame. The local reference is then freed at once.
		/// </summary>
		public IBuilderInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_createWithFindable_Lcom_telerik_testing_api_query_Query_;
#pragma warning disable 0169
		/// <summary>
		/// Handler getter named in IBuilder's Register attribute. It lets Java call
		/// CreateWithFindable on a managed IBuilder implementation.
		/// </summary>
		static Delegate GetCreateWithFindable_Lcom_telerik_testing_api_query_Query_Handler ()
		{
			if (cb_createWithFindable_Lcom_telerik_testing_api_query_Query_ == null)
				cb_createWithFindable_Lcom_telerik_testing_api_query_Query_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_CreateWithFindable_Lcom_telerik_testing_api_query_Query_);
			return cb_createWithFindable_Lcom_telerik_testing_api_query_Query_;
		}

		/// <summary>
		/// Looks up the managed IBuilder and Query peers without taking ownership, then calls the
		/// interface method. The returned WebView goes back to Java as a local reference.
		/// </summary>
		static IntPtr n_CreateWithFindable_Lcom_telerik_testing_api_query_Query_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Testing.Api.WebView.IBuilder __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.WebView.IBuilder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testing.Api.Query.Query p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Query> (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.CreateWithFindable (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance rather than static, because method IDs belong to the class in class_ref,
		/// and each wrapped object may have a different concrete class.
		/// </summary>
		IntPtr id_createWithFindable_Lcom_telerik_testing_api_query_Query_;
		public unsafe global::Com.Telerik.Testing.Api.WebView CreateWithFindable (global::Com.Telerik.Testing.Api.Query.Query p0)
		{
			if (id_createWithFindable_Lcom_telerik_testing_api_query_Query_ == IntPtr.Zero)
				id_createWithFindable_Lcom_telerik_testing_api_query_Query_ = JNIEnv.GetMethodID (class_ref, "createWithFindable", "(Lcom/telerik/testing/api/query/Query;)Lcom/telerik/testing/api/WebView;");
			// Uses a single stack-allocated argument slot. There is no nonvirtual branch: the
			// invoker always dispatches to the Java object's own implementation.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			return global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.WebView> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_createWithFindable_Lcom_telerik_testing_api_query_Query_, __args), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_createWithIdentifier_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetCreateWithIdentifier_Ljava_lang_String_Handler ()
		{
			if (cb_createWithIdentifier_Ljava_lang_String_ == null)
				cb_createWithIdentifier_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_CreateWithIdentifier_Ljava_lang_String_);
			return cb_createWithIdentifier_Ljava_lang_String_;
		}

		/// <summary>
		/// Copies the Java string into a managed string before calling the managed implementation.
		/// </summary>
		static IntPtr n_CreateWithIdentifier_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Testing.Api.WebView.IBuilder __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.WebView.IBuilder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.CreateWithIdentifier (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached per instance for the same reason as the CreateWithFindable ID.
		/// </summary>
		IntPtr id_createWithIdentifier_Ljava_lang_String_;
		public unsafe global::Com.Telerik.Testing.Api.WebView CreateWithIdentifier (string p0)
		{
			if (id_createWithIdentifier_Ljava_lang_String_ == IntPtr.Zero)
				id_createWithIdentifier_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "createWithIdentifier", "(Ljava/lang/String;)Lcom/telerik/testing/api/WebView;");
			// Temporary Java string for the argument, deleted right after the call returns.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			global::Com.Telerik.Testing.Api.WebView __ret = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.WebView> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_createWithIdentifier_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
			JNIEnv.DeleteLocalRef (native_p0);
			return __ret;
		}

	}

	/// <summary>
	/// Managed view of the Java Builder interface. Each method's Register attribute names the
	/// invoker handler that routes Java calls to managed implementations.
	/// </summary>
	[global::Android.Runtime.Register ("com/telerik/testing/api/WebView$Builder", "", "Com.Telerik.Testing.Api.WebView/IBuilderInvoker")]
	public interface IBuilder : Android.Runtime.IJavaObject, System.IDisposable {
		[global::Android.Runtime.Register ("createWithFindable", "(Lcom/telerik/testing/api/query/Query;)Lcom/telerik/testing/api/WebView;", "GetCreateWithFindable_Lcom_telerik_testing_api_query_Query_Handler:Com.Telerik.Testing.Api.WebView/IBuilderInvoker, TestStudio.Android")]
		Com.Telerik.Testing.Api.WebView CreateWithFindable (Com.Telerik.Testing.Api.Query.Query p0);

		[global::Android.Runtime.Register ("createWithIdentifier", "(Ljava/lang/String;)Lcom/telerik/testing/api/WebView;", "GetCreateWithIdentifier_Ljava_lang_String_Handler:Com.Telerik.Testing.Api.WebView/IBuilderInvoker, TestStudio.Android")]
		Com.Telerik.Testing.Api.WebView CreateWithIdentifier (string p0);

	}

	/// <summary>
	/// Managed peer of the Java Builder implementation class. Its virtual methods may be overridden
	/// by managed subclasses.
	/// </summary>
	[global::Android.Runtime.Register ("com/telerik/testing/api/WebView$BuilderImpl", DoNotGenerateAcw=true)]
	public class BuilderImpl : global::Java.Lang.Object, global::Com.Telerik.Testing.Api.WebView.IBuilder {

		/// <summary>
		/// Separate class cache for the implementation class, hidden with `new` just like the outer
		/// type's cache.
		/// </summary>
		internal static new IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telerik/testing/api/WebView$BuilderImpl", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return global::Com.Telerik.Testing.Api.WebView.BuilderImpl.class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (global::Com.Telerik.Testing.Api.WebView.BuilderImpl); }
		}

		/// <summary>
		/// Wraps an existing Java BuilderImpl handle. `transfer` decides who owns the reference.
		/// </summary>
		protected BuilderImpl (IntPtr javaReference, JniHandleOwnership transfer) : 
				base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Constructor ID, looked up only when the exact BuilderImpl type is being created.
		/// </summary>
		static IntPtr id_ctor_Lcom_telerik_testing_DependencyProvider_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.telerik.testing.api']/class[@name='WebView.BuilderImpl']/constructor[@name='WebView.BuilderImpl' and count(parameter)=1 and parameter[1][@type='com.telerik.testing.DependencyProvider']]"
		[Register (".ctor", "(Lcom/telerik/testing/DependencyProvider;)V", "")]
		public unsafe BuilderImpl (global::Com.Telerik.Testing.IDependencyProvider p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// For a managed subclass, the Java instance is created from the subclass's own
				// type, so the Java object matches it. The constructor signature is then completed
				// with the same arguments.
				if (GetType () != typeof (BuilderImpl)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(Lcom/telerik/testing/DependencyProvider;)V", __args),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "(Lcom/telerik/testing/DependencyProvider;)V", __args);
					return;
				}

				// Exact type: uses the cached constructor ID on the BuilderImpl class itself.
				if (id_ctor_Lcom_telerik_testing_DependencyProvider_ == IntPtr.Zero)
					id_ctor_Lcom_telerik_testing_DependencyProvider_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/telerik/testing/DependencyProvider;)V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args);
			} finally {
				// Keeps the provider wrapper alive until the Java constructor has run, including
				// on failure.
				GC.KeepAlive (p0);
			}
		}

		static Delegate cb_createWithFindable_Lcom_telerik_testing_api_query_Query_;
#pragma warning disable 0169
		/// <summary>
		/// Registered handler getter that connects Java calls of createWithFindable to a possible
		/// managed override.
		/// </summary>
		static Delegate GetCreateWithFindable_Lcom_telerik_testing_api_query_Query_Handler ()
		{
			if (cb_createWithFindable_Lcom_telerik_testing_api_query_Query_ == null)
				cb_createWithFindable_Lcom_telerik_testing_api_query_Query_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_CreateWithFindable_Lcom_telerik_testing_api_query_Query_);
			return cb_createWithFindable_Lcom_telerik_testing_api_query_Query_;
		}

		/// <summary>
		/// Finds the managed BuilderImpl peer and the Query wrapper without ownership, then calls
		/// the virtual method so overrides run.
		/// </summary>
		static IntPtr n_CreateWithFindable_Lcom_telerik_testing_api_query_Query_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Testing.Api.WebView.BuilderImpl __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.WebView.BuilderImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testing.Api.Query.Query p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Query> (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.CreateWithFindable (p0));
		}
#pragma warning restore 0169

		static IntPtr id_createWithFindable_Lcom_telerik_testing_api_query_Query_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api']/class[@name='WebView.BuilderImpl']/method[@name='createWithFindable' and count(parameter)=1 and parameter[1][@type='com.telerik.testing.api.query.Query']]"
		[Register ("createWithFindable", "(Lcom/telerik/testing/api/query/Query;)Lcom/telerik/testing/api/WebView;", "GetCreateWithFindable_Lcom_telerik_testing_api_query_Query_Handler")]
		public virtual unsafe global::Com.Telerik.Testing.Api.WebView CreateWithFindable (global::Com.Telerik.Testing.Api.Query.Query p0)
		{
			// Resolved against BuilderImpl's class. It is used directly only when the runtime type
			// is exactly BuilderImpl.
			if (id_createWithFindable_Lcom_telerik_testing_api_query_Query_ == IntPtr.Zero)
				id_createWithFindable_Lcom_telerik_testing_api_query_Query_ = JNIEnv.GetMethodID (class_ref, "createWithFindable", "(Lcom/telerik/testing/api/query/Query;)Lcom/telerik/testing/api/WebView;");
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// A subclass gets a nonvirtual call into BuilderImpl's Java code. That way a
				// managed override calling base does not recurse through the Java-side callback.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.WebView> (JNIEnv.CallObjectMethod  (Handle, id_createWithFindable_Lcom_telerik_testing_api_query_Query_, __args), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.WebView> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "createWithFindable", "(Lcom/telerik/testing/api/query/Query;)Lcom/telerik/testing/api/WebView;"), __args), JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		static Delegate cb_createWithIdentifier_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetCreateWithIdentifier_Ljava_lang_String_Handler ()
		{
			if (cb_createWithIdentifier_Ljava_lang_String_ == null)
				cb_createWithIdentifier_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_CreateWithIdentifier_Ljava_lang_String_);
			return cb_createWithIdentifier_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the Java string to a managed string, then dispatches to the virtual
		/// CreateWithIdentifier.
		/// </summary>
		static IntPtr n_CreateWithIdentifier_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Testing.Api.WebView.BuilderImpl __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.WebView.BuilderImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.CreateWithIdentifier (p0));
		}
#pragma warning restore 0169

		static IntPtr id_createWithIdentifier_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api']/class[@name='WebView.BuilderImpl']/method[@name='createWithIdentifier' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("createWithIdentifier", "(Ljava/lang/String;)Lcom/telerik/testing/api/WebView;", "GetCreateWithIdentifier_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Telerik.Testing.Api.WebView CreateWithIdentifier (string p0)
		{
			// Cached on the first call and reused for every later one.
			if (id_createWithIdentifier_Ljava_lang_String_ == IntPtr.Zero)
				id_createWithIdentifier_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "createWithIdentifier", "(Ljava/lang/String;)Lcom/telerik/testing/api/WebView;");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				// Same dispatch rule as CreateWithFindable: a virtual call for the exact type, a
				// nonvirtual call for subclasses.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.WebView> (JNIEnv.CallObjectMethod  (Handle, id_createWithIdentifier_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.WebView> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "createWithIdentifier", "(Ljava/lang/String;)Lcom/telerik/testing/api/WebView;"), __args), JniHandleOwnership.TransferLocalRef);
			} finally {
				// Deletes the temporary Java string after either branch returns or throws.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

	}
	}
}
