/*
 * Declares the work-order and appointment strings: inspection warning, order-to-appointment
 * linking prompts, new-appointment notices, list and heading names, and three acronyms.
 * WorkOrderLocalization implements it and is exposed through Localizer.WorkOrder.
 */
namespace Pelravel.Localization.Interfaces.EntityTypes
{
    public interface IAppointmentLocalization
    {
        #region Work Order Validity Checking
        string IncompleteInspectionsWarning { get; }
        #endregion

        #region Work Order and Appointment Linking
        string LinkOrderToAppointmentTitle { get; }
        string LinkOrderToAppointmentBody { get; }
        string DoYouWantToCompleteAppointment { get; }
        #endregion
        #region Appointments - New Appointments
        string NewAppointmentDisclaimer { get; }

        string NewAppointmentData { get; }
        string NewAppointmentDataToSync { get; }
        #endregion

        /// <summary>
        /// The list, heading and empty-state strings below have no region of their own but are as
        /// required as the grouped ones.
        /// </summary>
        string MyAppointments { get; }
        string AppointmentHeader { get; }
        string NoAppointmentHeading { get; }
        string NoAppointmentWarning { get; }
        string Appointment { get; }
        string Appointments { get; }
        string NewAppointment { get; }

        string BothUpperCaseAcronym { get; }
        string NonWorkOrderAcronym { get; }
        string WorkOrderAcronym { get; }
    }
}
