using System;
using Java.Interop;

namespace Com.Telerik.Testing.Api {
	/// <summary>
	/// Provides data for the Telerik.Testing.Api.ActivityChangeListener.OnActivityChange(Telerik.Testing.Api.ActivityWatcher,%20Android.App.Activity) event.
	/// </summary>
	public partial class ActivityChangeEventArgs : global::System.EventArgs {
		/// <summary>
		/// Holds the two arguments exactly as OnActivityChange received them. Either one may be
		/// null.
		/// </summary>
		private Com.Telerik.Testing.Api.IActivityWatcher? p0;
		private global::Android.App.Activity? p1;

		/// <summary>
		/// No checks are made here, so P0 and P1 simply return whatever was passed in, null
		/// included.
		/// </summary>
		public ActivityChangeEventArgs (Com.Telerik.Testing.Api.IActivityWatcher? p0, global::Android.App.Activity? p1)
		{
			this.p0 = p0;
			this.p1 = p1;
		}

		/// <summary>
		/// Value of the Telerik.Testing.Api.ActivityChangeListener.OnActivityChange(Telerik.Testing.Api.ActivityWatcher,%20Android.App.Activity) event - parameter 0.
		/// </summary>
		public Com.Telerik.Testing.Api.IActivityWatcher? P0 {
			get { return p0; }
		}

		/// <summary>
		/// Value of the Telerik.Testing.Api.ActivityChangeListener.OnActivityChange(Telerik.Testing.Api.ActivityWatcher,%20Android.App.Activity) event - parameter 1.
		/// </summary>
		public global::Android.App.Activity? P1 {
			get { return p1; }
		}
	}
}
