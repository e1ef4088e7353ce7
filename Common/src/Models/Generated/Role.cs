/*
 * Maps a role to a SQLite table keyed by Id, and to JSON through Role_JsonConverter. Each role
 * belongs to one company through the required CompanyId key. The Company object, the
 * CompanyUserRole links and the RoleRight links are marked Ignore and must be loaded separately.
 * Together with Right and RoleRight, it forms the many-to-many link between roles and rights.
 */
using System;
using System.Collections.Generic;
using SQLite;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
    [JsonConverter(typeof(Role_JsonConverter))]
    public class Role: ModelEntity
	{
        [JsonIgnore] public const int DESCRIPTION_MAXLENGTH = 250;
        [JsonIgnore] public const int ROLENAME_MAXLENGTH = 50;
        [PrimaryKey] public override int Id { get; set; }
        public override DateTime CreatedDateTime { get; set; }
        public override int CreatedUserId { get; set; }
        public override DateTime LastUpdatedDateTime { get; set; }
        public override int LastUpdatedUserId { get; set; }
        public override DateTime? DeletedDateTime { get; set; }
        public override bool IsDeleted { get; set; }
        [Required]
        [ForeignKey]
        public int? CompanyId { get; set; }
        [Ignore]
        public IEnumerable<CompanyUserRole> CompanyUserRole { get; set; }
        [Required]
        public string Description { get; set; }
        [Required]
        public bool? IsDefault { get; set; }
        [Required]
        public bool? PELRAVELUse { get; set; }
        [Required]
        public string RoleName { get; set; }
        [Ignore]
        public IEnumerable<RoleRight> RoleRight { get; set; }
        [Required]
        public bool? SystemEnabled { get; set; }
        /// <summary>
        /// Not stored; only CompanyId is kept in the table.
        /// </summary>
        [Ignore]
        public Company Company { get; set; }
    }
}
