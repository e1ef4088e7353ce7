/*
 * Maps a service center to a SQLite table keyed by Id, and to JSON through
 * ServiceCenter_JsonConverter. It is the parent of ServiceCenterDivision, whose ServiceCenterId
 * points here. The divisions and the Order rows appear as Ignore collections, which SQLite does
 * not fill.
 */
using System;
using System.Collections.Generic;
using SQLite;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
    [JsonConverter(typeof(ServiceCenter_JsonConverter))]
    public class ServiceCenter: ModelEntity
	{
        [JsonIgnore] public const int COMMENTS_MAXLENGTH = -1;
        [JsonIgnore] public const int DESCRIPTION_MAXLENGTH = 1000;
        [JsonIgnore] public const int SERVICECENTERNUMBER_MAXLENGTH = 50;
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
        public bool? IsActive { get; set; }
        [Ignore]
        public IEnumerable<Order> Order { get; set; }
        [Ignore]
        public IEnumerable<ServiceCenterDivision> ServiceCenterDivision { get; set; }
        /// <summary>
        /// Marked Required, unlike Comments and Description, which may stay null.
        /// </summary>
        [Required]
        public string ServiceCenterNumber { get; set; }
        /// <summary>
        /// A nullable byte, so a company that was never set stays null instead of becoming 0.
        /// </summary>
        [Required]
        public byte? VistaSMCo { get; set; }
    }
}
