/*
 * Wraps a Java descriptor that presses a hardware key on the device, with a constructor and a
 * key-code setter reached through JNI. It derives from the plain descriptor type, not the query
 * descriptor, and has no performOperation. SetKeyCode can be overridden in managed code: Java
 * calls to setKeyCode go through a static bridge to the virtual method. The object must be
 * constructed first so Handle names a Java instance that the setter can call.
 */
using System;
using Android.Runtime;

namespace Com.Telerik.Testingextension.Automation.Descriptors
{
	/// <summary>
	/// <para>This descriptor represent press to hardware key in the device.
	///  </para>
	/// </summary>
	[global::Android.Runtime.Register ("com/telerik/testingextension/automation/descriptors/PressHardwareKeyDescriptor", DoNotGenerateAcw=true)]
	public class PressHardwareKeyDescriptor : global::Com.Telerik.Testingextension.Automation.Descriptor {

		/// <summary>
		/// Holds the Java class reference, resolved by FindClass on first use through class_ref.
		/// </summary>
		internal static new IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telerik/testingextension/automation/descriptors/PressHardwareKeyDescriptor", ref java_class_handle);
			}
		}

		protected override global::System.IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (PressHardwareKeyDescriptor); }
		}

		protected PressHardwareKeyDescriptor (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static IntPtr id_ctor_Lcom_telerik_testing_DependencyProvider_;
		/// <summary>
		/// <para>Constructor for PressHardwareKeyDescriptor. </para>
		/// </summary>
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='PressHardwareKeyDescriptor']/constructor[@name='PressHardwareKeyDescriptor' and count(parameter)=1 and parameter[1][@type='com.telerik.testing.DependencyProvider']]"
		[Register (".ctor", "(Lcom/telerik/testing/DependencyProvider;)V", "")]
		public unsafe PressHardwareKeyDescriptor (global::Com.Telerik.Testing.IDependencyProvider p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A Handle already bound by the runtime means this object wraps an existing Java
			// instance, so construction stops.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// A managed subclass is created as its own Java peer type, looked up from
				// GetType().
				if (GetType () != typeof (PressHardwareKeyDescriptor)) {
					SetHandle (
							global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Lcom/telerik/testing/DependencyProvider;)V", __args),
							JniHandleOwnership.TransferLocalRef);
					global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Lcom/telerik/testing/DependencyProvider;)V", __args);
					return;
				}

				if (id_ctor_Lcom_telerik_testing_DependencyProvider_ == IntPtr.Zero)
					id_ctor_Lcom_telerik_testing_DependencyProvider_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/telerik/testing/DependencyProvider;)V");
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args),
						JniHandleOwnership.TransferLocalRef);
				// Runs the Java constructor only after SetHandle, so Java code during construction
				// can reach this managed object.
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		static Delegate cb_setKeyCode_I;
#pragma warning disable 0169
		/// <summary>
		/// The runtime uses this delegate, created once, to route Java setKeyCode calls into
		/// n_SetKeyCode_I.
		/// </summary>
		static Delegate GetSetKeyCode_IHandler ()
		{
			if (cb_setKeyCode_I == null)
				cb_setKeyCode_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetKeyCode_I);
			return cb_setKeyCode_I;
		}

		/// <summary>
		/// Takes no ownership of the receiver reference; the key code comes in as a plain int, so
		/// only the receiver needs wrapping.
		/// </summary>
		static void n_SetKeyCode_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Java.Lang.Object.GetObject<global::Com.Telerik.Testingextension.Automation.Descriptors.PressHardwareKeyDescriptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).SetKeyCode (p0);
		}
#pragma warning restore 0169

		static IntPtr id_setKeyCode_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='PressHardwareKeyDescriptor']/method[@name='setKeyCode' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setKeyCode", "(I)V", "GetSetKeyCode_IHandler")]
		public virtual unsafe void SetKeyCode (int p0)
		{
			if (id_setKeyCode_I == IntPtr.Zero)
				id_setKeyCode_I = JNIEnv.GetMethodID (class_ref, "setKeyCode", "(I)V");

			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// Exact instances dispatch virtually; managed subclasses call this class's Java
			// setKeyCode non-virtually, which avoids looping back into their own override. The int
			// argument needs no KeepAlive.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle,  id_setKeyCode_I, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setKeyCode", "(I)V"), __args);
		}

	}
}
