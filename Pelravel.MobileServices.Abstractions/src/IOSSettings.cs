/*
 * External app service that opens app settings and yields a SettingsResponse.
 */
namespace Pelravel.MobileServices.Abstractions
{
    public interface IOSSettings : IExternalAppService
    {
        System.Threading.Tasks.Task<SettingsResponse> OpenAppSettings(SettingsRequest request);
    }
}
