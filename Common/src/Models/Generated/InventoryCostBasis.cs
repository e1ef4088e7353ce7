/*
 * Code-table entity stored through sqlite-net that adds no fields beyond Code, only redeclaring
 * the primary key and audit properties.
 */
using SQLite;
using System;

namespace Common.Models.Generated
{
	/// <summary>
	/// Newtonsoft uses this type-specific converter instead of its default reflection-based
	/// handling.
	/// </summary>
	[Newtonsoft.Json.JsonConverter(typeof(InventoryCostBasis_JsonConverter))]
	public class InventoryCostBasis : Code
	{
		// Columns
		[PrimaryKey]
		public override int Id { get; set; }
		public override System.DateTime CreatedDateTime { get; set; }
		public override int CreatedUserId { get; set; }
		public override System.DateTime LastUpdatedDateTime { get; set; }
		public override int LastUpdatedUserId { get; set; }
		public override System.DateTime? DeletedDateTime { get; set; }
		public override bool IsDeleted { get; set; }
		public InventoryCostBasis()
		{
		}
	}
}
