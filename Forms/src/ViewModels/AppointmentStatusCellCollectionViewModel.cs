/*
 * Wraps one appointment status and its cell view models as a titled section. At construction it
 * caches whether the status triggers sync or starts, stops or holds the punch clock, along with
 * the caller's edit permission. The view-or-edit command is created on first use. When run, it
 * builds a detail page from the same status, the edit flag and this section's Source, then pushes
 * that page through the shared navigator.
 */
using Common.Extensions;
using Common.Factory;
using Common.Models.Generated;
using Forms.Helpers;
using ViewModels;
using ViewModels.Infos;
using Xamarin.Forms.PlatformConfiguration;
using Common.Helpers;

namespace Forms.ViewModels
{
    public class AppointmentStatusCellCollectionViewModel :
        SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>
    {
        /// <summary>
        /// The status's sync and punch-clock flags are read once into the booleans below, while
        /// StatusColor and ShowOnMobile read this object on each access.
        /// </summary>
        private AppointmentStatus _currentStatus;
        private bool _triggersSync;
        private bool _startsPunchClock;
        private bool _stopsPunchClock;
        private bool _holdsPunchClock;
        private bool _canEdit;
        
        public AppointmentStatusCellCollectionViewModel(AppointmentStatus status, System.Collections.Generic.IEnumerable<ICellViewModel> list, bool canEditGroup) :
            base(list, DependencyManager.GetInfo<SectionInfo<ICellViewModel>>(x => x.CreateSection<ICellViewModel>()))
        {
            // The section title is the status CodeNumber.
            SetTitle(status.CodeNumber);
            _currentStatus = status;
            _triggersSync = status.CanStatusTriggerSync();
            _startsPunchClock = status.CanStatusStartPunchClock();
            _stopsPunchClock = status.CanStatusStopPunchClock();
            _holdsPunchClock = status.CanStatusHoldPunchClock();
            _canEdit = canEditGroup;
        }
        public string StatusColor => _currentStatus.Color;
        /// <summary>
        /// A null ShowOnMobile counts as false.
        /// </summary>
        public bool ShowOnMobile => _currentStatus.ShowOnMobile.GetValueOrDefault();
        public bool TriggersSync => _triggersSync;
        public bool StartsPunchClock => _startsPunchClock;
        public bool StopsPunchClock => _stopsPunchClock;
        public bool HoldsPunchClock => _holdsPunchClock;
        public bool CanEdit => _canEdit;
        private System.Windows.Input.ICommand _viewOrEditCommand;
        public System.Windows.Input.ICommand ViewOrEditCommand
        {
            // Built on first read and then reused, so every binding gets the same command
            // instance.
            get => _viewOrEditCommand ?? (_viewOrEditCommand = new AsyncRelayCommand(ViewDetail));
        }
        public async System.Threading.Tasks.Task ViewDetail(System.Threading.CancellationToken token)
        {          
                // The detail view model receives this section's Source together with the status
                // and the edit flag.
                var newPage = ViewFactory.CreatePage<AppointmentStatusDetailViewModel>(new AppointmentStatusDetailViewModel(_currentStatus, _canEdit, this.Source));
                await FormsNavigator.Instance.PushAsync(newPage);
        }
    }
}
