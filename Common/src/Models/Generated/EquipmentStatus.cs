/*
 * Defines a selectable equipment status with Default and IsActive flags, stored as a sqlite-net
 * row. Its base is Code, not ModelEntity directly, and it overrides the same audit members. The
 * Equipment collection is marked Ignore, so it is not persisted and stays null until assigned.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SQLite;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Common.Models.Generated
{
    [JsonConverter(typeof(EquipmentStatus_JsonConverter))]
    public class EquipmentStatus: Code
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
        /// Default is a flag on each row. Nothing in this class stops more than one status from
        /// having it set to true.
        /// </summary>
        [Required]
        public Boolean? Default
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
        [Required]
        public Boolean? IsActive
        {
            get;
            set;
        }
    }
}
