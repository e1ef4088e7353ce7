/*
 * Appointment field provider for this app. It only calls the BaseAppointmentFieldProvider
 * constructor and adds nothing of its own.
 */
using Forms.FieldProviders;
using Forms.Providers;
using Forms.ViewModels;
using Telerik.XamarinForms.DataControls.ListView;

namespace ServicePro.FieldProviders
{
    public class ServiceProAppointmentFieldProvider : BaseAppointmentFieldProvider
    {
        public ServiceProAppointmentFieldProvider()
          : base()
        {
        }
    }
}
