/*
 * Describes one appointment row as stored in the local SQLite table and exchanged as JSON. Scalar
 * columns, including the nullable ids that point to other records, are persisted, while each
 * property marked SQLite.Ignore is an in-memory link to related objects that other code must fill.
 * JSON reading and writing go through Appointment_JsonConverter rather than Newtonsoft's default
 * contract. Refresh reloads the row by Id, so Id has to be set before it is called.
 */
using Newtonsoft.Json;
using System;

namespace Common.Models.Generated {
	[Newtonsoft.Json.JsonConverter(typeof(Appointment_JsonConverter))]
	public class Appointment : ModelEntity {
		/// <summary>
		/// Looks up the stored row whose key equals this.Id and returns it as a separate object;
		/// nothing here copies the loaded values onto the current instance, so callers must use the
		/// returned value.
		/// </summary>
		public async System.Threading.Tasks.Task<Appointment> Refresh() => await Common.Database.DM.CDB.FindAsync<Appointment>(this.Id);

		#region Properties
		/// <summary>
		/// JsonIgnore keeps this flag out of Newtonsoft's attribute-driven serialization, but
		/// because it lacks SQLite.Ignore it is still a column in the local table.
		/// </summary>
		[JsonIgnore]
		public Boolean IsCreatedOnMobile { get; set; }
		/// <summary>
		/// Primary key without AutoIncrement, so the caller must supply the value before insert,
		/// and two rows with the same Id cannot both be stored.
		/// </summary>
		[SQLite.PrimaryKey]
		public override int Id { get; set; }
		public override DateTime CreatedDateTime { get; set; }
		public override int CreatedUserId { get; set; }
		public override DateTime LastUpdatedDateTime { get; set; }
		public override int LastUpdatedUserId { get; set; }
		public override DateTime? DeletedDateTime { get; set; }
		public override bool IsDeleted { get; set; }
		public Nullable<DateTime> AcknowledgedDateTime { get; set; }
		/// <summary>
		/// Child collections like this one are skipped by SQLite and stay null after a plain load
		/// until other code assigns them.
		/// </summary>
		[SQLite.Ignore]
		public System.Collections.Generic.IEnumerable<Common.Models.Generated.AppointmentAttachment> AppointmentAttachment { get; set; }
		[Required]
		public String AppointmentName { get; set; }
		[Required]
		public String AppointmentNumber { get; set; }
		/// <summary>
		/// Required sits on a nullable int here, so the type itself accepts null and only the
		/// attribute carries the rule.
		/// </summary>
		[Required, ForeignKey]
		public Nullable<int> AppointmentStatusId { get; set; }
		[ForeignKey]
		public Nullable<int> AppointmentSurveyResultId { get; set; }
		[SQLite.Ignore]
		public System.Collections.Generic.IEnumerable<Common.Models.Generated.AppointmentTravelLog> AppointmentTravelLog { get; set; }
		public Nullable<DateTime> ArrivedOnSiteDateTime { get; set; }
		[ForeignKey]
		public Nullable<int> AssignedTechId { get; set; }
		public Nullable<int> AssignmentNumber { get; set; }
		[Required]
		public Nullable<bool> CalculateTravelDistance { get; set; }
		public Nullable<DateTime> CanceledDateTime { get; set; }
		public Nullable<DateTime> ClosedDateTime { get; set; }
		public String ClosureNotes { get; set; }
		public String Description { get; set; }
		[Required]
		public Nullable<bool> Dispatched { get; set; }
		public Nullable<DateTime> DispatchedDateTime { get; set; }
		[ForeignKey]
		public Nullable<int> DispatchedUserId { get; set; }
		public Nullable<DateTime> EndDateTime { get; set; }
		public Nullable<DateTime> EnRouteDateTime { get; set; }
		[ForeignKey]
		public String ExternalId { get; set; }
		public String ExternalNumber { get; set; }
		public Nullable<DateTime> LastIntegratedDateTime { get; set; }
		public String Notes { get; set; }
		[ForeignKey]
		public Nullable<int> OrderId { get; set; }
		[SQLite.Ignore]
		public System.Collections.Generic.IEnumerable<Common.Models.Generated.OrderLineAppointment> OrderLineAppointment { get; set; }
		[SQLite.Ignore]
		public System.Collections.Generic.IEnumerable<Common.Models.Generated.OrderSegmentAppointment> OrderSegmentAppointment { get; set; }
		[ForeignKey]
		public Nullable<int> PreferredTechId { get; set; }
		public Nullable<DateTime> PromiseDateTime { get; set; }
		public Nullable<DateTime> RequestedDateTime { get; set; }
		public Nullable<bool> ReturnTrip { get; set; }
		public Nullable<DateTime> ScheduledDateTime { get; set; }
		public Nullable<double> ScheduledDuration { get; set; }
		[ForeignKey]
		public Nullable<int> SpecialtyId { get; set; }
		[SQLite.Ignore]
		public System.Collections.Generic.IEnumerable<Common.Models.Generated.TechLocation> TechLocation { get; set; }
		[SQLite.Ignore]
		public System.Collections.Generic.IEnumerable<Common.Models.Generated.TechLocationHistory> TechLocationHistory { get; set; }
		public Nullable<Guid> TechTrackerGUID { get; set; }
		[ForeignKey]
		public Nullable<int> TechTrackerStatusId { get; set; }
		[ForeignKey]
		public Nullable<int> TimeSlotId { get; set; }
		public Nullable<int> TotalTravelDistance { get; set; }
		[ForeignKey]
		public Nullable<int> TravelTaskId { get; set; }
		public Nullable<byte> VistaSMCo { get; set; }
		public Nullable<DateTime> WorkCompletedDateTime { get; set; }
		public Nullable<DateTime> WorkStartedDateTime { get; set; }
		[SQLite.Ignore]
		public Common.Models.Generated.AppointmentStatus AppointmentStatus { get; set; }
		[SQLite.Ignore]
		public Common.Models.Generated.AppointmentSurveyResult AppointmentSurveyResult { get; set; }
		/// <summary>
		/// AssignedTech and PreferredTech share the ServiceTech type and correspond to
		/// AssignedTechId and PreferredTechId; only those ids are stored, never the objects.
		/// </summary>
		[SQLite.Ignore]
		public Common.Models.Generated.ServiceTech AssignedTech { get; set; }
		[SQLite.Ignore]
		public Common.Models.Generated.Employee Employee { get; set; }
		[SQLite.Ignore]
		public Common.Models.Generated.Order Order { get; set; }
		[SQLite.Ignore]
		public Common.Models.Generated.ServiceTech PreferredTech { get; set; }
		[SQLite.Ignore]
		public Common.Models.Generated.Specialty Specialty { get; set; }
		[SQLite.Ignore]
		public Common.Models.Generated.Task TravelTask { get; set; }
		#endregion
		#region Member Constants
		/// <summary>
		/// Maximum lengths for the matching string properties, for example 50 characters for
		/// AppointmentName; const members are static, so they are never table columns or
		/// per-instance JSON values.
		/// </summary>
		[JsonIgnore]
		public const int APPOINTMENTNAME_MAXLENGTH = 50;
		[JsonIgnore]
		public const int APPOINTMENTNUMBER_MAXLENGTH = 50;
		[JsonIgnore]
		public const int CLOSURENOTES_MAXLENGTH = -1;
		[JsonIgnore]
		public const int DESCRIPTION_MAXLENGTH = 250;
		[JsonIgnore]
		public const int EXTERNALID_MAXLENGTH = 100;
		[JsonIgnore]
		public const int EXTERNALNUMBER_MAXLENGTH = 250;
		[JsonIgnore]
		public const int NOTES_MAXLENGTH = -1;
		#endregion
	}
}
