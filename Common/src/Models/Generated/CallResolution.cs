using System;
using SQLite;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
    /// <summary>
    /// Company Table CallResolution.
    /// </summary>
    [JsonConverter(typeof(CallResolution_JsonConverter))]
    public class CallResolution : Code
    {
        
        #region Database Properties
        
        /// <summary>
        /// Gets or Sets Id for the CallResolution.
        /// </summary>
        [PrimaryKey]
        public override int Id
        {
            // CallResolution adds no columns of its own beyond Code and overrides only the audit
            // and key members.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CreatedDateTime for the CallResolution.
        /// </summary>
        public override DateTime CreatedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CreatedUserId for the CallResolution.
        /// </summary>
        public override Int32 CreatedUserId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets LastUpdatedDateTime for the CallResolution.
        /// </summary>
        public override DateTime LastUpdatedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets LastUpdatedUserId for the CallResolution.
        /// </summary>
        public override Int32 LastUpdatedUserId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets DeletedDateTime for the CallResolution.
        /// </summary>
        public override DateTime? DeletedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets IsDeleted for the CallResolution.
        /// </summary>
        public override bool IsDeleted
        {
            // IsDeleted marks the row as deleted while it stays in the table.
            get;
            set;
        }
        
        #endregion // end of Database Properties
    }
}
