using System;
using SQLite;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
    /// <summary>
    /// Company Table CallPriority.
    /// </summary>
    [JsonConverter(typeof(CallPriority_JsonConverter))]
    public class CallPriority : Code
    {
        
        #region Class Variable Definitions
        
        /// <summary>
        /// The maximum length of the Color field.
        /// </summary>
        [JsonIgnore]
        public const int COLOR_MAXLENGTH = 7;
        
        #endregion // end of Class Variable Definitions
        
        #region Database Properties
        
        /// <summary>
        /// Gets or Sets Id for the CallPriority.
        /// </summary>
        [PrimaryKey]
        public override int Id
        {
            // CallPriority inherits from Code, so it also has the CodeCategory, CodeNumber,
            // SortOrder and Value columns.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CreatedDateTime for the CallPriority.
        /// </summary>
        public override DateTime CreatedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CreatedUserId for the CallPriority.
        /// </summary>
        public override Int32 CreatedUserId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets LastUpdatedDateTime for the CallPriority.
        /// </summary>
        public override DateTime LastUpdatedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets LastUpdatedUserId for the CallPriority.
        /// </summary>
        public override Int32 LastUpdatedUserId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets DeletedDateTime for the CallPriority.
        /// </summary>
        public override DateTime? DeletedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets IsDeleted for the CallPriority.
        /// </summary>
        public override bool IsDeleted
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets Color for the CallPriority.
        /// </summary>
        [Required]
        public string Color
        {
            // Color is required and limited to COLOR_MAXLENGTH (7) characters, for example seven
            // characters such as "#FF0000".
            get;
            set;
        }
        
        #endregion // end of Database Properties
    }
}
