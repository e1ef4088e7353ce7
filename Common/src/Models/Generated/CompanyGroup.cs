using System;
using SQLite;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
    /// <summary>
    /// Company Table CompanyGroup.
    /// </summary>
    [JsonConverter(typeof(CompanyGroup_JsonConverter))]
    public class CompanyGroup : ModelEntity
    {
        
        #region Class Variable Definitions
        
        /// <summary>
        /// The maximum length of the Group field.
        /// </summary>
        [JsonIgnore]
        public const int GROUP_MAXLENGTH = 50;
        
        /// <summary>
        /// The maximum length of the GroupName field.
        /// </summary>
        [JsonIgnore]
        public const int GROUPNAME_MAXLENGTH = 50;
        
        #endregion // end of Class Variable Definitions
        
        #region Database Properties
        
        /// <summary>
        /// Gets or Sets Id for the CompanyGroup.
        /// </summary>
        [PrimaryKey]
        public override int Id
        {
            // The SQLite primary key for the company group.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CreatedDateTime for the CompanyGroup.
        /// </summary>
        public override DateTime CreatedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CreatedUserId for the CompanyGroup.
        /// </summary>
        public override Int32 CreatedUserId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets LastUpdatedDateTime for the CompanyGroup.
        /// </summary>
        public override DateTime LastUpdatedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets LastUpdatedUserId for the CompanyGroup.
        /// </summary>
        public override Int32 LastUpdatedUserId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets DeletedDateTime for the CompanyGroup.
        /// </summary>
        public override DateTime? DeletedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets IsDeleted for the CompanyGroup.
        /// </summary>
        public override bool IsDeleted
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CompanyId for the CompanyGroup.
        /// </summary>
        [Required]
        [ForeignKey]
        public Int32? CompanyId
        {
            // CompanyId is required, and the ignored Company property can carry the matching
            // object.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets Group for the CompanyGroup.
        /// </summary>
        [Required]
        public string Group
        {
            // Group and GroupName are both required and each limited to 50 characters.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets GroupName for the CompanyGroup.
        /// </summary>
        [Required]
        public string GroupName
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets Company for the CompanyGroup.
        /// </summary>
        [Ignore]
        public Company Company
        {
            // Ignored by SQLite; Company holds an object only when code sets it.
            get;
            set;
        }
        
        #endregion // end of Database Properties
    }
}
