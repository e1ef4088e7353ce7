/*
 * Shows one appointment as a list of property cells. LoadData fetches the appointment and builds
 * cells filtered by its visibility settings. It wires the status picker through the shared
 * ViewModelCache, marks this appointment as the app's current one and appends user-defined cells.
 * ReleaseManagedResources undoes the picker setup.
 */
using Common.Attributes;
using Common.Database;
using Common.Extensions;
using Common.Helpers;
using Common.Models.Generated;
using Forms.Extensions;
using Forms.Views;
using System.Linq;
using System.Threading.Tasks;
using ViewModels;
using ViewModels.Infos;

namespace Forms.ViewModels
{
    [ViewType(typeof(EntityListPage))]
    public class AppointmentViewModel : ListViewModel<IPropertyCellViewModel>
    {
        private readonly int _appointmentId;
        private IPickerCellViewModel _appointmentStatusViewModel;

        private Appointment _appointment;
        public Appointment CurrentAppointment
        {
            get { return _appointment; }
            set { SetProperty(ref _appointment, value); }
        }

        public AppointmentViewModel(int appointmentId) : base(DependencyManager.GetInfo<CollectionPageInfo<IPropertyCellViewModel>>(x => x.CreateCollectionPage<IPropertyCellViewModel>()))
        {
            _appointmentId = appointmentId;
            // The constructor only stores the id and turns off search and the order header;
            // nothing is fetched until LoadData.
            SearchEnabled = false;
            DisplayOrderHeader = false;
        }

        protected override void ReleaseManagedResources()
        {
            // Reverses the SetupAppointmentStatus call that LoadData made on this same picker.
            ViewModelCache.Instance.UninitalizeAppointmentPickerFunctionality(_appointmentStatusViewModel);

            base.ReleaseManagedResources();
        }

        public async override Task LoadData()
        {
            CurrentAppointment = await DM.CDB.GetByIdAsync<Appointment>(_appointmentId);
            var visibilitySettings = await CurrentAppointment.GetFieldVisibilitySettingsForModel();

            var cvms = await CurrentAppointment.CellViewModelsWithoutOrder(visibilitySettings);
            // Kept only if the AppointmentStatusId cell is a picker; otherwise the field stays
            // null and setup is skipped.
            _appointmentStatusViewModel = cvms.FirstOrDefault(x => x?.PropertyName == nameof(Appointment.AppointmentStatusId)) as IPickerCellViewModel;

            if (_appointmentStatusViewModel != null)
            {
                ViewModelCache.Instance.SetupAppointmentStatus(_appointmentStatusViewModel, 1, true);
            }

            // Clears the current order to 0 so only the appointment is current.
            MobileApp.CurrentApp.CurrentOrderId = 0;
            MobileApp.CurrentApp.CurrentAppointmentId = _appointmentId;

            // User-defined cells get only the settings whose EntityType is Appointment; Union
            // drops duplicate cells.
            cvms = cvms.Union(await CurrentAppointment.UserDefinedCellViewModels("", "", false, visibilitySettings.Where(x => x.EntityType == "Appointment").ToList()));

            Reset(cvms);
        }
    }
}
