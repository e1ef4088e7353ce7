/*
 * Describes a fixed settings cell for the appointment status editor at sort position 7; it has no
 * data of its own, so LoadData returns an already completed task.
 */
using Common.Database;
using System.Threading.Tasks;
using Common.WebService;
using Common.Helpers;
using ViewModels.Infos;

namespace Forms.ViewModels {
    public class AppointmentStatusEditorCellViewModel : SettingsCellViewModel {
        public AppointmentStatusEditorCellViewModel(IAppSettings appSettings) : base(appSettings) {
            LocalizationKey = LLR.Instance.AppointmentStatusEditor;
            Subtitle = LLR.Instance.MobileAppointmentStatusEditorDescription;
            SortOrder = 7;
        }

        public override Task LoadData() {
            return Task.FromResult(true);
        }
    }
}
