/*
 * Contract for a background service that repeats work after a delay in seconds for a service tech.
 * Start takes the tech id, delay and settings, a minimum of 60 seconds by default and an optional
 * CancellationTokenSource.
 */
using Common.Helpers;
using System.Threading;
using System.Threading.Tasks;

namespace Common.PeriodicServices
{
	public interface IPeriodicService
	{
		int SecondsDelay { get; }

		bool IsRunning { get; }

		int? CurrentServiceTechId { get; set; }

		string ServiceName { get; }

		bool DisplayDebugInfoInConsole { get; set; }

		bool IsAbleToRun { get; }

		Task<bool> Start(int techId, int secondsDelay, IAppSettings appSettings, int minimumSeconds = 60, CancellationTokenSource cts = null);
		Task<bool> Stop();
		/// <summary>
		/// The parameterless Stop is a separate overload, so it keeps its own behaviour apart from
		/// this one.
		/// </summary>
		Task<bool> Stop(bool shouldReset);
		Task Reset();
	}
}
