/*
 * Caches a Value string under a Version string as a SQLite row with an auto-incremented Id, the
 * standard audit fields and a separate DateAdded timestamp; nothing here parses or checks either
 * string.
 */
using System;
using Pelravel.Common.Models;
using SQLite;

namespace Common.Models
{
    public class SchemaResultsCache : ISQLiteModel, IIdentifiableObject
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public DateTime CreatedDateTime { get; set; }

        public int CreatedUserId { get; set; }

        public DateTime LastUpdatedDateTime { get; set; }

        public int LastUpdatedUserId { get; set; }

        public DateTime? DeletedDateTime { get; set; }

        public bool IsDeleted { get; set; }

        public DateTime DateAdded { get; set; }

        public string Version { get; set; }

        public string Value { get; set; }
    }
}
