/*
 * Represents one item under repair on an order, tied to a required order and piece of equipment
 * and optionally to a receivable item. It stores serial and inventory numbers, external
 * integration fields, repair start, end and SLA times, and four required coverage flags. In memory
 * it can also carry the equipment and order objects, plus lists of orders, order lines, segments,
 * tasks, template tasks and failed parts that point back to it. sqlite-net stores none of those.
 */
using System;
using System.Collections.Generic;
using Common.Models;

namespace Common.Models.Generated
{
	[Newtonsoft.Json.JsonConverter(typeof(RepairItem_JsonConverter))]
	public class RepairItem : ModelEntity
	{
		/// <summary>
		/// The compiler evaluates nameof, so the value is the string "RepairItem" and follows the
		/// class automatically if it is renamed.
		/// </summary>
		public const string TABLE_NAME = nameof(RepairItem);

		#region const

		[Newtonsoft.Json.JsonIgnore] public const int DESCRIPTION_MAXLENGTH = 250;
		[Newtonsoft.Json.JsonIgnore] public const int EXTERNALID_MAXLENGTH = 100;
		[Newtonsoft.Json.JsonIgnore] public const int EXTERNALNUMBER_MAXLENGTH = 250;
		[Newtonsoft.Json.JsonIgnore] public const int INVENTORYNUMBER_MAXLENGTH = 250;
		[Newtonsoft.Json.JsonIgnore] public const int NOTES_MAXLENGTH = -1;
		[Newtonsoft.Json.JsonIgnore] public const int SERIALNUMBER_MAXLENGTH = 50;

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

		#region Properties

		/// <summary>
		/// The four flags are independent: contract and warranty coverage are each split into labor
		/// and parts. An item can, for example, have contract parts coverage without contract labor
		/// coverage.
		/// </summary>
		[Required] public bool? ContractLaborCoverage { get; set; }
		[Required] public bool? ContractPartsCoverage { get; set; }
		[SQLite.Ignore] public IEnumerable<Order> DefaultOrder { get; set; }
		public string Description { get; set; }

		#endregion // Properties

		#region ForeignKey

		[Required][ForeignKey] public int? EquipmentId { get; set; }
		[ForeignKey] public string ExternalId { get; set; }

		#endregion // ForeignKey

		#region Properties

		public string ExternalNumber { get; set; }

		#endregion // Properties

		#region ForeignKey

		/// <summary>
		/// It sits in the ForeignKey region but has no ForeignKey attribute, so it is mapped as a
		/// plain text column.
		/// </summary>
		public string InventoryNumber { get; set; }

		#endregion // ForeignKey

		#region Properties

		public DateTime? LastIntegratedDateTime { get; set; }
		public string Notes { get; set; }

		#endregion // Properties

		#region ForeignKey

		[Required][ForeignKey] public int? OrderId { get; set; }
		[SQLite.Ignore] public IEnumerable<OrderLine> OrderLine { get; set; }

		#endregion // ForeignKey

		#region Properties

		[SQLite.Ignore] public IEnumerable<OrderSegment> OrderSegment { get; set; }

		#endregion // Properties

		#region SQLite.Ignore

		[SQLite.Ignore] public IEnumerable<OrderSegmentTask> OrderSegmentTask { get; set; }
		[SQLite.Ignore] public IEnumerable<OrderTemplateSegmentTask> OrderTemplateSegmentTask { get; set; }
		[SQLite.Ignore] public IEnumerable<PartCausingFailure> PartCausingFailure { get; set; }

		#endregion // SQLite.Ignore

		#region ForeignKey

		[ForeignKey] public int? ReceivableItemId { get; set; }

		#endregion // ForeignKey

		#region Properties

		/// <summary>
		/// The start holds a full date and time, while the end is named as a date. Both are
		/// nullable, and nothing here checks that the end falls after the start.
		/// </summary>
		public DateTime? RepairEndDate { get; set; }
		public DateTime? RepairStartDateTime { get; set; }

		public string SerialNumber { get; set; }

		public DateTime? SLADateTime { get; set; }

		[Required] public bool? WarrantyLaborCoverage { get; set; }
		[Required] public bool? WarrantyPartsCoverage { get; set; }

		#endregion // Properties

		#region SQLite.Ignore

		[SQLite.Ignore] public Equipment Equipment { get; set; }
		[SQLite.Ignore] public Order Order { get; set; }

		#endregion // SQLite.Ignore
	} // RepairItem
} // Common.Models.Generated
