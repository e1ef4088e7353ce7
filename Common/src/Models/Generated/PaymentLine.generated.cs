/*
 * Splits one payment across order lines. Each row ties a required payment id to an optional order
 * line id and records the discount, tax, total and paid amounts for that share.
 */
using System;
using Common.Models;

namespace Common.Models.Generated
{
	[Newtonsoft.Json.JsonConverter(typeof(PaymentLine_JsonConverter))]
	public class PaymentLine : ModelEntity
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

		#region ForeignKey

		/// <summary>
		/// Because this id is optional, a line can exist for a payment without naming any order
		/// line.
		/// </summary>
		[ForeignKey] public int? OrderLineId { get; set; }
		[Required][ForeignKey] public int? PaymentId { get; set; }

		#endregion // ForeignKey

		#region Properties

		/// <summary>
		/// The four amounts are stored independently. Nothing here derives TotalAmount from
		/// discount and tax or compares TotalPaidAmount with it, so a total of 100 with 40 paid is
		/// kept exactly as set.
		/// </summary>
		[Required] public double? DiscountAmount { get; set; }
		[Required] public double? TaxAmount { get; set; }
		[Required] public double? TotalAmount { get; set; }
		[Required] public double? TotalPaidAmount { get; set; }

		#endregion // Properties

		#region SQLite.Ignore

		[SQLite.Ignore] public OrderLine OrderLine { get; set; }
		[SQLite.Ignore] public Payment Payment { get; set; }

		#endregion // SQLite.Ignore
	} // PaymentLine
} // Common.Models.Generated
