using Common.Helpers;
using Microsoft.Extensions.Caching.Memory;

namespace ServicePro.Tests.Forms
{
    /// <summary>
    /// What the app head does before the app's view models run: Xamarin.Forms, the labels, the
    /// default settings and the app itself (its resources), once a process.
    /// </summary>
    static class FormsApp
    {
        public static void Start()
        {
            if (global::Forms.MobileApp.CurrentApp != null)
                return;
            Xamarin.Forms.Forms.Init(new AndroidX.AppCompat.App.AppCompatActivity(), null);
            LLR.Instance = new LocalizedLabelRepository(() => new MemoryCache(new MemoryCacheOptions()));
            SettingsAbstraction.Initialize(null, null);
            new global::Forms.MobileApp();
        }
    }
}
