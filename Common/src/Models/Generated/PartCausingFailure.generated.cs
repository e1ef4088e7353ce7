/*
 * Records a part blamed for a failure on an order segment, with a quantity, an inoperable flag,
 * notes and external integration identifiers. Its ids point at the segment, the repair item, an
 * inventory item and a service tech. Each has a matching ignored navigation object for callers
 * that load it.
 */
using System;
using Common.Models;

namespace Common.Models.Generated
{
	[Newtonsoft.Json.JsonConverter(typeof(PartCausingFailure_JsonConverter))]
	public class PartCausingFailure : ModelEntity
	{
		#region const

		[Newtonsoft.Json.JsonIgnore] public const int EXTERNALID_MAXLENGTH = 100;
		[Newtonsoft.Json.JsonIgnore] public const int EXTERNALNUMBER_MAXLENGTH = 250;
		[Newtonsoft.Json.JsonIgnore] public const int NOTES_MAXLENGTH = -1;

		#endregion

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
		/// Unlike the integer keys below, this id is a string compared as text, limited by
		/// EXTERNALID_MAXLENGTH to 100 characters.
		/// </summary>
		[ForeignKey] public string ExternalId { get; set; }
		[ForeignKey] public int? InventoryId { get; set; }
		[Required][ForeignKey] public int? OrderSegmentId { get; set; }
		[ForeignKey] public int? RepairItemId { get; set; }
		[ForeignKey] public int? ServiceTechId { get; set; }

		#endregion // ForeignKey

		#region Properties

		public string ExternalNumber { get; set; }
		/// <summary>
		/// A plain nullable timestamp; nothing in the class updates it when ExternalId or
		/// ExternalNumber change.
		/// </summary>
		public DateTime? LastIntegratedDateTime { get; set; }
		public string Notes { get; set; }
		public bool? ProductInoperable { get; set; }
		/// <summary>
		/// It is a nullable double, so a fractional quantity such as 0.5 is stored as given, and a
		/// missing quantity stays null instead of zero.
		/// </summary>
		public double? Quantity { get; set; }

		#endregion // Properties

		#region SQLite.Ignore

		[SQLite.Ignore] public Inventory Inventory { get; set; }
		[SQLite.Ignore] public OrderSegment OrderSegment { get; set; }
		[SQLite.Ignore] public RepairItem RepairItem { get; set; }
		[SQLite.Ignore] public ServiceTech ServiceTech { get; set; }

		#endregion // SQLite.Ignore
	} // PartCausingFailure
} // Common.Models.Generated
