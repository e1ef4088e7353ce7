/*
 * Exposes a Java mapping object to managed code. Each public method looks up and caches a JNI
 * method ID, packs its arguments into JValue slots and calls the Java method on the wrapped
 * Handle. ClassForCommand turns a command string into a Java Class, and DescriptorForCommand turns
 * one into a Descriptor. Add passes a Java Class to the Java object and Clear takes no arguments;
 * both act only on the Java side. For each virtual method, a static n_ callback and a cached
 * delegate let Java calls reach a managed subclass override. Every method works through Handle, so
 * one of the two constructors must have set it first.
 */
using System;
using Android.Runtime;

namespace Com.Telerik.Testingextension.Automation {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telerik.testingextension.automation']/class[@name='DescriptorMappingService']"
	[global::Android.Runtime.Register ("com/telerik/testingextension/automation/DescriptorMappingService", DoNotGenerateAcw=true)]
	public class DescriptorMappingService : global::Java.Lang.Object {
		/// <summary>
		/// Global reference to the Java class, filled by FindClass the first time class_ref is read
		/// and reused after that. The new modifier hides the base class's field of the same name,
		/// so each bound type keeps its own class reference.
		/// </summary>
		internal static new IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telerik/testingextension/automation/DescriptorMappingService", ref java_class_handle);
			}
		}

		/// <summary>
		/// Each method compares GetType() with ThresholdType. If the runtime type is exactly this
		/// class, the call dispatches virtually in Java. Otherwise the object is a managed
		/// subclass, and a non-virtual call against ThresholdClass runs this class's Java
		/// implementation instead of looping back into the managed override.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (DescriptorMappingService); }
		}

		/// <summary>
		/// Wraps a Java object that already exists. The transfer value says whether the wrapper
		/// takes over the given reference or only borrows it.
		/// </summary>
		protected DescriptorMappingService (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// JNI ID of the Java constructor that takes the provider; it is looked up once and shared
		/// by all instances.
		/// </summary>
		static IntPtr id_ctor_Lcom_telerik_testing_DependencyProvider_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.telerik.testingextension.automation']/class[@name='DescriptorMappingService']/constructor[@name='DescriptorMappingService' and count(parameter)=1 and parameter[1][@type='com.telerik.testing.DependencyProvider']]"
		[Register (".ctor", "(Lcom/telerik/testing/DependencyProvider;)V", "")]
		public unsafe DescriptorMappingService (global::Com.Telerik.Testing.IDependencyProvider p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle means the Java peer already exists, for example when the object was
			// created from the Java side, so no second Java object is made.
			if (Handle != IntPtr.Zero)
				return;

			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// A managed subclass needs a Java peer of its own type, so the instance is created
			// from the managed type and the signature rather than from this class's constructor
			// ID.
			if (GetType () != typeof (DescriptorMappingService)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(Lcom/telerik/testing/DependencyProvider;)V", __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(Lcom/telerik/testing/DependencyProvider;)V", __args);
				return;
			}

			// For the exact type, the bound Java class is instantiated with the cached constructor
			// ID. TransferLocalRef lets the wrapper take over the local reference returned by
			// StartCreateInstance.
			if (id_ctor_Lcom_telerik_testing_DependencyProvider_ == IntPtr.Zero)
				id_ctor_Lcom_telerik_testing_DependencyProvider_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/telerik/testing/DependencyProvider;)V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args);
			// The JValue holds only the provider's handle, so this keeps the managed provider, and
			// with it that handle, alive until the Java constructor has returned.
			GC.KeepAlive (p0);
		}

		/// <summary>
		/// Delegate for Java-to-managed calls of add. It is built once and cached, so each request
		/// returns the same delegate and it stays reachable.
		/// </summary>
		static Delegate cb_add_Ljava_lang_Class_;
#pragma warning disable 0169
		/// <summary>
		/// Reached by name through the handler string in Add's Register attribute rather than by a
		/// direct call, which is why the unused-member warning is switched off around it.
		/// </summary>
		static Delegate GetAdd_Ljava_lang_Class_Handler ()
		{
			if (cb_add_Ljava_lang_Class_ == null)
				cb_add_Ljava_lang_Class_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Add_Ljava_lang_Class_);
			return cb_add_Ljava_lang_Class_;
		}

		/// <summary>
		/// Runs when Java calls add on an object that has a managed peer. Both references are
		/// borrowed from the native call, hence DoNotTransfer. The call goes through the virtual
		/// Add so that a managed override is what runs.
		/// </summary>
		static void n_Add_Ljava_lang_Class_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Testingextension.Automation.DescriptorMappingService __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.DescriptorMappingService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Class p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Class> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Add (p0);
		}
#pragma warning restore 0169

		static IntPtr id_add_Ljava_lang_Class_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingextension.automation']/class[@name='DescriptorMappingService']/method[@name='add' and count(parameter)=1 and parameter[1][@type='java.lang.Class']]"
		[Register ("add", "(Ljava/lang/Class;)V", "GetAdd_Ljava_lang_Class_Handler")]
		public virtual unsafe void Add (global::Java.Lang.Class p0)
		{
			// The method ID is resolved once and cached. The non-virtual branch instead resolves
			// it against ThresholdClass on every call.
			if (id_add_Ljava_lang_Class_ == IntPtr.Zero)
				id_add_Ljava_lang_Class_ = JNIEnv.GetMethodID (class_ref, "add", "(Ljava/lang/Class;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_add_Ljava_lang_Class_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "add", "(Ljava/lang/Class;)V"), __args);
			GC.KeepAlive (p0);
		}

		static Delegate cb_classForCommand_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetClassForCommand_Ljava_lang_String_Handler ()
		{
			if (cb_classForCommand_Ljava_lang_String_ == null)
				cb_classForCommand_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_ClassForCommand_Ljava_lang_String_);
			return cb_classForCommand_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the Java string argument to a managed string and calls the virtual
		/// ClassForCommand. The result goes back to Java as a new local reference, which Java
		/// receives as the return value.
		/// </summary>
		static IntPtr n_ClassForCommand_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Testingextension.Automation.DescriptorMappingService __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.DescriptorMappingService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.ClassForCommand (p0));
		}
#pragma warning restore 0169

		static IntPtr id_classForCommand_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingextension.automation']/class[@name='DescriptorMappingService']/method[@name='classForCommand' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("classForCommand", "(Ljava/lang/String;)Ljava/lang/Class;", "GetClassForCommand_Ljava_lang_String_Handler")]
		public virtual unsafe global::Java.Lang.Class ClassForCommand (string p0)
		{
			if (id_classForCommand_Ljava_lang_String_ == IntPtr.Zero)
				id_classForCommand_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "classForCommand", "(Ljava/lang/String;)Ljava/lang/Class;");
			// A Java string is created from p0 for this call. The finally block deletes that local
			// reference whether the call returns or throws, so repeated calls do not fill the
			// local reference table.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				global::Java.Lang.Class __ret;
				// The returned Class arrives as a local reference, and GetObject takes it over
				// through TransferLocalRef.
				if (GetType () == ThresholdType)
					__ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Class> (JNIEnv.CallObjectMethod  (Handle, id_classForCommand_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				else
					__ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Class> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "classForCommand", "(Ljava/lang/String;)Ljava/lang/Class;"), __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		static Delegate cb_clear;
#pragma warning disable 0169
		static Delegate GetClearHandler ()
		{
			if (cb_clear == null)
				cb_clear = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Clear);
			return cb_clear;
		}

		/// <summary>
		/// Java-side entry for clear: it wraps the borrowed this reference and calls the virtual
		/// Clear.
		/// </summary>
		static void n_Clear (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telerik.Testingextension.Automation.DescriptorMappingService __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.DescriptorMappingService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Clear ();
		}
#pragma warning restore 0169

		static IntPtr id_clear;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingextension.automation']/class[@name='DescriptorMappingService']/method[@name='clear' and count(parameter)=0]"
		[Register ("clear", "()V", "GetClearHandler")]
		public virtual void Clear ()
		{
			// Clear takes no arguments, so no JValue array is built. Dispatch follows the same
			// ThresholdType rule as the other methods.
			if (id_clear == IntPtr.Zero)
				id_clear = JNIEnv.GetMethodID (class_ref, "clear", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_clear);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "clear", "()V"));
		}

		static Delegate cb_descriptorForCommand_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetDescriptorForCommand_Ljava_lang_String_Handler ()
		{
			if (cb_descriptorForCommand_Ljava_lang_String_ == null)
				cb_descriptorForCommand_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_DescriptorForCommand_Ljava_lang_String_);
			return cb_descriptorForCommand_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed path for descriptorForCommand. It matches the classForCommand callback
		/// but hands back a Descriptor.
		/// </summary>
		static IntPtr n_DescriptorForCommand_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Testingextension.Automation.DescriptorMappingService __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.DescriptorMappingService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DescriptorForCommand (p0));
		}
#pragma warning restore 0169

		static IntPtr id_descriptorForCommand_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingextension.automation']/class[@name='DescriptorMappingService']/method[@name='descriptorForCommand' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("descriptorForCommand", "(Ljava/lang/String;)Lcom/telerik/testingextension/automation/Descriptor;", "GetDescriptorForCommand_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Telerik.Testingextension.Automation.Descriptor DescriptorForCommand (string p0)
		{
			if (id_descriptorForCommand_Ljava_lang_String_ == IntPtr.Zero)
				id_descriptorForCommand_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "descriptorForCommand", "(Ljava/lang/String;)Lcom/telerik/testingextension/automation/Descriptor;");
			// The string has the same lifetime as in ClassForCommand: it is created here and
			// deleted in finally after the Java call.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				global::Com.Telerik.Testingextension.Automation.Descriptor __ret;
				if (GetType () == ThresholdType)
					__ret = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptor> (JNIEnv.CallObjectMethod  (Handle, id_descriptorForCommand_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				else
					__ret = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptor> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "descriptorForCommand", "(Ljava/lang/String;)Lcom/telerik/testingextension/automation/Descriptor;"), __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}
	}
}
