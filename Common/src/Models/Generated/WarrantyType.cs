/*
 * A Code-derived lookup type that only overrides the audit and key properties, marking Id as the
 * SQLite primary key, and routes JSON through the named converter.
 */
using Newtonsoft.Json;
using SQLite;
using System;

namespace Common.Models.Generated
{
	[JsonConverter(typeof(WarrantyType_JsonConverter))]
	public partial class WarrantyType : Code
	{
		/// <summary>
		/// Overridden here so that the PrimaryKey attribute applies to Id for this table.
		/// </summary>
		[PrimaryKey]
		public override int Id { get; set; }

		public override DateTime CreatedDateTime { get; set; }

		public override int CreatedUserId { get; set; }

		public override DateTime LastUpdatedDateTime { get; set; }

		public override int LastUpdatedUserId { get; set; }

		public override DateTime? DeletedDateTime { get; set; }

		public override bool IsDeleted { get; set; }

	}
}
