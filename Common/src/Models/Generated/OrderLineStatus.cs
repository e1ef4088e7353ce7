/*
 * A Code subtype that describes one status an order line can be in: its colour, its completion and
 * default flags, and the line type it applies to. Statuses connect through
 * OrderLineStatusProgression rows, each of which points at a status twice. That is why two
 * [Ignore] collections of that one type sit here.
 */
using System;
using System.Collections.Generic;
using SQLite;
using Newtonsoft.Json;
using Common.Models;

namespace Common.Models.Generated
{
    [JsonConverter(typeof(OrderLineStatus_JsonConverter))]
    public class OrderLineStatus : Code
    {
        public const string TABLE_NAME = nameof(OrderLineStatus);

        /// <summary>
        /// Color is Required and capped at 7 characters, and LineType at 50; nothing in this class
        /// checks either.
        /// </summary>
        [JsonIgnore]
        public const int COLOR_MAXLENGTH = 7;
        [JsonIgnore]
        public const int LINETYPE_MAXLENGTH = 50;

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
        [Required]
        public bool? IsCompleted 
        { 
            get; 
            set; 
        } // database field
        /// <summary>
        /// IsDefault and IsTechDefault are separate flags, and nothing here stops several statuses
        /// from carrying them at once.
        /// </summary>
        [Required]
        public bool? IsDefault 
        { 
            get; 
            set; 
        } // database field
        public bool? IsReturnedPart 
        { 
            get; 
            set; 
        } // database field
        public bool? IsTechDefault 
        { 
            get; 
            set; 
        } // database field
        [Required]
        public string LineType 
        { 
            get; 
            set; 
        } // database field
        [Ignore]
        public IEnumerable<OrderLineStatusProgression> NextOrderLineStatusProgression 
        { 
            get; 
            set; 
        } // from the "model"
        [Ignore]
        public IEnumerable<OrderLineStatusProgression> OrderLineStatusProgression 
        { 
            get; 
            set; 
        } // from the "model"
    }
}
