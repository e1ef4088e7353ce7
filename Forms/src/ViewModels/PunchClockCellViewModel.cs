/*
 * A list cell for one punch clock, with an optional action button. Its transition methods send the
 * "TimerStarted" and "TimerStopped" messages that GlobalPunchClockListViewModel uses to track
 * running clocks. Stopping also writes the final elapsed time into the subtitle.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using ViewModels;
using ViewModels.Infos;
using Xamarin.Forms;

namespace Forms.ViewModels
{
    public class PunchClockCellViewModel : EntityCellViewModel
    {
        private bool _canStopPunchClock;
        private FileImageSource _buttonImage;
        private bool _showButton;
        private AsyncRelayCommand _buttonCommand;
        private Func<PunchClockCellViewModel, Task> _buttonAction;

        public PunchClockCellViewModel(PunchClock pc, IAppSettings appSettings) : base(DependencyManager.GetInfo<CellInfo>(x => x.CreateCell()), pc.Id, appSettings)
        {
        }

        public bool CanStopPunchClock
        {
            get { return _canStopPunchClock; }
            set { SetProperty(ref _canStopPunchClock, value); }
        }


        public FileImageSource ButtonImage
        {
            get { return _buttonImage; }
            set { SetProperty(ref _buttonImage, value); }
        }

        public bool ShowButton
        {
            get { return _showButton; }
            set { SetProperty(ref _showButton, value); }
        }

        public AsyncRelayCommand ButtonCommand => _buttonCommand ?? (_buttonCommand =
            new AsyncRelayCommand(ExecuteButtonCommand));

        /// <summary>
        /// Does nothing until ButtonAction has been set; otherwise the action gets this cell.
        /// </summary>
        private async Task ExecuteButtonCommand(CancellationToken t = new CancellationToken())
        {
            if (_buttonAction != null)
            {
                await _buttonAction.Invoke(this);
            }
        }

        /// <summary>
        /// Write-only: the action can be set from outside, but only ExecuteButtonCommand reads it.
        /// </summary>
        public Func<PunchClockCellViewModel, Task> ButtonAction
        {
            // ReSharper disable once UnusedMember.Global

            set => SetProperty(ref _buttonAction, value);
        }

        /// <summary>
        /// Applies only to a clock that is running and not stopped. The message lets the list add
        /// this cell to the clocks it updates every second.
        /// </summary>
        public void TransitionToStarted(PunchClock pc)
        {
            if (!pc.TimerRunning || pc.TimerStopped)
                return;

            MessagingCenter.Send(this, "TimerStarted", pc);

            ButtonImage = (FileImageSource)ImagesHelper.Instance.Stop; //stop button

        }


        /// <summary>
        /// Applies only to a clock that is stopped and not running. The message removes this cell
        /// from live tracking, so the final duration written below is not overwritten by the timer.
        /// </summary>
        public void TransitionToStopped(PunchClock pc)
        {
            if (pc.TimerRunning || !pc.TimerStopped)
                return;

            MessagingCenter.Send(this, "TimerStopped");

            ShowButton = false; //no button
            Icon = ImagesHelper.Instance.ClockActive;

            TimeSpan ts = pc.GetDuration();
            // Floored total hours can pass 24, for example "27h:05m:09s".
            var time = ($"{Convert.ToInt32(Math.Floor(ts.TotalHours)):D2}h:{ts.Minutes:D2}m:{ts.Seconds:D2}s");

            Subtitle = LLR.Instance.MobileElapsedTime + ": " + time;

        }
    }
}
