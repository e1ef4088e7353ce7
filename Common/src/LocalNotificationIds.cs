/*
 * Integer ids for local notifications, numbered 0 through 11 with no gaps. A new kind needs a
 * value not already in use here.
 */
namespace Common
{
	public static class LocalNotificationIds
	{
		public const int SyncCompleted = 0;
		public const int SyncFailed = 1;
		public const int SyncException = 2;
		public const int DatabaseDeleted = 3;
		public const int SyncReminder = 4;
		public const int NewData = 5;
		public const int AutoSyncSkipped = 6;

		/// <summary>
		/// Punch clock start and end get separate ids.
		/// </summary>
		public const int PunchClockStart = 7;
		public const int PunchClockEnd = 8;

		public const int UpdateReminder = 9;
		public const int NewVersionAvailable = 10;
		public const int DownTimeAlert = 11;
	}
}
