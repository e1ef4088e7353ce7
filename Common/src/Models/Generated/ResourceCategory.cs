/*
 * Maps a resource category, derived from Code, to a SQLite table keyed by Id, and to JSON through
 * its own converter. The EMRR and Resource collections are not columns, so callers must fill them
 * from the rows whose keys point to this category.
 */
using System;
using System.Collections.Generic;
using SQLite;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
    [JsonConverter(typeof(ResourceCategory_JsonConverter))]
    public class ResourceCategory: Code
	{
        [PrimaryKey] public override int Id { get; set; }
        public override DateTime CreatedDateTime { get; set; }
        public override int CreatedUserId { get; set; }
        public override DateTime LastUpdatedDateTime { get; set; }
        public override int LastUpdatedUserId { get; set; }
        public override DateTime? DeletedDateTime { get; set; }
        public override bool IsDeleted { get; set; }
        [Ignore]
        public IEnumerable<EMRR> EMRR { get; set; }
        [Ignore]
        public IEnumerable<Resource> Resource { get; set; }
        [Required]
        public byte? VistaEMCo { get; set; }
    }
}
