/*
 * SQLite row that records an entity, named by type and id, against a Guid and an endpoint, along
 * with the time that endpoint was last checked.
 */
using Pelravel.Common.Models;
using Newtonsoft.Json;
using SQLite;
using System;

namespace Common.Models
{
    public class CurrentlyExecuting
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int EntityId { get; set; }
        public string EntityType { get; set; }
        public Guid ExecutingGuid { get; set; }
        public string ExecutingEndpoint { get; set; }
        public DateTime LastCheckedEndpoint { get; set; }
    }
}
