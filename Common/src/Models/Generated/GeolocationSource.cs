/*
 * A code table of geolocation sources. Each row holds a required CodeNumber and Value and an
 * optional Description, stored through sqlite-net with the ModelEntity audit members. The
 * Equipment, ShipTo and Site collections are Ignore-marked lists of related records of those
 * types. They are not persisted and stay null until assigned.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SQLite;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Common.Models.Generated
{
    [JsonConverter(typeof(GeolocationSource_JsonConverter))]
    public class GeolocationSource: ModelEntity
    {
        [PrimaryKey]
        public override Int32 Id
        {
            get;
            set;
        }
        public override DateTime CreatedDateTime
        {
            get;
            set;
        }
        public override Int32 CreatedUserId
        {
            get;
            set;
        }
        public override DateTime LastUpdatedDateTime
        {
            get;
            set;
        }
        public override Int32 LastUpdatedUserId
        {
            get;
            set;
        }
        public override DateTime? DeletedDateTime
        {
            get;
            set;
        }
        public override Boolean IsDeleted
        {
            get;
            set;
        }
        /// <summary>
        /// Max Length = 50.
        /// </summary>
        [JsonIgnore]
        public const Int32 CODENUMBER_MAXLENGTH = 50;
        /// <summary>
        /// CodeNumber is text, so codes that look numeric sort as strings; for example, "10" sorts
        /// before "9".
        /// </summary>
        [Required]
        public String CodeNumber
        {
            get;
            set;
        }
        /// <summary>
        /// Max Length = 250.
        /// </summary>
        [JsonIgnore]
        public const Int32 DESCRIPTION_MAXLENGTH = 250;
        public String Description
        {
            get;
            set;
        }
        [Ignore]
        public IEnumerable<Equipment> Equipment
        {
            get;
            set;
        }
        [Ignore]
        public IEnumerable<ShipTo> ShipTo
        {
            get;
            set;
        }
        [Ignore]
        public IEnumerable<Site> Site
        {
            get;
            set;
        }
        /// <summary>
        /// Max Length = 250.
        /// </summary>
        [JsonIgnore]
        public const Int32 VALUE_MAXLENGTH = 250;
        [Required]
        public String Value
        {
            get;
            set;
        }
    }
}
