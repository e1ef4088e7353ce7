/*
 * Defines a SQLite row for an app version string, valid from StartDate with an optional EndDate
 * and an optional company id. It also defines a Versions wrapper that holds a list of these rows.
 */
using Pelravel.Common.Models;
using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections.Generic;

namespace Common.Models
{
    /// <summary>
    /// JSON reading and writing goes through CompanyAppVersionInfo_JsonConverter rather than
    /// default Newtonsoft member mapping.
    /// </summary>
    [JsonConverter(typeof(CompanyAppVersionInfo_JsonConverter))]
    public class CompanyAppVersionInfo : ISQLiteModel, IIdentifiableObject
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public string AppVersion { get; set; }

        public int? CompanyId { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public DateTime CreatedDateTime { get; set; }

        public int CreatedUserId { get; set; }

        public DateTime LastUpdatedDateTime { get; set; }

        public int LastUpdatedUserId { get; set; }

        public DateTime? DeletedDateTime { get; set; }

        public bool IsDeleted { get; set; }
    }

    /// <summary>
    /// Serialized through Versions_JsonConverter instead of default member mapping.
    /// </summary>
    [JsonConverter(typeof(Versions_JsonConverter))]
    public class Versions
    {
        public List<CompanyAppVersionInfo> CurrentVersions { get; set; }
    }
}
