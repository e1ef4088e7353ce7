/*
 * Maps one right to a SQLite table keyed by Id, and to JSON through Right_JsonConverter. Rights
 * reach roles through RoleRight rows. The RoleRight collection here is not a column and stays
 * unset until other code fills it. Unlike on Role, CompanyId here has no Required or ForeignKey
 * attribute.
 */
using System;
using System.Collections.Generic;
using SQLite;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
    [JsonConverter(typeof(Right_JsonConverter))]
    public class Right: ModelEntity
	{
        [JsonIgnore] public const int DESCRIPTION_MAXLENGTH = 250;
        [JsonIgnore] public const int INTEGRATION_MAXLENGTH = 50;
        /// <summary>
        /// RightName is capped at ten characters, far shorter than Description at 250 or
        /// Integration at 50.
        /// </summary>
        [JsonIgnore] public const int RIGHTNAME_MAXLENGTH = 10;
        [PrimaryKey] public override int Id { get; set; }
        public override DateTime CreatedDateTime { get; set; }
        public override int CreatedUserId { get; set; }
        public override DateTime LastUpdatedDateTime { get; set; }
        public override int LastUpdatedUserId { get; set; }
        public override DateTime? DeletedDateTime { get; set; }
        public override bool IsDeleted { get; set; }
        public int? CompanyId { get; set; }
        [Required]
        public string Description { get; set; }
        public string Integration { get; set; }
        public bool? IsMobileRight { get; set; }
        [Required]
        public bool? PELRAVELUse { get; set; }
        [Required]
        public string RightName { get; set; }
        [Ignore]
        public IEnumerable<RoleRight> RoleRight { get; set; }
        [Required]
        public bool? SystemEnabled { get; set; }
    }
}
