/*
 * Reports camera availability by asking the application's PackageManager for a system feature on
 * every property read; Initialize needs no setup and returns an already completed true.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Pelravel.MobileServices.Abstractions;

namespace Pelravel.MobileServices
{
    public class HardwareInfo : IHardwareInfo
    {
        public Task<bool> Initialize()
        {
            return Task.FromResult(true);
        }

        public bool HasRearCamera
        {
            get
            {
                PackageManager pm = Application.Context.PackageManager;
                // FeatureCamera is Android's rear-facing camera feature, so a device with only a
                // front camera reports false here.
                return pm.HasSystemFeature(PackageManager.FeatureCamera);
            }
        }

        public bool HasFrontCamera
        {
            get
            {
                PackageManager pm = Application.Context.PackageManager;
                return pm.HasSystemFeature(PackageManager.FeatureCameraFront);
            }
        }
    }
}
