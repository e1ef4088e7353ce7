/*
 * Row type for a user-defined field value stored by sqlite-net. It links by id to a record, a
 * field, an optional signature and an optional list value, with an OrderLine object as an unmapped
 * property. Audit and soft-delete members override ModelEntity, and JSON uses the named converter.
 */
using System;
using Newtonsoft.Json;
using SQLite;

namespace Common.Models.Generated
{
    [JsonConverter(typeof(UserDefinedValueOrderLine_JsonConverter))]
    public class UserDefinedValueOrderLine : ModelEntity
    {
        [JsonIgnore]
        public const int VALUE_MAXLENGTH = -1;

        /// <summary>
        /// Primary key for sqlite-net, overriding the base Id, with no AutoIncrement attribute set.
        /// </summary>
        [PrimaryKey]
        public override int Id { get; set; }
        public override DateTime CreatedDateTime { get; set; }
        public override int CreatedUserId { get; set; }
        public override DateTime LastUpdatedDateTime { get; set; }
        public override int LastUpdatedUserId { get; set; }
        public override DateTime? DeletedDateTime { get; set; }
        public override bool IsDeleted { get; set; }
        [ForeignKey]
        [Required]
        public int? RecordId { get; set; }
        [ForeignKey]
        public int? SignatureId { get; set; }
        [ForeignKey]
        [Required]
        public int? UserDefinedFieldId { get; set; }
        [ForeignKey]
        public int? UserDefinedListValueId { get; set; }
        public string Value { get; set; }

        /// <summary>
        /// Skipped by sqlite-net, so it is neither stored nor loaded.
        /// </summary>
        [Ignore]
        public OrderLine OrderLine { get; set; }
        [Ignore]
        public Signature Signature { get; set; }
        [Ignore]
        public UserDefinedField UserDefinedField { get; set; }
        [Ignore]
        public UserDefinedListValue UserDefinedListValue { get; set; }

    }
}
