/*
 * Records one field-level conflict as a SQLite row with an auto-incremented Id and the standard
 * audit fields. It holds the entity type and field name together with the remote and local values,
 * all as strings.
 */
using System;
using Pelravel.Common.Models;
using SQLite;

namespace Common.Models
{
    public class SaveConflict : ISQLiteModel, IIdentifiableObject 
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

        public string EntityField { get; set; }

        public string RemoteValue { get; set; }

        public string LocalValue { get; set; }
    }
}
