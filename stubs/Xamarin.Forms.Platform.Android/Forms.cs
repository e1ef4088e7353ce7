// Stand-in for Xamarin.Forms' Android platform entry point: Forms.Init gives Xamarin.Forms its platform
// services (a phone running Android, see PlatformServices.cs) and opens the window that shows the app
// (FormsWindow.cs), on the device's main thread (MainThreadLoop.cs).
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        static readonly object initLock = new object();

        public static bool IsInitialized { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            lock (initLock)
            {
                if (IsInitialized)
                    return;
                Device.PlatformServices = new Platform.Android.PlatformServices();
                Device.Info = new Platform.Android.PhoneInfo();
                Device.SetIdiom(TargetIdiom.Phone);
                DependencyService.Register<ISystemResourcesProvider, Platform.Android.SystemResourcesProvider>();
                Platform.Android.FormsWindow.Open();
                IsInitialized = true;
            }
        }
    }
}
