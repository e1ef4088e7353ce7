/*
 * Defines the EMRR row: four optional foreign keys and two required Byte? values, stored by
 * SQLite-net and serialized through its own converter. Each key has a matching ignored object that
 * storage does not fill.
 */
using System;
using System.ComponentModel.DataAnnotations;
using SQLite;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
	[JsonConverter(typeof(EMRR_JsonConverter))]
	public class EMRR : ModelEntity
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
		/// All four keys are nullable and carry no [Required], so any of them may be absent.
		/// </summary>
		[ForeignKey]
		public Int32? ResourceCategoryId { get; set; }
		[ForeignKey]
		public Int32? ResourceId { get; set; }
		[ForeignKey]
		public Int32? RevenueCodeId { get; set; }
		[ForeignKey]
		public Int32? UnitOfMeasureId { get; set; }
		/// <summary>
		/// VistaEMCo and VistaEMGroup must be non-null to validate and range from 0 to 255.
		/// </summary>
		[Required]
		public Byte? VistaEMCo { get; set; }
		[Required]
		public Byte? VistaEMGroup { get; set; }
		[Ignore]
		public Resource Resource { get; set; }
		[Ignore]
		public ResourceCategory ResourceCategory { get; set; }
		[Ignore]
		public RevenueCode RevenueCode { get; set; }
		[Ignore]
		public UnitOfMeasure UnitOfMeasure { get; set; }
	}
}
