namespace Common.Helpers
{
	public interface IConnectivityHelper
	{
		/// <summary>
		/// False blocks every API request, whatever the sync settings say.
		/// </summary>
		bool CanSendAPIRequests { get; }

		/// <summary>
		/// When true, a manual sync may still run inside the downtime window.
		/// </summary>
		bool EnableManualSyncDuringDownTime { get; }

		/// <summary>
		/// determines if the time is within the downtime window
		/// </summary>
		bool IsDuringDownTime();

		/// <summary>
		/// determines if currently within the day of downtime
		/// </summary>
		bool IsDayOfDownTime();

		/// <summary>
		/// determines if currently within the day before downtime
		/// </summary>
		bool IsDayBeforeDowntime();

		/// <summary>
		/// determines if 15 minutes until downtime
		/// </summary>
		bool Is15MinUntilDownTime();


		/// <summary>
		/// determines whether or not to display a downtime warning message to users
		/// </summary>
		bool ShouldDisplayDownTimeWarning();
	}
}
