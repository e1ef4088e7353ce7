/*
 * Unknown is 0, so an unset WidgetType field reads as Unknown.
 */
namespace Forms.Helpers
{
    public enum WidgetType
    {
        Unknown = 0,
        TotalAppointment = 1,
        TotalActualTime = 2,
        CurrentAppointment = 3,
        PredictiveAppointmentMiles = 4,
        TotalPartsForToday = 5
    }
}
