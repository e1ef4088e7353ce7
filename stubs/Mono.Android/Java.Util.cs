// Stand-in for Mono.Android's Java.Util: only the members the parts call.
using System.Globalization;

namespace Java.Util
{
    public class Locale : Java.Lang.Object
    {
        readonly string name;

        Locale(string name)
        {
            this.name = name;
        }

        /// <summary>The device's locale: this machine's current culture, in Java's "en_US" form.</summary>
        public static Locale Default => new Locale(CultureInfo.CurrentCulture.Name.Replace('-', '_'));

        public override string ToString() => name;
    }
}
