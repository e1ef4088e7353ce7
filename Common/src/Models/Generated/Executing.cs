/*
 * Holds a status record identified by a GUID string. It carries a task name, a Done flag, an error
 * code number, message and stack trace, GeneralError and ReportNotFound flags, a free-text Status
 * and an optional attachment id. It is a flat sqlite-net row with no navigation properties, so
 * AttachmentId is the only link to another record, and nothing here loads that record.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SQLite;
using System;
using Xamarin.Forms;

namespace Common.Models.Generated
{
    [JsonConverter(typeof(Executing_JsonConverter))]
    public class Executing: ModelEntity
    {
        [PrimaryKey]
        public override Int32 Id
        {
            get;
            set;
        }
        public override DateTime CreatedDateTime
        {
            get;
            set;
        }
        public override Int32 CreatedUserId
        {
            get;
            set;
        }
        public override DateTime LastUpdatedDateTime
        {
            get;
            set;
        }
        public override Int32 LastUpdatedUserId
        {
            get;
            set;
        }
        public override DateTime? DeletedDateTime
        {
            get;
            set;
        }
        public override Boolean IsDeleted
        {
            get;
            set;
        }
        [ForeignKey]
        public Int32? AttachmentId
        {
            get;
            set;
        }
        /// <summary>
        /// Done, GeneralError and ReportNotFound are Boolean?, so each can be true, false or null.
        /// A null value does not equal false in a comparison such as == false.
        /// </summary>
        public Boolean? Done
        {
            get;
            set;
        }
        public Int32? ErrorCodeNumber
        {
            get;
            set;
        }
        /// <summary>
        /// Max Length = -1.
        /// </summary>
        [JsonIgnore]
        public const Int32 ERRORMESSAGE_MAXLENGTH = -1;
        public String ErrorMessage
        {
            get;
            set;
        }
        public Boolean? GeneralError
        {
            get;
            set;
        }
        /// <summary>
        /// Max Length = 250.
        /// </summary>
        [JsonIgnore]
        public const Int32 GUID_MAXLENGTH = 250;
        /// <summary>
        /// The GUID is stored as a string, not as System.Guid, so lookups are string comparisons.
        /// Under ordinal comparison, the upper-case and lower-case spellings of the same GUID do
        /// not match.
        /// </summary>
        [Required]
        public String GUID
        {
            get;
            set;
        }
        public Boolean? ReportNotFound
        {
            get;
            set;
        }
        /// <summary>
        /// Max Length = -1.
        /// </summary>
        [JsonIgnore]
        public const Int32 STACKTRACE_MAXLENGTH = -1;
        public String StackTrace
        {
            get;
            set;
        }
        /// <summary>
        /// Max Length = -1.
        /// </summary>
        [JsonIgnore]
        public const Int32 STATUS_MAXLENGTH = -1;
        public String Status
        {
            get;
            set;
        }
        /// <summary>
        /// Max Length = 100.
        /// </summary>
        [JsonIgnore]
        public const Int32 TASKNAME_MAXLENGTH = 100;
        public String TaskName
        {
            get;
            set;
        }
    }
}
