/*
 * Links a user to a region through two required foreign keys, stored by SQLite-net and serialized
 * through its own converter. The Employee and Region objects are ignored by storage.
 */
using System;
using System.ComponentModel.DataAnnotations;
using SQLite;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
	[JsonConverter(typeof(EmployeeRegion_JsonConverter))]
	public class EmployeeRegion : ModelEntity
	{
		[PrimaryKey]
		public override Int32 Id { get; set; }
		public override DateTime CreatedDateTime { get; set; }
		public override Int32 CreatedUserId { get; set; }
		public override DateTime LastUpdatedDateTime { get; set; }
		public override Int32 LastUpdatedUserId { get; set; }
		public override DateTime? DeletedDateTime { get; set; }
		public override Boolean IsDeleted { get; set; }
		[Required]
		[ForeignKey]
		public Int32? RegionId { get; set; }
		/// <summary>
		/// The key is named UserId while the ignored object below is Employee, and assigning that
		/// object does not set this key.
		/// </summary>
		[Required]
		[ForeignKey]
		public Int32? UserId { get; set; }
		[Ignore]
		public Employee Employee { get; set; }
		[Ignore]
		public Region Region { get; set; }
	}
}
