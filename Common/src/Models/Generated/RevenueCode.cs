/*
 * Maps a revenue code, derived from Code, to a SQLite row keyed by Id, and to JSON through
 * RevenueCode_JsonConverter. Its Ignore collections list the EMRR, OrderLine and Resource rows
 * tied to it, and they are not read from the table.
 */
using System;
using System.Collections.Generic;
using SQLite;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
    [JsonConverter(typeof(RevenueCode_JsonConverter))]
    public class RevenueCode: Code
	{
        /// <summary>
        /// Basis may hold at most one character.
        /// </summary>
        [JsonIgnore] public const int BASIS_MAXLENGTH = 1;
        [PrimaryKey] public override int Id { get; set; }
        public override DateTime CreatedDateTime { get; set; }
        public override int CreatedUserId { get; set; }
        public override DateTime LastUpdatedDateTime { get; set; }
        public override int LastUpdatedUserId { get; set; }
        public override DateTime? DeletedDateTime { get; set; }
        public override bool IsDeleted { get; set; }
        [Required]
        public string Basis { get; set; }
        [Ignore]
        public IEnumerable<EMRR> EMRR { get; set; }
        [Ignore]
        public IEnumerable<OrderLine> OrderLine { get; set; }
        [Ignore]
        public IEnumerable<Resource> Resource { get; set; }
        [Required]
        public byte? VistaEMGroup { get; set; }
    }
}
