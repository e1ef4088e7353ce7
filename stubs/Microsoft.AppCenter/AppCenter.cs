// Stand-in for Microsoft.AppCenter Analytics and Crashes, which are not served: the crash and event
// reporting service. Reports are written to the console instead of being sent.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        internal static bool Enabled = true;

        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            if (Enabled)
                Console.Error.WriteLine($"[Crashes] {exception?.GetType().Name}: {exception?.Message}{Analytics.Analytics.Format(properties)}");
        }

        public static Task SetEnabledAsync(bool enabled)
        {
            Enabled = enabled;
            return Task.CompletedTask;
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        private static bool _enabled = true;

        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            if (_enabled)
                Console.Error.WriteLine($"[Analytics] {name}{Format(properties)}");
        }

        public static Task SetEnabledAsync(bool enabled)
        {
            _enabled = enabled;
            return Task.CompletedTask;
        }

        internal static string Format(IDictionary<string, string> properties)
            => properties == null || properties.Count == 0 ? "" : " " + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value));
    }
}

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        /// <summary>
        /// Starts the given services for the app of that secret; the stand-in's reports go to the
        /// console whatever the secret, so there is nothing to start.
        /// </summary>
        public static void Start(string appSecret, params Type[] services)
        {
        }
    }
}
