/*
 * Flat record joining an appointment with its order and ship-to address, including optional
 * coordinates; it has no attributes, no base class and no behavior, only settable properties.
 */
using System;

namespace Common.Models.Generated {
	public class AppointmentLocation {
		public AppointmentLocation() { }
		#region Properties
		public int OrderId { get; set; }
		public int AppointmentId { get; set; }
		public String AppointmentName { get; set; }
		public Nullable<DateTime> AppointmentScheduledDateTime { get; set; }
		public int ShipToId { get; set; }
		public Nullable<double> Latitude { get; set; }
		public Nullable<double> Longitude { get; set; }
		public String ShipToName { get; set; }
		public String Address1 { get; set; }
		public String City { get; set; }
		public String State { get; set; }
		public String ZipCode { get; set; }
		#endregion
	}
}
