/*
 * Maps a segment call type, derived from Code, to a SQLite row keyed by Id, and to JSON through
 * its converter. It stores an active flag and a VistaSMCo byte. The OrderSegment rows that use it
 * form an Ignore collection, which must be filled outside SQLite.
 */
using System;
using System.Collections.Generic;
using SQLite;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
    [JsonConverter(typeof(SegmentCallType_JsonConverter))]
    public class SegmentCallType: Code
	{
        [PrimaryKey] public override int Id { get; set; }
        public override DateTime CreatedDateTime { get; set; }
        public override int CreatedUserId { get; set; }
        public override DateTime LastUpdatedDateTime { get; set; }
        public override int LastUpdatedUserId { get; set; }
        public override DateTime? DeletedDateTime { get; set; }
        public override bool IsDeleted { get; set; }
        [Required]
        public bool? IsActive { get; set; }
        [Ignore]
        public IEnumerable<OrderSegment> OrderSegment { get; set; }
        [Required]
        public byte? VistaSMCo { get; set; }
    }
}
