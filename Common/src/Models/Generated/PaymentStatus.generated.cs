/*
 * Maps a payment status code whose meaning is carried by five required flags, plus an in-memory
 * list of the payments that have this status.
 */
using System;
using System.Collections.Generic;
using Common.Models;

namespace Common.Models.Generated
{
	[Newtonsoft.Json.JsonConverter(typeof(PaymentStatus_JsonConverter))]
	public class PaymentStatus : Code
	{
		#region SQLite.PrimaryKey

		[SQLite.PrimaryKey]
		public override int Id { get; set; }

		#endregion

		#region ModelEntity (override)

		public override DateTime CreatedDateTime { get; set; }
		public override int CreatedUserId { get; set; }
		public override DateTime LastUpdatedDateTime { get; set; }
		public override int LastUpdatedUserId { get; set; }
		public override DateTime? DeletedDateTime { get; set; }
		public override bool IsDeleted { get; set; }

		#endregion

		#region Properties

		/// <summary>
		/// The flags are independent nullable booleans. Nothing here stops a status from being both
		/// Pending and Processed, or stops several rows from having Default set.
		/// </summary>
		[Required] public bool? Cancelled { get; set; }
		[Required] public bool? Default { get; set; }
		[SQLite.Ignore] public IEnumerable<Payment> Payment { get; set; }
		[Required] public bool? Pending { get; set; }
		[Required] public bool? Processed { get; set; }
		[Required] public bool? Rejected { get; set; }

		#endregion // Properties
	} // PaymentStatus
} // Common.Models.Generated
