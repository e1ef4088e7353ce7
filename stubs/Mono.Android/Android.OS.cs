// Stand-in for Mono.Android's Android.OS: only the members the parts call.
using System.Collections.Generic;

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Lollipop = 21,
        O = 26,
        Q = 29,
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>The stand-in device runs Android 10.</summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Q;
        }
    }

    public static class Environment
    {
        /// <summary>The device's shared storage: a folder on this machine.</summary>
        public static Java.IO.File ExternalStorageDirectory
        {
            get
            {
                var path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "sdcard");
                System.IO.Directory.CreateDirectory(path);
                return new Java.IO.File(path);
            }
        }
    }

    public sealed class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void PutString(string key, string value)
        {
            values[key] = value;
        }

        public string GetString(string key) => values.TryGetValue(key, out var value) ? value as string : null;
    }
}
