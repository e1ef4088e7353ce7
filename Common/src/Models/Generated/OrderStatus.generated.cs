/*
 * Maps one order status row, taking its code fields from the Code base and adding only the audit
 * overrides and an optional link to a portal level by id.
 */
using System;
using Common.Models;

namespace Common.Models.Generated
{
	[Newtonsoft.Json.JsonConverter(typeof(OrderStatus_JsonConverter))]
	public class OrderStatus : Code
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
		/// It is nullable and has no matching navigation property, so this class exposes only the
		/// raw id.
		/// </summary>
		[ForeignKey] public int? PortalFVSLevelId { get; set; }

		#endregion // ForeignKey
	} // OrderStatus
} // Common.Models.Generated
