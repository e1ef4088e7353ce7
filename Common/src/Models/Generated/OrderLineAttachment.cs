/*
 * Links one Attachment to one OrderLine as its own row. AttachmentId and OrderLineId are the
 * stored, Required int? keys, and the two [Ignore] properties hold the loaded objects. These
 * properties stay null until other code assigns them, and they never affect what is saved.
 */
using System;
using SQLite;
using Newtonsoft.Json;
using Common.Models;

namespace Common.Models.Generated
{
    [JsonConverter(typeof(OrderLineAttachment_JsonConverter))]
    public class OrderLineAttachment : ModelEntity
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
        /// Neither key is set from its navigation object, so a row built with only Attachment and
        /// OrderLine assigned saves both ids as null.
        /// </summary>
        [Required]
        [ForeignKey]
        public int? AttachmentId 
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
        [Ignore]
        public Attachment Attachment 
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
