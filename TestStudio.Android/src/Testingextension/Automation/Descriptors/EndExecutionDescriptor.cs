/*
 * Binds a Java class that extends the close descriptor binding. It adds only its own class lookup
 * and a constructor that takes a dependency provider, and everything else it inherits from the
 * base binding.
 */
using System;
using Android.Runtime;
using Com.Telerik.Testing.Api.Query;

namespace Com.Telerik.Testingextension.Automation.Descriptors
{
	[global::Android.Runtime.Register ("com/telerik/testingextension/automation/descriptors/EndExecutionDescriptor", DoNotGenerateAcw=true)]
	public class EndExecutionDescriptor : global::Com.Telerik.Testingextension.Automation.Descriptors.CloseDescriptor
	{
		/// <summary>
		/// This keeps this type's own Java class reference, so ThresholdClass and the constructor
		/// lookup refer to this class and not to the close descriptor's.
		/// </summary>
		internal static new IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telerik/testingextension/automation/descriptors/EndExecutionDescriptor", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (EndExecutionDescriptor); }
		}

		/// <summary>
		/// This constructor wraps an existing Java object and passes the handle up to the base
		/// wrapper.
		/// </summary>
		protected EndExecutionDescriptor (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static IntPtr id_ctor_Lcom_telerik_testing_DependencyProvider_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='EndExecutionDescriptor']/constructor[@name='EndExecutionDescriptor' and count(parameter)=1 and parameter[1][@type='com.telerik.testing.DependencyProvider']]"
		[Register (".ctor", "(Lcom/telerik/testing/DependencyProvider;)V", "")]
		public unsafe EndExecutionDescriptor (global::Com.Telerik.Testing.IDependencyProvider p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The chained base constructor got a zero handle and created nothing. A handle that is
			// set by now came from the runtime attaching an existing Java peer.
			if (Handle != IntPtr.Zero)
				return;

			var __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// A managed subclass is created through its own Java peer class, so this branch skips
			// the cached constructor ID.
			if (GetType () != typeof (EndExecutionDescriptor)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(Lcom/telerik/testing/DependencyProvider;)V", __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(Lcom/telerik/testing/DependencyProvider;)V", __args);
				return;
			}

			// The constructor ID is resolved once for this exact type.
			if (id_ctor_Lcom_telerik_testing_DependencyProvider_ == IntPtr.Zero)
				id_ctor_Lcom_telerik_testing_DependencyProvider_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/telerik/testing/DependencyProvider;)V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args);
			// This holds the provider wrapper alive until the native constructor has used it.
			GC.KeepAlive (p0);
		}

	}
}
