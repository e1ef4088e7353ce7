/*
 * Settings cell for sales mode: it reads its starting value from AppSettings.SalesMode and writes
 * each change made through IsSalesModeEnabled back to the settings.
 */
using Common.Helpers;

namespace Forms.ViewModels
{
	public class SalesModeCellViewModel : SettingsCellViewModel
	{
		private bool _isSalesModeEnabled;

		public SalesModeCellViewModel(IAppSettings appSettings) : base(appSettings)
		{
			LocalizationKey = "Sales Mode";
			Subtitle = "Provide a cleaner display for demo purpose while in Developer Mode";
			SortOrder = 3;
			_isSalesModeEnabled = AppSettings.SalesMode;
		}

		public bool IsSalesModeEnabled
		{
			get => _isSalesModeEnabled;
			set => SetProperty(ref _isSalesModeEnabled, value, OnIsSalesModeEnabledChanged);
		}

		private void OnIsSalesModeEnabledChanged(bool newValue)
		{
			AppSettings.SalesMode = newValue;
		}
	}
}
