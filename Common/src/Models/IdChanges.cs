/*
 * SQLite row recording that an entity of type EntityType had OldId replaced by NewId, with an
 * auto-incremented key and the usual audit fields.
 */
using SQLite;
using System;

namespace Common.Models
{
    public class IdChanges : ISQLiteModel
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public DateTime CreatedDateTime { get; set; }
        public int CreatedUserId { get; set; }
        public DateTime LastUpdatedDateTime { get; set; }
        public int LastUpdatedUserId { get; set; }
        public DateTime? DeletedDateTime { get; set; }
        public bool IsDeleted { get; set; }

        public string EntityType { get; set; }
        public int OldId { get; set; }
        public int NewId { get; set; }
    }
}
