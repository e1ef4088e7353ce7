/*
 * Describes a priced equipment type. Each row holds its description and type, its labor, loaner,
 * parts, phone support and time-and-material prices, and its service level agreement, and is
 * stored through sqlite-net with the ModelEntity audit members. Two foreign key ids,
 * EquipmentClassId and ServiceLevelAgreementId, have matching objects marked Ignore. Three more
 * Ignore-marked collections list related DefaultEquipmentMeter, Equipment and Inventory records.
 * No navigation member is persisted, so each stays null until other code assigns it.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SQLite;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Common.Models.Generated
{
    /// <summary>
    /// Json.NET routes this type through EquipmentPricing_JsonConverter instead of its default
    /// member mapping.
    /// </summary>
    [JsonConverter(typeof(EquipmentPricing_JsonConverter))]
    public class EquipmentPricing: ModelEntity
    {
        [PrimaryKey]
        public override Int32 Id
        {
            get;
            set;
        }
        public override DateTime CreatedDateTime
        {
            get;
            set;
        }
        public override Int32 CreatedUserId
        {
            get;
            set;
        }
        public override DateTime LastUpdatedDateTime
        {
            get;
            set;
        }
        public override Int32 LastUpdatedUserId
        {
            get;
            set;
        }
        public override DateTime? DeletedDateTime
        {
            get;
            set;
        }
        public override Boolean IsDeleted
        {
            get;
            set;
        }
        /// <summary>
        /// sqlite-net cannot map an IEnumerable to a column, and Ignore keeps these collections out
        /// of the schema. The auto-property starts as null, not as an empty sequence, so callers
        /// that enumerate it need a null check.
        /// </summary>
        [Ignore]
        public IEnumerable<DefaultEquipmentMeter> DefaultEquipmentMeter
        {
            get;
            set;
        }
        /// <summary>
        /// Max Length = 250.
        /// </summary>
        [JsonIgnore]
        public const Int32 DESCRIPTION_MAXLENGTH = 250;
        [Required]
        public String Description
        {
            get;
            set;
        }
        [Ignore]
        public IEnumerable<Equipment> Equipment
        {
            get;
            set;
        }
        [ForeignKey]
        public Int32? EquipmentClassId
        {
            get;
            set;
        }
        /// <summary>
        /// Max Length = 50.
        /// </summary>
        [JsonIgnore]
        public const Int32 EQUIPMENTTYPE_MAXLENGTH = 50;
        [Required]
        public String EquipmentType
        {
            get;
            set;
        }
        [Ignore]
        public IEnumerable<Inventory> Inventory
        {
            get;
            set;
        }
        [Required]
        public Boolean? IsActive
        {
            get;
            set;
        }
        /// <summary>
        /// Prices are Double?, so a missing price is null and is distinct from 0. A non-null price
        /// still carries binary floating-point rounding; for example, 0.1 + 0.2 gives
        /// 0.30000000000000004.
        /// </summary>
        [Required]
        public Double? LaborPrice
        {
            get;
            set;
        }
        [Required]
        public Double? LoanerPrice
        {
            get;
            set;
        }
        /// <summary>
        /// Max Length = -1.
        /// </summary>
        [JsonIgnore]
        public const Int32 NOTES_MAXLENGTH = -1;
        public String Notes
        {
            get;
            set;
        }
        [Required]
        public Double? PartsPrice
        {
            get;
            set;
        }
        [Required]
        public Double? PhoneSupportPrice
        {
            get;
            set;
        }
        /// <summary>
        /// Unlike EquipmentClassId, this key is marked Required, although the nullable type still
        /// allows null.
        /// </summary>
        [Required]
        [ForeignKey]
        public Int32? ServiceLevelAgreementId
        {
            get;
            set;
        }
        [Required]
        public Double? TimeAndMaterialPrice
        {
            get;
            set;
        }
        /// <summary>
        /// VistaSMCo is the only value field in this class without Required, while EquipmentPMLine
        /// marks its field of the same name Required.
        /// </summary>
        public Byte? VistaSMCo
        {
            get;
            set;
        }
        [Ignore]
        public EquipmentClass EquipmentClass
        {
            get;
            set;
        }
        [Ignore]
        public ServiceLevelAgreement ServiceLevelAgreement
        {
            get;
            set;
        }
    }
}
