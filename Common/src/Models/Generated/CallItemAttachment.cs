using System;
using SQLite;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
    /// <summary>
    /// Company Table CallItemAttachment.
    /// </summary>
    [JsonConverter(typeof(CallItemAttachment_JsonConverter))]
    public class CallItemAttachment : ModelEntity
    {
        
        #region Database Properties
        
        /// <summary>
        /// Gets or Sets Id for the CallItemAttachment.
        /// </summary>
        [PrimaryKey]
        public override int Id
        {
            // The SQLite primary key for this link row.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CreatedDateTime for the CallItemAttachment.
        /// </summary>
        public override DateTime CreatedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CreatedUserId for the CallItemAttachment.
        /// </summary>
        public override Int32 CreatedUserId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets LastUpdatedDateTime for the CallItemAttachment.
        /// </summary>
        public override DateTime LastUpdatedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets LastUpdatedUserId for the CallItemAttachment.
        /// </summary>
        public override Int32 LastUpdatedUserId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets DeletedDateTime for the CallItemAttachment.
        /// </summary>
        public override DateTime? DeletedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets IsDeleted for the CallItemAttachment.
        /// </summary>
        public override bool IsDeleted
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets AttachmentId for the CallItemAttachment.
        /// </summary>
        [Required]
        [ForeignKey]
        public Int32? AttachmentId
        {
            // Each row joins one Attachment to a call item through two required keys.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CallItemId for the CallItemAttachment.
        /// </summary>
        [Required]
        [ForeignKey]
        public Int32? CallItemId
        {
            // CallItemId has no matching navigation property in this class, so only the key is
            // available.
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets Attachment for the CallItemAttachment.
        /// </summary>
        [Ignore]
        public Attachment Attachment
        {
            // Ignored by SQLite; the attachment object is not stored with the row and is empty
            // after a plain load.
            get;
            set;
        }

        #endregion // end of Database Properties
    }
}
