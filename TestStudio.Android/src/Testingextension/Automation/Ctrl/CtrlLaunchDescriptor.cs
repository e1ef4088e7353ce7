/*
 * Exposes the Java class CtrlLaunchDescriptor as a sealed wrapper with two string constants, the
 * command name and the name of its package parameter. It has no public constructor, so the only
 * way to get one is to wrap an existing Java object.
 */
#pragma warning disable 1591

using System;
using Android.Runtime;

namespace Com.Telerik.Testingextension.Automation.Ctrl {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telerik.testingextension.automation.ctrl']/class[@name='CtrlLaunchDescriptor']"
	[global::Android.Runtime.Register ("com/telerik/testingextension/automation/ctrl/CtrlLaunchDescriptor", DoNotGenerateAcw=true)]
	public sealed class CtrlLaunchDescriptor : global::Java.Lang.Object {
		// Metadata.xml XPath field reference: path="/api/package[@name='com.telerik.testingextension.automation.ctrl']/class[@name='CtrlLaunchDescriptor']/field[@name='COMMAND_NAME']"
		[Register ("COMMAND_NAME")]
		public const string CommandName = "ctrl.launch";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telerik.testingextension.automation.ctrl']/class[@name='CtrlLaunchDescriptor']/field[@name='COMMAND_PARAM_APP_PACKAGE']"
		[Register ("COMMAND_PARAM_APP_PACKAGE")]
		public const string CommandParamAppPackage = "url";

		internal static new IntPtr java_class_handle;
		/// <summary>
		/// Resolves the Java class lazily and caches the handle in java_class_handle.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telerik/testingextension/automation/ctrl/CtrlLaunchDescriptor", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (CtrlLaunchDescriptor); }
		}

		/// <summary>
		/// Only way to get an instance: wrapping a Java reference under the given ownership.
		/// </summary>
		internal CtrlLaunchDescriptor (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
#pragma warning restore 0169
