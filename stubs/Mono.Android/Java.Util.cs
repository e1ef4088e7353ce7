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

    /// <summary>An instant, as milliseconds since 1970-01-01 UTC.</summary>
    public class Date : Java.Lang.Object
    {
        public Date(long milliseconds)
        {
            Time = milliseconds;
        }

        public long Time { get; }

        /// <summary>The instant in this machine's time zone (stand-in only).</summary>
        public System.DateTime ToDateTime() => System.DateTimeOffset.FromUnixTimeMilliseconds(Time).LocalDateTime;
    }

    public abstract class TimerTask : Java.Lang.Object
    {
        public abstract void Run();
    }

    /// <summary>Runs each scheduled task once after its delay, on a background thread, unless cancelled.</summary>
    public class Timer : Java.Lang.Object
    {
        readonly System.Threading.CancellationTokenSource cancellation = new System.Threading.CancellationTokenSource();

        public void Schedule(TimerTask task, long delay)
        {
            System.Threading.Tasks.Task.Delay(System.TimeSpan.FromMilliseconds(delay), cancellation.Token)
                .ContinueWith(_ => task.Run(), cancellation.Token, System.Threading.Tasks.TaskContinuationOptions.OnlyOnRanToCompletion, System.Threading.Tasks.TaskScheduler.Default);
        }

        public void Cancel()
        {
            cancellation.Cancel();
        }
    }
}
