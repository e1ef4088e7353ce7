/*
 * A Code-derived lookup entry that overrides the audit properties for SQLite and the named JSON
 * converter, and adds an in-memory collection of Inventory.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;
using System;

namespace Common.Models.Generated
{
	[JsonConverter(typeof(VolumeIndicator_JsonConverter))]
	public partial class VolumeIndicator : Code
	{
		[PrimaryKey]
		public override int Id { get; set; }

		public override DateTime CreatedDateTime { get; set; }

		public override int CreatedUserId { get; set; }

		public override DateTime LastUpdatedDateTime { get; set; }

		public override int LastUpdatedUserId { get; set; }

		public override DateTime? DeletedDateTime { get; set; }

		public override bool IsDeleted { get; set; }

		/// <summary>
		/// Not a column; a query leaves it null until code assigns the matching inventory.
		/// </summary>
		[Ignore]
		public IEnumerable<Inventory> Inventory { get; set; }

	}
}
