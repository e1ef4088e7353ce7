/*
 * Holds one part or material line attached to a piece of equipment. It is stored as a sqlite-net
 * row and serialized by its own Json.NET converter. The persisted columns are the audit members
 * overridden from ModelEntity, plus foreign key ids for equipment, inventory and unit of measure
 * and a few descriptive fields. The matching Equipment, Inventory and UnitOfMeasure objects are
 * marked Ignore, so they exist only in memory. Every member is a plain auto-property, so this
 * class does not enforce length limits or required values, and it does not keep an id in step with
 * its object.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SQLite;
using System;
using Xamarin.Forms;

namespace Common.Models.Generated
{
    /// <summary>
    /// The JsonConverter attribute makes Json.NET hand the whole object to
    /// EquipmentPMLine_JsonConverter instead of mapping members by default, so a property added
    /// here may also need handling in that converter.
    /// </summary>
    [JsonConverter(typeof(EquipmentPMLine_JsonConverter))]
    public class EquipmentPMLine: ModelEntity
    {
        /// <summary>
        /// sqlite-net treats Id as the table's primary key. It overrides the member declared on
        /// ModelEntity, as do the audit properties that follow.
        /// </summary>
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
        /// The id is Int32?, so an unset value is null even though the property is marked Required.
        /// The attribute alone does not stop null from being assigned here.
        /// </summary>
        [Required]
        [ForeignKey]
        public Int32? EquipmentId
        {
            get;
            set;
        }
        [Required]
        [ForeignKey]
        public Int32? InventoryId
        {
            get;
            set;
        }
        /// <summary>
        /// Max Length = 100.
        /// </summary>
        [JsonIgnore]
        public const Int32 MATERIALDESCRIPTION_MAXLENGTH = 100;
        public String MaterialDescription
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
        /// <summary>
        /// Max Length = 100.
        /// </summary>
        [JsonIgnore]
        public const Int32 PARTDESCRIPTION_MAXLENGTH = 100;
        [Required]
        public String PartDescription
        {
            get;
            set;
        }
        /// <summary>
        /// Max Length = 100.
        /// </summary>
        [JsonIgnore]
        public const Int32 PARTTYPE_MAXLENGTH = 100;
        public String PartType
        {
            get;
            set;
        }
        public Double? Quantity
        {
            get;
            set;
        }
        [ForeignKey]
        public Int32? UnitOfMeasureId
        {
            get;
            set;
        }
        [Required]
        public Byte? VistaSMCo
        {
            get;
            set;
        }
        /// <summary>
        /// Ignore keeps sqlite-net from mapping these object references to columns, so they are
        /// null after a table load. Assigning one does not change EquipmentId, InventoryId or
        /// UnitOfMeasureId, and the caller must keep each pair consistent.
        /// </summary>
        [Ignore]
        public Equipment Equipment
        {
            get;
            set;
        }
        [Ignore]
        public Inventory Inventory
        {
            get;
            set;
        }
        [Ignore]
        public UnitOfMeasure UnitOfMeasure
        {
            get;
            set;
        }
    }
}
