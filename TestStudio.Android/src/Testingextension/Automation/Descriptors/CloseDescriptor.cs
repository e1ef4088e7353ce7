/*
 * Wraps a Java descriptor class so managed code can create instances of it and hold instances that
 * Java hands over. The public constructor either adopts a Java object that already exists or has
 * the JNI layer build a new one. The nested result type only wraps objects that arrive from Java.
 * Class references and the constructor ID are looked up on first use and kept in static fields
 * shared by every instance, so only the first access pays for the lookup.
 */
using System;
using Android.Runtime;
using Com.Telerik.Testing.Api.Query;

namespace Com.Telerik.Testingextension.Automation.Descriptors
{
	[global::Android.Runtime.Register ("com/telerik/testingextension/automation/descriptors/CloseDescriptor", DoNotGenerateAcw=true)]
	public class CloseDescriptor : global::Com.Telerik.Testingextension.Automation.Descriptor
	{
		/// <summary>
		/// FindClass fills this cache on first use and reuses it afterwards. It hides the base
		/// field so that each binding type keeps its own Java class.
		/// </summary>
		internal static new IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telerik/testingextension/automation/descriptors/CloseDescriptor", ref java_class_handle);
			}
		}

		/// <summary>
		/// The binding base uses ThresholdClass and ThresholdType to match this wrapper to its Java
		/// class and managed type, and derived bindings override both. The pair decides whether a
		/// call dispatches virtually or goes straight to this class's Java code.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (CloseDescriptor); }
		}

		/// <summary>
		/// This constructor wraps a Java object that already exists. The transfer value decides
		/// whether the wrapper takes over the passed reference or leaves it with the caller.
		/// </summary>
		protected CloseDescriptor (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static IntPtr id_ctor_Lcom_telerik_testing_DependencyProvider_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.telerik.testingextension.automation.descriptors']/class[@name='CloseDescriptor']/constructor[@name='CloseDescriptor' and count(parameter)=1 and parameter[1][@type='com.telerik.testing.DependencyProvider']]"
		[Register (".ctor", "(Lcom/telerik/testing/DependencyProvider;)V", "")]
		public unsafe CloseDescriptor (global::Com.Telerik.Testing.IDependencyProvider p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means the Java peer already exists, for example when Java created
			// the object first, so creating a second instance here would orphan one of them.
			if (Handle != IntPtr.Zero)
				return;

			var __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// A managed subclass has its own Java peer class, and the peer is created from the
			// runtime type so Java can reach the subclass's overrides. This path does not use the
			// cached constructor ID.
			if (GetType () != typeof (CloseDescriptor)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(Lcom/telerik/testing/DependencyProvider;)V", __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(Lcom/telerik/testing/DependencyProvider;)V", __args);
				return;
			}

			// The constructor ID is resolved once and reused by every later construction of this
			// exact type.
			if (id_ctor_Lcom_telerik_testing_DependencyProvider_ == IntPtr.Zero)
				id_ctor_Lcom_telerik_testing_DependencyProvider_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/telerik/testing/DependencyProvider;)V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_telerik_testing_DependencyProvider_, __args);
			// This keeps the provider's managed wrapper reachable until the JNI call has finished
			// with its handle.
			GC.KeepAlive (p0);
		}

		/// <summary>
		/// Wraps the Java nested result class. It has no public constructor, so its instances come
		/// only from handles that Java passes in.
		/// </summary>
		[global::Android.Runtime.Register ("com/telerik/testingextension/automation/descriptors/CloseDescriptor$CloseResult", DoNotGenerateAcw=true)]
		public class CloseResult : global::Com.Telerik.Testingextension.Automation.Descriptor.Result
		{
			internal new static IntPtr java_class_handle;
			internal new static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/telerik/testingextension/automation/descriptors/CloseDescriptor$CloseResult", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CloseDescriptor.CloseResult); }
			}

			protected CloseResult (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

		}

	}
}
