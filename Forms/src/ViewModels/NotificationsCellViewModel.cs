/*
 * Settings cell for notifications that sets its header key, subtitle and sort position and has no
 * data to load.
 */
using System.Threading.Tasks;
using Common.Helpers;

namespace Forms.ViewModels
{
    public class NotificationsCellViewModel : SettingsCellViewModel
    {
        public NotificationsCellViewModel(IAppSettings appSettings) : base(appSettings)
        {
            LocalizationKey = LLR.Instance.NotificationsHeaderKey;
            Subtitle = LLR.Instance.MobileNotificationToggleVisibility;
            SortOrder = 4;
        }

        public override Task LoadData()
        {
            return Task.FromResult(true);
        }
    }
}
