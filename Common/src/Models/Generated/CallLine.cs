using System;
using System.Collections.Generic;
using SQLite;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
    /// <summary>
    /// Company Table CallLine.
    /// </summary>
    [JsonConverter(typeof(CallLine_JsonConverter))]
    public class CallLine : ModelEntity
    {
        
        #region Class Variable Definitions
        
        /// <summary>
        /// The maximum length of the CallerName field.
        /// </summary>
        [JsonIgnore]
        public const int CALLERNAME_MAXLENGTH = 250;
        
        /// <summary>
        /// The maximum length of the ExternalId field.
        /// </summary>
        [JsonIgnore]
        public const int EXTERNALID_MAXLENGTH = 100;
        
        /// <summary>
        /// The maximum length of the ExternalNumber field.
        /// </summary>
        [JsonIgnore]
        public const int EXTERNALNUMBER_MAXLENGTH = 250;
        
        /// <summary>
        /// The maximum length of the FollowUpEmail field.
        /// </summary>
        [JsonIgnore]
        public const int FOLLOWUPEMAIL_MAXLENGTH = 250;
        
        /// <summary>
        /// The maximum length of the FollowUpName field.
        /// </summary>
        [JsonIgnore]
        public const int FOLLOWUPNAME_MAXLENGTH = 250;
        
        /// <summary>
        /// The maximum length of the FollowUpPhone field.
        /// </summary>
        [JsonIgnore]
        public const int FOLLOWUPPHONE_MAXLENGTH = 250;
        
        #endregion // end of Class Variable Definitions
        
        #region Database Properties
        
        /// <summary>
        /// Gets or Sets Id for the CallLine.
        /// </summary>
        [PrimaryKey]
        public override int Id
        {
            // The SQLite primary key for the call line.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CreatedDateTime for the CallLine.
        /// </summary>
        public override DateTime CreatedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CreatedUserId for the CallLine.
        /// </summary>
        public override Int32 CreatedUserId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets LastUpdatedDateTime for the CallLine.
        /// </summary>
        public override DateTime LastUpdatedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets LastUpdatedUserId for the CallLine.
        /// </summary>
        public override Int32 LastUpdatedUserId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets DeletedDateTime for the CallLine.
        /// </summary>
        public override DateTime? DeletedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets IsDeleted for the CallLine.
        /// </summary>
        public override bool IsDeleted
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CallDateTime for the CallLine.
        /// </summary>
        [Required]
        public DateTime? CallDateTime
        {
            // CallDateTime is required but nullable, so a new line holds null until it is set.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CallerName for the CallLine.
        /// </summary>
        public string CallerName
        {
            // CallerName is limited to CALLERNAME_MAXLENGTH (250) characters.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CallId for the CallLine.
        /// </summary>
        [Required]
        [ForeignKey]
        public Int32? CallId
        {
            // CallId ties the line to its parent Call and is the column behind Call.CallLine.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CallNote for the CallLine.
        /// </summary>
        [Ignore]
        public IEnumerable<CallNote> CallNote
        {
            // Ignored by SQLite; notes live in their own table and this collection is empty unless
            // filled in code.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CommunicationTypeId for the CallLine.
        /// </summary>
        [ForeignKey]
        public Int32? CommunicationTypeId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets Duration for the CallLine.
        /// </summary>
        public Double? Duration
        {
            // Duration is a nullable double with no unit stated in this class.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets ExternalId for the CallLine.
        /// </summary>
        [ForeignKey]
        public string ExternalId
        {
            // ExternalId is a string key limited to EXTERNALID_MAXLENGTH (100) characters.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets ExternalNumber for the CallLine.
        /// </summary>
        public string ExternalNumber
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets Finalized for the CallLine.
        /// </summary>
        [Required]
        public Boolean? Finalized
        {
            // Finalized and Inbound are required flags stored as nullable booleans, so each can be
            // null, false or true.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets FollowUpEmail for the CallLine.
        /// </summary>
        public string FollowUpEmail
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets FollowUpName for the CallLine.
        /// </summary>
        public string FollowUpName
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets FollowUpOnDateTime for the CallLine.
        /// </summary>
        public DateTime? FollowUpOnDateTime
        {
            // FollowUpOnDateTime is optional, and the follow-up text fields beside it are each
            // limited to 250 characters.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets FollowUpPhone for the CallLine.
        /// </summary>
        public string FollowUpPhone
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets Inbound for the CallLine.
        /// </summary>
        [Required]
        public Boolean? Inbound
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets LastIntegratedDateTime for the CallLine.
        /// </summary>
        public DateTime? LastIntegratedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets LineNumber for the CallLine.
        /// </summary>
        [Required]
        public Int32? LineNumber
        {
            // LineNumber is required, but nothing here makes it unique within a call.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets Call for the CallLine.
        /// </summary>
        [Ignore]
        public Call Call
        {
            // Ignored by SQLite; Call and CommunicationType hold objects only when code sets them.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CommunicationType for the CallLine.
        /// </summary>
        [Ignore]
        public CommunicationType CommunicationType
        {
            get;
            set;
        }
        
        #endregion // end of Database Properties
    }
}
