/*
 * Links an order to a tax code and records the tax percentage for that pairing. Both ids are
 * required, and the related objects can be attached through the ignored navigation properties.
 */
using System;
using Common.Models;

namespace Common.Models.Generated
{
	[Newtonsoft.Json.JsonConverter(typeof(OrderTaxCode_JsonConverter))]
	public class OrderTaxCode : ModelEntity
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

		[Required][ForeignKey] public int? OrderId { get; set; }
		[Required][ForeignKey] public int? TaxCodeId { get; set; }

		#endregion // ForeignKey

		#region Properties

		/// <summary>
		/// The percentage is stored on this row, so the rate for the order is read from here and
		/// not through the TaxCode object, which sqlite-net never fills.
		/// </summary>
		[Required] public double? TaxPercent { get; set; }

		#endregion // Properties

		#region SQLite.Ignore

		[SQLite.Ignore] public Order Order { get; set; }
		[SQLite.Ignore] public TaxCode TaxCode { get; set; }

		#endregion // SQLite.Ignore
	} // OrderTaxCode
} // Common.Models.Generated
