/*
 * Maps a pay type code row that adds a required company byte and an optional cost type id to the
 * inherited code fields. The cost type object and the order lines using this pay type are held
 * only in memory.
 */
using System;
using System.Collections.Generic;
using Common.Models;

namespace Common.Models.Generated
{
	[Newtonsoft.Json.JsonConverter(typeof(PayType_JsonConverter))]
	public class PayType : Code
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

		[ForeignKey] public int? JCCostTypeId { get; set; }

		#endregion // ForeignKey

		#region Properties

		/// <summary>
		/// It is placed among the stored properties, yet SQLite.Ignore keeps it out of the table,
		/// just like the navigation properties below.
		/// </summary>
		[SQLite.Ignore] public IEnumerable<OrderLine> OrderLine { get; set; }
		[Required] public byte? VistaSMCo { get; set; }

		#endregion // Properties

		#region SQLite.Ignore

		[SQLite.Ignore] public JCCostType JCCostType { get; set; }

		#endregion // SQLite.Ignore
	} // PayType
} // Common.Models.Generated
