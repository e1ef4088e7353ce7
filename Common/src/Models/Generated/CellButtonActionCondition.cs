using System;
using SQLite;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
    /// <summary>
    /// Company Table CellButtonActionCondition.
    /// </summary>
    [JsonConverter(typeof(CellButtonActionCondition_JsonConverter))]
    public class CellButtonActionCondition : ModelEntity
    {
        
        #region Class Variable Definitions
        
        /// <summary>
        /// The maximum length of the ConditionValue field.
        /// </summary>
        [JsonIgnore]
        public const int CONDITIONVALUE_MAXLENGTH = 100;
        
        /// <summary>
        /// The maximum length of the LinkedObjectType field.
        /// </summary>
        [JsonIgnore]
        public const int LINKEDOBJECTTYPE_MAXLENGTH = 100;
        
        /// <summary>
        /// The maximum length of the PostActionTriggerValue field.
        /// </summary>
        [JsonIgnore]
        public const int POSTACTIONTRIGGERVALUE_MAXLENGTH = 100;
        
        #endregion // end of Class Variable Definitions
        
        #region Database Properties
        
        /// <summary>
        /// Gets or Sets Id for the CellButtonActionCondition.
        /// </summary>
        [PrimaryKey]
        public override int Id
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CreatedDateTime for the CellButtonActionCondition.
        /// </summary>
        public override DateTime CreatedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CreatedUserId for the CellButtonActionCondition.
        /// </summary>
        public override Int32 CreatedUserId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets LastUpdatedDateTime for the CellButtonActionCondition.
        /// </summary>
        public override DateTime LastUpdatedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets LastUpdatedUserId for the CellButtonActionCondition.
        /// </summary>
        public override Int32 LastUpdatedUserId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets DeletedDateTime for the CellButtonActionCondition.
        /// </summary>
        public override DateTime? DeletedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets IsDeleted for the CellButtonActionCondition.
        /// </summary>
        public override bool IsDeleted
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CellButtonId for the CellButtonActionCondition.
        /// </summary>
        [Required]
        [ForeignKey]
        public Int32? CellButtonId
        {
            // CellButtonId ties the condition to its parent button and is required.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets ConditionValue for the CellButtonActionCondition.
        /// </summary>
        public string ConditionValue
        {
            // ConditionValue and PostActionTriggerValue are optional, each limited to 100
            // characters.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets LinkedObjectId for the CellButtonActionCondition.
        /// </summary>
        [Required]
        [ForeignKey]
        public Int32? LinkedObjectId
        {
            // LinkedObjectId and LinkedObjectType are required here, unlike the optional pair on
            // CellButton.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets LinkedObjectType for the CellButtonActionCondition.
        /// </summary>
        [Required]
        public string LinkedObjectType
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets PostActionTriggerValue for the CellButtonActionCondition.
        /// </summary>
        public string PostActionTriggerValue
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CellButton for the CellButtonActionCondition.
        /// </summary>
        [Ignore]
        public CellButton CellButton
        {
            // Ignored by SQLite; the parent button object is not loaded with the row.
            get;
            set;
        }
        
        #endregion // end of Database Properties
    }
}
