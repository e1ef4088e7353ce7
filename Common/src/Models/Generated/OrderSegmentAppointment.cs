/*
 * Links one Appointment to one OrderSegment as its own row. The Required int? keys AppointmentId
 * and OrderSegmentId are what sqlite-net stores. The Appointment and OrderSegment objects are
 * [Ignore], stay null until assigned by other code, and are never saved.
 */
using System;
using SQLite;
using Newtonsoft.Json;
using Common.Models;

namespace Common.Models.Generated
{
    [JsonConverter(typeof(OrderSegmentAppointment_JsonConverter))]
    public class OrderSegmentAppointment : ModelEntity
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
        /// A new row has both keys null despite the Required marks, and assigning the navigation
        /// objects does not fill them.
        /// </summary>
        [Required]
        [ForeignKey]
        public int? AppointmentId 
        { 
            get; 
            set; 
        } // database field
        [Required]
        [ForeignKey]
        public int? OrderSegmentId 
        { 
            get; 
            set; 
        } // database field
        [Ignore]
        public Appointment Appointment 
        { 
            get; 
            set; 
        } // from the navigation
        [Ignore]
        public OrderSegment OrderSegment 
        { 
            get; 
            set; 
        } // from the navigation
    }
}
