/*
 * Maps a division of a service center to a SQLite table keyed by Id, and to JSON through its own
 * converter. Each division must name its service center through ServiceCenterId. The ServiceCenter
 * object and the OrderSegment collection are marked Ignore, so only the key is stored and other
 * code attaches the rest. Its columns mirror ServiceCenter, with DivisionNumber in place of the
 * center number.
 */
using System;
using System.Collections.Generic;
using SQLite;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
    [JsonConverter(typeof(ServiceCenterDivision_JsonConverter))]
    public class ServiceCenterDivision: ModelEntity
	{
        [JsonIgnore] public const int COMMENTS_MAXLENGTH = -1;
        [JsonIgnore] public const int DESCRIPTION_MAXLENGTH = 1000;
        [JsonIgnore] public const int DIVISIONNUMBER_MAXLENGTH = 50;
        [PrimaryKey] public override int Id { get; set; }
        public override DateTime CreatedDateTime { get; set; }
        public override int CreatedUserId { get; set; }
        public override DateTime LastUpdatedDateTime { get; set; }
        public override int LastUpdatedUserId { get; set; }
        public override DateTime? DeletedDateTime { get; set; }
        public override bool IsDeleted { get; set; }
        public string Comments { get; set; }
        public string Description { get; set; }
        [Required]
        public string DivisionNumber { get; set; }
        [Required]
        public bool? IsActive { get; set; }
        [Ignore]
        public IEnumerable<OrderSegment> OrderSegment { get; set; }
        [Required]
        [ForeignKey]
        public int? ServiceCenterId { get; set; }
        [Required]
        public byte? VistaSMCo { get; set; }
        [Ignore]
        public ServiceCenter ServiceCenter { get; set; }
    }
}
