/*
 * Wraps a Java Descriptor class for managed code through JNI: the two properties read and write
 * the Java object's fields, the constructor creates the Java peer, and each public or protected
 * virtual method forwards its call to Java. In the other direction, each static n_ method receives
 * a call from Java, finds the managed peer and dispatches to the managed override, so a subclass
 * can replace the Java behaviour. The nested ICallback interface and ICallbackInvoker wrap Java
 * objects that receive results, and DescriptorInvoker is the concrete wrapper used for Java
 * instances that have no managed subclass. Class, field and method IDs are looked up lazily on
 * first use and cached in static fields shared by all instances.
 */
using Android.Runtime;
using Com.Telerik.Testing;
using Com.Telerik.Testing.Serialization;
using Com.Telerik.Testing.Teststudioframework.Common;
using Java.Interop;
using Java.Lang;
using System;

namespace Com.Telerik.Testingextension.Automation
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telerik.testingextension.automation']/class[@name='Descriptor']"
	[global::Android.Runtime.Register("com/telerik/testingextension/automation/Descriptor", DoNotGenerateAcw=true)]
	public abstract partial class Descriptor : global::Java.Lang.Object, global::Com.Telerik.Testing.Serialization.IJSONCoding {
		/// <summary>
		/// Cached JNI field ID for mDependencyProvider. It stays zero until the getter or setter
		/// first runs, and both share it afterwards.
		/// </summary>
		private static IntPtr mDependencyProvider_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telerik.testingextension.automation']/class[@name='Descriptor']/field[@name='mDependencyProvider']"
		[Register ("mDependencyProvider")]
		protected global::Com.Telerik.Testing.IDependencyProvider MDependencyProvider {
			get {
				// The lookup runs once. The type signature must match the Java field's declared
				// type exactly, or GetFieldID fails.
				if (mDependencyProvider_jfieldId == IntPtr.Zero)
					mDependencyProvider_jfieldId = JNIEnv.GetFieldID (class_ref, "mDependencyProvider", "Lcom/telerik/testing/DependencyProvider;");
				// GetObjectField returns a new local reference. TransferLocalRef hands it to the
				// wrapper, which releases it, so repeated reads do not pile up local references.
				return global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.IDependencyProvider> (JNIEnv.GetObjectField (Handle, mDependencyProvider_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mDependencyProvider_jfieldId == IntPtr.Zero)
					mDependencyProvider_jfieldId = JNIEnv.GetFieldID (class_ref, "mDependencyProvider", "Lcom/telerik/testing/DependencyProvider;");
				// ToLocalJniHandle makes a local reference to the value's Java peer. The finally
				// block deletes it even if SetField throws, so setting in a loop does not exhaust
				// the JNI local reference table.
				IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mDependencyProvider_jfieldId, local_value);
				} finally {
					JNIEnv.DeleteLocalRef (local_value);
				}
			}
		}

		/// <summary>
		/// Cached field ID for the Java boolean field takeScreenshot. "Z" is the JNI signature for
		/// boolean, and the field is resolved lazily like the one above.
		/// </summary>
		static IntPtr takeScreenshot_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telerik.testingextension.automation']/class[@name='Descriptor']/field[@name='takeScreenshot']"
		[Register ("takeScreenshot")]
		protected bool TakeScreenshot {
			get {
				if (takeScreenshot_jfieldId == IntPtr.Zero)
					takeScreenshot_jfieldId = JNIEnv.GetFieldID (class_ref, "takeScreenshot", "Z");
				return JNIEnv.GetBooleanField (Handle, takeScreenshot_jfieldId);
			}
			set {
				if (takeScreenshot_jfieldId == IntPtr.Zero)
					takeScreenshot_jfieldId = JNIEnv.GetFieldID (class_ref, "takeScreenshot", "Z");
				JNIEnv.SetField (Handle, takeScreenshot_jfieldId, value);
			}
		}

		/// <summary>
		/// Passing java_class_handle by ref lets FindClass store the class reference on the first
		/// read and return the stored value on later reads.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telerik/testingextension/automation/Descriptor", ref java_class_handle);
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType tell the method wrappers below whether a call comes
		/// from this exact wrapper type or from a managed subclass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (Descriptor); }
		}

		/// <summary>
		/// Holds the Java class reference filled in by class_ref. It stays zero until class_ref is
		/// first read.
		/// </summary>
		internal static IntPtr java_class_handle;
		/// <summary>
		/// Wraps an existing Java object instead of creating one. transfer says whether this
		/// wrapper takes ownership of the given reference.
		/// </summary>
		protected Descriptor (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Cached constructor ID for the (DependencyProvider) constructor, filled on first
		/// construction.
		/// </summary>
		static IntPtr id_ctor_Lcom_telerik_testing_DependencyProvider_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.telerik.testingextension.automation']/class[@name='Descriptor']/constructor[@name='Descriptor' and count(parameter)=1 and parameter[1][@type='com.telerik.testing.DependencyProvider']]"
		[Register (".ctor", "(Lcom/telerik/testing/DependencyProvider;)V", "")]
		public unsafe Descriptor (global::Com.Telerik.Testing.IDependencyProvider p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means a Java peer is already attached, so creating a second Java
			// object would orphan one. The constructor returns without creating anything.
			if (Handle != IntPtr.Zero)
				return;

			// Builds the JNI signature and a one-slot stack argument array holding the provider's
			// Java reference for the constructor call.
			const string __id = "(Lcom/telerik/testing/DependencyProvider;)V";
			JValue* __jargs = stackalloc JValue [1];
			__jargs [0] = new JValue (p0);

			// For a managed subclass, the Java class registered for that subclass is instantiated
			// instead of the Java Descriptor. This means calls the Java side makes on the object
			// reach the subclass's overrides.
			if (GetType () != typeof (Descriptor)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), __id, __jargs),
						JniHandleOwnership.TransferLocalRef);
				// Creation is split in two steps. SetHandle binds the managed object to the newly
				// allocated Java object before FinishCreateInstance runs the Java constructor, so
				// any callback the constructor makes already finds this managed instance.
				JNIEnv.FinishCreateInstance (Handle, __id, __jargs);
				return;
			}

			if (id_ctor_Lcom_telerik_testing_DependencyProvider_ == IntPtr.Zero)
				id_ctor_Lcom_telerik_testing_DependencyProvider_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/telerik/testing/DependencyProvider;)V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __jargs),
					JniHandleOwnership.TransferLocalRef);

			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __jargs);
		}

		/// <summary>
		/// Caches the delegate that Java uses to call encodeWithJsonCoder on a managed object. The
		/// Register attribute names the connector method that supplies it.
		/// </summary>
		static Delegate cb_encodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_;
#pragma warning disable 0169
		/// <summary>
		/// The connector creates the delegate on the first request only.
		/// JNINativeWrapper.CreateDelegate wraps n_EncodeWithJsonCoder so managed exceptions are
		/// handled before control returns to Java.
		/// </summary>
		static Delegate GetEncodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_Handler ()
		{
			if (cb_encodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_ == null)
				cb_encodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_EncodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_);
			return cb_encodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_;
		}

		/// <summary>
		/// Entry point for Java callers. DoNotTransfer is used because both references belong to
		/// the calling JNI frame. The call is then dispatched virtually, so a managed override runs
		/// if one exists.
		/// </summary>
		static void n_EncodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Testingextension.Automation.Descriptor __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testing.Serialization.JSONCoder p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Serialization.JSONCoder> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.EncodeWithJsonCoder (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for encodeWithJsonCoder, resolved against the Java Descriptor class on
		/// first call.
		/// </summary>
		static IntPtr id_encodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingextension.automation']/class[@name='Descriptor']/method[@name='encodeWithJsonCoder' and count(parameter)=1 and parameter[1][@type='com.telerik.testing.serialization.JSONCoder']]"
		[Register ("encodeWithJsonCoder", "(Lcom/telerik/testing/serialization/JSONCoder;)V", "GetEncodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_Handler")]
		public virtual unsafe void EncodeWithJsonCoder (global::Com.Telerik.Testing.Serialization.JSONCoder p0)
		{
			if (id_encodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_ == IntPtr.Zero)
				id_encodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_ = JNIEnv.GetMethodID (class_ref, "encodeWithJsonCoder", "(Lcom/telerik/testing/serialization/JSONCoder;)V");
			JValue* __jargs = stackalloc JValue [1];
			__jargs [0] = new JValue (p0);

			// When the runtime type equals ThresholdType, the call goes virtually to Java. A
			// managed subclass that overrides this method and calls base has a different
			// GetType(), so the non-virtual call reaches the Java Descriptor implementation
			// instead of the subclass's Java class, which would route back into the managed
			// override again.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_encodeWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_, __jargs);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "encodeWithJsonCoder", "(Lcom/telerik/testing/serialization/JSONCoder;)V"), __jargs);
		}

		/// <summary>
		/// Caches the delegate through which Java invokes executeCommandAsync on a managed object.
		/// The pattern is the same as for encodeWithJsonCoder.
		/// </summary>
		static Delegate cb_executeCommandAsync_Lcom_telerik_testing_teststudioframework_common_AutomationMessage_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
#pragma warning disable 0169
		static Delegate GetExecuteCommandAsync_Lcom_telerik_testing_teststudioframework_common_AutomationMessage_Lcom_telerik_testingextension_automation_Descriptor_Callback_Handler ()
		{
			if (cb_executeCommandAsync_Lcom_telerik_testing_teststudioframework_common_AutomationMessage_Lcom_telerik_testingextension_automation_Descriptor_Callback_ == null)
				cb_executeCommandAsync_Lcom_telerik_testing_teststudioframework_common_AutomationMessage_Lcom_telerik_testingextension_automation_Descriptor_Callback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_ExecuteCommandAsync_Lcom_telerik_testing_teststudioframework_common_AutomationMessage_Lcom_telerik_testingextension_automation_Descriptor_Callback_);
			return cb_executeCommandAsync_Lcom_telerik_testing_teststudioframework_common_AutomationMessage_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
		}

		/// <summary>
		/// Converts the Java message and callback references into managed wrappers. The callback
		/// arrives as ICallback, backed by ICallbackInvoker when it is a plain Java object, and the
		/// call then dispatches to the managed ExecuteCommandAsync.
		/// </summary>
		static void n_ExecuteCommandAsync_Lcom_telerik_testing_teststudioframework_common_AutomationMessage_Lcom_telerik_testingextension_automation_Descriptor_Callback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Telerik.Testingextension.Automation.Descriptor __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testing.Teststudioframework.Common.AutomationMessage p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Teststudioframework.Common.AutomationMessage> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback p1 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.ExecuteCommandAsync (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for executeCommandAsync. The $ in its signature is how JNI names the nested
		/// Callback type.
		/// </summary>
		static IntPtr id_executeCommandAsync_Lcom_telerik_testing_teststudioframework_common_AutomationMessage_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingextension.automation']/class[@name='Descriptor']/method[@name='executeCommandAsync' and count(parameter)=2 and parameter[1][@type='com.telerik.testing.teststudioframework.common.AutomationMessage'] and parameter[2][@type='com.telerik.testingextension.automation.Descriptor.Callback']]"
		[Register ("executeCommandAsync", "(Lcom/telerik/testing/teststudioframework/common/AutomationMessage;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V", "GetExecuteCommandAsync_Lcom_telerik_testing_teststudioframework_common_AutomationMessage_Lcom_telerik_testingextension_automation_Descriptor_Callback_Handler")]
		public virtual unsafe void ExecuteCommandAsync (global::Com.Telerik.Testing.Teststudioframework.Common.AutomationMessage p0, global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback p1)
		{
			if (id_executeCommandAsync_Lcom_telerik_testing_teststudioframework_common_AutomationMessage_Lcom_telerik_testingextension_automation_Descriptor_Callback_ == IntPtr.Zero)
				id_executeCommandAsync_Lcom_telerik_testing_teststudioframework_common_AutomationMessage_Lcom_telerik_testingextension_automation_Descriptor_Callback_ = JNIEnv.GetMethodID (class_ref, "executeCommandAsync", "(Lcom/telerik/testing/teststudioframework/common/AutomationMessage;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V");
			// Two stack slots hold the message and callback references in the order of the Java
			// signature.
			JValue* __jargs = stackalloc JValue [2];
			__jargs [0] = new JValue (p0);
			__jargs [1] = new JValue (p1);

			// The same virtual or non-virtual choice as in EncodeWithJsonCoder. The non-virtual
			// branch looks up its method ID again on every call rather than using the cached
			// field.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_executeCommandAsync_Lcom_telerik_testing_teststudioframework_common_AutomationMessage_Lcom_telerik_testingextension_automation_Descriptor_Callback_, __jargs);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "executeCommandAsync", "(Lcom/telerik/testing/teststudioframework/common/AutomationMessage;Lcom/telerik/testingextension/automation/Descriptor$Callback;)V"), __jargs);
		}

		/// <summary>
		/// Caches the delegate through which Java invokes initWithJsonCoder on a managed object.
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
		/// Wraps the incoming coder reference without taking ownership and forwards it to the
		/// managed InitWithJsonCoder, which may be overridden.
		/// </summary>
		static void n_InitWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Testingextension.Automation.Descriptor __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testing.Serialization.JSONCoder p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Serialization.JSONCoder> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.InitWithJsonCoder (p0);
		}
#pragma warning restore 0169

		static IntPtr id_initWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingextension.automation']/class[@name='Descriptor']/method[@name='initWithJsonCoder' and count(parameter)=1 and parameter[1][@type='com.telerik.testing.serialization.JSONCoder']]"
		[Register ("initWithJsonCoder", "(Lcom/telerik/testing/serialization/JSONCoder;)V", "GetInitWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_Handler")]
		public virtual unsafe void InitWithJsonCoder (global::Com.Telerik.Testing.Serialization.JSONCoder p0)
		{
			// Resolves and caches initWithJsonCoder on first use.
			if (id_initWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_ == IntPtr.Zero)
				id_initWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_ = JNIEnv.GetMethodID (class_ref, "initWithJsonCoder", "(Lcom/telerik/testing/serialization/JSONCoder;)V");
			JValue* __jargs = stackalloc JValue [1];
			__jargs [0] = new JValue (p0);

			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_initWithJsonCoder_Lcom_telerik_testing_serialization_JSONCoder_, __jargs);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "initWithJsonCoder", "(Lcom/telerik/testing/serialization/JSONCoder;)V"), __jargs);
		}

		/// <summary>
		/// Caches the delegate through which Java invokes the protected performOperation on a
		/// managed object.
		/// </summary>
		static Delegate cb_performOperation_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
#pragma warning disable 0169
		static Delegate GetPerformOperation_Lcom_telerik_testingextension_automation_Descriptor_Callback_Handler ()
		{
			if (cb_performOperation_Lcom_telerik_testingextension_automation_Descriptor_Callback_ == null)
				cb_performOperation_Lcom_telerik_testingextension_automation_Descriptor_Callback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_PerformOperation_Lcom_telerik_testingextension_automation_Descriptor_Callback_);
			return cb_performOperation_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
		}

		/// <summary>
		/// Resolves the managed peer and the callback wrapper, then calls PerformOperation, so a
		/// subclass override receives calls made from Java.
		/// </summary>
		static void n_PerformOperation_Lcom_telerik_testingextension_automation_Descriptor_Callback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Testingextension.Automation.Descriptor __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.PerformOperation (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for performOperation. This method is protected, so only subclasses call this
		/// wrapper directly.
		/// </summary>
		static IntPtr id_performOperation_Lcom_telerik_testingextension_automation_Descriptor_Callback_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingextension.automation']/class[@name='Descriptor']/method[@name='performOperation' and count(parameter)=1 and parameter[1][@type='com.telerik.testingextension.automation.Descriptor.Callback']]"
		[Register ("performOperation", "(Lcom/telerik/testingextension/automation/Descriptor$Callback;)V", "GetPerformOperation_Lcom_telerik_testingextension_automation_Descriptor_Callback_Handler")]
		protected virtual unsafe void PerformOperation (global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback p0)
		{
			if (id_performOperation_Lcom_telerik_testingextension_automation_Descriptor_Callback_ == IntPtr.Zero)
				id_performOperation_Lcom_telerik_testingextension_automation_Descriptor_Callback_ = JNIEnv.GetMethodID (class_ref, "performOperation", "(Lcom/telerik/testingextension/automation/Descriptor$Callback;)V");
			JValue* __jargs = stackalloc JValue [1];
			__jargs [0] = new JValue (p0);

			// A subclass calling base lands in the non-virtual branch, which runs the Java
			// Descriptor's own performOperation.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_performOperation_Lcom_telerik_testingextension_automation_Descriptor_Callback_, __jargs);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "performOperation", "(Lcom/telerik/testingextension/automation/Descriptor$Callback;)V"), __jargs);
		}

		/// <summary>
		/// Caches the delegate through which Java invokes postExecuteCommand on a managed object.
		/// </summary>
		static Delegate cb_postExecuteCommand_Lcom_telerik_testing_teststudioframework_common_AutomationMessage_;
#pragma warning disable 0169
		static Delegate GetPostExecuteCommand_Lcom_telerik_testing_teststudioframework_common_AutomationMessage_Handler ()
		{
			if (cb_postExecuteCommand_Lcom_telerik_testing_teststudioframework_common_AutomationMessage_ == null)
				cb_postExecuteCommand_Lcom_telerik_testing_teststudioframework_common_AutomationMessage_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_PostExecuteCommand_Lcom_telerik_testing_teststudioframework_common_AutomationMessage_);
			return cb_postExecuteCommand_Lcom_telerik_testing_teststudioframework_common_AutomationMessage_;
		}

		/// <summary>
		/// Wraps the message reference without taking ownership and dispatches to the managed
		/// PostExecuteCommand.
		/// </summary>
		static void n_PostExecuteCommand_Lcom_telerik_testing_teststudioframework_common_AutomationMessage_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telerik.Testingextension.Automation.Descriptor __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telerik.Testing.Teststudioframework.Common.AutomationMessage p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testing.Teststudioframework.Common.AutomationMessage> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.PostExecuteCommand (p0);
		}
#pragma warning restore 0169

		static IntPtr id_postExecuteCommand_Lcom_telerik_testing_teststudioframework_common_AutomationMessage_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingextension.automation']/class[@name='Descriptor']/method[@name='postExecuteCommand' and count(parameter)=1 and parameter[1][@type='com.telerik.testing.teststudioframework.common.AutomationMessage']]"
		[Register ("postExecuteCommand", "(Lcom/telerik/testing/teststudioframework/common/AutomationMessage;)V", "GetPostExecuteCommand_Lcom_telerik_testing_teststudioframework_common_AutomationMessage_Handler")]
		public virtual unsafe void PostExecuteCommand (global::Com.Telerik.Testing.Teststudioframework.Common.AutomationMessage p0)
		{
			// Resolves and caches postExecuteCommand against the Java Descriptor class.
			if (id_postExecuteCommand_Lcom_telerik_testing_teststudioframework_common_AutomationMessage_ == IntPtr.Zero)
				id_postExecuteCommand_Lcom_telerik_testing_teststudioframework_common_AutomationMessage_ = JNIEnv.GetMethodID (class_ref, "postExecuteCommand", "(Lcom/telerik/testing/teststudioframework/common/AutomationMessage;)V");
			JValue* __jargs = stackalloc JValue [1];
			__jargs [0] = new JValue (p0);

			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_postExecuteCommand_Lcom_telerik_testing_teststudioframework_common_AutomationMessage_, __jargs);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "postExecuteCommand", "(Lcom/telerik/testing/teststudioframework/common/AutomationMessage;)V"), __jargs);
		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.telerik.testingextension.automation']/class[@name='Descriptor']/interface[@name='Descriptor.Callback']"
		[Register ("com/telerik/testingextension/automation/Descriptor$Callback", "", "Com.Telerik.Testingextension.Automation.Descriptor/ICallbackInvoker")]
		public interface ICallback : IJavaObject, IDisposable {

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingextension.automation']/class[@name='Descriptor']/interface[@name='Descriptor.Callback']/method[@name='reportResult' and count(parameter)=1 and parameter[1][@type='com.telerik.testingextension.Result']]"
			[Register ("reportResult", "(Lcom/telerik/testingextension/Result;)V", "GetReportResult_Lcom_telerik_testingextension_Result_Handler:Com.Telerik.Testingextension.Automation.Descriptor/ICallbackInvoker, TestStudio.Android")]
			void ReportResult (global::Com.Telerik.Testingextension.Result p0);
		}

		[global::Android.Runtime.Register ("com/telerik/testingextension/automation/Descriptor$Callback", DoNotGenerateAcw=true)]
		internal class ICallbackInvoker : global::Java.Lang.Object, ICallback {

			/// <summary>
			/// Resolved once when the type is initialized. Validate uses it to type-check handles
			/// before any invoker is built.
			/// </summary>
			static IntPtr java_class_ref = JNIEnv.FindClass ("com/telerik/testingextension/automation/Descriptor$Callback");

			/// <summary>
			/// Global reference to the wrapped object's concrete Java class, owned by this instance
			/// and released in Dispose.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Returns the managed wrapper registered for the handle, or builds one. transfer
			/// decides who owns the reference.
			/// </summary>
			public static ICallback GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<ICallback> (handle, transfer);
			}

			/// <summary>
			/// Runs inside the constructor's base call, before the wrapper exists. A handle that is
			/// not an instance of the callback interface throws InvalidCastException naming both
			/// types, so no wrapper is ever built around a wrong object.
			/// </summary>
			internal static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.telerik.testingextension.automation.Descriptor.Callback"));
				return handle;
			}

			/// <summary>
			/// Zeroing class_ref after deleting it means a second Dispose skips DeleteGlobalRef
			/// instead of releasing the same reference twice.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			public ICallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// GetObjectClass returns a local reference that would become invalid when the
				// current JNI frame ends. It is promoted to a global reference kept for the
				// invoker's lifetime, and the local one is freed right away.
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Returns the concrete class rather than the interface, so method IDs are resolved on
			/// the class that actually implements them.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (ICallbackInvoker); }
			}

			/// <summary>
			/// Caches the delegate that lets Java call reportResult on a managed ICallback
			/// implementation.
			/// </summary>
			static Delegate cb_reportResult_Lcom_telerik_testingextension_Result_;
#pragma warning disable 0169
			static Delegate GetReportResult_Lcom_telerik_testingextension_Result_Handler ()
			{
				if (cb_reportResult_Lcom_telerik_testingextension_Result_ == null)
					cb_reportResult_Lcom_telerik_testingextension_Result_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_ReportResult_Lcom_telerik_testingextension_Result_);
				return cb_reportResult_Lcom_telerik_testingextension_Result_;
			}

			/// <summary>
			/// Resolves the managed ICallback for the Java this and forwards the wrapped Result to
			/// its ReportResult.
			/// </summary>
			static void n_ReportResult_Lcom_telerik_testingextension_Result_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback __this = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptor.ICallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Com.Telerik.Testingextension.Result p0 = global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Result> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.ReportResult (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Per-instance, not static, because it is resolved against this instance's concrete
			/// class, which can differ between invokers.
			/// </summary>
			IntPtr id_reportResult_Lcom_telerik_testingextension_Result_;
			public unsafe void ReportResult (global::Com.Telerik.Testingextension.Result p0)
			{
				if (id_reportResult_Lcom_telerik_testingextension_Result_ == IntPtr.Zero)
					id_reportResult_Lcom_telerik_testingextension_Result_ = JNIEnv.GetMethodID (class_ref, "reportResult", "(Lcom/telerik/testingextension/Result;)V");
				JValue* __jargs = stackalloc JValue [1];
				__jargs [0] = new JValue (p0);

				// Always a virtual call. A managed subclass cannot override this implementation,
				// so there is no non-virtual base path to take.
				JNIEnv.CallVoidMethod (Handle, id_reportResult_Lcom_telerik_testingextension_Result_, __jargs);
			}

		}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.telerik.testingextension.automation']/class[@name='Descriptor']"
	[global::Android.Runtime.Register ("com/telerik/testingextension/automation/Descriptor", DoNotGenerateAcw=true)]
	internal class DescriptorInvoker : Descriptor {

		/// <summary>
		/// Wraps a Java Descriptor object that has no managed subclass. This gives managed code a
		/// concrete type for it, since Descriptor itself is abstract.
		/// </summary>
		public DescriptorInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {
		}

		/// <summary>
		/// Returning DescriptorInvoker makes GetType() equal ThresholdType in every Descriptor
		/// method wrapper, so calls on the invoker go virtually to the Java object's own
		/// implementation.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (DescriptorInvoker); }
		}

	}
}
