/*
 * Manages the device's copy of the company database from a settings cell. Each of the three
 * commands runs through RunLoading, so only one operation runs at a time and IsLoading is cleared
 * whatever the outcome. Export copies the live file beside itself under an export_ prefix and
 * mails that copy to the support address. Import copies the same file back over the live one,
 * closing and reopening the company connection around the copy when it was open. Delete calls
 * DM.DeleteDatabases after a confirmation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

using Common;
using Common.Database;
using Common.Helpers;

using Xamarin.Essentials;
using Xamarin.Forms;

namespace Forms.ViewModels
{
    /// <summary>
    /// Settings cell for the device's local data: export sends a copy of the company database by
    /// email, import puts the last exported copy back in its place, delete removes the local
    /// databases. IsLoading hides the buttons while one of them runs.
    /// </summary>
    public class DataCellViewModel : SettingsCellViewModel
    {
        /// <summary>
        /// Prepended to the suffixed database file name to name the export copy; import looks for
        /// the same name, so changing it leaves earlier exports unfound.
        /// </summary>
        private const string ExportFilePrefix = "export_";

        private Command _exportDataCommand;
        private Command _importDataCommand;
        private Command _deleteDataCommand;

        public DataCellViewModel(IAppSettings appSettings) : base(appSettings)
        {
            LocalizationKey = LLR.Instance.MobileManageLocalDataKey;
            SortOrder = 7;
        }

        /// <summary>
        /// Each command is created on first read and then kept, so bindings always get the same
        /// instance.
        /// </summary>
        public Command ExportDataCommand => _exportDataCommand ?? (_exportDataCommand = new Command(async () => await RunLoading(ExportData)));

        public Command ImportDataCommand => _importDataCommand ?? (_importDataCommand = new Command(async () => await RunLoading(ImportData)));

        public Command DeleteDataCommand => _deleteDataCommand ?? (_deleteDataCommand = new Command(async () => await RunLoading(DeleteData)));

        /// <summary>
        /// Null when no database file name is set, which the export and import checks rely on;
        /// otherwise it is resolved through the SQLite connection service on every read.
        /// </summary>
        private string DatabasePath => string.IsNullOrEmpty(AppSettings.DatabaseFileName) ? null :
            DependencyManager.GetSQLiteConService(x => x.GetConnectionString(DatabaseFileName).DatabasePath);

        /// <summary>
        /// Adds the database file type only when it is missing: with suffix S, a setting N becomes
        /// N+S, and N+S stays as it is.
        /// </summary>
        private string DatabaseFileName => AppSettings.DatabaseFileName.EndsWith(DM._databaseFileType) ? AppSettings.DatabaseFileName : AppSettings.DatabaseFileName + DM._databaseFileType;

        /// <summary>
        /// Needs a non-null DatabasePath, since Path.Combine throws on the null directory; both
        /// callers test DatabasePath first.
        /// </summary>
        private string ExportPath => Path.Combine(Path.GetDirectoryName(DatabasePath), ExportFilePrefix + DatabaseFileName);

        private async Task RunLoading(Func<Task> action)
        {
            // A tap while another operation runs is dropped, not queued.
            if (IsLoading)
            {
                return;
            }

            IsLoading = true;
            try
            {
                await action();
            }
            finally
            {
                IsLoading = false;
            }
        }

        private async Task ExportData()
        {
            if (DatabasePath == null || !File.Exists(DatabasePath))
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileAlert, LLR.Instance.MobileCannotExportData, LLR.Instance.Ok);
                return;
            }

            try
            {
                // Overwrites any earlier export, so import always restores the latest copy.
                File.Copy(DatabasePath, ExportPath, true);
                var message = new EmailMessage
                {
                    Subject = LLR.Instance.MobileEmailDataExportTitle,
                    Body = LLR.Instance.MobileEmailDataExportDescription,
                    To = new List<string> { DependencyManager.GetSupportInfo(x => x.Email) }
                };
                message.Attachments.Add(new EmailAttachment(ExportPath));
                // A failure to copy or to open the mail composer goes to the catch below; the copy
                // may already be on disk by then.
                await Email.ComposeAsync(message);
            }
            catch (Exception)
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileExportFailedHeader, LLR.Instance.MobileExportFailedError, LLR.Instance.Ok);
            }
        }

        private async Task ImportData()
        {
            // Import needs an earlier export beside the database; the short-circuit keeps
            // ExportPath from being built when DatabasePath is null.
            if (DatabasePath == null || !File.Exists(ExportPath))
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileImportFailedHeader, LLR.Instance.MobileImportFailedError, LLR.Instance.Ok);
                return;
            }

            if (!await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileAlert, LLR.Instance.MobileOverwriteDatabaseWarning, LLR.Instance.Yes, LLR.Instance.No))
            {
                return;
            }

            try
            {
                // The connection is closed before the copy, so the file is not overwritten under
                // it, and is reopened only if it was open before, using the raw setting name
                // rather than the suffixed one.
                var wasOpen = DM.CDB != null;
                if (wasOpen)
                {
                    DM.Instance.CloseCompanyConnection();
                }
                File.Copy(ExportPath, DatabasePath, true);
                if (wasOpen)
                {
                    await DM.Instance.OpenCompanyConnectionAsync(AppSettings.DatabaseFileName);
                }
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileAlert, LLR.Instance.MobileImportScheduledSuccess, LLR.Instance.Ok);
            }
            catch (Exception)
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileImportFailedHeader, LLR.Instance.MobileImportFailedError, LLR.Instance.Ok);
            }
        }

        private async Task DeleteData()
        {
            if (!await FormsDialoger.Instance.DisplayAlert(LLR.Instance.DeleteDatabase, LLR.Instance.MobileDeleteLocalData, LLR.Instance.Yes, LLR.Instance.No))
            {
                return;
            }

            // Deletion has no catch here; RunLoading still clears IsLoading if it throws.
            await DM.DeleteDatabases();
        }
    }
}
