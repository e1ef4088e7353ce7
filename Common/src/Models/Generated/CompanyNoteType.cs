using System;
using System.Collections.Generic;
using SQLite;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
    /// <summary>
    /// Company Table CompanyNoteType.
    /// </summary>
    [JsonConverter(typeof(CompanyNoteType_JsonConverter))]
    public class CompanyNoteType : ModelEntity
    {
        
        #region Class Variable Definitions
        
        /// <summary>
        /// The maximum length of the CodeNumber field.
        /// </summary>
        [JsonIgnore]
        public const int CODENUMBER_MAXLENGTH = 50;
        
        /// <summary>
        /// The maximum length of the Comments field.
        /// </summary>
        [JsonIgnore]
        public const int COMMENTS_MAXLENGTH = 250;
        
        /// <summary>
        /// The maximum length of the Value field.
        /// </summary>
        [JsonIgnore]
        public const int VALUE_MAXLENGTH = 250;
        
        #endregion // end of Class Variable Definitions
        
        #region Database Properties
        
        /// <summary>
        /// Gets or Sets Id for the CompanyNoteType.
        /// </summary>
        [PrimaryKey]
        public override int Id
        {
            // CompanyNoteType derives from ModelEntity but repeats the Code field layout without
            // CodeCategory.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CreatedDateTime for the CompanyNoteType.
        /// </summary>
        public override DateTime CreatedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CreatedUserId for the CompanyNoteType.
        /// </summary>
        public override Int32 CreatedUserId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets LastUpdatedDateTime for the CompanyNoteType.
        /// </summary>
        public override DateTime LastUpdatedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets LastUpdatedUserId for the CompanyNoteType.
        /// </summary>
        public override Int32 LastUpdatedUserId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets DeletedDateTime for the CompanyNoteType.
        /// </summary>
        public override DateTime? DeletedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets IsDeleted for the CompanyNoteType.
        /// </summary>
        public override bool IsDeleted
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CodeNumber for the CompanyNoteType.
        /// </summary>
        [Required]
        public string CodeNumber
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets Comments for the CompanyNoteType.
        /// </summary>
        public string Comments
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CompanyNote for the CompanyNoteType.
        /// </summary>
        [Ignore]
        public IEnumerable<CompanyNote> CompanyNote
        {
            // Ignored by SQLite; notes point back through CompanyNote.CompanyNoteTypeId.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets SortOrder for the CompanyNoteType.
        /// </summary>
        [Required]
        public Int32? SortOrder
        {
            // SortOrder is required but nullable, so a new note type holds null until it is set.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets Value for the CompanyNoteType.
        /// </summary>
        [Required]
        public string Value
        {
            get;
            set;
        }
        
        #endregion // end of Database Properties
    }
}
