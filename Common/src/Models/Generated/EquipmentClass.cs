/*
 * Defines a Code subtype for equipment classes with required IsActive and VistaSMCo values and two
 * ignored collections. It is stored by SQLite-net and serialized through its own converter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using SQLite;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
	[JsonConverter(typeof(EquipmentClass_JsonConverter))]
	public class EquipmentClass : Code
	{
		[PrimaryKey]
		public override Int32 Id { get; set; }
		public override DateTime CreatedDateTime { get; set; }
		public override Int32 CreatedUserId { get; set; }
		public override DateTime LastUpdatedDateTime { get; set; }
		public override Int32 LastUpdatedUserId { get; set; }
		public override DateTime? DeletedDateTime { get; set; }
		public override Boolean IsDeleted { get; set; }
		[Ignore]
		public IEnumerable<Equipment> Equipment { get; set; }
		[Ignore]
		public IEnumerable<EquipmentPricing> EquipmentPricing { get; set; }
		/// <summary>
		/// Both fields must be non-null to validate, and VistaSMCo is limited to the Byte range 0
		/// to 255.
		/// </summary>
		[Required]
		public Boolean? IsActive { get; set; }
		[Required]
		public Byte? VistaSMCo { get; set; }
	}
}
