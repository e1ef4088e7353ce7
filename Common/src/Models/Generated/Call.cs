using System;
using System.Collections.Generic;
using SQLite;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
    /// <summary>
    /// Company Table Call.
    /// </summary>
    [JsonConverter(typeof(Call_JsonConverter))]
    public class Call : ModelEntity
    {
        
        #region Class Variable Definitions
        
        /// <summary>
        /// The maximum length of the Address1 field.
        /// </summary>
        [JsonIgnore]
        public const int ADDRESS1_MAXLENGTH = 200;
        
        /// <summary>
        /// The maximum length of the Address2 field.
        /// </summary>
        [JsonIgnore]
        public const int ADDRESS2_MAXLENGTH = 100;
        
        /// <summary>
        /// The maximum length of the Address3 field.
        /// </summary>
        [JsonIgnore]
        public const int ADDRESS3_MAXLENGTH = 100;
        
        /// <summary>
        /// The maximum length of the CallNumber field.
        /// </summary>
        [JsonIgnore]
        public const int CALLNUMBER_MAXLENGTH = 150;
        
        /// <summary>
        /// The maximum length of the City field.
        /// </summary>
        [JsonIgnore]
        public const int CITY_MAXLENGTH = 150;
        
        /// <summary>
        /// The maximum length of the Country field.
        /// </summary>
        [JsonIgnore]
        public const int COUNTRY_MAXLENGTH = 150;
        
        /// <summary>
        /// The maximum length of the CustomerPO field.
        /// </summary>
        [JsonIgnore]
        public const int CUSTOMERPO_MAXLENGTH = 150;
        
        /// <summary>
        /// The maximum length of the Email field.
        /// </summary>
        [JsonIgnore]
        public const int EMAIL_MAXLENGTH = 1000;
        
        /// <summary>
        /// The maximum length of the Ext field.
        /// </summary>
        [JsonIgnore]
        public const int EXT_MAXLENGTH = 10;
        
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
        /// The maximum length of the OwningGroup field.
        /// </summary>
        [JsonIgnore]
        public const int OWNINGGROUP_MAXLENGTH = 150;
        
        /// <summary>
        /// The maximum length of the Phone field.
        /// </summary>
        [JsonIgnore]
        public const int PHONE_MAXLENGTH = 150;
        
        /// <summary>
        /// The maximum length of the PostalCode field.
        /// </summary>
        [JsonIgnore]
        public const int POSTALCODE_MAXLENGTH = 150;
        
        /// <summary>
        /// The maximum length of the Region field.
        /// </summary>
        [JsonIgnore]
        public const int REGION_MAXLENGTH = 150;
        
        /// <summary>
        /// The maximum length of the SubRegion field.
        /// </summary>
        [JsonIgnore]
        public const int SUBREGION_MAXLENGTH = 150;
        
        #endregion // end of Class Variable Definitions
        
        #region Database Properties
        
        /// <summary>
        /// Gets or Sets Id for the Call.
        /// </summary>
        [PrimaryKey]
        public override int Id
        {
            // The Id is the SQLite primary key, so two rows with the same Id cannot both be
            // stored; each row keeps its own value.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CreatedDateTime for the Call.
        /// </summary>
        public override DateTime CreatedDateTime
        {
            // The audit fields are overrides of ModelEntity members, so code that only holds a
            // ModelEntity still reads and writes these values for a Call.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CreatedUserId for the Call.
        /// </summary>
        public override Int32 CreatedUserId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets LastUpdatedDateTime for the Call.
        /// </summary>
        public override DateTime LastUpdatedDateTime
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets LastUpdatedUserId for the Call.
        /// </summary>
        public override Int32 LastUpdatedUserId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets DeletedDateTime for the Call.
        /// </summary>
        public override DateTime? DeletedDateTime
        {
            // A null DeletedDateTime means no deletion time is recorded; IsDeleted is a separate
            // column, and nothing in this class keeps the two in step.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets IsDeleted for the Call.
        /// </summary>
        public override bool IsDeleted
        {
            // IsDeleted marks the row as deleted without removing it, so queries over calls need
            // to filter on it themselves.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets Address1 for the Call.
        /// </summary>
        public string Address1
        {
            // Address1 may hold up to ADDRESS1_MAXLENGTH (200) characters, while Address2 and
            // Address3 allow only 100; the class itself enforces none of these limits.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets Address2 for the Call.
        /// </summary>
        public string Address2
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets Address3 for the Call.
        /// </summary>
        public string Address3
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets AssignedDateTime for the Call.
        /// </summary>
        [Required]
        public DateTime? AssignedDateTime
        {
            // The property is nullable even though it is marked Required, so a new Call holds null
            // here until it is filled in; the Required mark does not change that.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets AssignedToId for the Call.
        /// </summary>
        [Required]
        [ForeignKey]
        public Int32? AssignedToId
        {
            // AssignedToId holds the key of the Employee that the ignored AssignedTo property can
            // carry; setting one does not update the other.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CallAttachment for the Call.
        /// </summary>
        [Ignore]
        public IEnumerable<CallAttachment> CallAttachment
        {
            // Marked Ignore, so SQLite stores no column for this collection; child attachments
            // live in their own table and point back through CallAttachment.CallId.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CallLine for the Call.
        /// </summary>
        [Ignore]
        public IEnumerable<CallLine> CallLine
        {
            // Also ignored by SQLite; call lines are stored in their own table and linked back
            // through CallLine.CallId, so this collection is empty unless filled in code.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CallNumber for the Call.
        /// </summary>
        [Required]
        public string CallNumber
        {
            // CallNumber is required and limited to CALLNUMBER_MAXLENGTH (150) characters.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CallPriorityId for the Call.
        /// </summary>
        [ForeignKey]
        public Int32? CallPriorityId
        {
            // CallPriorityId is not Required, so a call may have no priority, and the ignored
            // CallPriority property then stays null.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CallRegionId for the Call.
        /// </summary>
        [Required]
        [ForeignKey]
        public Int32? CallRegionId
        {
            // CallRegionId is required but nullable; the related object is exposed as CallRegion,
            // typed Region, not a property named after the key.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CallResolutionId for the Call.
        /// </summary>
        [ForeignKey]
        public Int32? CallResolutionId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CallStatusId for the Call.
        /// </summary>
        [ForeignKey]
        public Int32? CallStatusId
        {
            // No ignored navigation property for CallStatus is declared in this class, so only the
            // key is available here.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CallTypeId for the Call.
        /// </summary>
        [ForeignKey]
        public Int32? CallTypeId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets City for the Call.
        /// </summary>
        public string City
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets ClosedDateTime for the Call.
        /// </summary>
        public DateTime? ClosedDateTime
        {
            // ClosedDateTime stays null while the call is open.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets Country for the Call.
        /// </summary>
        public string Country
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CreatedOriginId for the Call.
        /// </summary>
        [ForeignKey]
        public Int32? CreatedOriginId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CustomerContactId for the Call.
        /// </summary>
        [ForeignKey]
        public Int32? CustomerContactId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CustomerId for the Call.
        /// </summary>
        [Required]
        [ForeignKey]
        public Int32? CustomerId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CustomerPO for the Call.
        /// </summary>
        public string CustomerPO
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets DivisionId for the Call.
        /// </summary>
        [ForeignKey]
        public Int32? DivisionId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets Email for the Call.
        /// </summary>
        public string Email
        {
            // Email allows up to EMAIL_MAXLENGTH (1000) characters, far more than the other text
            // fields here.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets Exclude for the Call.
        /// </summary>
        [Required]
        public Boolean? Exclude
        {
            // Exclude and Finalized are required flags stored as nullable booleans, so null, false
            // and true are three distinct stored states.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets Ext for the Call.
        /// </summary>
        public string Ext
        {
            // Ext is limited to EXT_MAXLENGTH (10) characters.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets ExternalId for the Call.
        /// </summary>
        [ForeignKey]
        public string ExternalId
        {
            // ExternalId is a string key, unlike the integer foreign keys, and is limited to
            // EXTERNALID_MAXLENGTH (100) characters.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets ExternalNumber for the Call.
        /// </summary>
        public string ExternalNumber
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets Finalized for the Call.
        /// </summary>
        [Required]
        public Boolean? Finalized
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets LastIntegratedDateTime for the Call.
        /// </summary>
        public DateTime? LastIntegratedDateTime
        {
            // LastIntegratedDateTime is nullable, so null means the record has no recorded
            // integration time.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets OwningGroup for the Call.
        /// </summary>
        public string OwningGroup
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets PaymentId for the Call.
        /// </summary>
        [ForeignKey]
        public Int32? PaymentId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets Phone for the Call.
        /// </summary>
        public string Phone
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets PostalCode for the Call.
        /// </summary>
        public string PostalCode
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets ReasonId for the Call.
        /// </summary>
        [ForeignKey]
        public Int32? ReasonId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets Region for the Call.
        /// </summary>
        public string Region
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets RelatedOrderId for the Call.
        /// </summary>
        [ForeignKey]
        public Int32? RelatedOrderId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets RelatedQuoteId for the Call.
        /// </summary>
        [ForeignKey]
        public Int32? RelatedQuoteId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets RelatedRMAId for the Call.
        /// </summary>
        [ForeignKey]
        public Int32? RelatedRMAId
        {
            // No ignored navigation property is declared for RelatedRMAId or RelatedQuoteId, so
            // only the key values are available here.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets SiteId for the Call.
        /// </summary>
        [Required]
        [ForeignKey]
        public Int32? SiteId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets SubRegion for the Call.
        /// </summary>
        public string SubRegion
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets WaitingForId for the Call.
        /// </summary>
        [ForeignKey]
        public Int32? WaitingForId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets AssignedTo for the Call.
        /// </summary>
        [Ignore]
        public Employee AssignedTo
        {
            // The navigation properties from here on are ignored by SQLite and are not loaded with
            // the row; they hold objects only when code sets them.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CallPriority for the Call.
        /// </summary>
        [Ignore]
        public CallPriority CallPriority
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CallRegion for the Call.
        /// </summary>
        [Ignore]
        public Region CallRegion
        {
            // CallRegion is typed Region, which is distinct from the string Region property
            // holding address text.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CallResolution for the Call.
        /// </summary>
        [Ignore]
        public CallResolution CallResolution
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CallType for the Call.
        /// </summary>
        [Ignore]
        public CallType CallType
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CreatedOrigin for the Call.
        /// </summary>
        [Ignore]
        public CreatedOrigin CreatedOrigin
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets Customer for the Call.
        /// </summary>
        [Ignore]
        public Customer Customer
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets CustomerContact for the Call.
        /// </summary>
        [Ignore]
        public CustomerContact CustomerContact
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets Division for the Call.
        /// </summary>
        [Ignore]
        public Division Division
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets Payment for the Call.
        /// </summary>
        [Ignore]
        public Payment Payment
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets Reason for the Call.
        /// </summary>
        [Ignore]
        public Reason Reason
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets RelatedOrder for the Call.
        /// </summary>
        [Ignore]
        public Order RelatedOrder
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets Site for the Call.
        /// </summary>
        [Ignore]
        public Site Site
        {
            get;
            set;
        }
        
        #endregion // end of Database Properties
    }
}
