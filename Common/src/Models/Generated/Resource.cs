/*
 * Maps one resource record to a SQLite table and, through Resource_JsonConverter, to JSON. Scalar
 * properties become columns with Id as primary key. The Id-suffixed foreign keys are stored, but
 * the matching ResourceCategory, RevenueCode and SMCostType objects and the EMRR collection are
 * marked Ignore, so SQLite leaves them unset and other code must attach them. The maximum-length
 * constants give string limits for BillingBasis, Description and ResourceNumber, but nothing in
 * this class checks them.
 */
using System;
using System.Collections.Generic;
using SQLite;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
    [JsonConverter(typeof(Resource_JsonConverter))]
    public class Resource: ModelEntity
	{
        [JsonIgnore] public const int BILLINGBASIS_MAXLENGTH = 50;
        [JsonIgnore] public const int DESCRIPTION_MAXLENGTH = 250;
        [JsonIgnore] public const int RESOURCENUMBER_MAXLENGTH = 50;
        /// <summary>
        /// Holds the string "Resource"; because it uses nameof, it changes along with a rename of
        /// the class.
        /// </summary>
        public const string TABLE_NAME = nameof(Resource);
        /// <summary>
        /// The audit and soft-delete members override those of ModelEntity, and the primary key
        /// attribute is placed on this override.
        /// </summary>
        [PrimaryKey] public override int Id { get; set; }
        public override DateTime CreatedDateTime { get; set; }
        public override int CreatedUserId { get; set; }
        public override DateTime LastUpdatedDateTime { get; set; }
        public override int LastUpdatedUserId { get; set; }
        public override DateTime? DeletedDateTime { get; set; }
        public override bool IsDeleted { get; set; }
        public string BillingBasis { get; set; }
        /// <summary>
        /// Required values are still declared nullable, so a field that was never set reads as null
        /// rather than false or 0.
        /// </summary>
        [Required]
        public bool? ChargeMileage { get; set; }
        [Required]
        public string Description { get; set; }
        [Ignore]
        public IEnumerable<EMRR> EMRR { get; set; }
        [Required]
        public bool? IsActive { get; set; }
        [Required]
        public double? MileageCost { get; set; }
        [Required]
        public double? MinimumRate { get; set; }
        [Required]
        public double? OvertimeCost { get; set; }
        [Required]
        public double? OvertimeFactor { get; set; }
        [Required]
        public double? OvertimeRate { get; set; }
        [Required]
        public bool? PORequired { get; set; }
        /// <summary>
        /// Only this key is a column; the ResourceCategory object further down is not read from the
        /// table.
        /// </summary>
        [ForeignKey]
        public int? ResourceCategoryId { get; set; }
        [Required]
        public string ResourceNumber { get; set; }
        [ForeignKey]
        public int? RevenueCodeId { get; set; }
        [Required]
        public bool? Schedule { get; set; }
        [ForeignKey]
        public int? SMCostTypeId { get; set; }
        [Required]
        public double? SpecialCost { get; set; }
        [Required]
        public double? SpecialFactor { get; set; }
        [Required]
        public double? SpecialRate { get; set; }
        [Required]
        public double? StandardCost { get; set; }
        [Required]
        public double? StandardRate { get; set; }
        [Required]
        public bool? Taxable { get; set; }
        [ForeignKey]
        public int? VendorId { get; set; }
        public byte? VistaEMCo { get; set; }
        public byte? VistaEMGroup { get; set; }
        [Ignore]
        public ResourceCategory ResourceCategory { get; set; }
        [Ignore]
        public RevenueCode RevenueCode { get; set; }
        [Ignore]
        public SMCostType SMCostType { get; set; }
    }
}
