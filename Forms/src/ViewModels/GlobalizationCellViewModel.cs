using Common.Helpers;
using Pelravel.MobileServices;

namespace Forms.ViewModels
{
    /// <summary>
    /// Read-only settings row naming the language and region the app loaded from the device.
    /// </summary>
    public class GlobalizationCellViewModel : SettingsCellViewModel
    {
        public GlobalizationCellViewModel(IAppSettings appSettings) : base(appSettings)
        {
            LocalizationKey = LLR.Instance.GlobalizationSettingsKey;
            var globalization = CrossGlobalization.Current;
            Subtitle = $"{globalization.CurrentCultureInfo.DisplayName} ({globalization.SystemLanguage})";
            SortOrder = 9;
        }
    }
}
