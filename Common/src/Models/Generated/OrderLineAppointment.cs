/*
 * Links one Appointment to one OrderLine as its own row. The two Required int? keys form the
 * stored link, while the Appointment and OrderLine properties are [Ignore], so sqlite-net neither
 * writes nor reads them. Code that loads a row must fill those objects itself.
 */
using System;
using SQLite;
using Newtonsoft.Json;
using Common.Models;

namespace Common.Models.Generated
{
    [JsonConverter(typeof(OrderLineAppointment_JsonConverter))]
    public class OrderLineAppointment : ModelEntity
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
        [Required]
        [ForeignKey]
        public int? AppointmentId 
        { 
            get; 
            set; 
        } // database field
        [Required]
        [ForeignKey]
        public int? OrderLineId 
        { 
            get; 
            set; 
        } // database field
        /// <summary>
        /// Assigning Appointment leaves AppointmentId unchanged; only the id reaches the table.
        /// </summary>
        [Ignore]
        public Appointment Appointment 
        { 
            get; 
            set; 
        } // from the navigation
        [Ignore]
        public OrderLine OrderLine 
        { 
            get; 
            set; 
        } // from the navigation
    }
}
