/*
 * Exposes a Java class from an Android testing library to C# through JNI, so that managed code can
 * create it, subclass it and call it. Each member looks up its JNI field or method ID on first
 * use, stores it in a static IntPtr, and resolves it against class_ref. Later calls reuse the
 * stored ID and read, write or invoke through JNIEnv. The protected properties mirror Java
 * instance and static fields, and the two constructors build the Java peer object. Each virtual
 * method pairs a managed-to-Java call with a static n_ callback that Java invokes when a managed
 * subclass overrides it. Local JNI references created for arguments are released in finally
 * blocks, and two nested wrappers cover inner Java classes.
 */
using System;
using Android.Runtime;

namespace Com.Telerik.Testing.Api {
	/// <java-name>
	/// com/telerik/testing/api/WebViewBase
	/// </java-name>
	[global::Android.Runtime.Register ("com/telerik/testing/api/WebViewBase", DoNotGenerateAcw=true)]
	public class WebViewBase : global::Java.Lang.Object, global::Com.Telerik.Testing.Api.Automation.IWebAutomationWebViewWrapper {

		/// <summary>
		/// Field ID for the Java identifier field. It stays zero until the first get or set of
		/// Identifier resolves it. After that it is reused by every instance, because a field ID
		/// belongs to the class rather than to one object.
		/// </summary>
		static IntPtr identifier_jfieldId;
		/// <summary>
		/// Mirrors the Java constant registered under this name. Because it is a C# const, reading
		/// it makes no JNI call.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("JAVASCRIPT_EVALUATION_TIMEOUT")]
		protected const int JavascriptEvaluationTimeout = (int) 3000;

		// This field is not managed: 'identifier' type 'Ljava/lang/String;'
		/// <java-name>
		/// identifier
		/// </java-name>
		[global::Android.Runtime.RegisterAttribute ("identifier")]
		protected string Identifier {
			// The field is read on every access. GetObjectField returns a new local reference, and
			// TransferLocalRef hands that reference to GetString, which builds the managed string
			// and releases the reference.
			get {
				if (identifier_jfieldId == IntPtr.Zero) {
					identifier_jfieldId = JNIEnv.GetFieldID (class_ref, "identifier", "Ljava/lang/String;");
				}
				return JNIEnv.GetString (JNIEnv.GetObjectField (Handle, identifier_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
			// The getter and setter both check the cached ID, so either one may be the first
			// access that resolves it.
			set {
				if (identifier_jfieldId == IntPtr.Zero) {
					identifier_jfieldId = JNIEnv.GetFieldID (class_ref, "identifier", "Ljava/lang/String;");
				}
				// NewString creates a local reference to a new Java string. SetField stores it
				// into the field, and the field keeps its own reference, so the local one can be
				// dropped afterwards.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JNIEnv.SetField (Handle, identifier_jfieldId, native_value);
				} finally {
					// Runs whether or not SetField throws. Without it, each set would leave a
					// local reference alive until the current JNI frame ends.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Cached field ID for mDependencyProvider. It is resolved lazily in the same way as
		/// identifier_jfieldId.
		/// </summary>
		static IntPtr mDependencyProvider_jfieldId;

		// This field is not managed: 'mDependencyProvider' type 'Lcom/telerik/testing/DependencyProvider;'
		/// <java-name>
		/// mDependencyProvider
		/// </java-name>
		[global::Android.Runtime.RegisterAttribute ("mDependencyProvider")]
		protected global::Com.Telerik.Testing.IDependencyProvider MDependencyProvider {
			get {
				if (mDependencyProvider_jfieldId == IntPtr.Zero) {
					mDependencyProvider_jfieldId = JNIEnv.GetFieldID (class_ref, "mDependencyProvider", "Lcom/telerik/testing/DependencyProvider;");
				}
				// GetObject wraps the returned local reference as the managed interface type and
				// takes ownership of the reference through TransferLocalRef. A null Java field
				// comes back as null.
				return global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.IDependencyProvider> (JNIEnv.GetObjectField (Handle, mDependencyProvider_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mDependencyProvider_jfieldId == IntPtr.Zero) {
					mDependencyProvider_jfieldId = JNIEnv.GetFieldID (class_ref, "mDependencyProvider", "Lcom/telerik/testing/DependencyProvider;");
				}
				// ToLocalJniHandle yields a separate local reference to the value's Java peer, so
				// deleting it in finally leaves the wrapper's own handle untouched.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mDependencyProvider_jfieldId, native_value);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Cached field ID for mQuery, resolved on first access by either accessor.
		/// </summary>
		static IntPtr mQuery_jfieldId;

		// This field is not managed: 'mQuery' type 'Lcom/telerik/testing/api/query/Query;'
		/// <java-name>
		/// mQuery
		/// </java-name>
		[global::Android.Runtime.RegisterAttribute ("mQuery")]
		protected global::Com.Telerik.Testing.Api.Query.Query MQuery {
			get {
				if (mQuery_jfieldId == IntPtr.Zero) {
					mQuery_jfieldId = JNIEnv.GetFieldID (class_ref, "mQuery", "Lcom/telerik/testing/api/query/Query;");
				}
				// Wraps the field's local reference as the managed Query type and transfers
				// ownership of the reference to the wrapper.
				return global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Query> (JNIEnv.GetObjectField (Handle, mQuery_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mQuery_jfieldId == IntPtr.Zero) {
					mQuery_jfieldId = JNIEnv.GetFieldID (class_ref, "mQuery", "Lcom/telerik/testing/api/query/Query;");
				}
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mQuery_jfieldId, native_value);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Cached field ID for mRequestId, whose Java type is AtomicInteger.
		/// </summary>
		static IntPtr mRequestId_jfieldId;

		// This field is not managed: 'mRequestId' type 'Ljava/util/concurrent/atomic/AtomicInteger;'
		/// <java-name>
		/// mRequestId
		/// </java-name>
		[global::Android.Runtime.RegisterAttribute ("mRequestId")]
		protected global::Java.Util.Concurrent.Atomic.AtomicInteger MRequestId {
			get {
				if (mRequestId_jfieldId == IntPtr.Zero) {
					mRequestId_jfieldId = JNIEnv.GetFieldID (class_ref, "mRequestId", "Ljava/util/concurrent/atomic/AtomicInteger;");
				}
				// Returns a managed wrapper around the Java AtomicInteger the field points to.
				return global::Java.Lang.Object.GetObject<global::Java.Util.Concurrent.Atomic.AtomicInteger> (JNIEnv.GetObjectField (Handle, mRequestId_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mRequestId_jfieldId == IntPtr.Zero) {
					mRequestId_jfieldId = JNIEnv.GetFieldID (class_ref, "mRequestId", "Ljava/util/concurrent/atomic/AtomicInteger;");
				}
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mRequestId_jfieldId, native_value);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Cached field ID for mRequestInfos, whose Java type is HashMap.
		/// </summary>
		static IntPtr mRequestInfos_jfieldId;

		// This field is not managed: 'mRequestInfos' type 'Ljava/util/HashMap;'
		/// <java-name>
		/// mRequestInfos
		/// </java-name>
		[global::Android.Runtime.RegisterAttribute ("mRequestInfos")]
		protected global::System.Collections.IDictionary MRequestInfos {
			get {
				if (mRequestInfos_jfieldId == IntPtr.Zero) {
					mRequestInfos_jfieldId = JNIEnv.GetFieldID (class_ref, "mRequestInfos", "Ljava/util/HashMap;");
				}
				// JavaDictionary.FromJniHandle exposes the Java HashMap as a non-generic
				// IDictionary and takes ownership of the local reference.
				return global::Android.Runtime.JavaDictionary.FromJniHandle (JNIEnv.GetObjectField (Handle, mRequestInfos_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mRequestInfos_jfieldId == IntPtr.Zero) {
					mRequestInfos_jfieldId = JNIEnv.GetFieldID (class_ref, "mRequestInfos", "Ljava/util/HashMap;");
				}
				// JavaDictionary.ToLocalJniHandle turns the managed dictionary into a local Java
				// handle. That handle is stored in the field and then released in finally, like
				// the other setters.
				IntPtr native_value = global::Android.Runtime.JavaDictionary.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mRequestInfos_jfieldId, native_value);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Cached ID of a static Java field. It is resolved with GetStaticFieldID, because static
		/// and instance field IDs are looked up through different JNI calls.
		/// </summary>
		static IntPtr sLock_jfieldId;

		// This field is not managed: 'sLock' type 'Ljava/lang/Object;'
		/// <java-name>
		/// sLock
		/// </java-name>
		[global::Android.Runtime.RegisterAttribute ("sLock")]
		protected static unsafe global::Java.Lang.Object SLock {
			// The property is read-only and static. GetStaticObjectField takes class_ref instead
			// of Handle, because a static field needs no instance.
			get {
				if (sLock_jfieldId == IntPtr.Zero) {
					sLock_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "sLock", "Ljava/lang/Object;");
				}
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (JNIEnv.GetStaticObjectField (class_ref, sLock_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached ID for the static sPendingRequests map. Because the map lives on the Java class,
		/// every instance reads the same map.
		/// </summary>
		static IntPtr sPendingRequests_jfieldId;

		// This field is not managed: 'sPendingRequests' type 'Ljava/util/HashMap;'
		/// <java-name>
		/// sPendingRequests
		/// </java-name>
		[global::Android.Runtime.RegisterAttribute ("sPendingRequests")]
		protected static unsafe global::System.Collections.IDictionary SPendingRequests {
			get {
				if (sPendingRequests_jfieldId == IntPtr.Zero) {
					sPendingRequests_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "sPendingRequests", "Ljava/util/HashMap;");
				}
				// Wraps the static HashMap as an IDictionary on each read and transfers ownership
				// of the local reference to the wrapper.
				return global::Android.Runtime.JavaDictionary.FromJniHandle (JNIEnv.GetStaticObjectField (class_ref, sPendingRequests_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Holds the resolved Java class handle. It is passed by ref to FindClass, so the lookup by
		/// name happens once.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				// Every field ID, method ID and static access in this class goes through this
				// property.
				return JNIEnv.FindClass ("com/telerik/testing/api/WebViewBase", ref java_class_handle);
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType mark where this wrapper ends and managed subclasses
		/// begin. The virtual members compare GetType() with ThresholdType to choose between a
		/// virtual and a non-virtual Java call.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (WebViewBase); }
		}

		/// <summary>
		/// Used when a Java object already exists and only needs a managed wrapper. The transfer
		/// argument says whether the wrapper takes over the given reference.
		/// </summary>
		protected WebViewBase (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Cached ID of the Java constructor that takes a dependency provider and a string. It is
		/// only used when the exact type being built is WebViewBase.
		/// </summary>
		static IntPtr id_ctor_Lcom_telerik_testing_DependencyProvider_Ljava_lang_String_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.telerik.testing.api']/class[@name='WebViewBase']/constructor[@name='WebViewBase' and count(parameter)=2 and parameter[1][@type='com.telerik.testing.DependencyProvider'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.RegisterAttribute (".ctor", "(Lcom/telerik/testing/DependencyProvider;Ljava/lang/String;)V", "")]
		protected unsafe WebViewBase (global::Com.Telerik.Testing.IDependencyProvider p0, string p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle means this managed object is already attached to a Java object.
			// Returning here prevents a second Java object from being created.
			if (Handle != IntPtr.Zero)
				return;

			// The string's local reference is created before the try block and freed in its
			// finally block on every path, including both early returns.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (native_p1);
				// For a managed subclass, the Java object must be an instance of that subclass's
				// own Java class. So StartCreateInstance receives the managed type and the
				// signature instead of this class's constructor ID, and FinishCreateInstance then
				// runs the Java constructor with the same arguments. Example: new MyView(provider,
				// "id"), where MyView derives from WebViewBase, creates a Java object of MyView's
				// Java type.
				if (GetType () != typeof (WebViewBase)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(Lcom/telerik/testing/DependencyProvider;Ljava/lang/String;)V", __args),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "(Lcom/telerik/testing/DependencyProvider;Ljava/lang/String;)V", __args);
					return;
				}

				// Exact-type path: the constructor ID is looked up once. StartCreateInstance
				// allocates the object, SetHandle attaches it, and FinishCreateInstance runs the
				// Java constructor body.
				if (id_ctor_Lcom_telerik_testing_DependencyProvider_Ljava_lang_String_ == IntPtr.Zero)
					id_ctor_Lcom_telerik_testing_DependencyProvider_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/telerik/testing/DependencyProvider;Ljava/lang/String;)V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_Ljava_lang_String_, __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_Ljava_lang_String_, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p1);
				// The JValue array holds only p0's raw handle. KeepAlive stops the wrapper from
				// being collected, and its handle released, before the Java constructor has used
				// it.
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Cached ID of the Java constructor that takes a dependency provider and a Query.
		/// </summary>
		static IntPtr id_ctor_Lcom_telerik_testing_DependencyProvider_Lcom_telerik_testing_api_query_Query_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.telerik.testing.api']/class[@name='WebViewBase']/constructor[@name='WebViewBase' and count(parameter)=2 and parameter[1][@type='com.telerik.testing.DependencyProvider'] and parameter[2][@type='com.telerik.testing.api.query.Query']]"
		[global::Android.Runtime.RegisterAttribute (".ctor", "(Lcom/telerik/testing/DependencyProvider;Lcom/telerik/testing/api/query/Query;)V", "")]
		protected unsafe WebViewBase (global::Com.Telerik.Testing.IDependencyProvider p0, global::Com.Telerik.Testing.Api.Query.Query p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same flow as the string overload. Both arguments are already Java objects, so there
			// are no local references to create or delete.
			if (Handle != IntPtr.Zero)
				return;

			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			if (GetType () != typeof (WebViewBase)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(Lcom/telerik/testing/DependencyProvider;Lcom/telerik/testing/api/query/Query;)V", __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(Lcom/telerik/testing/DependencyProvider;Lcom/telerik/testing/api/query/Query;)V", __args);
				return;
			}

			if (id_ctor_Lcom_telerik_testing_DependencyProvider_Lcom_telerik_testing_api_query_Query_ == IntPtr.Zero)
				id_ctor_Lcom_telerik_testing_DependencyProvider_Lcom_telerik_testing_api_query_Query_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/telerik/testing/DependencyProvider;Lcom/telerik/testing/api/query/Query;)V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_Lcom_telerik_testing_api_query_Query_, __args),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_Lcom_telerik_testing_api_query_Query_, __args);
			// Keeps both argument wrappers reachable until the constructor call has finished with
			// their raw handles.
			GC.KeepAlive (p0);
			GC.KeepAlive (p1);
		}

		/// <summary>
		/// Cached callback delegate. The name of the method that returns it appears in the Register
		/// attribute on BrowserSideUtils43, which is how the runtime finds it when binding a
		/// managed override.
		/// </summary>
		static Delegate cb_getBrowserSideUtils43;
#pragma warning disable 0169
		/// <summary>
		/// Builds the JNINativeWrapper delegate around n_GetBrowserSideUtils43 on the first request
		/// and returns the same instance afterwards.
		/// </summary>
		static Delegate GetGetBrowserSideUtils43Handler ()
		{
			if (cb_getBrowserSideUtils43 == null)
				cb_getBrowserSideUtils43 = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetBrowserSideUtils43);
			return cb_getBrowserSideUtils43;
		}

		/// <summary>
		/// Java enters here when a managed subclass overrides this property. The managed object is
		/// looked up with DoNotTransfer because the JNI caller still owns native__this. The virtual
		/// property is read, so the override runs, and its string is returned to Java as a new
		/// local reference.
		/// </summary>
		static IntPtr n_GetBrowserSideUtils43 (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telerik.Testing.Api.WebViewBase __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.WebViewBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.BrowserSideUtils43);
		}
#pragma warning restore 0169

		static IntPtr id_getBrowserSideUtils43;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api']/class[@name='WebViewBase']/method[@name='getBrowserSideUtils43' and count(parameter)=0]"
		protected virtual unsafe string BrowserSideUtils43 {
			// The third Register argument names the handler method above. That link is what lets a
			// managed override be called from Java.
			[Register ("getBrowserSideUtils43", "()Ljava/lang/String;", "GetGetBrowserSideUtils43Handler")]
			get {
				if (id_getBrowserSideUtils43 == IntPtr.Zero)
					id_getBrowserSideUtils43 = JNIEnv.GetMethodID (class_ref, "getBrowserSideUtils43", "()Ljava/lang/String;");
				// Dispatch, traced through two cases. When GetType() is exactly WebViewBase,
				// CallObjectMethod dispatches virtually in Java. When a managed subclass overrides
				// the property and calls base, GetType() differs, so CallNonvirtualObjectMethod
				// runs WebViewBase's Java body directly. A virtual call would instead reach the
				// subclass's Java override, come back through n_GetBrowserSideUtils43 into the
				// managed override, and recurse.
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getBrowserSideUtils43), JniHandleOwnership.TransferLocalRef);
				else
					return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getBrowserSideUtils43", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached callback delegate for BrowserSideUtils44, found through its Register attribute.
		/// </summary>
		static Delegate cb_getBrowserSideUtils44;
#pragma warning disable 0169
		static Delegate GetGetBrowserSideUtils44Handler ()
		{
			if (cb_getBrowserSideUtils44 == null)
				cb_getBrowserSideUtils44 = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetBrowserSideUtils44);
			return cb_getBrowserSideUtils44;
		}

		/// <summary>
		/// Java-to-managed entry for an overridden getBrowserSideUtils44. It reads the managed
		/// property and hands the result back as a new Java string.
		/// </summary>
		static IntPtr n_GetBrowserSideUtils44 (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telerik.Testing.Api.WebViewBase __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.WebViewBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.BrowserSideUtils44);
		}
#pragma warning restore 0169

		static IntPtr id_getBrowserSideUtils44;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api']/class[@name='WebViewBase']/method[@name='getBrowserSideUtils44' and count(parameter)=0]"
		protected virtual unsafe string BrowserSideUtils44 {
			[Register ("getBrowserSideUtils44", "()Ljava/lang/String;", "GetGetBrowserSideUtils44Handler")]
			get {
				if (id_getBrowserSideUtils44 == IntPtr.Zero)
					id_getBrowserSideUtils44 = JNIEnv.GetMethodID (class_ref, "getBrowserSideUtils44", "()Ljava/lang/String;");
				// Uses the same exact-type test as BrowserSideUtils43, so a base call from an
				// override skips Java's virtual dispatch.
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getBrowserSideUtils44), JniHandleOwnership.TransferLocalRef);
				else
					return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getBrowserSideUtils44", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached callback delegate for callJavascriptInBrowser. Its signature returns bool,
		/// matching the Java boolean result.
		/// </summary>
		static Delegate cb_callJavascriptInBrowser_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetCallJavascriptInBrowser_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_callJavascriptInBrowser_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_callJavascriptInBrowser_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, bool>) n_CallJavascriptInBrowser_Ljava_lang_String_Ljava_lang_String_);
			return cb_callJavascriptInBrowser_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts both Java strings with DoNotTransfer, because the references belong to the JNI
		/// caller and must not be released here. The managed result is returned to Java unchanged
		/// as a boolean.
		/// </summary>
		static bool n_CallJavascriptInBrowser_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Telerik.Testing.Api.WebViewBase __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.WebViewBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.CallJavascriptInBrowser (p0, p1);
			return __ret;
		}
#pragma warning restore 0169

		static IntPtr id_callJavascriptInBrowser_Ljava_lang_String_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api']/class[@name='WebViewBase']/method[@name='callJavascriptInBrowser' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("callJavascriptInBrowser", "(Ljava/lang/String;Ljava/lang/String;)Z", "GetCallJavascriptInBrowser_Ljava_lang_String_Ljava_lang_String_Handler")]
		protected virtual unsafe bool CallJavascriptInBrowser (string p0, string p1)
		{
			// The method ID is looked up on first call and then reused. The lookup sits before the
			// try block, so a failed lookup leaves no local references to clean up.
			if (id_callJavascriptInBrowser_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
				id_callJavascriptInBrowser_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "callJavascriptInBrowser", "(Ljava/lang/String;Ljava/lang/String;)Z");
			// Both arguments become local Java strings. The single finally block below deletes
			// both on success or on failure.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (native_p0);
				__args [1] = new JValue (native_p1);
				bool __ret;
				// A virtual call is used for the exact type and a non-virtual call to
				// WebViewBase's Java code otherwise. This prevents a managed override that calls
				// base from re-entering itself through Java.
				if (GetType () == ThresholdType)
					__ret = JNIEnv.CallBooleanMethod  (Handle, id_callJavascriptInBrowser_Ljava_lang_String_Ljava_lang_String_, __args);
				else
					__ret = JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "callJavascriptInBrowser", "(Ljava/lang/String;Ljava/lang/String;)Z"), __args);
				return __ret;
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		/// <summary>
		/// Cached callback delegate for evaluateJavascript, which takes one string and returns one
		/// string.
		/// </summary>
		static Delegate cb_evaluateJavascript_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetEvaluateJavascript_Ljava_lang_String_Handler ()
		{
			if (cb_evaluateJavascript_Ljava_lang_String_ == null)
				cb_evaluateJavascript_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_EvaluateJavascript_Ljava_lang_String_);
			return cb_evaluateJavascript_Ljava_lang_String_;
		}

		/// <summary>
		/// Java calls this when a managed subclass overrides EvaluateJavascript. The argument is
		/// read without taking ownership, and the managed result is returned as a new local Java
		/// string.
		/// </summary>
		static IntPtr n_EvaluateJavascript_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Testing.Api.WebViewBase __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.WebViewBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			string __ret = __this.EvaluateJavascript (p0);
			return JNIEnv.NewString (__ret);
		}
#pragma warning restore 0169

		static IntPtr id_evaluateJavascript_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api']/class[@name='WebViewBase']/method[@name='evaluateJavascript' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("evaluateJavascript", "(Ljava/lang/String;)Ljava/lang/String;", "GetEvaluateJavascript_Ljava_lang_String_Handler")]
		public virtual unsafe string EvaluateJavascript (string p0)
		{
			// The method is public virtual. Callers outside the class hierarchy reach Java through
			// this path, and subclasses may override it.
			if (id_evaluateJavascript_Ljava_lang_String_ == IntPtr.Zero)
				id_evaluateJavascript_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "evaluateJavascript", "(Ljava/lang/String;)Ljava/lang/String;");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				string __ret;
				// Ownership of the Java result reference passes to GetString, so nothing except
				// the argument string needs to be deleted in finally.
				if (GetType () == ThresholdType)
					__ret = JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_evaluateJavascript_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				else
					__ret = JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "evaluateJavascript", "(Ljava/lang/String;)Ljava/lang/String;"), __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.telerik.testing.api']/class[@name='WebViewBase']/class[@name='JavascriptCallbacks']"
		[global::Android.Runtime.RegisterAttribute ("com/telerik/testing/api/WebViewBase$JavascriptCallbacks", DoNotGenerateAcw=true)]
		public class JavascriptCallbacks : global::Java.Lang.Object {

			/// <summary>
			/// The new modifier hides the outer class's handle and class_ref. This way, every
			/// lookup in this nested type resolves against the inner Java class rather than
			/// WebViewBase.
			/// </summary>
			internal new static IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/telerik/testing/api/WebViewBase$JavascriptCallbacks", ref java_class_handle);
				}
			}

			/// <summary>
			/// These are the inner class's own threshold values, so its virtual calls make the same
			/// exact-type test against this inner class.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (JavascriptCallbacks); }
			}

			/// <summary>
			/// Wraps an existing Java JavascriptCallbacks object under the given ownership mode.
			/// </summary>
			protected JavascriptCallbacks (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static IntPtr id_ctor;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.telerik.testing.api']/class[@name='WebViewBase.JavascriptCallbacks']/constructor[@name='WebViewBase.JavascriptCallbacks' and count(parameter)=0]"
			[global::Android.Runtime.RegisterAttribute (".ctor", "()V", "")]
			public JavascriptCallbacks () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Skips creation when the managed object is already bound to a Java object.
				if (Handle != IntPtr.Zero)
					return;

				// A managed subclass gets a Java object of its own Java type, built through the
				// no-argument signature.
				if (GetType () != typeof (JavascriptCallbacks)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "()V"),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}

				// For the exact type, the cached no-argument constructor ID builds a plain
				// inner-class instance.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			}

			/// <summary>
			/// Cached callback delegate for returnValue, found through the Register attribute on
			/// ReturnValue.
			/// </summary>
			static Delegate cb_returnValue_Ljava_lang_String_;
#pragma warning disable 0169
			static Delegate GetReturnValue_Ljava_lang_String_Handler ()
			{
				if (cb_returnValue_Ljava_lang_String_ == null)
					cb_returnValue_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_ReturnValue_Ljava_lang_String_);
				return cb_returnValue_Ljava_lang_String_;
			}

			/// <summary>
			/// Java-to-managed entry for an overridden returnValue. It converts the argument
			/// without taking ownership and returns the managed result as a new Java string.
			/// </summary>
			static IntPtr n_ReturnValue_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Telerik.Testing.Api.WebViewBase.JavascriptCallbacks __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.WebViewBase.JavascriptCallbacks> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
				string __ret = __this.ReturnValue (p0);
				return JNIEnv.NewString (__ret);
			}
#pragma warning restore 0169

			static IntPtr id_returnValue_Ljava_lang_String_;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api']/class[@name='WebViewBase.JavascriptCallbacks']/method[@name='returnValue' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[global::Android.Runtime.Register ("returnValue", "(Ljava/lang/String;)Ljava/lang/String;", "GetReturnValue_Ljava_lang_String_Handler")]
			public virtual unsafe string ReturnValue (string p0)
			{
				// ReturnValue looks up its method ID against the inner class_ref, so the ID
				// belongs to the nested Java class.
				if (id_returnValue_Ljava_lang_String_ == IntPtr.Zero)
					id_returnValue_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "returnValue", "(Ljava/lang/String;)Ljava/lang/String;");
				IntPtr native_p0 = JNIEnv.NewString (p0);
				try {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_p0);
					string __ret;
					// Uses the same virtual or non-virtual choice as the outer class, keyed on
					// this nested type's ThresholdType.
					if (GetType () == ThresholdType)
						__ret = JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_returnValue_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
					else
						__ret = JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "returnValue", "(Ljava/lang/String;)Ljava/lang/String;"), __args), JniHandleOwnership.TransferLocalRef);
					return __ret;
				} finally {
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

		}

		/// <summary>
		/// Cached method ID for getBrowserSideExtension. Its Register attribute has an empty
		/// handler name, so this method is not virtual and has no route for a managed override.
		/// </summary>
		static IntPtr id_getBrowserSideExtension_Landroid_content_Context_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api']/class[@name='WebViewBase']/method[@name='getBrowserSideExtension' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[global::Android.Runtime.Register ("getBrowserSideExtension", "(Landroid/content/Context;)Ljava/lang/String;", "")]
		protected unsafe string GetBrowserSideExtension (global::Android.Content.Context p0)
		{
			if (id_getBrowserSideExtension_Landroid_content_Context_ == IntPtr.Zero)
				id_getBrowserSideExtension_Landroid_content_Context_ = JNIEnv.GetMethodID (class_ref, "getBrowserSideExtension", "(Landroid/content/Context;)Ljava/lang/String;");
			// Passes the Context through its raw handle. There is no type test here, so the Java
			// call always dispatches virtually.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			string __ret = JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getBrowserSideExtension_Landroid_content_Context_, __args), JniHandleOwnership.TransferLocalRef);
			// Keeps the Context wrapper alive until the Java call has returned, because the
			// argument array holds only its handle.
			GC.KeepAlive (p0);
			return __ret;
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.telerik.testing.api']/class[@name='WebViewBase']/class[@name='PendingRequestInfo']"
		[global::Android.Runtime.RegisterAttribute ("com/telerik/testing/api/WebViewBase$PendingRequestInfo", DoNotGenerateAcw=true)]
		protected internal class PendingRequestInfo : global::Java.Lang.Object {

			/// <summary>
			/// As in JavascriptCallbacks, new hides the outer members so this nested type resolves
			/// its own Java class.
			/// </summary>
			internal new static IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/telerik/testing/api/WebViewBase$PendingRequestInfo", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (PendingRequestInfo); }
			}

			/// <summary>
			/// Wraps an existing Java PendingRequestInfo object. The class is protected internal,
			/// so only subclasses of WebViewBase and this assembly can reach it.
			/// </summary>
			protected PendingRequestInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static IntPtr id_ctor;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.telerik.testing.api']/class[@name='WebViewBase.PendingRequestInfo']/constructor[@name='WebViewBase.PendingRequestInfo' and count(parameter)=0]"
			[global::Android.Runtime.RegisterAttribute (".ctor", "()V", "")]
			protected PendingRequestInfo () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// The protected no-argument constructor follows the same pattern as the other
				// constructors: it skips binding if a handle exists and picks subclass or
				// exact-type creation.
				if (Handle != IntPtr.Zero)
					return;

				if (GetType () != typeof (PendingRequestInfo)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "()V"),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}

				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			}

		}

		/// <summary>
		/// Cached callback delegate for runOnUiThread. It is created as an Action because the Java
		/// method returns void.
		/// </summary>
		static Delegate cb_runOnUiThread_Landroid_os_Handler_Ljava_lang_Runnable_;
#pragma warning disable 0169
		static Delegate GetRunOnUiThread_Landroid_os_Handler_Ljava_lang_Runnable_Handler ()
		{
			if (cb_runOnUiThread_Landroid_os_Handler_Ljava_lang_Runnable_ == null)
				cb_runOnUiThread_Landroid_os_Handler_Ljava_lang_Runnable_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_RunOnUiThread_Landroid_os_Handler_Ljava_lang_Runnable_);
			return cb_runOnUiThread_Landroid_os_Handler_Ljava_lang_Runnable_;
		}

		/// <summary>
		/// Java enters here when a managed subclass overrides runOnUiThread. The Handler and the
		/// Runnable are both wrapped with DoNotTransfer because the caller owns their references,
		/// and the call returns nothing.
		/// </summary>
		static void n_RunOnUiThread_Landroid_os_Handler_Ljava_lang_Runnable_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Telerik.Testing.Api.WebViewBase __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.WebViewBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.OS.Handler p0 = global::Java.Lang.Object.GetObject<global::Android.OS.Handler> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.IRunnable p1 = global::Java.Lang.Object.GetObject<global::Java.Lang.IRunnable> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.RunOnUiThread (p0, p1);
		}
#pragma warning restore 0169

		static IntPtr id_runOnUiThread_Landroid_os_Handler_Ljava_lang_Runnable_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testing.api']/class[@name='WebViewBase']/method[@name='runOnUiThread' and count(parameter)=2 and parameter[1][@type='android.os.Handler'] and parameter[2][@type='java.lang.Runnable']]"
		[global::Android.Runtime.Register ("runOnUiThread", "(Landroid/os/Handler;Ljava/lang/Runnable;)V", "GetRunOnUiThread_Landroid_os_Handler_Ljava_lang_Runnable_Handler")]
		protected virtual unsafe void RunOnUiThread (global::Android.OS.Handler p0, global::Java.Lang.IRunnable p1)
		{
			// RunOnUiThread resolves its method ID once, against WebViewBase's class.
			if (id_runOnUiThread_Landroid_os_Handler_Ljava_lang_Runnable_ == IntPtr.Zero)
				id_runOnUiThread_Landroid_os_Handler_Ljava_lang_Runnable_ = JNIEnv.GetMethodID (class_ref, "runOnUiThread", "(Landroid/os/Handler;Ljava/lang/Runnable;)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			// Exact type uses a virtual Java call. A managed subclass calling base goes to
			// WebViewBase's Java code non-virtually, so it does not loop back into its own
			// override.
			if (GetType () == ThresholdType) {
				JNIEnv.CallVoidMethod  (Handle, id_runOnUiThread_Landroid_os_Handler_Ljava_lang_Runnable_, __args);
				return;
			}
			JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "runOnUiThread", "(Landroid/os/Handler;Ljava/lang/Runnable;)V"), __args);
			// Keeps the Handler and Runnable wrappers reachable until the non-virtual Java call
			// has used their raw handles.
			GC.KeepAlive (p0);
			GC.KeepAlive (p1);
		}

	}
}
