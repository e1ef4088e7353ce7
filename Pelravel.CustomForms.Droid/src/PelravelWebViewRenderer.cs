/*
 * Extends the Forms Android web view renderer to manage cookies, reloads and auto-sizing for a
 * PelravelWebView. On attach it subscribes to the element's cookie-deletion and refresh events and
 * applies the cookie setting, and on first attach it may install a nested WebViewClient. That
 * client resizes the element to the page height after each load and reports page starts as
 * navigating events. Detaching, disposal and property changes keep these subscriptions and the
 * cookie and form-data settings in step with the element.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Android.Graphics;
using Android.OS;
using Android.Webkit;
using Pelravel.CustomForms.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Pelravel.CustomForms.PelravelWebView), typeof(Pelravel.CustomForms.Droid.PelravelWebViewRenderer))]
namespace Pelravel.CustomForms.Droid
{
    public class PelravelWebViewRenderer : WebViewRenderer
    {
        public PelravelWebViewRenderer(Android.Content.Context context)
            : base(context)
        {
        }

        /// <summary>
        /// Hides the base Element with a typed cast; any element that is not a PelravelWebView
        /// makes this cast throw.
        /// </summary>
        protected PelravelWebView Element { get { return (PelravelWebView)base.Element; } }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement == null)
            {
                // On detach, handlers are taken off the old element so it no longer calls into
                // this renderer.
                if (e.OldElement is PelravelWebView oldElement)
                {
                    oldElement.DeleteAllCookiesEvent -= OnDeleteAllCookies;
                    oldElement.RefreshEvent          -= OnRefreshWebView;
                }
                return;
            }

            Element.DeleteAllCookiesEvent += OnDeleteAllCookies;
            Element.RefreshEvent          += OnRefreshWebView;
            ToggleCookiesCollection(Element.ShouldSaveCookies);

            // The client is set only on the first attach, and is skipped when the element opts out
            // of measurement, so such elements never get the height-adjusting client.
            if (e.OldElement == null && !Element.ShouldBypassViewMeasurement)
            {
                Control.SetWebViewClient(new PelravelWebViewClient(this));
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == PelravelWebView.IsEnabledProperty.PropertyName)
            {
                Enabled = Element.IsEnabled;
            }
            else if (e.PropertyName == PelravelWebView.ShouldSaveCookiesProperty.PropertyName)
            {
                // Form-data saving follows the same flag as cookies.
                ToggleCookiesCollection(Element.ShouldSaveCookies);
                ToggleFormDataCollection(Element.ShouldSaveCookies);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Handlers are removed only while an element is still attached.
            if (Element != null)
            {
                Element.DeleteAllCookiesEvent -= OnDeleteAllCookies;
                Element.RefreshEvent          -= OnRefreshWebView;
            }
            base.Dispose(disposing);
        }

        public class PelravelWebViewClient : WebViewClient
        {
            private PelravelWebViewRenderer _renderer;

            public PelravelWebViewClient(PelravelWebViewRenderer renderer)
            {
                _renderer = renderer;
            }

            public override async void OnPageFinished(Android.Webkit.WebView view, string url)
            {
                if (_renderer.Element != null)
                {
                    // The short delay gives the page time to lay out before its scroll height is
                    // read.
                    await Task.Delay(100);

                    // Element is read again after the delay because the renderer may have been
                    // detached in the meantime.
                    var element = _renderer.Element;
                    string result = element == null ? null : await element.EvaluateJavaScriptAsync(
                        "(function(){return document.body.scrollHeight;})()");

                    // A result that does not parse as a number, such as null, leaves HeightRequest
                    // unchanged; e.g. "1250" sets the height to 1250.
                    if (element != null && double.TryParse(result, out double height))
                    {
                        element.HeightRequest = height;
                    }
                }

                base.OnPageFinished(view, url);
            }

            public override void OnPageStarted(Android.Webkit.WebView view, string url, Bitmap favicon)
            {
                base.OnPageStarted(view, url, favicon);

                var navigatingEventArgs = new WebNavigatingEventArgs(WebNavigationEvent.NewPage,
                                                                     new UrlWebViewSource {Url = url},
                                                                     url);
                // Each page start is reported to the Forms element as a new-page navigating event
                // carrying the started URL.
                _renderer.ElementController.SendNavigating(navigatingEventArgs);
            }
        }

        private void OnDeleteAllCookies(object sender, System.EventArgs e)
        {
            // From Lollipop on, cookies are removed asynchronously with no callback and Flush
            // persists the store; older versions fall back to the synchronous obsolete call.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                global::Android.Webkit.CookieManager.Instance.RemoveAllCookies(null);
                global::Android.Webkit.CookieManager.Instance.Flush();
            }
            else
            {
                #pragma warning disable CS0618 // Type or member is obsolete.
                global::Android.Webkit.CookieManager.Instance.RemoveAllCookie();
                #pragma warning restore CS0618 // Type or member is obsolete.
            }
        }

        private void OnRefreshWebView(object sender, System.EventArgs e)
        {
            Control.Reload();
        }


        private void ToggleFormDataCollection(bool newValue)
        {
            Control.Settings.SaveFormData = newValue;
            // Below API 18 the password-saving setting also follows the flag.
            if ((int)Build.VERSION.SdkInt < 18)
            {
                Control.Settings.SavePassword = newValue;
            }
        }

        private void ToggleCookiesCollection(bool newValue)
        {
            // Turning cookies off first clears existing ones through the element;
            // CookieManager.Instance is process-wide, so the accept setting affects every WebView
            // in the app.
            if (!newValue)
            {
                Element.DeleteAllCookies();
            }

            global::Android.Webkit.CookieManager.Instance.SetAcceptCookie(newValue);
        }
    }
}
