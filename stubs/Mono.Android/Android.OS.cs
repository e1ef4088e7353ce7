// Stand-in for Mono.Android's Android.OS: only the members the parts call.
using System.Collections.Generic;

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Lollipop = 21,
        M = 23,
        N = 24,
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

        public void PutBoolean(string key, bool value)
        {
            values[key] = value;
        }

        public bool GetBoolean(string key) => values.TryGetValue(key, out var value) && value is bool b && b;

        public void PutInt(string key, int value)
        {
            values[key] = value;
        }

        public int GetInt(string key) => values.TryGetValue(key, out var value) && value is int i ? i : 0;

        /// <summary>The list is copied in, as Android parcels it.</summary>
        public void PutStringArrayList(string key, IList<string> value)
        {
            values[key] = value == null ? null : new List<string>(value);
        }

        public IList<string> GetStringArrayList(string key) => values.TryGetValue(key, out var value) ? value as IList<string> : null;

        public void Remove(string key)
        {
            values.Remove(key);
        }
    }

    public interface IBinder : Android.Runtime.IJavaObject
    {
    }

    /// <summary>Posts work to the main thread's queue: here the work runs on the thread pool once the
    /// delay has passed, in the synchronization context the handler was made in when there is one.</summary>
    public class Handler : Java.Lang.Object
    {
        readonly System.Threading.SynchronizationContext context = System.Threading.SynchronizationContext.Current;

        public bool PostDelayed(System.Action action, long delayMillis)
        {
            System.Threading.Tasks.Task.Delay(System.TimeSpan.FromMilliseconds(delayMillis)).ContinueWith(_ =>
            {
                if (context != null)
                    context.Post(state => action(), null);
                else
                    action();
            });
            return true;
        }
    }

    public abstract class AsyncTask : Java.Lang.Object
    {
    }
}
