using System;
using System.Collections.Generic;
using SQLite;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
    /// <summary>
    /// Company Table CaseSensitivity.
    /// </summary>
    [JsonConverter(typeof(CaseSensitivity_JsonConverter))]
    public class CaseSensitivity : Code
    {
        
        #region Class Variable Definitions
        
        /// <summary>
        /// The maximum length of the Description field.
        /// </summary>
        [JsonIgnore]
        public const int DESCRIPTION_MAXLENGTH = 250;
        
        #endregion // end of Class Variable Definitions
        
        #region Database Properties
        
        /// <summary>
        /// Gets or Sets Id for the CaseSensitivity.
        /// </summary>
        [PrimaryKey]
        public override int Id
        {
            // CaseSensitivity inherits the Code columns and adds Description.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CreatedDateTime for the CaseSensitivity.
        /// </summary>
        public override DateTime CreatedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CreatedUserId for the CaseSensitivity.
        /// </summary>
        public override Int32 CreatedUserId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets LastUpdatedDateTime for the CaseSensitivity.
        /// </summary>
        public override DateTime LastUpdatedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets LastUpdatedUserId for the CaseSensitivity.
        /// </summary>
        public override Int32 LastUpdatedUserId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets DeletedDateTime for the CaseSensitivity.
        /// </summary>
        public override DateTime? DeletedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets IsDeleted for the CaseSensitivity.
        /// </summary>
        public override bool IsDeleted
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets Description for the CaseSensitivity.
        /// </summary>
        public string Description
        {
            // Description is optional and limited to DESCRIPTION_MAXLENGTH (250) characters.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets InspectionQuestion for the CaseSensitivity.
        /// </summary>
        [Ignore]
        public IEnumerable<InspectionQuestion> InspectionQuestion
        {
            // Ignored by SQLite; the related questions are stored elsewhere and this collection is
            // empty unless code fills it.
            get;
            set;
        }
        
        #endregion // end of Database Properties
    }
}
