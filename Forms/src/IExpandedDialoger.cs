using System.Threading.Tasks;
using Common.Services;
using Pelravel.Localization.Interfaces;
using Pelravel.MobileServices.Abstractions;

namespace Forms
{
    /// <summary>
    /// The dialoger with the app's own alerts: permissions, missing data, no open segment and
    /// server maintenance.
    /// </summary>
    public interface IExpandedDialoger : IDialoger
    {
        Task DisplayPermissionAlert(string permission, string appName, IOSSettingsLocalization localization);
        Task DisplayPermissionAlert(string appName, ILLR localization, params string[] permissions);
        Task DisplayPermissionAlert(string appName, string body, ILLR localization, params string[] permissions);
        Task DisplayPermissionAlert(string appName, string title, string body, ILLR localization, params string[] permissions);
        Task AlertMissingDataOnAdd();
        Task AlertNoOpenSegment();
        Task DisplayMaintenanceAlert();
    }
}
