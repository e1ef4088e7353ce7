// Stand-in for Mono.Android's Android.Content.PM: the device's package manager, holding the apps
// installed beside this one and the device's hardware features.
using System.Collections.Generic;

namespace Android.Content.PM
{
    public class PackageManager : Java.Lang.Object
    {
        public const string FeatureCamera = "android.hardware.camera";
        public const string FeatureCameraFront = "android.hardware.camera.front";

        /// <summary>Packages with a launcher activity on the device (the device side fills it).</summary>
        public ISet<string> InstalledPackages { get; } = new HashSet<string> { Android.App.PaymentPartnerApp.PackageName };

        /// <summary>The features the device declares; the stand-in phone has a rear and a front camera.</summary>
        public ISet<string> SystemFeatures { get; } = new HashSet<string> { FeatureCamera, FeatureCameraFront };

        public bool HasSystemFeature(string name) => SystemFeatures.Contains(name);

        /// <summary>Null when no such package is installed.</summary>
        public Intent GetLaunchIntentForPackage(string packageName)
        {
            if (packageName == null || !InstalledPackages.Contains(packageName))
                return null;
            return new Intent("android.intent.action.MAIN").AddCategory("android.intent.category.LAUNCHER")
                .SetComponent(new ComponentName(packageName, packageName));
        }
    }

    public enum ScreenOrientation
    {
        Landscape = 0,
        Portrait = 1,
        Sensor = 4,
        ReverseLandscape = 8,
        ReversePortrait = 9,
    }
}
