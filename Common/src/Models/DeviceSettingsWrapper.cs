/*
 * Wraps a newly built DeviceSettings snapshot of the given IAppSettings under one DeviceSettings
 * property.
 */
using Common.Helpers;

namespace Common.Models
{
    public class DeviceSettingsWrapper
    {
        public DeviceSettingsWrapper(IAppSettings appSettings)
        {
            this.DeviceSettings = new DeviceSettings(appSettings);
        }

        public DeviceSettings DeviceSettings { get; set; }
    }
}
