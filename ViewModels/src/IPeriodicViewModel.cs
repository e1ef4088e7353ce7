using System.Threading.Tasks;
using System.Threading;

namespace ViewModels
{
    /// <summary>
    /// An interface for a Periodic View Model, a view model which has a delay between inital call and refreshing it's data.
    /// </summary>
    public interface IPeriodicViewModel
    {
        /// <summary>
        /// The number of seconds this view model should wait until refreshing.
        /// </summary>
        int SecondsDelay { get; }
        /// <summary>
        /// True if this view model is currently running.
        /// </summary>
        bool IsRunning { get; }
        /// <summary>
        /// True if this view model can run.
        /// </summary>
        bool IsAbleToRun { get; }
        /// <summary>
        /// Starts the process of refreshing this periodic view model repeatedly with a specified delay between each call.
        /// </summary>
        /// <returns>True if it was started, false if it was starting to start and did not finish starting.</returns>
        /// <param name="secondsDelay">The time in seconds to wait between each refreshing call.</param>
        /// <param name="cts">The cancellation token for refreshing async.</param>
        Task<bool> Start(int secondsDelay, CancellationTokenSource cts = null);
        /// <summary>
        /// Stops the process of refreshing this periodic view model.
        /// </summary>
        /// <returns>True if it was stoped, false if it is not stopped or did not stop.</returns>
        Task<bool> Stop();
        /// <summary>
        /// Stops the process of refreshing this periodic view model.
        /// </summary>
        /// <returns>True if it was stoped, false if it is not stopped or did not stop.</returns>
        Task<bool> Stop(bool shouldReset);
        /// <summary>
        /// Resets the delay process of refresh this view model.
        /// </summary>
        Task Reset();
    }
}
