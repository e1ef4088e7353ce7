/*
 * Carries one device session: device identifier, correlation group, a settings string, service
 * tech id and the tech's UTC offset, plus the audit fields that ModelEntity declares and this
 * class overrides.
 */
using Newtonsoft.Json;
using System;

namespace Common.Models
{
    public class DeviceSessionVO : ModelEntity
    {
        /// <summary>
        /// JSON uses the key DeviceGUID for this property and TechUTCOffset for TechUtcOffset
        /// below, and every audit field stays serialized here.
        /// </summary>
        [JsonProperty("DeviceGUID")]
        public string DeviceGuid { get; set; }
        public string CorrelationGroupId { get; set; }
        public string DeviceSettings { get; set; }
        public int ServiceTechId { get; set; }
        [JsonProperty("TechUTCOffset")]
        public int TechUtcOffset { get; set; }

        public override int Id { get; set; }
        public override DateTime CreatedDateTime { get; set; }
        public override int CreatedUserId { get; set; }
        public override DateTime LastUpdatedDateTime { get; set; }
        public override int LastUpdatedUserId { get; set; }
        public override DateTime? DeletedDateTime { get; set; }
        public override bool IsDeleted { get; set; }
    }
}
