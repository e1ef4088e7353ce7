/*
 * SQLite row that names an entity by type, optional sub-type and id. It carries the audit fields
 * and soft-delete flag shared by the other ISQLiteModel types.
 */
using Pelravel.Common.Models;
using SQLite;
using System;

namespace Common.Models
{
    public class DeletedItem : ISQLiteModel, IIdentifiableObject
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public DateTime CreatedDateTime { get; set; }

        public int CreatedUserId { get; set; }

        public DateTime LastUpdatedDateTime { get; set; }

        public int LastUpdatedUserId { get; set; }

        public DateTime? DeletedDateTime { get; set; }

        public bool IsDeleted { get; set; }

        public int EntityId { get; set; }

        public string EntityType { get; set; }

        public string SubEntityType { get; set; }
    }
}
