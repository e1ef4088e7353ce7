using System;
using SQLite;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
    /// <summary>
    /// Company Table CompanyNote.
    /// </summary>
    [JsonConverter(typeof(CompanyNote_JsonConverter))]
    public class CompanyNote : ModelEntity
    {
        
        #region Class Variable Definitions
        
        /// <summary>
        /// The maximum length of the Contents field.
        /// </summary>
        [JsonIgnore]
        public const int CONTENTS_MAXLENGTH = -1;
        
        #endregion // end of Class Variable Definitions
        
        #region Database Properties
        
        /// <summary>
        /// Gets or Sets Id for the CompanyNote.
        /// </summary>
        [PrimaryKey]
        public override int Id
        {
            // The SQLite primary key for the note.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CreatedDateTime for the CompanyNote.
        /// </summary>
        public override DateTime CreatedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CreatedUserId for the CompanyNote.
        /// </summary>
        public override Int32 CreatedUserId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets LastUpdatedDateTime for the CompanyNote.
        /// </summary>
        public override DateTime LastUpdatedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets LastUpdatedUserId for the CompanyNote.
        /// </summary>
        public override Int32 LastUpdatedUserId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets DeletedDateTime for the CompanyNote.
        /// </summary>
        public override DateTime? DeletedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets IsDeleted for the CompanyNote.
        /// </summary>
        public override bool IsDeleted
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CompanyId for the CompanyNote.
        /// </summary>
        [Required]
        [ForeignKey]
        public Int32? CompanyId
        {
            // Both the company and the note type keys are required.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CompanyNoteTypeId for the CompanyNote.
        /// </summary>
        [Required]
        [ForeignKey]
        public Int32? CompanyNoteTypeId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets Contents for the CompanyNote.
        /// </summary>
        [Required]
        public string Contents
        {
            // Contents is required; CONTENTS_MAXLENGTH is -1, unlike the positive limits
            // elsewhere, so code that compares a length against it needs to treat that value
            // separately.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CompanyNoteType for the CompanyNote.
        /// </summary>
        [Ignore]
        public CompanyNoteType CompanyNoteType
        {
            // Ignored by SQLite; CompanyNote has no navigation property for the company itself.
            get;
            set;
        }
        
        #endregion // end of Database Properties
    }
}
