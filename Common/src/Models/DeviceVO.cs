/*
 * Describes one device: identifier, manufacturer, type, the IsPelravelDevice flag, app version,
 * and system type and version. Of the overridden audit fields, only Id, DeletedDateTime and
 * IsDeleted reach JSON.
 */
using Newtonsoft.Json;
using System;

namespace Common.Models
{
    public class DeviceVO : ModelEntity
    {
        [JsonProperty("DeviceGUID")]
        public string DeviceGuid { get; set; }
        public string DeviceManufacturer { get; set; }
        public string DeviceType { get; set; }
        public bool IsPelravelDevice { get; set; }
        public string MobileAppVersion { get; set; }
        public string SystemType { get; set; }
        public string SystemVersion { get; set; }

        public override int Id { get; set; }
        /// <summary>
        /// The created and last-updated times and user ids are skipped by JSON in both directions,
        /// so they keep their default values when an object is read from JSON.
        /// </summary>
        [JsonIgnore]
        public override DateTime CreatedDateTime { get; set; }
        [JsonIgnore]
        public override int CreatedUserId { get; set; }
        [JsonIgnore]
        public override DateTime LastUpdatedDateTime { get; set; }
        [JsonIgnore]
        public override int LastUpdatedUserId { get; set; }
        public override DateTime? DeletedDateTime { get; set; }
        public override bool IsDeleted { get; set; }
    }
}
