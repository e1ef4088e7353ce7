using System;
using System.Collections.Generic;
using SQLite;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
    /// <summary>
    /// Company Table CellButtonActionType.
    /// </summary>
    [JsonConverter(typeof(CellButtonActionType_JsonConverter))]
    public class CellButtonActionType : ModelEntity
    {
        
        #region Class Variable Definitions
        
        /// <summary>
        /// The maximum length of the CodeNumber field.
        /// </summary>
        [JsonIgnore]
        public const int CODENUMBER_MAXLENGTH = 250;
        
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
        /// Gets or Sets Id for the CellButtonActionType.
        /// </summary>
        [PrimaryKey]
        public override int Id
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CreatedDateTime for the CellButtonActionType.
        /// </summary>
        public override DateTime CreatedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CreatedUserId for the CellButtonActionType.
        /// </summary>
        public override Int32 CreatedUserId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets LastUpdatedDateTime for the CellButtonActionType.
        /// </summary>
        public override DateTime LastUpdatedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets LastUpdatedUserId for the CellButtonActionType.
        /// </summary>
        public override Int32 LastUpdatedUserId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets DeletedDateTime for the CellButtonActionType.
        /// </summary>
        public override DateTime? DeletedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets IsDeleted for the CellButtonActionType.
        /// </summary>
        public override bool IsDeleted
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CellButton for the CellButtonActionType.
        /// </summary>
        [Ignore]
        public IEnumerable<CellButton> CellButton
        {
            // Ignored by SQLite; buttons reference this type through
            // CellButton.CellButtonActionTypeId.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CodeNumber for the CellButtonActionType.
        /// </summary>
        [Required]
        public string CodeNumber
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets Comments for the CellButtonActionType.
        /// </summary>
        public string Comments
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets ShowAcknowledgement for the CellButtonActionType.
        /// </summary>
        [Required]
        public Boolean? ShowAcknowledgement
        {
            // ShowAcknowledgement is a required flag stored as a nullable boolean, so it can also
            // be null.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets SortOrder for the CellButtonActionType.
        /// </summary>
        [Required]
        public Int32? SortOrder
        {
            // SortOrder is required but nullable, so a new action type holds null until it is set.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets Value for the CellButtonActionType.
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
