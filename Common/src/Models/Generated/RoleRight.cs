/*
 * Links one role to one right within one company, as a SQLite row keyed by its own Id and
 * serialised through RoleRight_JsonConverter. The three required keys are the stored data. The
 * Company, Right and Role objects are marked Ignore, so a row read from SQLite carries only the
 * keys until code attaches those objects.
 */
using System;
using SQLite;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
    [JsonConverter(typeof(RoleRight_JsonConverter))]
    public class RoleRight: ModelEntity
	{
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
        [Required]
        [ForeignKey]
        public int? RightId { get; set; }
        [Required]
        [ForeignKey]
        public int? RoleId { get; set; }
        [Ignore]
        public Company Company { get; set; }
        [Ignore]
        public Right Right { get; set; }
        [Ignore]
        public Role Role { get; set; }
    }
}
