using Common.Helpers;

namespace Forms.ViewModels
{
    /// <summary>
    /// Settings row switching developer mode (the additional settings options) on and off; the
    /// settings list shows the developer entries once it is built again.
    /// </summary>
    public class DeveloperModeCellViewModel : SettingsCellViewModel
    {
        private bool _isDeveloperModeEnabled;

        public DeveloperModeCellViewModel(IAppSettings appSettings) : base(appSettings)
        {
            LocalizationKey = LLR.Instance.DeveloperMode;
            Subtitle = LLR.Instance.HiddenOptions;
            SortOrder = 2;
            _isDeveloperModeEnabled = AppSettings.DisplayAdditionalSettingsOptions;
        }

        public bool IsDeveloperModeEnabled
        {
            get => _isDeveloperModeEnabled;
            set => SetProperty(ref _isDeveloperModeEnabled, value, OnIsDeveloperModeEnabledChanged);
        }

        private void OnIsDeveloperModeEnabledChanged(bool newValue)
        {
            AppSettings.DisplayAdditionalSettingsOptions = newValue;
        }
    }
}
