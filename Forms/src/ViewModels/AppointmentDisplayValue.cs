using Common.Models.Generated;

using Pelravel.Common.Models;

namespace Forms.ViewModels
{
    /// <summary>
    /// One of the order's appointments as the order page's appointment picker lists it: its id,
    /// its place in the list, its name and number.
    /// </summary>
    public class AppointmentDisplayValue : IIdentifiableObject
    {
        public AppointmentDisplayValue(Appointment appointment, int index)
        {
            Id = appointment.Id;
            Index = index;
            Name = appointment.AppointmentName;
            Number = appointment.AppointmentNumber;
        }

        public int Id { get; set; }

        public int Index { get; }

        public string Name { get; }

        public string Number { get; }
    }
}
