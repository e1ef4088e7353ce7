/*
 * Links one piece of equipment to one contract with required Active, Exempt and Renew flags. It is
 * stored by SQLite-net, serialized through its own converter, and its Contract and Equipment
 * objects are ignored by storage.
 */
using System;
using System.ComponentModel.DataAnnotations;
using SQLite;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
	[JsonConverter(typeof(EquipmentContract_JsonConverter))]
	public class EquipmentContract : ModelEntity
	{
		[PrimaryKey]
		public override Int32 Id { get; set; }
		public override DateTime CreatedDateTime { get; set; }
		public override Int32 CreatedUserId { get; set; }
		public override DateTime LastUpdatedDateTime { get; set; }
		public override Int32 LastUpdatedUserId { get; set; }
		public override DateTime? DeletedDateTime { get; set; }
		public override Boolean IsDeleted { get; set; }
		/// <summary>
		/// Each flag is Boolean? under [Required], so false is valid and only null fails
		/// validation.
		/// </summary>
		[Required]
		public Boolean? Active { get; set; }
		[Required]
		[ForeignKey]
		public Int32? ContractId { get; set; }
		[Required]
		[ForeignKey]
		public Int32? EquipmentId { get; set; }
		[Required]
		public Boolean? Exempt { get; set; }
		[Required]
		public Boolean? Renew { get; set; }
		[Ignore]
		public Contract Contract { get; set; }
		[Ignore]
		public Equipment Equipment { get; set; }
	}
}
