/*
 * Maps a service level agreement, derived from Code, to a SQLite row keyed by Id, and to JSON
 * through its converter. Besides the overridden audit fields, it adds one stored value, the
 * required ResponseGuarantee integer. The Contract and EquipmentPricing collections that refer to
 * it are marked Ignore and are not read from the table.
 */
using System;
using System.Collections.Generic;
using SQLite;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
    [JsonConverter(typeof(ServiceLevelAgreement_JsonConverter))]
    public class ServiceLevelAgreement: Code
	{
        [PrimaryKey] public override int Id { get; set; }
        public override DateTime CreatedDateTime { get; set; }
        public override int CreatedUserId { get; set; }
        public override DateTime LastUpdatedDateTime { get; set; }
        public override int LastUpdatedUserId { get; set; }
        public override DateTime? DeletedDateTime { get; set; }
        public override bool IsDeleted { get; set; }
        [Ignore]
        public IEnumerable<Contract> Contract { get; set; }
        [Ignore]
        public IEnumerable<EquipmentPricing> EquipmentPricing { get; set; }
        [Required]
        public int? ResponseGuarantee { get; set; }
    }
}
