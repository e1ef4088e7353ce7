/*
 * Extends WebView with three bindable flags, all true by default, and two commands that only raise
 * events. Refresh and DeleteAllCookies do no work of their own. Their effect comes entirely from
 * the handlers attached to RefreshEvent and DeleteAllCookiesEvent.
 */
using System;
using Xamarin.Forms;

namespace Pelravel.CustomForms {
    public class PelravelWebView : WebView {
        public static readonly BindableProperty ShouldSaveCookiesProperty =
            BindableProperty.Create("ShouldSaveCookies", typeof(bool), typeof(PelravelWebView), true);
        public bool ShouldSaveCookies {
            get { return (bool)GetValue(ShouldSaveCookiesProperty); }
            set { SetValue(ShouldSaveCookiesProperty, value); }
        }

        public static readonly BindableProperty ShouldBypassViewMeasurementProperty =
            BindableProperty.Create("ShouldBypassViewMeasurement", typeof(bool), typeof(PelravelWebView), true);
        public bool ShouldBypassViewMeasurement {
            get { return (bool)GetValue(ShouldBypassViewMeasurementProperty); }
            set { SetValue(ShouldBypassViewMeasurementProperty, value); }
        }

        public static readonly BindableProperty ShouldAllowScrollingProperty =
            BindableProperty.Create("ShouldAllowScrolling", typeof(bool), typeof(PelravelWebView), true);
        public bool ShouldAllowScrolling {
            get { return (bool)GetValue(ShouldAllowScrollingProperty); }
            set { SetValue(ShouldAllowScrollingProperty, value); }
        }

        public event EventHandler RefreshEvent;
        public void Refresh() {
            // The null-conditional call makes Refresh a no-op when no handler is attached, instead
            // of throwing NullReferenceException.
            RefreshEvent?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler DeleteAllCookiesEvent;
        public void DeleteAllCookies() {
            // Same pattern: with no subscriber, no cookies are touched.
            DeleteAllCookiesEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}
