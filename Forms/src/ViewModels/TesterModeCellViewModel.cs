/*
 * Toggle cell that starts from AppSettings.TesterMode and writes each change straight back to that
 * setting.
 */
using Common.Helpers;

namespace Forms.ViewModels
{
    public class TesterModeCellViewModel : SettingsCellViewModel
	{
		/// <summary>
		/// The field is set directly, so building the cell writes nothing back.
		/// </summary>
		public TesterModeCellViewModel(IAppSettings appSettings) : base(appSettings)
		{
		    LocalizationKey = LLR.Instance.TesterMode;
		    Subtitle = "Ability to toggle additional SQA functionality within the mobile app";

		    SortOrder = 3;

		    _isTesterModeEnabled = AppSettings.TesterMode;
		}

		private bool _isTesterModeEnabled;
		public bool IsTesterModeEnabled
		{
			get { return _isTesterModeEnabled; }
			set { SetProperty(ref _isTesterModeEnabled, value, OnIsTesterModeEnabledChanged); }
		}

		private void OnIsTesterModeEnabledChanged(bool newValue)
		{
			AppSettings.TesterMode = newValue;
		}
    }
}
