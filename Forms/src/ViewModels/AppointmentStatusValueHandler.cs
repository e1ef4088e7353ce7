/*
 * Picker value handler for appointment statuses. It keeps the local change built by the base class
 * but holds it back from sending, and takes no action when the status changes.
 */
using Common.Models.Generated;
using ViewModels;
using System.Threading.Tasks;

namespace Forms.ViewModels
{
    public class AppointmentStatusValueHandler : EntityPickerValueHandler<AppointmentStatus>
    {
        public AppointmentStatusValueHandler()
        {
        }

        public override ILocalChange GenerateLocalChange<TInfo>(TInfo propertyInfo, object oldValue, object newValue)
        {
            var localChange = base.GenerateLocalChange(propertyInfo, oldValue, newValue);

            // The change still comes from the base class, with only this flag cleared.
            localChange.IsReadyToSend = false;

            return localChange;
        }

        /// <summary>
        /// Completes at once without reading the old or new status.
        /// </summary>
        public override Task HandleChange<TInfo>(TInfo propertyInfo, AppointmentStatus oldValue, AppointmentStatus newValue, bool IsRequired)
        {
            return Task.CompletedTask;
        }
    }
}
