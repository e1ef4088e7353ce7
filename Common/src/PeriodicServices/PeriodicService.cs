/*
 * Base class for a background job that repeats RunAction on a fixed delay until it is stopped.
 * Start checks the subclass's IsAbleToRun and StartAction, clamps the delay, then launches Run
 * without awaiting it. Stop calls StopAction, clears the tech id and cancels the token source,
 * which ends the loop. Run skips its first pass and any pass made while a sync is running. An
 * UnauthorizedAccessException escaping RunAction stops the service and invokes the shared
 * callback. The error limit and callback are static, so one counter is shared by every subclass.
 */
using Common.Extensions;
using Common.Helpers;
using Common.Sync;
using System;
using System.Threading;
using System.Threading.Tasks;

using M = Common.Models.Generated.EntityHelpers;

namespace Common.PeriodicServices
{
    public abstract class PeriodicService : IPeriodicService
    {
        #region Fields
        /// <summary>
        /// Start creates this unless the caller passes one in. Stop cancels and disposes it, then
        /// sets it to null.
        /// </summary>
        private CancellationTokenSource _cts;

        protected IAppSettings AppSettings { get; private set; }
        #endregion

        #region Private Fields

        /// <summary>
        /// Static callback, set by SetErrorLimit, that Run invokes after stopping on an
        /// unauthorized error.
        /// </summary>
        private static Func<Task> _unauthorizedAction;
        /// <summary>
        /// Null until SetErrorLimit runs. While it is null, the test against 1 is false and the
        /// decrement leaves it null, so HandleUnauthorizedException never throws.
        /// </summary>
        private static int? _unauthorizedAccessCounter;

        #endregion

        #region Public Properties and Indexers

        public bool IsAppSettingsInitalized => AppSettings != null;

        #endregion

        #region Properties
        public abstract bool IsAbleToRun { get; }
        public int? CurrentServiceTechId { get; set; }
        public bool IsRunning { get; protected set; }
        public int SecondsDelay { get; protected set; }
        public string ServiceName { get; protected set; }
        public bool DisplayDebugInfoInConsole { get; set;  }
        
        /// <summary>
        /// True until the loop's first pass, which only clears it and skips RunAction. Stop sets it
        /// back, so a restarted service also waits one delay before its first run.
        /// </summary>
        protected bool _isFirstTime = true;
        #endregion

        #region Public Methods
        public void InitalizeAppSettings(IAppSettings appSettings)
        {
            AppSettings = appSettings;
        }

        /// <summary>
        /// Returns false without starting in any of these cases: already running, IsAbleToRun
        /// false, delay not positive, StartAction returning false, or anything throwing. A delay
        /// below minimumSeconds is raised: for example, 10 with the default minimum becomes 60.
        /// </summary>
        public async Task<bool> Start(int techId, int secondsDelay, IAppSettings appSettings, int minimumSeconds = 60, CancellationTokenSource cts = null)
        {
            try
            {
                if (!IsRunning && IsAbleToRun && secondsDelay > 0)
                {
                    AppSettings = appSettings;
                    CurrentServiceTechId = techId;

                    if (secondsDelay > int.MaxValue)
                    {
                        secondsDelay = int.MaxValue;
                    }
                    else if (secondsDelay < minimumSeconds)
                    {
                        secondsDelay = minimumSeconds;
                    }

                    SecondsDelay = secondsDelay;

                    // A caller-supplied source is taken over, so Stop will later cancel and
                    // dispose it.
                    _cts = cts ?? new CancellationTokenSource();

                    if (await StartAction().ConfigureAwait(false))
                    {
                        // Run is fire-and-forget. The loop ends on its own once the token is
                        // cancelled or CurrentServiceTechId is null.
                        _ = Run();
                        IsRunning = true;
                        return true;
                    }
                }
            }
            #region Catch
            catch (Exception)
            {
            }
            #endregion

            return false;
        }

        public async Task<bool> Stop()
        {
            try
            {
                // An already stopped service counts as success, so repeated Stop calls return
                // true.
                if (!IsRunning)
                {
                    return true;
                }

                // If StopAction declines, the service keeps running and none of its state is
                // changed.
                if (!await StopAction().ConfigureAwait(false))
                {
                    return false;
                }

                IsRunning = false;
                CurrentServiceTechId = null;
                if(_cts == null)
                {
                    return true;
                }

                // Cancelling wakes the loop from Task.Delay with an OperationCanceledException,
                // which Run swallows.
                _cts.Cancel();
                _cts.Dispose();
                _cts = null; 
                _isFirstTime = true;
                return true;
            }
            #region Catch
            catch (Exception)
            {
            }
            #endregion
            return false;
        }

        /// <summary>
        /// Reset runs after Stop whatever Stop returned. The result still reflects Stop alone.
        /// </summary>
        public async Task<bool> Stop(bool shouldReset)
        {
            var retval = await Stop().ConfigureAwait(false);
            if(shouldReset)
            {
                await Reset().ConfigureAwait(false);
            }
            return retval;
        }
        #endregion

        #region Private Methods
        
        private async Task Run()
        {
            try
            {
                while (true)
                {
                    // RunAction runs only when neither the old nor the new sync is running, this
                    // is not the first pass, and the token is live. Otherwise the pass just waits,
                    // clearing _isFirstTime if it was set.
                    if (!(AppSettings.UseNewSync ? SyncDataController.Instance.SyncRunning : MainSync.Instance.SyncRunning) 
                        && !_isFirstTime 
                        && _cts?.IsCancellationRequested == false)
                    {
                        // A failed run leaves the next one to the following pass; only the
                        // unauthorized limit ends the loop.
                        try
                        {
                            await RunAction().ConfigureAwait(false);
                        }
                        catch (Exception e) when (!(e is UnauthorizedAccessException))
                        {
                        }
                    }
                    else
                    {
                        if(_isFirstTime)
                            _isFirstTime = false;
                    }

                    if(DisplayDebugInfoInConsole)
                    {
                        Pelravel.Common.Services.BaseService<Pelravel.Common.Models.CommonConsole>.Current
                            .WriteLine($"Waiting {SecondsDelay} seconds to execute {ServiceName}");
                    }

                    var waitTime = SecondsDelay.FromSecondWithDefault();

                    if(_cts?.IsCancellationRequested == false)
                    { 
                        await Task.Delay(waitTime, _cts.Token).ConfigureAwait(false);
                    }

                    if (_cts.IsCancellationRequested)
                    {
                        break;
                    }

                    // Stop clears the tech id, so this also ends a loop whose token is still live.
                    if (!CurrentServiceTechId.HasValue)
                    {
                        break;   
                    }
                }
            }
            #region Catch
            catch (UnauthorizedAccessException)
            {
                // Stops first, so IsRunning, the tech id and the token are cleared before the
                // shared callback runs.
                await Stop().ConfigureAwait(false);
                await _unauthorizedAction?.Invoke();
            }
            catch (NotImplementedException)
            {
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception)
            {
            }
            #endregion

        }
        #endregion

        /// <summary>
        /// The default does nothing. Stop(true) calls it so a subclass can clear its own state
        /// after stopping.
        /// </summary>
        public virtual Task Reset()
        {
            return Task.CompletedTask;
        }
        #region Abstract Methods

        /// <summary>
        /// One limit and one callback apply to every periodic service, and calling this again
        /// resets the counter. With a limit of 2, the first two calls to
        /// HandleUnauthorizedException count down to 0 and the third throws.
        /// </summary>
        public static void SetErrorLimit(int errorLimit, Func<Task> unauthorizedAction)
        {
            _unauthorizedAccessCounter = errorLimit;
            _unauthorizedAction = unauthorizedAction;
        }

        /// <summary>
        /// Meant to be called from RunAction. The throw passes the loop's filtered catch and
        /// reaches Run's UnauthorizedAccessException handler.
        /// </summary>
        protected static void HandleUnauthorizedException()
        {
            if (_unauthorizedAccessCounter < 1)
            {
                throw new UnauthorizedAccessException();
            }
            else
            {
                _unauthorizedAccessCounter--;
            }
        }

        /// <summary>
        /// Called by Start after the delay is set. Returning false keeps the service from starting.
        /// </summary>
        protected abstract Task<bool> StartAction();

        /// <summary>
        /// Called by Stop before any state changes. Returning false leaves the service running.
        /// </summary>
        protected abstract Task<bool> StopAction();

        /// <summary>
        /// One unit of periodic work, called by the loop at most once per delay.
        /// </summary>
        protected abstract Task RunAction();
        #endregion
    }
}
