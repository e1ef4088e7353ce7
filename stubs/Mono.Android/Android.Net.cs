// Stand-in for Mono.Android's Android.Net: a URI kept as its text.
namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string text;

        Uri(string text)
        {
            this.text = text;
        }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public static Uri FromFile(Java.IO.File file) => new Uri(new System.Uri(file.AbsolutePath).AbsoluteUri);

        /// <summary>The segment is appended as it is, already encoded.</summary>
        public static Uri WithAppendedPath(Uri baseUri, string pathSegment)
            => new Uri(baseUri.text.TrimEnd('/') + "/" + pathSegment.TrimStart('/'));

        /// <summary>The part before the first ':', null when there is none.</summary>
        public string Scheme => text.IndexOf(':') > 0 ? text.Substring(0, text.IndexOf(':')) : null;

        public override string ToString() => text;
    }
}
