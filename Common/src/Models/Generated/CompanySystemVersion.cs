using System;
using SQLite;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
    /// <summary>
    /// Company Table CompanySystemVersion.
    /// </summary>
    [JsonConverter(typeof(CompanySystemVersion_JsonConverter))]
    public class CompanySystemVersion : ModelEntity
    {
        
        #region Database Properties
        
        /// <summary>
        /// Gets or Sets Id for the CompanySystemVersion.
        /// </summary>
        [PrimaryKey]
        public override int Id
        {
            // The SQLite primary key for the version row.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CreatedDateTime for the CompanySystemVersion.
        /// </summary>
        public override DateTime CreatedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CreatedUserId for the CompanySystemVersion.
        /// </summary>
        public override Int32 CreatedUserId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets LastUpdatedDateTime for the CompanySystemVersion.
        /// </summary>
        public override DateTime LastUpdatedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets LastUpdatedUserId for the CompanySystemVersion.
        /// </summary>
        public override Int32 LastUpdatedUserId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets DeletedDateTime for the CompanySystemVersion.
        /// </summary>
        public override DateTime? DeletedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets IsDeleted for the CompanySystemVersion.
        /// </summary>
        public override bool IsDeleted
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets BuildVersion for the CompanySystemVersion.
        /// </summary>
        [Required]
        public Int32? BuildVersion
        {
            // BuildVersion is an Int32, wider than the other version parts.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets MajorVersion for the CompanySystemVersion.
        /// </summary>
        [Required]
        public Byte? MajorVersion
        {
            // MajorVersion and MinorVersion are bytes, so each holds 0 to 255; a value of 256
            // cannot be stored.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets MinorVersion for the CompanySystemVersion.
        /// </summary>
        [Required]
        public Byte? MinorVersion
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets ReleaseVersion for the CompanySystemVersion.
        /// </summary>
        [Required]
        public Int16? ReleaseVersion
        {
            // ReleaseVersion is an Int16, holding -32768 to 32767.
            get;
            set;
        }
        
        #endregion // end of Database Properties
    }
}
