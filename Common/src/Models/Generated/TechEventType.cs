/*
 * Defines the tech-event-type lookup, whose string constants are the stored event codes and whose
 * key and audit properties map to a SQLite table. The two location collections are [Ignore] and
 * stay out of that table.
 */
using System;
using System.Collections.Generic;
using SQLite;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Common.Models.Generated
{
    [JsonConverter(typeof(TechEventType_JsonConverter))]
    public class TechEventType : Code
    {
		#region Property

		/// <summary>
		/// Each constant equals its own name. Being const, each value is copied into calling code
		/// at compile time, so changing one means rebuilding every assembly that uses it.
		/// </summary>
		public const string LocationUpdate = "LocationUpdate";

		public const string AppointmentStatus = "AppointmentStatus";

		public const string InspectionCompleted = "InspectionCompleted";

		public const string InspectionSignature = "InspectionSignature";

		public const string SummarySignature = "SummarySignature";

		public const string PunchIn = "PunchIn";

		public const string PunchOut = "PunchOut";

		public const string PrePayment = "PrePayment";

		public const string PostPayment = "PostPayment";

		#endregion

		#region Ignored Properties

		#endregion

		#region Ignored Related Entities


		[PrimaryKey]
		public override int Id { get; set; }

		public override DateTime CreatedDateTime { get; set; }

		public override int CreatedUserId { get; set; }

		public override DateTime LastUpdatedDateTime { get; set; }

		public override int LastUpdatedUserId { get; set; }

		public override DateTime? DeletedDateTime { get; set; }

		public override bool IsDeleted { get; set; }


        [Ignore]
		public IEnumerable<TechLocation> TechLocation { get; set; }

        [Ignore]
		public IEnumerable<TechLocationHistory> TechLocationHistory { get; set; }

		#endregion
    }
}
