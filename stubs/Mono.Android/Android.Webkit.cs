// Stand-in for Mono.Android's Android.Webkit: MIME types by extension from the served MimeTypesMap table.
using System.Text.RegularExpressions;
using HeyRed.Mime;

namespace Android.Webkit
{
    public class MimeTypeMap : Java.Lang.Object
    {
        const string Unknown = "application/octet-stream";

        public static MimeTypeMap Singleton { get; } = new MimeTypeMap();

        /// <summary>The extension of the URL's last path segment, without query or fragment; "" when there is none.</summary>
        public static string GetFileExtensionFromUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
                return "";
            var path = url.Split('#')[0].Split('?')[0];
            var filename = path.Substring(path.LastIndexOf('/') + 1);
            var dot = filename.LastIndexOf('.');
            return dot >= 0 && Regex.IsMatch(filename, @"^[a-zA-Z_0-9.\-()%]+$") ? filename.Substring(dot + 1) : "";
        }

        /// <summary>Null for an extension the table doesn't know.</summary>
        public string GetMimeTypeFromExtension(string extension)
        {
            if (string.IsNullOrEmpty(extension))
                return null;
            var mime = MimeTypesMap.GetMimeType("file." + extension.ToLowerInvariant());
            return mime == Unknown && extension.ToLowerInvariant() != "bin" ? null : mime;
        }
    }

    public interface IValueCallback : Android.Runtime.IJavaObject
    {
        void OnReceiveValue(Java.Lang.Object value);
    }

    /// <summary>The device's cookie store: whether cookies are taken, and how many are held.</summary>
    public class CookieManager : Java.Lang.Object
    {
        public static CookieManager Instance { get; } = new CookieManager();

        public bool AcceptCookie { get; private set; } = true;

        public System.Net.CookieContainer Cookies { get; private set; } = new System.Net.CookieContainer();

        public void SetAcceptCookie(bool accept)
        {
            AcceptCookie = accept;
        }

        public void RemoveAllCookie()
        {
            Cookies = new System.Net.CookieContainer();
        }

        public void RemoveAllCookies(IValueCallback callback)
        {
            RemoveAllCookie();
            callback?.OnReceiveValue(new Java.Lang.Boolean(true));
        }

        public void Flush()
        {
        }
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool SaveFormData { get; set; } = true;

        public bool SavePassword { get; set; } = true;
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual void OnPageStarted(WebView view, string url, Android.Graphics.Bitmap favicon)
        {
        }

        public virtual void OnPageFinished(WebView view, string url)
        {
        }
    }

    /// <summary>A web view; no page is fetched or drawn. Reloading tells the client the page started and
    /// finished.</summary>
    public class WebView : Android.Widget.FrameLayout
    {
        WebViewClient client = new WebViewClient();

        public WebView(Android.Content.Context context) : base(context)
        {
        }

        public WebSettings Settings { get; } = new WebSettings();

        public void SetWebViewClient(WebViewClient value)
        {
            client = value ?? new WebViewClient();
        }

        public void Reload()
        {
            client.OnPageStarted(this, null, null);
            client.OnPageFinished(this, null);
        }
    }
}
