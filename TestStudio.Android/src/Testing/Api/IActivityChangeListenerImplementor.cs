/*
 * Adapts a C# event to the Java ActivityChangeListener callback. Java calls OnActivityChange on
 * this peer, which raises Handler with the stored sender and both arguments wrapped in
 * ActivityChangeEventArgs.
 */
using System;
using Android.Runtime;

namespace Com.Telerik.Testing.Api {
	[global::Android.Runtime.Register ("mono/com/telerik/testing/api/ActivityChangeListenerImplementor")]
	internal sealed partial class IActivityChangeListenerImplementor : Java.Lang.Object, IActivityChangeListener {
		object sender;

		public IActivityChangeListenerImplementor (object sender)
			: base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/telerik/testing/api/ActivityChangeListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}

		public EventHandler<global::Com.Telerik.Testing.Api.ActivityChangeEventArgs>? Handler;
		public void OnActivityChange (global::Com.Telerik.Testing.Api.IActivityWatcher? p0, global::Android.App.Activity? p1)
		{
			// Copied to a local so that a handler removed between the null check and the call
			// cannot cause a null invocation.
			var __h = Handler;
			if (__h != null)
				__h (sender, new global::Com.Telerik.Testing.Api.ActivityChangeEventArgs (p0, p1));
		}
		internal static bool __IsEmpty (IActivityChangeListenerImplementor value)
		{
			return value.Handler == null;
		}
	}
}
