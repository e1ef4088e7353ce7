/*
 * Exposes the Java class TranslatorBase to managed code over JNI and lets managed subclasses
 * override its Java methods. Each Java method has three parts that work together: a cached method
 * ID for calls from managed code into Java, a static n_ callback that Java invokes when a managed
 * subclass overrides the method, and a Get...Handler method that builds and caches the delegate
 * wrapping that callback, named in the method's Register attribute. Outgoing calls pack arguments
 * into JValue arrays, then make a virtual call when the object is exactly TranslatorBase and a
 * nonvirtual call on ThresholdClass otherwise. The class reference, IDs and delegates are static
 * caches filled on first use and shared by all instances.
 */
using System;
using System.Text;
using Android.Runtime;

namespace Com.Telerik.Testingrecorder.Translators
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telerik.testingrecorder.translators']/class[@name='TranslatorBase']"
	[global::Android.Runtime.Register("com/telerik/testingrecorder/translators/TranslatorBase", DoNotGenerateAcw=true)]
	public class TranslatorBase : global::Java.Lang.Object
	{
		/// <summary>
		/// JNI field ID for the Java field dependencyProvider. IntPtr.Zero means it has not been
		/// looked up yet; after the first lookup by either accessor it is reused.
		/// </summary>
		static IntPtr dependencyProvider_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telerik.testingrecorder.translators']/class[@name='TranslatorBase']/field[@name='dependencyProvider']"
		[global::Android.Runtime.Register ("dependencyProvider")]
		protected global::Com.Telerik.Testing.IDependencyProvider DependencyProvider {
			// Reads the Java field directly through this object's handle, so it returns whatever
			// was last stored there from either Java or managed code.
			get {
				// The getter and setter share this lazy lookup, so whichever accessor runs first
				// resolves the ID against class_ref.
				if (dependencyProvider_jfieldId == IntPtr.Zero)
					dependencyProvider_jfieldId = JNIEnv.GetFieldID (class_ref, "dependencyProvider", "Lcom/telerik/testing/DependencyProvider;");
				// GetObjectField returns a new local reference. TransferLocalRef hands that
				// reference to GetObject, which takes ownership, so the reference does not pile up
				// in the JNI local table. A zero handle from a Java null yields null.
				return global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.IDependencyProvider> (JNIEnv.GetObjectField (Handle, dependencyProvider_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
			// Stores the Java object behind value in the field; a null value stores a Java null.
			set {
				if (dependencyProvider_jfieldId == IntPtr.Zero)
					dependencyProvider_jfieldId = JNIEnv.GetFieldID (class_ref, "dependencyProvider", "Lcom/telerik/testing/DependencyProvider;");
				// ToLocalJniHandle makes a fresh local reference for value, or zero for null, and
				// this setter owns it.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, dependencyProvider_jfieldId, native_value);
				} finally {
					// Runs in finally so the local reference is released even if SetField throws.
					// The Java field keeps its own reference to the object.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Cached JNI handle to the Java TranslatorBase class. FindClass fills it through the ref
		/// argument in class_ref.
		/// </summary>
		internal static IntPtr java_class_handle;
		/// <summary>
		/// Every method-ID and field-ID lookup in this class resolves against this class reference.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				// FindClass only searches while java_class_handle is still zero; after that it
				// returns the cached handle.
				return JNIEnv.FindClass ("com/telerik/testingrecorder/translators/TranslatorBase", ref java_class_handle);
			}
		}

		/// <summary>
		/// The Java class whose implementations serve as base behavior; the nonvirtual calls in the
		/// method bodies are bound to it.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Each method compares this with GetType(). Equality means a plain TranslatorBase; any
		/// other type means a managed subclass.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (TranslatorBase); }
		}

		/// <summary>
		/// Used when the runtime wraps an existing Java object instead of creating one; transfer
		/// says how the reference in javaReference is owned.
		/// </summary>
		protected TranslatorBase (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Method ID of the Java no-argument constructor. It is used only when the object being
		/// built is exactly TranslatorBase.
		/// </summary>
		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.telerik.testingrecorder.translators']/class[@name='TranslatorBase']/constructor[@name='TranslatorBase' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe TranslatorBase () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means a Java object is already attached to this instance, so no
			// second Java object is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// For a managed subclass, the Java object must be created from the subclass's own
				// Java type so that Java calls to overridden methods reach the managed overrides.
				// Creating a plain TranslatorBase here would bypass them.
				if (GetType () != typeof (TranslatorBase)) {
					// StartCreateInstance allocates a Java object of the runtime type using the
					// "()V" constructor signature. SetHandle takes ownership of the returned local
					// reference.
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "()V"),
							JniHandleOwnership.TransferLocalRef);
					// FinishCreateInstance runs the Java constructor on the allocated object. It
					// must come after SetHandle because it works on Handle.
					JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}
				// Reached only when GetType() is exactly TranslatorBase; the constructor ID is
				// resolved once and then cached.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor),
						JniHandleOwnership.TransferLocalRef);
				// Same two-step creation as the subclass branch, but against class_ref and the
				// cached constructor ID instead of the runtime type.
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for the Java-to-managed entry of buildQueryForView. It stays null until
		/// the handler below first runs.
		/// </summary>
		static Delegate cb_buildQueryForView_Landroid_view_View_;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on BuildQueryForView names this method. The runtime calls it when
		/// binding a subclass that overrides the method, and the cache lets one delegate serve
		/// every such subclass.
		/// </summary>
		static Delegate GetBuildQueryForView_Landroid_view_View_Handler ()
		{
			if (cb_buildQueryForView_Landroid_view_View_ == null)
				cb_buildQueryForView_Landroid_view_View_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_BuildQueryForView_Landroid_view_View_);
			return cb_buildQueryForView_Landroid_view_View_;
		}

		/// <summary>
		/// Java calls this when buildQueryForView is invoked on an object whose managed type
		/// overrides it. It wraps the raw handles and calls the virtual BuildQueryForView, so the
		/// override runs.
		/// </summary>
		static IntPtr n_BuildQueryForView_Landroid_view_View_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// DoNotTransfer because these handles belong to the JNI call frame, and the wrappers
			// must not delete them.
			global::Com.Telerik.Testingrecorder.Translators.TranslatorBase __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingrecorder.Translators.TranslatorBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Views.View p0 = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testing.Api.Query.Query __ret = __this.BuildQueryForView (p0);
			// Turns the managed Query into a new local reference for Java; a null result becomes a
			// zero handle, which Java sees as null.
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID of buildQueryForView, resolved against class_ref on first use. The nonvirtual
		/// branch below does not use it and looks the ID up again on every call.
		/// </summary>
		static IntPtr id_buildQueryForView_Landroid_view_View_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingrecorder.translators']/class[@name='TranslatorBase']/method[@name='buildQueryForView' and count(parameter)=1 and parameter[1][@type='android.view.View']]"
		[Register ("buildQueryForView", "(Landroid/view/View;)Lcom/telerik/testing/api/query/Query;", "GetBuildQueryForView_Landroid_view_View_Handler")]
		protected virtual unsafe global::Com.Telerik.Testing.Api.Query.Query BuildQueryForView (global::Android.Views.View p0)
		{
			if (id_buildQueryForView_Landroid_view_View_ == IntPtr.Zero)
				id_buildQueryForView_Landroid_view_View_ = JNIEnv.GetMethodID (class_ref, "buildQueryForView", "(Landroid/view/View;)Lcom/telerik/testing/api/query/Query;");
			// Arguments go into a stack-allocated JValue array sized to the Java signature, here
			// one View. JNI reads it only during the call.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			global::Com.Telerik.Testing.Api.Query.Query __ret;
			// A plain TranslatorBase uses a virtual call so Java dispatch picks the
			// implementation. A managed subclass only reaches this body by calling base, so a
			// nonvirtual call on ThresholdClass runs the Java base code directly. A virtual call
			// there would route back into the managed override and recurse without end.
			if (GetType () == ThresholdType)
				__ret = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Query>(JNIEnv.CallObjectMethod (Handle, id_buildQueryForView_Landroid_view_View_, __args), JniHandleOwnership.TransferLocalRef);
			else
				__ret = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Api.Query.Query>(JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "buildQueryForView", "(Landroid/view/View;)Lcom/telerik/testing/api/query/Query;"), __args), JniHandleOwnership.TransferLocalRef);
			// Keeps the View wrapper reachable until Java returns, so its finalizer cannot release
			// the handle that __args still refers to.
			GC.KeepAlive (p0);
			return __ret;
		}

		/// <summary>
		/// Delegate cache for cleanResources, filled once by GetCleanResourcesHandler.
		/// </summary>
		static Delegate cb_cleanResources;
#pragma warning disable 0169
		static Delegate GetCleanResourcesHandler ()
		{
			if (cb_cleanResources == null)
				cb_cleanResources = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_CleanResources);
			return cb_cleanResources;
		}

		/// <summary>
		/// Java-to-managed entry for cleanResources. It has no arguments or result, so it only
		/// wraps the receiver and calls the virtual CleanResources.
		/// </summary>
		static void n_CleanResources (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telerik.Testingrecorder.Translators.TranslatorBase __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingrecorder.Translators.TranslatorBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.CleanResources ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID of cleanResources, resolved lazily against class_ref.
		/// </summary>
		static IntPtr id_cleanResources;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingrecorder.translators']/class[@name='TranslatorBase']/method[@name='cleanResources' and count(parameter)=0]"
		[Register ("cleanResources", "()V", "GetCleanResourcesHandler")]
		public virtual unsafe void CleanResources ()
		{
			if (id_cleanResources == IntPtr.Zero)
				id_cleanResources = JNIEnv.GetMethodID (class_ref, "cleanResources", "()V");
			// Same dispatch rule as BuildQueryForView. With no arguments there is no JValue array
			// and nothing to keep alive.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_cleanResources);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "cleanResources", "()V"));
		}

		/// <summary>
		/// Delegate cache for findControlOrParent. The Func carries the receiver, the View and
		/// Class handles, and the int p2 as raw values.
		/// </summary>
		static Delegate cb_findControlOrParent_Landroid_view_View_Ljava_lang_Class_I;
#pragma warning disable 0169
		static Delegate GetFindControlOrParent_Landroid_view_View_Ljava_lang_Class_IHandler ()
		{
			if (cb_findControlOrParent_Landroid_view_View_Ljava_lang_Class_I == null)
				cb_findControlOrParent_Landroid_view_View_Ljava_lang_Class_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, int, IntPtr>) n_FindControlOrParent_Landroid_view_View_Ljava_lang_Class_I);
			return cb_findControlOrParent_Landroid_view_View_Ljava_lang_Class_I;
		}

		/// <summary>
		/// The int p2 arrives as a plain value and needs no wrapping; only the two object handles
		/// are wrapped before calling FindControlOrParent.
		/// </summary>
		static IntPtr n_FindControlOrParent_Landroid_view_View_Ljava_lang_Class_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, int p2)
		{
			global::Com.Telerik.Testingrecorder.Translators.TranslatorBase __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingrecorder.Translators.TranslatorBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Views.View p0 = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Class p1 = global::Java.Lang.Object.GetObject<global::Java.Lang.Class> (native_p1, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Object __ret = __this.FindControlOrParent (p0, p1, p2);
			// The managed result goes back to Java as a new local reference; a null result becomes
			// a Java null.
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for findControlOrParent. The Java method is generic in T, but JNI sees the
		/// erased signature, so the result is typed as Java.Lang.Object and callers must cast it.
		/// </summary>
		static IntPtr id_findControlOrParent_Landroid_view_View_Ljava_lang_Class_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingrecorder.translators']/class[@name='TranslatorBase']/method[@name='findControlOrParent' and count(parameter)=3 and parameter[1][@type='android.view.View'] and parameter[2][@type='java.lang.Class&lt;T&gt;'] and parameter[3][@type='int']]"
		[Register ("findControlOrParent", "(Landroid/view/View;Ljava/lang/Class;I)Ljava/lang/Object;", "GetFindControlOrParent_Landroid_view_View_Ljava_lang_Class_IHandler")]
		[global::Java.Interop.JavaTypeParameters (new string [] {"T"})]
		protected virtual unsafe global::Java.Lang.Object FindControlOrParent (global::Android.Views.View p0, global::Java.Lang.Class p1, int p2)
		{
			if (id_findControlOrParent_Landroid_view_View_Ljava_lang_Class_I == IntPtr.Zero)
				id_findControlOrParent_Landroid_view_View_Ljava_lang_Class_I = JNIEnv.GetMethodID (class_ref, "findControlOrParent", "(Landroid/view/View;Ljava/lang/Class;I)Ljava/lang/Object;");
			// Three slots in the Java signature's order: View, Class, int.
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			// The int is stored by value, while the object arguments are stored as their JNI
			// handles.
			__args [2] = new JValue (p2);
			global::Java.Lang.Object __ret;
			if (GetType () == ThresholdType)
				__ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Object>(JNIEnv.CallObjectMethod (Handle, id_findControlOrParent_Landroid_view_View_Ljava_lang_Class_I, __args), JniHandleOwnership.TransferLocalRef);
			else
				__ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Object>(JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "findControlOrParent", "(Landroid/view/View;Ljava/lang/Class;I)Ljava/lang/Object;"), __args), JniHandleOwnership.TransferLocalRef);
			// Both object wrappers stay alive until the call returns; the int needs no such step.
			GC.KeepAlive (p0);
			GC.KeepAlive (p1);
			return __ret;
		}

		/// <summary>
		/// Delegate cache for generateNavHash.
		/// </summary>
		static Delegate cb_generateNavHash;
#pragma warning disable 0169
		static Delegate GetGenerateNavHashHandler ()
		{
			if (cb_generateNavHash == null)
				cb_generateNavHash = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GenerateNavHash);
			return cb_generateNavHash;
		}

		static IntPtr n_GenerateNavHash (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telerik.Testingrecorder.Translators.TranslatorBase __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingrecorder.Translators.TranslatorBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string __ret = __this.GenerateNavHash ();
			// NewString makes a Java string as a new local reference for Java; a null managed
			// string becomes a Java null.
			return JNIEnv.NewString (__ret);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for generateNavHash, resolved lazily.
		/// </summary>
		static IntPtr id_generateNavHash;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingrecorder.translators']/class[@name='TranslatorBase']/method[@name='generateNavHash' and count(parameter)=0]"
		[Register ("generateNavHash", "()Ljava/lang/String;", "GetGenerateNavHashHandler")]
		protected virtual unsafe string GenerateNavHash ()
		{
			if (id_generateNavHash == IntPtr.Zero)
				id_generateNavHash = JNIEnv.GetMethodID (class_ref, "generateNavHash", "()Ljava/lang/String;");
			// GetString turns the returned Java string into a managed string. With
			// TransferLocalRef it also releases the local reference. A Java null gives a null
			// string.
			if (GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_generateNavHash), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "generateNavHash", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Delegate cache for handleGestureFinish. The Func returns bool because the Java method
		/// returns a boolean.
		/// </summary>
		static Delegate cb_handleGestureFinish_Lcom_telerik_testingrecorder_gestures_GestureEvent_;
#pragma warning disable 0169
		static Delegate GetHandleGestureFinish_Lcom_telerik_testingrecorder_gestures_GestureEvent_Handler ()
		{
			if (cb_handleGestureFinish_Lcom_telerik_testingrecorder_gestures_GestureEvent_ == null)
				cb_handleGestureFinish_Lcom_telerik_testingrecorder_gestures_GestureEvent_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_HandleGestureFinish_Lcom_telerik_testingrecorder_gestures_GestureEvent_);
			return cb_handleGestureFinish_Lcom_telerik_testingrecorder_gestures_GestureEvent_;
		}

		/// <summary>
		/// Boolean results pass straight back to Java with no handle conversion.
		/// </summary>
		static bool n_HandleGestureFinish_Lcom_telerik_testingrecorder_gestures_GestureEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Testingrecorder.Translators.TranslatorBase __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingrecorder.Translators.TranslatorBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testingrecorder.Gestures.GestureEvent p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingrecorder.Gestures.GestureEvent> (native_p0, JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.HandleGestureFinish (p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for handleGestureFinish. The trailing "Z" in its signature is the JNI code for
		/// a boolean result.
		/// </summary>
		static IntPtr id_handleGestureFinish_Lcom_telerik_testingrecorder_gestures_GestureEvent_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingrecorder.translators']/class[@name='TranslatorBase']/method[@name='handleGestureFinish' and count(parameter)=1 and parameter[1][@type='com.telerik.testingrecorder.gestures.GestureEvent']]"
		[Register ("handleGestureFinish", "(Lcom/telerik/testingrecorder/gestures/GestureEvent;)Z", "GetHandleGestureFinish_Lcom_telerik_testingrecorder_gestures_GestureEvent_Handler")]
		public virtual unsafe bool HandleGestureFinish (global::Com.Telerik.Testingrecorder.Gestures.GestureEvent p0)
		{
			if (id_handleGestureFinish_Lcom_telerik_testingrecorder_gestures_GestureEvent_ == IntPtr.Zero)
				id_handleGestureFinish_Lcom_telerik_testingrecorder_gestures_GestureEvent_ = JNIEnv.GetMethodID (class_ref, "handleGestureFinish", "(Lcom/telerik/testingrecorder/gestures/GestureEvent;)Z");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			bool __ret;
			// Boolean calls return their value directly, so no wrapper takes ownership of
			// anything. Otherwise the usual virtual or nonvirtual choice applies.
			if (GetType () == ThresholdType)
				__ret = JNIEnv.CallBooleanMethod  (Handle, id_handleGestureFinish_Lcom_telerik_testingrecorder_gestures_GestureEvent_, __args);
			else
				__ret = JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "handleGestureFinish", "(Lcom/telerik/testingrecorder/gestures/GestureEvent;)Z"), __args);
			// Keeps the GestureEvent wrapper alive across the Java call.
			GC.KeepAlive (p0);
			return __ret;
		}

		/// <summary>
		/// Delegate cache for handleGestureStart, shaped like the handleGestureFinish cache.
		/// </summary>
		static Delegate cb_handleGestureStart_Lcom_telerik_testingrecorder_gestures_GestureEvent_;
#pragma warning disable 0169
		static Delegate GetHandleGestureStart_Lcom_telerik_testingrecorder_gestures_GestureEvent_Handler ()
		{
			if (cb_handleGestureStart_Lcom_telerik_testingrecorder_gestures_GestureEvent_ == null)
				cb_handleGestureStart_Lcom_telerik_testingrecorder_gestures_GestureEvent_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_HandleGestureStart_Lcom_telerik_testingrecorder_gestures_GestureEvent_);
			return cb_handleGestureStart_Lcom_telerik_testingrecorder_gestures_GestureEvent_;
		}

		static bool n_HandleGestureStart_Lcom_telerik_testingrecorder_gestures_GestureEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Testingrecorder.Translators.TranslatorBase __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingrecorder.Translators.TranslatorBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testingrecorder.Gestures.GestureEvent p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingrecorder.Gestures.GestureEvent> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Calls the virtual HandleGestureStart, so a managed override runs when Java invokes
			// the method.
			bool __ret = __this.HandleGestureStart (p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for handleGestureStart, resolved once.
		/// </summary>
		static IntPtr id_handleGestureStart_Lcom_telerik_testingrecorder_gestures_GestureEvent_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingrecorder.translators']/class[@name='TranslatorBase']/method[@name='handleGestureStart' and count(parameter)=1 and parameter[1][@type='com.telerik.testingrecorder.gestures.GestureEvent']]"
		[Register ("handleGestureStart", "(Lcom/telerik/testingrecorder/gestures/GestureEvent;)Z", "GetHandleGestureStart_Lcom_telerik_testingrecorder_gestures_GestureEvent_Handler")]
		public virtual unsafe bool HandleGestureStart (global::Com.Telerik.Testingrecorder.Gestures.GestureEvent p0)
		{
			if (id_handleGestureStart_Lcom_telerik_testingrecorder_gestures_GestureEvent_ == IntPtr.Zero)
				id_handleGestureStart_Lcom_telerik_testingrecorder_gestures_GestureEvent_ = JNIEnv.GetMethodID (class_ref, "handleGestureStart", "(Lcom/telerik/testingrecorder/gestures/GestureEvent;)Z");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			bool __ret;
			// Same dispatch rule; the bool comes back unchanged from the Java implementation.
			if (GetType () == ThresholdType)
				__ret = JNIEnv.CallBooleanMethod  (Handle, id_handleGestureStart_Lcom_telerik_testingrecorder_gestures_GestureEvent_, __args);
			else
				__ret = JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "handleGestureStart", "(Lcom/telerik/testingrecorder/gestures/GestureEvent;)Z"), __args);
			GC.KeepAlive (p0);
			return __ret;
		}

		/// <summary>
		/// Delegate cache for handleKeyDown. Key events carry a KeyPressEvent instead of a
		/// GestureEvent.
		/// </summary>
		static Delegate cb_handleKeyDown_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_;
#pragma warning disable 0169
		static Delegate GetHandleKeyDown_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_Handler ()
		{
			if (cb_handleKeyDown_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_ == null)
				cb_handleKeyDown_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_HandleKeyDown_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_);
			return cb_handleKeyDown_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_;
		}

		/// <summary>
		/// Java-to-managed entry for handleKeyDown. It wraps the receiver and the KeyPressEvent
		/// without taking their references and returns the override's bool.
		/// </summary>
		static bool n_HandleKeyDown_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Testingrecorder.Translators.TranslatorBase __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingrecorder.Translators.TranslatorBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testingrecorder.Gestures.KeyPressEvent p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingrecorder.Gestures.KeyPressEvent> (native_p0, JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.HandleKeyDown (p0);
			return __ret;
		}
#pragma warning restore 0169

		static IntPtr id_handleKeyDown_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingrecorder.translators']/class[@name='TranslatorBase']/method[@name='handleKeyDown' and count(parameter)=1 and parameter[1][@type='com.telerik.testingrecorder.gestures.KeyPressEvent']]"
		[Register ("handleKeyDown", "(Lcom/telerik/testingrecorder/gestures/KeyPressEvent;)Z", "GetHandleKeyDown_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_Handler")]
		public virtual unsafe bool HandleKeyDown (global::Com.Telerik.Testingrecorder.Gestures.KeyPressEvent p0)
		{
			// Method ID for handleKeyDown, resolved lazily.
			if (id_handleKeyDown_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_ == IntPtr.Zero)
				id_handleKeyDown_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_ = JNIEnv.GetMethodID (class_ref, "handleKeyDown", "(Lcom/telerik/testingrecorder/gestures/KeyPressEvent;)Z");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			bool __ret;
			// Virtual call for a plain TranslatorBase, nonvirtual on ThresholdClass when a
			// subclass calls base.
			if (GetType () == ThresholdType)
				__ret = JNIEnv.CallBooleanMethod  (Handle, id_handleKeyDown_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_, __args);
			else
				__ret = JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "handleKeyDown", "(Lcom/telerik/testingrecorder/gestures/KeyPressEvent;)Z"), __args);
			GC.KeepAlive (p0);
			return __ret;
		}

		/// <summary>
		/// Delegate cache for handleKeyUp.
		/// </summary>
		static Delegate cb_handleKeyUp_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_;
#pragma warning disable 0169
		static Delegate GetHandleKeyUp_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_Handler ()
		{
			if (cb_handleKeyUp_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_ == null)
				cb_handleKeyUp_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_HandleKeyUp_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_);
			return cb_handleKeyUp_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_;
		}

		static bool n_HandleKeyUp_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Testingrecorder.Translators.TranslatorBase __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingrecorder.Translators.TranslatorBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testingrecorder.Gestures.KeyPressEvent p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingrecorder.Gestures.KeyPressEvent> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Calls the virtual HandleKeyUp, so a managed override receives the key event.
			bool __ret = __this.HandleKeyUp (p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for handleKeyUp, resolved lazily.
		/// </summary>
		static IntPtr id_handleKeyUp_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingrecorder.translators']/class[@name='TranslatorBase']/method[@name='handleKeyUp' and count(parameter)=1 and parameter[1][@type='com.telerik.testingrecorder.gestures.KeyPressEvent']]"
		[Register ("handleKeyUp", "(Lcom/telerik/testingrecorder/gestures/KeyPressEvent;)Z", "GetHandleKeyUp_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_Handler")]
		public virtual unsafe bool HandleKeyUp (global::Com.Telerik.Testingrecorder.Gestures.KeyPressEvent p0)
		{
			if (id_handleKeyUp_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_ == IntPtr.Zero)
				id_handleKeyUp_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_ = JNIEnv.GetMethodID (class_ref, "handleKeyUp", "(Lcom/telerik/testingrecorder/gestures/KeyPressEvent;)Z");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			bool __ret;
			// Same dispatch rule; the KeyPressEvent wrapper is kept alive below.
			if (GetType () == ThresholdType)
				__ret = JNIEnv.CallBooleanMethod  (Handle, id_handleKeyUp_Lcom_telerik_testingrecorder_gestures_KeyPressEvent_, __args);
			else
				__ret = JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "handleKeyUp", "(Lcom/telerik/testingrecorder/gestures/KeyPressEvent;)Z"), __args);
			GC.KeepAlive (p0);
			return __ret;
		}

		/// <summary>
		/// Delegate cache for initialize; it uses Action because the Java method returns void.
		/// </summary>
		static Delegate cb_initialize_Lcom_telerik_testingrecorder_translators_ITranslatorCallback_Lcom_telerik_testing_DependencyProvider_;
#pragma warning disable 0169
		static Delegate GetInitialize_Lcom_telerik_testingrecorder_translators_ITranslatorCallback_Lcom_telerik_testing_DependencyProvider_Handler ()
		{
			if (cb_initialize_Lcom_telerik_testingrecorder_translators_ITranslatorCallback_Lcom_telerik_testing_DependencyProvider_ == null)
				cb_initialize_Lcom_telerik_testingrecorder_translators_ITranslatorCallback_Lcom_telerik_testing_DependencyProvider_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_Initialize_Lcom_telerik_testingrecorder_translators_ITranslatorCallback_Lcom_telerik_testing_DependencyProvider_);
			return cb_initialize_Lcom_telerik_testingrecorder_translators_ITranslatorCallback_Lcom_telerik_testing_DependencyProvider_;
		}

		/// <summary>
		/// Java-to-managed entry for initialize, with two object arguments wrapped before dispatch.
		/// </summary>
		static void n_Initialize_Lcom_telerik_testingrecorder_translators_ITranslatorCallback_Lcom_telerik_testing_DependencyProvider_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Telerik.Testingrecorder.Translators.TranslatorBase __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingrecorder.Translators.TranslatorBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testingrecorder.Translators.ITranslatorCallback p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingrecorder.Translators.ITranslatorCallback> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Wrapped through IDependencyProvider even though the Java signature names the
			// DependencyProvider class. The DependencyProvider property uses the same interface
			// type.
			global::Com.Telerik.Testing.IDependencyProvider p1 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.IDependencyProvider> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.Initialize (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for initialize, resolved lazily.
		/// </summary>
		static IntPtr id_initialize_Lcom_telerik_testingrecorder_translators_ITranslatorCallback_Lcom_telerik_testing_DependencyProvider_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingrecorder.translators']/class[@name='TranslatorBase']/method[@name='initialize' and count(parameter)=2 and parameter[1][@type='com.telerik.testingrecorder.translators.ITranslatorCallback'] and parameter[2][@type='com.telerik.testing.DependencyProvider']]"
		[Register ("initialize", "(Lcom/telerik/testingrecorder/translators/ITranslatorCallback;Lcom/telerik/testing/DependencyProvider;)V", "GetInitialize_Lcom_telerik_testingrecorder_translators_ITranslatorCallback_Lcom_telerik_testing_DependencyProvider_Handler")]
		public virtual unsafe void Initialize (global::Com.Telerik.Testingrecorder.Translators.ITranslatorCallback p0, global::Com.Telerik.Testing.IDependencyProvider p1)
		{
			if (id_initialize_Lcom_telerik_testingrecorder_translators_ITranslatorCallback_Lcom_telerik_testing_DependencyProvider_ == IntPtr.Zero)
				id_initialize_Lcom_telerik_testingrecorder_translators_ITranslatorCallback_Lcom_telerik_testing_DependencyProvider_ = JNIEnv.GetMethodID (class_ref, "initialize", "(Lcom/telerik/testingrecorder/translators/ITranslatorCallback;Lcom/telerik/testing/DependencyProvider;)V");
			// Two slots in Java parameter order: the callback first, then the dependency provider.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			// Same dispatch rule; the method returns void, so there is no result to convert.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_initialize_Lcom_telerik_testingrecorder_translators_ITranslatorCallback_Lcom_telerik_testing_DependencyProvider_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "initialize", "(Lcom/telerik/testingrecorder/translators/ITranslatorCallback;Lcom/telerik/testing/DependencyProvider;)V"), __args);
			// Both argument wrappers stay reachable until Java has returned.
			GC.KeepAlive (p0);
			GC.KeepAlive (p1);
		}

		/// <summary>
		/// Delegate cache for onInitialized.
		/// </summary>
		static Delegate cb_onInitialized;
#pragma warning disable 0169
		static Delegate GetOnInitializedHandler ()
		{
			if (cb_onInitialized == null)
				cb_onInitialized = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnInitialized);
			return cb_onInitialized;
		}

		/// <summary>
		/// OnInitialized is protected, but Java still reaches a managed override through this
		/// callback.
		/// </summary>
		static void n_OnInitialized (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telerik.Testingrecorder.Translators.TranslatorBase __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingrecorder.Translators.TranslatorBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnInitialized ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for onInitialized, resolved lazily.
		/// </summary>
		static IntPtr id_onInitialized;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingrecorder.translators']/class[@name='TranslatorBase']/method[@name='onInitialized' and count(parameter)=0]"
		[Register ("onInitialized", "()V", "GetOnInitializedHandler")]
		protected virtual unsafe void OnInitialized ()
		{
			if (id_onInitialized == IntPtr.Zero)
				id_onInitialized = JNIEnv.GetMethodID (class_ref, "onInitialized", "()V");
			// Virtual call for a plain TranslatorBase, nonvirtual on ThresholdClass for a subclass
			// calling base.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_onInitialized);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onInitialized", "()V"));
		}

		/// <summary>
		/// Delegate cache for readPrivateField.
		/// </summary>
		static Delegate cb_readPrivateField_Ljava_lang_Object_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetReadPrivateField_Ljava_lang_Object_Ljava_lang_String_Handler ()
		{
			if (cb_readPrivateField_Ljava_lang_Object_Ljava_lang_String_ == null)
				cb_readPrivateField_Ljava_lang_Object_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_ReadPrivateField_Ljava_lang_Object_Ljava_lang_String_);
			return cb_readPrivateField_Ljava_lang_Object_Ljava_lang_String_;
		}

		static IntPtr n_ReadPrivateField_Ljava_lang_Object_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Telerik.Testingrecorder.Translators.TranslatorBase __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingrecorder.Translators.TranslatorBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Object p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_p0, JniHandleOwnership.DoNotTransfer);
			// The string argument becomes a managed string with DoNotTransfer, because its
			// reference belongs to the JNI frame.
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Object __ret = __this.ReadPrivateField (p0, p1);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for readPrivateField. The generic T is erased, so the result comes back as
		/// Java.Lang.Object.
		/// </summary>
		static IntPtr id_readPrivateField_Ljava_lang_Object_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingrecorder.translators']/class[@name='TranslatorBase']/method[@name='readPrivateField' and count(parameter)=2 and parameter[1][@type='java.lang.Object'] and parameter[2][@type='java.lang.String']]"
		[Register ("readPrivateField", "(Ljava/lang/Object;Ljava/lang/String;)Ljava/lang/Object;", "GetReadPrivateField_Ljava_lang_Object_Ljava_lang_String_Handler")]
		[global::Java.Interop.JavaTypeParameters (new string [] {"T"})]
		protected virtual unsafe global::Java.Lang.Object ReadPrivateField (global::Java.Lang.Object p0, string p1)
		{
			if (id_readPrivateField_Ljava_lang_Object_Ljava_lang_String_ == IntPtr.Zero)
				id_readPrivateField_Ljava_lang_Object_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "readPrivateField", "(Ljava/lang/Object;Ljava/lang/String;)Ljava/lang/Object;");
			// p1 must be a Java string before it can go into JValue. NewString returns a local
			// reference that this method owns; a null p1 gives a Java null.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (native_p1);
			global::Java.Lang.Object __ret;
			// Same dispatch rule; the result wrapper takes ownership of the returned local
			// reference.
			if (GetType () == ThresholdType)
				__ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Object>(JNIEnv.CallObjectMethod (Handle, id_readPrivateField_Ljava_lang_Object_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
			else
				__ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Object>(JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "readPrivateField", "(Ljava/lang/Object;Ljava/lang/String;)Ljava/lang/Object;"), __args), JniHandleOwnership.TransferLocalRef);
			// Releases the Java string made for p1 once the call has returned.
			JNIEnv.DeleteLocalRef (native_p1);
			GC.KeepAlive (p0);
			return __ret;
		}

		/// <summary>
		/// Delegate cache for reportDescriptor.
		/// </summary>
		static Delegate cb_reportDescriptor_Lcom_telerik_testingextension_automation_Descriptor_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetReportDescriptor_Lcom_telerik_testingextension_automation_Descriptor_Ljava_lang_String_Handler ()
		{
			if (cb_reportDescriptor_Lcom_telerik_testingextension_automation_Descriptor_Ljava_lang_String_ == null)
				cb_reportDescriptor_Lcom_telerik_testingextension_automation_Descriptor_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_ReportDescriptor_Lcom_telerik_testingextension_automation_Descriptor_Ljava_lang_String_);
			return cb_reportDescriptor_Lcom_telerik_testingextension_automation_Descriptor_Ljava_lang_String_;
		}

		static void n_ReportDescriptor_Lcom_telerik_testingextension_automation_Descriptor_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Telerik.Testingrecorder.Translators.TranslatorBase __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingrecorder.Translators.TranslatorBase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testingextension.Automation.Descriptor p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptor> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Converts the string with DoNotTransfer, then calls the virtual ReportDescriptor with
			// the wrapped Descriptor.
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.ReportDescriptor (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for reportDescriptor, resolved lazily.
		/// </summary>
		static IntPtr id_reportDescriptor_Lcom_telerik_testingextension_automation_Descriptor_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingrecorder.translators']/class[@name='TranslatorBase']/method[@name='reportDescriptor' and count(parameter)=2 and parameter[1][@type='com.telerik.testingextension.automation.Descriptor'] and parameter[2][@type='java.lang.String']]"
		[Register ("reportDescriptor", "(Lcom/telerik/testingextension/automation/Descriptor;Ljava/lang/String;)V", "GetReportDescriptor_Lcom_telerik_testingextension_automation_Descriptor_Ljava_lang_String_Handler")]
		protected virtual unsafe void ReportDescriptor (global::Com.Telerik.Testingextension.Automation.Descriptor p0, string p1)
		{
			if (id_reportDescriptor_Lcom_telerik_testingextension_automation_Descriptor_Ljava_lang_String_ == IntPtr.Zero)
				id_reportDescriptor_Lcom_telerik_testingextension_automation_Descriptor_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "reportDescriptor", "(Lcom/telerik/testingextension/automation/Descriptor;Ljava/lang/String;)V");
			// Java string for p1, owned by this method. The call below sits inside try, so the
			// release in finally runs even if the Java call throws.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (native_p1);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_reportDescriptor_Lcom_telerik_testingextension_automation_Descriptor_Ljava_lang_String_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "reportDescriptor", "(Lcom/telerik/testingextension/automation/Descriptor;Ljava/lang/String;)V"), __args);
			} finally {
				// Releases the string reference whatever the outcome and keeps the Descriptor
				// wrapper alive until the call has finished.
				JNIEnv.DeleteLocalRef (native_p1);
				GC.KeepAlive (p0);
			}
		}

	}
}
