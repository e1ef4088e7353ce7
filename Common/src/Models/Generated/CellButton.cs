using System;
using System.Collections.Generic;
using SQLite;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
    /// <summary>
    /// Company Table CellButton.
    /// </summary>
    [JsonConverter(typeof(CellButton_JsonConverter))]
    public class CellButton : ModelEntity
    {
        
        #region Class Variable Definitions
        
        /// <summary>
        /// The maximum length of the ActiveColor field.
        /// </summary>
        [JsonIgnore]
        public const int ACTIVECOLOR_MAXLENGTH = 10;
        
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
        /// The maximum length of the LinkedObjectType field.
        /// </summary>
        [JsonIgnore]
        public const int LINKEDOBJECTTYPE_MAXLENGTH = 100;
        
        /// <summary>
        /// The maximum length of the TargetPage field.
        /// </summary>
        [JsonIgnore]
        public const int TARGETPAGE_MAXLENGTH = 100;
        
        /// <summary>
        /// The maximum length of the Value field.
        /// </summary>
        [JsonIgnore]
        public const int VALUE_MAXLENGTH = 250;
        
        #endregion // end of Class Variable Definitions
        
        #region Database Properties
        
        /// <summary>
        /// Gets or Sets Id for the CellButton.
        /// </summary>
        [PrimaryKey]
        public override int Id
        {
            // CellButton derives from ModelEntity, not Code, although it repeats CodeNumber,
            // Comments, SortOrder and Value.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CreatedDateTime for the CellButton.
        /// </summary>
        public override DateTime CreatedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CreatedUserId for the CellButton.
        /// </summary>
        public override Int32 CreatedUserId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets LastUpdatedDateTime for the CellButton.
        /// </summary>
        public override DateTime LastUpdatedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets LastUpdatedUserId for the CellButton.
        /// </summary>
        public override Int32 LastUpdatedUserId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets DeletedDateTime for the CellButton.
        /// </summary>
        public override DateTime? DeletedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets IsDeleted for the CellButton.
        /// </summary>
        public override bool IsDeleted
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets ActiveColor for the CellButton.
        /// </summary>
        [Required]
        public string ActiveColor
        {
            // ActiveColor is required and limited to ACTIVECOLOR_MAXLENGTH (10) characters.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CellButtonActionCondition for the CellButton.
        /// </summary>
        [Ignore]
        public IEnumerable<CellButtonActionCondition> CellButtonActionCondition
        {
            // Ignored by SQLite; conditions point back through
            // CellButtonActionCondition.CellButtonId.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CellButtonActionTypeId for the CellButton.
        /// </summary>
        [ForeignKey]
        public Int32? CellButtonActionTypeId
        {
            // CellButtonActionTypeId is optional, so a button may have no action type.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CodeNumber for the CellButton.
        /// </summary>
        [Required]
        public string CodeNumber
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets Comments for the CellButton.
        /// </summary>
        public string Comments
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets IsPrimary for the CellButton.
        /// </summary>
        [Required]
        public Boolean? IsPrimary
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets LinkedObjectId for the CellButton.
        /// </summary>
        [ForeignKey]
        public Int32? LinkedObjectId
        {
            // LinkedObjectId and LinkedObjectType are both optional here, and no navigation
            // property resolves them.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets LinkedObjectType for the CellButton.
        /// </summary>
        public string LinkedObjectType
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets SortOrder for the CellButton.
        /// </summary>
        [Required]
        public Int32? SortOrder
        {
            // SortOrder is required but nullable, so a new button holds null until it is set.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets TargetPage for the CellButton.
        /// </summary>
        [Required]
        public string TargetPage
        {
            // TargetPage is required and limited to TARGETPAGE_MAXLENGTH (100) characters.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets Value for the CellButton.
        /// </summary>
        [Required]
        public string Value
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CellButtonActionType for the CellButton.
        /// </summary>
        [Ignore]
        public CellButtonActionType CellButtonActionType
        {
            // Ignored by SQLite; this property holds the action type only when code sets it.
            get;
            set;
        }
        
        #endregion // end of Database Properties
    }
}
