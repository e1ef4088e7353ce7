using System;
using SQLite;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
    /// <summary>
    /// Company Table Code.
    /// </summary>
    [JsonConverter(typeof(Code_JsonConverter))]
    public class Code : ModelEntity
    {
        
        #region Class Variable Definitions
        
        /// <summary>
        /// The maximum length of the CodeCategory field.
        /// </summary>
        [JsonIgnore]
        public const int CODECATEGORY_MAXLENGTH = 22;
        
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
        /// Gets or Sets Id for the Code.
        /// </summary>
        [PrimaryKey]
        public override int Id
        {
            // Code is the base lookup class for CallPriority, CallResolution, CallType,
            // CaseSensitivity and CommunicationType, and each of those overrides these members.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CreatedDateTime for the Code.
        /// </summary>
        public override DateTime CreatedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CreatedUserId for the Code.
        /// </summary>
        public override Int32 CreatedUserId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets LastUpdatedDateTime for the Code.
        /// </summary>
        public override DateTime LastUpdatedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets LastUpdatedUserId for the Code.
        /// </summary>
        public override Int32 LastUpdatedUserId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets DeletedDateTime for the Code.
        /// </summary>
        public override DateTime? DeletedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets IsDeleted for the Code.
        /// </summary>
        public override bool IsDeleted
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CodeCategory for the Code.
        /// </summary>
        [Required]
        public string CodeCategory
        {
            // CodeCategory is required and limited to CODECATEGORY_MAXLENGTH (22) characters.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CodeNumber for the Code.
        /// </summary>
        [Required]
        public string CodeNumber
        {
            // CodeNumber is limited to CODENUMBER_MAXLENGTH (50) characters here, while CellButton
            // allows 250 for its own CodeNumber.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets Comments for the Code.
        /// </summary>
        public string Comments
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets SortOrder for the Code.
        /// </summary>
        [Required]
        public Int32? SortOrder
        {
            // SortOrder is required but nullable, so a new code holds null until it is set.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets Value for the Code.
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
