/*
 * Settings cell that shows how many sync error rows are stored and sends them on request. LoadData
 * counts the rows through the open company connection. If none is open but settings hold a
 * logged-in company and a database file name, it opens one for the count and then closes it;
 * otherwise the count is zero. SendLogs acts on the count from the last load.
 */
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using System;
using System.Threading.Tasks;
using Common.Database;
using Common.Helpers;
using Common.Models;
using Common.Services;
using Xamarin.Forms;

namespace Forms.ViewModels
{
	/// <summary>
	/// Settings cell that shows the number of stored logs
	/// and contains a command for sending them.
	/// </summary>
	public class LogCellViewModel : SettingsCellViewModel
	{
		private int _errorCount;
		private readonly string SupportEmailAddress;

		private readonly string DefaultSubjectLine;

		/// <summary>
		/// Static, so the label text is read once, when the type is first used, not per instance.
		/// </summary>
		private static string LogString = $"{LLR.Instance.MobileNumberOfLogs}:";

		private const string CountFormat = "{0} {1}";

		private string _logCount;
		private Command _sendLogsCommand;

		public LogCellViewModel(IAppSettings appSettings) : base(appSettings)
		{
			// The support address depends on the product name; other products use a fixed address.
			SupportEmailAddress = LLR.Instance.MobileProductName.Contains("PULSE")
				? DependencyManager.GetSupportInfo(x => x.Email)
				: "applogs@helpdesk.example";

			DefaultSubjectLine = LLR.Instance.MobileLogsSubject;
			_logCount = LogString;
			LocalizationKey = LLR.Instance.MobileManageSystemLogsKey;
			SortOrder = 6;
		}

		public override async Task LoadData()
		{
			bool shouldClose = false;
			if (DM.CDB != null)
			{
				_errorCount = await DM.CDB.Table<SyncError>().CountAsync();
			}
			else if(DM.CDB == null && AppSettings.LastLoggedInCompanyId != -1 && !string.IsNullOrEmpty(AppSettings.DatabaseFileName))
			{
				await DM.Instance.OpenCompanyConnectionAsync(AppSettings.DatabaseFileName);
				_errorCount = await DM.CDB.Table<SyncError>().CountAsync();
				// A connection opened only for counting is closed after the count so the cell
				// leaves none open.
				shouldClose = true;
			}
			else
			{
				_errorCount = 0;
			}
			LogCount = string.Format(CountFormat, LogString, _errorCount);
			if(shouldClose)
			{
				DM.Instance.CloseCompanyConnection();
			}
		}

		//Can be bound to a label so user is informed of their number of logs
		public string LogCount
		{
			get => _logCount;
			set => SetProperty(ref _logCount, value);
		}

		/// <summary>
		/// Send logs command
		/// </summary>
		public Command SendLogsCommand => _sendLogsCommand ??
		                                  (_sendLogsCommand = new Command(SendLogs));

		private void SendLogs()
		{
			// Before any LoadData the count is 0, so the alert shows.
			if (_errorCount < 1)
			{
				FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileNoLogsFoundError,
					LLR.Instance.MobileNoLogsFoundHeader, LLR.Instance.Ok);
				return;
			}

			// Neither call is awaited, so the command returns before sending or reloading
			// finishes.
			AsyncHelper.RunAsync(SyncFailureListViewModel.SendLogs);
			AsyncHelper.RunAsync(Reload);
		}
	}
}
