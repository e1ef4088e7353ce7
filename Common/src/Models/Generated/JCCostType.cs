using SQLite;
using System;
using System.Collections.Generic;

namespace Common.Models.Generated
{
	/// <summary>
	/// Code entry that several tables refer to; the collections below are [Ignore] and are never
	/// stored as columns.
	/// </summary>
	[Newtonsoft.Json.JsonConverter(typeof(JCCostType_JsonConverter))]
	public class JCCostType : Code
	{
		// Max Lengths
		//  (Length of Category)
		[Newtonsoft.Json.JsonIgnore]
		public const int CATEGORY_MAXLENGTH = 1;
		// Columns
		[PrimaryKey]
		public override int Id { get; set; }
		/// <summary>
		/// Audit columns inherited from Code and overridden for this table's mapping.
		/// </summary>
		public override System.DateTime CreatedDateTime { get; set; }
		public override int CreatedUserId { get; set; }
		public override System.DateTime LastUpdatedDateTime { get; set; }
		public override int LastUpdatedUserId { get; set; }
		public override System.DateTime? DeletedDateTime { get; set; }
		/// <summary>
		/// Soft delete flag. Inventory and LaborCode rows may still point to a cost type that has
		/// been marked deleted.
		/// </summary>
		public override bool IsDeleted { get; set; }
		// (from Category)
		[Required]
		public string Category { get; set; }
		// (from VistaPhaseGroup)
		[Required]
		public byte? VistaPhaseGroup { get; set; }
		// (from Id)
		// Relationships
		//  (JCCostType to Inventory)
		//   Included as a Table
		[Ignore]
		public IEnumerable<Inventory> Inventory { get; set; }
		//  (JCCostType to LaborCode)
		//   Included as a Table
		[Ignore]
		public IEnumerable<LaborCode> LaborCode { get; set; }
		//  (JCCostType to OrderLine)
		//   Included as a Table
		[Ignore]
		public IEnumerable<OrderLine> OrderLine { get; set; }
		//  (JCCostType to PayType)
		//   Included as a Table
		[Ignore]
		public IEnumerable<PayType> PayType { get; set; }
		//  (JCCostType to PurchaseOrderItem)
		//   Included as a Table
		[Ignore]
		public IEnumerable<PurchaseOrderItem> PurchaseOrderItem { get; set; }
		//  (JCCostType to SMCostType)
		//   Included as a Table
		[Ignore]
		public IEnumerable<SMCostType> SMCostType { get; set; }
		/// <summary>
		/// Empty constructor used by SQLite-net and the JSON converter.
		/// </summary>
		public JCCostType()
		{
		}
	}
}
