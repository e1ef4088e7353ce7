using System;
using System.Threading.Tasks;
using System.Threading;



namespace Common.Sync
{
	/// <summary>
	/// The purpose of this interface is to expose one task that is run to completion. The workflow should be to construct a series of ISyncComponents and 
	/// execute the Run method.
	/// </summary>
	public interface ISyncComponent
	{
		/// <summary> This task is what runs to completion to execution the sync </summary>
		Task Run(CancellationToken ct);
	}

	/// <summary>
	/// Receives sync lifecycle events; one subscriber can be told of start, end, each kind of
	/// failure and app state changes.
	/// </summary>
	public interface ISyncSubscriber
	{
		void StartedSync();
		/// <summary>
		/// Passing true lets a sync finish without showing the user a completion notice.
		/// </summary>
		void EndedSync(bool hideNotification = false);

		/// <summary>
		/// Raised when the session token is rejected, separate from general failures so the user
		/// can be sent to log in again.
		/// </summary>
		void FailedInvalidToken();
		void SyncException(Exception e);
		void SyncFailed();
		void FailedRequest(FailedRequestException e);

		void AppBackgrounding();
		void AppResuming();
	}
}
