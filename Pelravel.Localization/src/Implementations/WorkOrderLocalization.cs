/*
 * Provides the work-order and appointment strings that Localizer.WorkOrder hands out, by
 * implementing IAppointmentLocalization alone. The members follow the interface's regions in the
 * same order, and each getter throws NotImplementedException.
 */
using Pelravel.Localization.Interfaces.EntityTypes;
using System;

namespace Pelravel.Localization.Implementations
{
    /// <summary>
    /// Nothing here reads from another localization object, so these values stand apart from those
    /// in GeneralLocalization and LaborLocalization.
    /// </summary>
    public class WorkOrderLocalization : IAppointmentLocalization
    {
        #region Work Order Validity Checking
        public string IncompleteInspectionsWarning => throw new NotImplementedException();
        #endregion

        #region Work Order and Appointment Linking
        /// <summary>
        /// The title, body and completion prompt here make up the order-and-appointment linking
        /// group of the interface.
        /// </summary>
        public string LinkOrderToAppointmentTitle => throw new NotImplementedException();

        public string LinkOrderToAppointmentBody => throw new NotImplementedException();

        public string DoYouWantToCompleteAppointment => throw new NotImplementedException();
        #endregion
        #region Appointments - New Appointments
        public string NewAppointmentDisclaimer => throw new NotImplementedException();

        public string NewAppointmentData => throw new NotImplementedException();

        public string NewAppointmentDataToSync => throw new NotImplementedException();
        #endregion

        public string MyAppointments => throw new NotImplementedException();

        public string AppointmentHeader => throw new NotImplementedException();

        public string NoAppointmentHeading => throw new NotImplementedException();

        public string NoAppointmentWarning => throw new NotImplementedException();

        public string Appointment => throw new NotImplementedException();

        public string Appointments => throw new NotImplementedException();

        public string NewAppointment => throw new NotImplementedException();

        /// <summary>
        /// The three acronym members close the interface; an implementer must provide all of them
        /// even though none is placed in a region.
        /// </summary>
        public string BothUpperCaseAcronym => throw new NotImplementedException();

        public string NonWorkOrderAcronym => throw new NotImplementedException();

        public string WorkOrderAcronym => throw new NotImplementedException();
    }
}
