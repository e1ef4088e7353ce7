/*
 * Maps a purchase order pay terms code that has no fields of its own beyond the inherited ones. It
 * only exposes, in memory, the purchase orders and vendors that refer to it.
 */
using System;
using System.Collections.Generic;
using Common.Models;

namespace Common.Models.Generated
{
	[Newtonsoft.Json.JsonConverter(typeof(PurchaseOrderPayTerms_JsonConverter))]
	public class PurchaseOrderPayTerms : Code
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
		/// sqlite-net ignores both collections, and they start as null, so code that reads them
		/// must fill them first or handle null.
		/// </summary>
		[SQLite.Ignore] public IEnumerable<PurchaseOrder> PurchaseOrder { get; set; }
		[SQLite.Ignore] public IEnumerable<Vendor> Vendor { get; set; }

		#endregion // Properties
	} // PurchaseOrderPayTerms
} // Common.Models.Generated
