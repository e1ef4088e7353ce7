/*
 * Generic key and string value pair, stored as a SQLite row with an auto-incremented Id and audit
 * fields.
 */
using SQLite;
using System;

namespace Common.Models
{
    public class KeyValueStore : ISQLiteModel
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public DateTime CreatedDateTime { get; set; }
        public int CreatedUserId { get; set; }
        public DateTime LastUpdatedDateTime { get; set; }
        public int LastUpdatedUserId { get; set; }
        public DateTime? DeletedDateTime { get; set; }
        public bool IsDeleted { get; set; }

        /// <summary>
        /// No unique constraint is declared on Key, so the table alone does not prevent duplicate
        /// keys.
        /// </summary>
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
