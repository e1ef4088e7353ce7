// Stand-in for Xamarin.Essentials' MainThread: work goes to the device's main thread, the loop that the
// Android platform stand-in publishes (stubs/Xamarin.Forms.Platform.Android, MainThreadLoop); work
// already on it, or asked for before there is one, runs at once.
using System;
using System.Threading;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        public static void BeginInvokeOnMainThread(Action action)
        {
            var main = AppContext.GetData("Xamarin.Forms.Platform.Android.MainThreadLoop") as SynchronizationContext;
            if (main == null || SynchronizationContext.Current == main)
                action();
            else
                main.Post(state => action(), null);
        }
    }
}
