using System;
using SQLite;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
    /// <summary>
    /// Company Table CommunicationType.
    /// </summary>
    [JsonConverter(typeof(CommunicationType_JsonConverter))]
    public class CommunicationType : Code
    {
        
        #region Database Properties
        
        /// <summary>
        /// Gets or Sets Id for the CommunicationType.
        /// </summary>
        [PrimaryKey]
        public override int Id
        {
            // CommunicationType adds no columns beyond Code; CallLine.CommunicationTypeId refers
            // to it.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CreatedDateTime for the CommunicationType.
        /// </summary>
        public override DateTime CreatedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CreatedUserId for the CommunicationType.
        /// </summary>
        public override Int32 CreatedUserId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets LastUpdatedDateTime for the CommunicationType.
        /// </summary>
        public override DateTime LastUpdatedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets LastUpdatedUserId for the CommunicationType.
        /// </summary>
        public override Int32 LastUpdatedUserId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets DeletedDateTime for the CommunicationType.
        /// </summary>
        public override DateTime? DeletedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets IsDeleted for the CommunicationType.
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
