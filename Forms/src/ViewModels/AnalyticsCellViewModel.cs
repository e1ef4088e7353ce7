/*
 * Backs a settings cell that switches diagnostic data collection on or off and can unlock tester
 * mode. The toggle starts from AppSettings.UseAnalytics, and each change that SetProperty reports
 * is saved to settings and passed to the analytics service so both stay in step.
 */
using System.Windows.Input;
using Common.Database;
using Common.Helpers;
using Pelravel.MobileServices;
using ViewModels;

namespace Forms.ViewModels {
    public class AnalyticsCellViewModel : SettingsCellViewModel {
        bool _useAnalytics;
        ICommand _setTesterModeCommand;

        public AnalyticsCellViewModel(IAppSettings appSettings) : base(appSettings) {
            LocalizationKey = LLR.Instance.InsightsCollectDiagnosticInformationKey;
            Subtitle = LLR.Instance.MobileInsightsDescription;
            SortOrder = 2;

            // Sets the field rather than the property, so loading the stored value does not run
            // the change handler.
            _useAnalytics = AppSettings.UseAnalytics;
        }

        public bool UseAnalytics {
            get {
                return _useAnalytics;
            }
            set {
                SetProperty(ref _useAnalytics, value, OnUseAnalyticsChanged);
            }
        }

        private void OnUseAnalyticsChanged(bool newValue) {
            AppSettings.UseAnalytics = newValue;
            CrossAnalytics.Current.SetEnabled(newValue);
        }

        public ICommand SetTesterModeCommand {
            get {
                // Created on first read and cached, so every binding gets the same command
                // instance.
                return _setTesterModeCommand ?? (_setTesterModeCommand = new RelayCommand(SetTesterModeAction));
            }
        }

        protected void SetTesterModeAction() {
            // Only the first run sets the flag and shows the alert; later runs do nothing. The
            // alert task is not awaited.
            if (!AppSettings.TesterMode) {
                AppSettings.TesterMode = true;
                FormsDialoger.Instance.DisplayAlert(LLR.Instance.TesterModeUnlocked, LLR.Instance.HiddenOptions, LLR.Instance.Ok).ConfigureAwait(continueOnCapturedContext: false);
            }
        }
    }
}
