/*
 * A Code subtype that describes one status an order segment can be in: its colour, its closed,
 * completed and on-hold flags, and whether it shows on mobile or a tech may pick it. Steps between
 * statuses are OrderSegmentStatusProgression rows, each pointing at a status twice, hence two
 * [Ignore] collections of that type. A third collection holds the segments in this status.
 */
using System;
using System.Collections.Generic;
using SQLite;
using Newtonsoft.Json;
using Common.Models;

namespace Common.Models.Generated
{
    [JsonConverter(typeof(OrderSegmentStatus_JsonConverter))]
    public class OrderSegmentStatus : Code
    {
        public const string TABLE_NAME = nameof(OrderSegmentStatus);

        /// <summary>
        /// Color is Required and capped at 7 characters; no setter checks the limit.
        /// </summary>
        [JsonIgnore]
        public const int COLOR_MAXLENGTH = 7;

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
        [Required]
        public string Color 
        { 
            get; 
            set; 
        } // database field
        /// <summary>
        /// The closed, completed and on-hold flags are independent bool? values, so a status may
        /// set more than one. A null flag gives false with `== true` but throws through `.Value`.
        /// </summary>
        [Required]
        public bool? IsClosedStatus 
        { 
            get; 
            set; 
        } // database field
        [Required]
        public bool? IsCompletedStatus 
        { 
            get; 
            set; 
        } // database field
        [Required]
        public bool? IsOnHoldStatus 
        { 
            get; 
            set; 
        } // database field
        [Ignore]
        public IEnumerable<OrderSegmentStatusProgression> NextOrderSegmentStatusProgression 
        { 
            get; 
            set; 
        } // from the "model"
        [Ignore]
        public IEnumerable<OrderSegment> OrderSegment 
        { 
            get; 
            set; 
        } // from the "model"
        [Ignore]
        public IEnumerable<OrderSegmentStatusProgression> OrderSegmentStatusProgression 
        { 
            get; 
            set; 
        } // from the "model"
        [Required]
        public bool? ShowOnMobile 
        { 
            get; 
            set; 
        } // database field
        /// <summary>
        /// TechCanSelect carries no Required mark, unlike ShowOnMobile, so null is expected here.
        /// </summary>
        public bool? TechCanSelect 
        { 
            get; 
            set; 
        } // database field
    }
}
