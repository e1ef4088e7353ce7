/*
 * Base for widget cells that carry a data payload and can be started and stopped. Start requires
 * the widget to be stopped, IsAbleToRun to be true and a positive delay. It raises delays under 60
 * seconds to 60, keeps a cancellation source and asks the subclass's StartAction. Stop calls
 * StopAction and, on success, cancels and disposes that source. Initialize and LoadData wrap
 * overridable actions and set Initialized and IsLoading. Taps run ExecuteTapAction only while
 * TapEnabled is set. Exceptions in Start and Stop become a false result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using ViewModels.Infos;

namespace ViewModels
{
    public abstract class WidgetViewModel<T, TInfo> : CellViewModel<TInfo>, IWidgetViewModel<T, TInfo> where TInfo : ICellInfo
    {
        #region Fields

        /// <summary>
        /// Created or taken over by Start, and cancelled, disposed and cleared by a successful
        /// Stop.
        /// </summary>
        CancellationTokenSource _cts;
        ICommand _tapCommand;

        #endregion

        #region Properties

        /// <summary>
        /// Re-exposes the base Info typed as ICellInfo.
        /// </summary>
        public new ICellInfo Info => base.Info;

        public T Data { get; set; }
        public string WidgetName { get; set; }
        public WidgetSize Size { get; set; }

        public bool TapEnabled { get; set; }

        public ICommand TapCommand
        {
            // The default tap command is created on first read; assigning one replaces it.
            get => _tapCommand ?? (_tapCommand = new AsyncRelayCommand(ExecuteTap));
            set => SetProperty(ref _tapCommand, value);
        }

        public bool IsLoading { get; protected set; }

        public bool Initialized { get; protected set; }

        public int SecondsDelay { get; set; }

        public bool IsRunning { get; protected set; }

        public abstract bool IsAbleToRun { get; }

        #endregion

        public WidgetViewModel(TInfo info) : this(default(T), info) { }
        /// <summary>
        /// Data is assigned after the base constructor has run.
        /// </summary>
        public WidgetViewModel(T data, TInfo info) : base(info) => Data = data;

        #region Abstract Methods

        protected abstract Task<bool> StartAction();
        protected abstract Task<bool> StopAction();

        #endregion

        #region Overrides

        protected override void ReleaseManagedResources()
        {
            // Data is cleared before the base release runs.
            Data = default(T);
            base.ReleaseManagedResources();
        }

        #endregion

        #region TapActions

        protected Task ExecuteTap(CancellationToken token = default(CancellationToken))
        {
            // With taps disabled the command completes immediately and does nothing.
            if (!TapEnabled)
                return Task.CompletedTask;

            return ExecuteTapAction();
        }

        protected virtual Task ExecuteTapAction() => Task.CompletedTask;

        #endregion

        #region Events

        public event EventHandler StartedLoading;
        /// <summary>
        /// The args parameter is ignored; handlers always receive EventArgs.Empty.
        /// </summary>
        public void OnStartedLoading(EventArgs args) => StartedLoading?.Invoke(this, EventArgs.Empty);

        public event EventHandler CompletedLoading;
        public void OnCompletedLoading(EventArgs args) => CompletedLoading?.Invoke(this, EventArgs.Empty);

        #endregion

        #region Methods

        /// <summary>
        /// Initialized becomes true only if InitalizeAction runs to completion. On a fault or
        /// cancellation, the returned continuation is itself cancelled, so awaiting it throws.
        /// </summary>
        public Task Initialize() => InitalizeAction().ContinueWith(_ => Initialized = true, TaskContinuationOptions.OnlyOnRanToCompletion);

        protected virtual Task InitalizeAction() => Task.CompletedTask;

        public Task LoadData()
        {
            IsLoading = true;
            // IsLoading is reset in every outcome. The returned continuation completes normally
            // even if LoadDataAction faulted, so the error does not reach the awaiting code.
            return LoadDataAction().ContinueWith(_ => IsLoading = false);
        }

        protected virtual Task LoadDataAction() => Task.CompletedTask;

        public async Task<bool> Start(int secondsDelay, CancellationTokenSource cts = null)
        {
            try
            {
                // A delay of 0 or less, a running widget or IsAbleToRun false returns false.
                // Otherwise 30 becomes 60 and 90 stays 90.
                if (!IsRunning && IsAbleToRun && secondsDelay > 0)
                {
                    if (secondsDelay > int.MaxValue)
                        secondsDelay = int.MaxValue;
                    else if (secondsDelay < 60)
                        secondsDelay = 60; //We are only allowed 60 second delays

                    SecondsDelay = secondsDelay;
                    // A source supplied by the caller is kept and later cancelled and disposed by
                    // Stop.
                    _cts = cts ?? new CancellationTokenSource();

                    // IsRunning is set only when StartAction returns true. On false, the stored
                    // delay and source remain.
                    if (await StartAction())
                    {
                        IsRunning = true;
                        return true;
                    }
                }
                return false;

            }
            catch (Exception)
            {
                return false;
            }
        }

        public async Task<bool> Stop()
        {

            try
            {
                // A widget that is not running counts as stopped without calling StopAction.
                if (!IsRunning) return true;

                // On false, IsRunning stays true and the source is left alone, so Stop can be
                // retried.
                if (!await StopAction())
                    return false;

                IsRunning = false;


                if (_cts == null) return true;

                _cts.Cancel();
                _cts.Dispose();
                // Clearing the field means a later Stop does not touch the disposed source.
                _cts = null;
                return true;

            }
            catch (Exception)
            {
                return false;
            }
        }

        public async Task<bool> Stop(bool shouldReset)
        {
            // Reset runs after Stop regardless of Stop's result, and Stop's result is what is
            // returned.
            var retval = await Stop();
            if (shouldReset) await Reset();
            return retval;
        }

        public virtual Task Reset() => Task.CompletedTask;

        #endregion
    }
}
