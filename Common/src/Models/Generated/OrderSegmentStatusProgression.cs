/*
 * Records one step from one OrderSegmentStatus to another. OrderSegmentStatusId and
 * NextOrderSegmentStatusId are the stored keys, both into the same status table. The two [Ignore]
 * properties hold the loaded statuses, which sqlite-net neither saves nor fills.
 */
using System;
using SQLite;
using Newtonsoft.Json;
using Common.Models;

namespace Common.Models.Generated
{
    [JsonConverter(typeof(OrderSegmentStatusProgression_JsonConverter))]
    public class OrderSegmentStatusProgression : ModelEntity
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
        /// The two ids may be equal, which records a step from a status to itself, and nothing here
        /// stops rows from forming a loop.
        /// </summary>
        [Required]
        [ForeignKey]
        public int? NextOrderSegmentStatusId 
        { 
            get; 
            set; 
        } // database field
        [Required]
        [ForeignKey]
        public int? OrderSegmentStatusId 
        { 
            get; 
            set; 
        } // database field
        [Ignore]
        public OrderSegmentStatus NextOrderSegmentStatus 
        { 
            get; 
            set; 
        } // from the navigation
        [Ignore]
        public OrderSegmentStatus OrderSegmentStatus 
        { 
            get; 
            set; 
        } // from the navigation
    }
}
