/*
 * Records one step from one OrderLineStatus to another. OrderLineStatusId and
 * NextOrderLineStatusId are the stored keys, both into the same status table, and the two [Ignore]
 * properties hold the loaded statuses.
 */
using System;
using SQLite;
using Newtonsoft.Json;
using Common.Models;

namespace Common.Models.Generated
{
    [JsonConverter(typeof(OrderLineStatusProgression_JsonConverter))]
    public class OrderLineStatusProgression : ModelEntity
    {
        [PrimaryKey]
        public override int Id 
        { 
            get; 
            set; 
        } // database field
        public override DateTime CreatedDateTime 
        { 
            get; 
            set; 
        } // database field
        public override int CreatedUserId 
        { 
            get; 
            set; 
        } // database field
        public override DateTime LastUpdatedDateTime 
        { 
            get; 
            set; 
        } // database field
        public override int LastUpdatedUserId 
        { 
            get; 
            set; 
        } // database field
        public override DateTime? DeletedDateTime 
        { 
            get; 
            set; 
        } // database field
        public override bool IsDeleted 
        { 
            get; 
            set; 
        } // database field
        /// <summary>
        /// Nothing here stops both ids from being equal, which would record a step from a status to
        /// itself, and a chain of rows can loop back the same way.
        /// </summary>
        [Required]
        [ForeignKey]
        public int? NextOrderLineStatusId 
        { 
            get; 
            set; 
        } // database field
        [Required]
        [ForeignKey]
        public int? OrderLineStatusId 
        { 
            get; 
            set; 
        } // database field
        [Ignore]
        public OrderLineStatus NextOrderLineStatus 
        { 
            get; 
            set; 
        } // from the navigation
        [Ignore]
        public OrderLineStatus OrderLineStatus 
        { 
            get; 
            set; 
        } // from the navigation
    }
}
