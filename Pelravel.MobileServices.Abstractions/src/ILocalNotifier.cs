using System.Threading.Tasks;
namespace Pelravel.MobileServices.Abstractions
{
    ///<summary>
    /// Interface to access Local Notifications
    ///</summary>
    public interface ILocalNotifier
    {
        /// <summary>
        /// Get's if the app can display local notifications or not.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance can display local notifications; otherwise, <c>false</c>.
        /// </value>
        Task<bool> CanDisplayLocalNotifications { get; }

        ///<summary>
        /// Show's a Notification
        ///</summary>
        void ShowNotification(LocalNotification notification);

        ///<summary>
        /// Schedules a Notification to show at some later time
        ///</summary>
        void ScheduleNotification(LocalNotification notification);

        ///<summary>
        /// Cancels a notifiation
        ///</summary>
        void CancelNotification(int id);

        /// <summary>
        /// Registers a notification that is tied to proximity rather than to time.
        /// </summary>
        void AddProximityNotification(ProximityNotification notification);
    }
}
