/*
 * Backs a settings cell at sort position 6 that toggles the new authentication process; the flag
 * starts from AppSettings.UseNewAuthenticationProcess, and each change SetProperty reports is
 * saved straight back to settings.
 */
using Common.Database;
using Common.WebService;
using Common.Helpers;
using ViewModels.Infos;

namespace Forms.ViewModels {
    public class AuthProcessCellViewModel : SettingsCellViewModel {
        private bool _useNewAuthProcess;

        public AuthProcessCellViewModel(IAppSettings appSettings) : base(appSettings) {
            LocalizationKey = LLR.Instance.UseNewAuthenticationProcess;
            Subtitle = LLR.Instance.UseNewAuthenticationProcessDetails;
            SortOrder = 6;

            // Set on the field so that construction does not trigger the save handler.
            _useNewAuthProcess = AppSettings.UseNewAuthenticationProcess;
        }

        public bool UseNewAuthProcess {
            get {
                return _useNewAuthProcess;
            }
            set {
                SetProperty(ref _useNewAuthProcess, value, OnUseNewAuthProcessChanged);
            }
        }

        private void OnUseNewAuthProcessChanged(bool newValue) {
            AppSettings.UseNewAuthenticationProcess = newValue;
        }
    }
}
