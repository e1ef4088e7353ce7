using System;
using SQLite;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
    /// <summary>
    /// Company Table CallAttachment.
    /// </summary>
    [JsonConverter(typeof(CallAttachment_JsonConverter))]
    public class CallAttachment : ModelEntity
    {
        
        #region Database Properties
        
        /// <summary>
        /// Gets or Sets Id for the CallAttachment.
        /// </summary>
        [PrimaryKey]
        public override int Id
        {
            // The SQLite primary key; it identifies one link between a call and an attachment.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CreatedDateTime for the CallAttachment.
        /// </summary>
        public override DateTime CreatedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CreatedUserId for the CallAttachment.
        /// </summary>
        public override Int32 CreatedUserId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets LastUpdatedDateTime for the CallAttachment.
        /// </summary>
        public override DateTime LastUpdatedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets LastUpdatedUserId for the CallAttachment.
        /// </summary>
        public override Int32 LastUpdatedUserId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets DeletedDateTime for the CallAttachment.
        /// </summary>
        public override DateTime? DeletedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets IsDeleted for the CallAttachment.
        /// </summary>
        public override bool IsDeleted
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets AttachmentId for the CallAttachment.
        /// </summary>
        [Required]
        [ForeignKey]
        public Int32? AttachmentId
        {
            // Both keys are required, and each row joins one Attachment to one Call; the same pair
            // may appear twice, since no unique index covers the two keys.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CallId for the CallAttachment.
        /// </summary>
        [Required]
        [ForeignKey]
        public Int32? CallId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets Attachment for the CallAttachment.
        /// </summary>
        [Ignore]
        public Attachment Attachment
        {
            // Ignored by SQLite, so Attachment and Call hold objects only when code sets them
            // after loading.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets Call for the CallAttachment.
        /// </summary>
        [Ignore]
        public Call Call
        {
            get;
            set;
        }
        
        #endregion // end of Database Properties
    }
}
