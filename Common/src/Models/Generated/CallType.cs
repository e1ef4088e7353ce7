using System;
using SQLite;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
    /// <summary>
    /// Company Table CallType.
    /// </summary>
    [JsonConverter(typeof(CallType_JsonConverter))]
    public class CallType : Code
    {
        
        #region Database Properties
        
        /// <summary>
        /// Gets or Sets Id for the CallType.
        /// </summary>
        [PrimaryKey]
        public override int Id
        {
            // CallType adds no columns of its own beyond Code.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CreatedDateTime for the CallType.
        /// </summary>
        public override DateTime CreatedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CreatedUserId for the CallType.
        /// </summary>
        public override Int32 CreatedUserId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets LastUpdatedDateTime for the CallType.
        /// </summary>
        public override DateTime LastUpdatedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets LastUpdatedUserId for the CallType.
        /// </summary>
        public override Int32 LastUpdatedUserId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets DeletedDateTime for the CallType.
        /// </summary>
        public override DateTime? DeletedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets IsDeleted for the CallType.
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
