/*
 * Holds one settings record as a SQLite-mapped entity derived from ModelEntity. It carries feature
 * switches as nullable bools, connection and mail details as text, remit-to address text, map and
 * refresh numbers, and many nullable account ids marked [ForeignKey]. JSON conversion goes through
 * Settings_JsonConverter, named on the class, so the JSON shape comes from that converter and not
 * from default reflection over these members. Text limits are published as constants beside the
 * properties, but nothing in this class checks a value against them, so whoever writes a value
 * must enforce them. Most members are plain auto-properties; the Mobile* flags have explicit
 * backing fields, and two of their getters return a fixed value instead of the stored one.
 */
namespace Common.Models.Generated
{
    using Common.Models;
    using Newtonsoft.Json;
    using SQLite;
    using System;

    /// <summary>
    /// The Settings Entity.
    /// </summary>
    [JsonConverter(typeof(Settings_JsonConverter))]
    public class Settings : ModelEntity
    {
        #region Maximum Text Length Definitions
        /// <summary>
        /// Each *_MAXLENGTH constant gives the character limit for the string property with the
        /// matching name, here APIKey at 150: a 150-character key fits and a 151-character key
        /// exceeds it. Because these are const, their values are compiled into every assembly that
        /// uses them, so a change here reaches other assemblies only after they are rebuilt.
        /// JsonIgnore keeps the constant out of attribute-driven serialization.
        /// </summary>
        [JsonIgnore]
        public const int APIKEY_MAXLENGTH = 150;
        /// <summary>
        /// AWSAccessKey is capped at 100 characters, AWSRegion at 50, and AWSSecretKey carries the
        /// -1 value below, so the three AWS text values follow three different limits.
        /// </summary>
        [JsonIgnore]
        public const int AWSACCESSKEY_MAXLENGTH = 100;
        /// <summary>
        /// A region value of up to 50 characters fits. AWSRegion has no [Required] marker, so this
        /// class declares no need for it to be non-null.
        /// </summary>
        [JsonIgnore]
        public const int AWSREGION_MAXLENGTH = 50;
        /// <summary>
        /// This limit is -1 rather than a positive count, as are the limits for EmailPassword,
        /// ReportingServerPassword and ServiceTechWarehouseIds. A check written as length &lt;=
        /// limit would reject every string here, even an empty one of length 0, so code that uses
        /// these constants has to handle a negative value separately before comparing.
        /// </summary>
        [JsonIgnore]
        public const int AWSSECRETKEY_MAXLENGTH = -1;
        /// <summary>
        /// BasedSystemURL is both [Required] and capped at 100 characters, so a valid value is
        /// non-null and at most 100 long. These are two separate rules, and this class applies
        /// neither of them.
        /// </summary>
        [JsonIgnore]
        public const int BASEDSYSTEMURL_MAXLENGTH = 100;
        /// <summary>
        /// The display name and the company name are separate properties with the same
        /// 100-character limit, so any value that fits one also fits the other. Neither property is
        /// [Required].
        /// </summary>
        [JsonIgnore]
        public const int COMPANYDISPLAYNAME_MAXLENGTH = 100;
        [JsonIgnore]
        public const int COMPANYNAME_MAXLENGTH = 100;
        /// <summary>
        /// ContactEmailAddress allows 150 characters, more than FromAddress and ToAddress at 100. A
        /// 120-character address can therefore be stored as the contact address but not as a sender
        /// or recipient.
        /// </summary>
        [JsonIgnore]
        public const int CONTACTEMAILADDRESS_MAXLENGTH = 150;
        /// <summary>
        /// ContactPhoneNumber is free text capped at 30 characters, so spaces, dashes, parentheses
        /// and extension text all count toward the limit.
        /// </summary>
        [JsonIgnore]
        public const int CONTACTPHONENUMBER_MAXLENGTH = 30;
        /// <summary>
        /// ContactWebPage allows 500 characters, while BasedSystemURL and ReportingServerURL allow
        /// 100, so a 300-character address fits here but not in those two.
        /// </summary>
        [JsonIgnore]
        public const int CONTACTWEBPAGE_MAXLENGTH = 500;
        /// <summary>
        /// DefaultLocale is [Required] and capped at 10 characters, so a stored value must be
        /// present and no longer than 10.
        /// </summary>
        [JsonIgnore]
        public const int DEFAULTLOCALE_MAXLENGTH = 10;
        [JsonIgnore]
        public const int DUCTTAPEPORTAL_MAXLENGTH = 100;
        /// <summary>
        /// This is the same -1 limit as AWSSecretKey. EmailPassword also has a byte[] companion,
        /// EmailPasswordBlob, which has no length constant at all.
        /// </summary>
        [JsonIgnore]
        public const int EMAILPASSWORD_MAXLENGTH = -1;
        /// <summary>
        /// EmailPort is a string property, so this limit counts characters of text, not the size of
        /// a port number; the digits "587" use 3 of the 100 characters.
        /// </summary>
        [JsonIgnore]
        public const int EMAILPORT_MAXLENGTH = 100;
        [JsonIgnore]
        public const int EMAILSERVER_MAXLENGTH = 100;
        /// <summary>
        /// EmailSSL is also text and not a bool, so whatever setting it holds is stored as
        /// characters under this 100-character limit.
        /// </summary>
        [JsonIgnore]
        public const int EMAILSSL_MAXLENGTH = 100;
        [JsonIgnore]
        public const int EMAILUSER_MAXLENGTH = 100;
        /// <summary>
        /// FromAddress and FromAlias each allow 100 characters, matching ToAddress at the end of
        /// this list.
        /// </summary>
        [JsonIgnore]
        public const int FROMADDRESS_MAXLENGTH = 100;
        [JsonIgnore]
        public const int FROMALIAS_MAXLENGTH = 100;
        /// <summary>
        /// HostAuth, HostExtra and HostUser each allow 100 characters, while HostUrl just below
        /// allows 500.
        /// </summary>
        [JsonIgnore]
        public const int HOSTAUTH_MAXLENGTH = 100;
        [JsonIgnore]
        public const int HOSTEXTRA_MAXLENGTH = 100;
        /// <summary>
        /// HostUrl allows 500 characters, the same as ContactWebPage and five times the other Host*
        /// text limits.
        /// </summary>
        [JsonIgnore]
        public const int HOSTURL_MAXLENGTH = 500;
        [JsonIgnore]
        public const int HOSTUSER_MAXLENGTH = 100;
        /// <summary>
        /// Integration is a string with a 50-character limit, half the 100 used by most text fields
        /// here.
        /// </summary>
        [JsonIgnore]
        public const int INTEGRATION_MAXLENGTH = 50;
        /// <summary>
        /// LogDetail is stored as text up to 100 characters and not as a number, so any level it
        /// names is compared as a string.
        /// </summary>
        [JsonIgnore]
        public const int LOGDETAIL_MAXLENGTH = 100;
        [JsonIgnore]
        public const int REMITTOADDRESS1_MAXLENGTH = 200;
        [JsonIgnore]
        public const int REMITTOADDRESS2_MAXLENGTH = 100;
        [JsonIgnore]
        public const int REMITTOADDRESS3_MAXLENGTH = 100;
        /// <summary>
        /// City and country each allow 50 characters, the same as the postal code, region and
        /// sub-region limits below.
        /// </summary>
        [JsonIgnore]
        public const int REMITTOCITY_MAXLENGTH = 50;
        [JsonIgnore]
        public const int REMITTOCOUNTRY_MAXLENGTH = 50;
        /// <summary>
        /// RemitToName allows 100 characters, twice the city and country limits.
        /// </summary>
        [JsonIgnore]
        public const int REMITTONAME_MAXLENGTH = 100;
        [JsonIgnore]
        public const int REMITTOPOSTALCODE_MAXLENGTH = 50;
        [JsonIgnore]
        public const int REMITTOREGION_MAXLENGTH = 50;
        [JsonIgnore]
        public const int REMITTOSUBREGION_MAXLENGTH = 50;
        /// <summary>
        /// ReportAuthToken is [Required] and capped at 100 characters, so a token longer than 100
        /// does not fit even though it is mandatory.
        /// </summary>
        [JsonIgnore]
        public const int REPORTAUTHTOKEN_MAXLENGTH = 100;
        /// <summary>
        /// Each report header color string is capped at 7 characters. This constant covers the
        /// screen background; the three that follow cover the printer background and both font
        /// colors.
        /// </summary>
        [JsonIgnore]
        public const int REPORTHEADERBACKGROUNDCOLOR_MAXLENGTH = 7;
        /// <summary>
        /// The printer variant has the same 7-character limit as the screen background above, so
        /// both are held to the same length.
        /// </summary>
        [JsonIgnore]
        public const int REPORTHEADERBACKGROUNDCOLORPRINTER_MAXLENGTH = 7;
        [JsonIgnore]
        public const int REPORTHEADERFONTCOLOR_MAXLENGTH = 7;
        [JsonIgnore]
        public const int REPORTHEADERFONTCOLORPRINTER_MAXLENGTH = 7;
        /// <summary>
        /// This is the third secret-like field with the -1 limit, paired with
        /// ReportingServerUserName below at 100.
        /// </summary>
        [JsonIgnore]
        public const int REPORTINGSERVERPASSWORD_MAXLENGTH = -1;
        /// <summary>
        /// ReportingServerURL allows 100 characters, far less than the 500 allowed for HostUrl and
        /// ContactWebPage.
        /// </summary>
        [JsonIgnore]
        public const int REPORTINGSERVERURL_MAXLENGTH = 100;
        [JsonIgnore]
        public const int REPORTINGSERVERUSERNAME_MAXLENGTH = 100;
        /// <summary>
        /// S3BucketName allows up to 100 characters, and this class applies no other rule to the
        /// string.
        /// </summary>
        [JsonIgnore]
        public const int S3BUCKETNAME_MAXLENGTH = 100;
        [JsonIgnore]
        public const int SERVICEPROCDN_MAXLENGTH = 100;
        /// <summary>
        /// ServiceTechWarehouseIds is a single string property with the same -1 limit as the secret
        /// fields, unlike the positive limits on every other text field here.
        /// </summary>
        [JsonIgnore]
        public const int SERVICETECHWAREHOUSEIDS_MAXLENGTH = -1;
        /// <summary>
        /// At 520, SKey has the largest positive limit in this list; the property has no other
        /// attribute.
        /// </summary>
        [JsonIgnore]
        public const int SKEY_MAXLENGTH = 520;
        /// <summary>
        /// ToAddress, like FromAddress, allows 100 characters.
        /// </summary>
        [JsonIgnore]
        public const int TOADDRESS_MAXLENGTH = 100;
        #endregion

        #region Properties
        /// <summary>
        /// The unique id for this record.
        /// </summary>
        [PrimaryKey]
        public override int Id { get; set; }

        /// <summary>
        /// The date and time the record was created.
        /// </summary>
        public override DateTime CreatedDateTime { get; set; }

        /// <summary>
        /// The id of the user that created the record.
        /// </summary>
        public override int CreatedUserId { get; set; }

        /// <summary>
        /// The last date and time the record was updated.
        /// </summary>
        public override DateTime LastUpdatedDateTime { get; set; }

        /// <summary>
        /// The id of last user that updated the record.
        /// </summary>
        public override int LastUpdatedUserId { get; set; }

        /// <summary>
        /// The date and time the record was deleted.
        /// </summary>
        public override DateTime? DeletedDateTime { get; set; }

        /// <summary>
        /// The flag determining if the record has been deleted.
        /// </summary>
        public override bool IsDeleted { get; set; }

        /// <summary>
        /// AdminEnabled
        /// </summary>
        public bool? AdminEnabled { get; set; }

        /// <summary>
        /// APIKey
        /// </summary>
        public string APIKey { get; set; }

        /// <summary>
        /// AWSAccessKey
        /// </summary>
        public string AWSAccessKey { get; set; }

        /// <summary>
        /// AWSRegion
        /// </summary>
        public string AWSRegion { get; set; }

        /// <summary>
        /// AWSSecretKey
        /// </summary>
        public string AWSSecretKey { get; set; }

        /// <summary>
        /// BasedSystemURL
        /// </summary>
        [Required]
        public string BasedSystemURL { get; set; }

        /// <summary>
        /// BinTransfer
        /// </summary>
        public bool? BinTransfer { get; set; }

        /// <summary>
        /// CallEnabled
        /// </summary>
        public bool? CallEnabled { get; set; }

        /// <summary>
        /// CashAccount
        /// </summary>
        public int? CashAccount { get; set; }

        /// <summary>
        /// CompanyDisplayName
        /// </summary>
        public string CompanyDisplayName { get; set; }

        /// <summary>
        /// CompanyLogo
        /// </summary>
        [ForeignKey]
        public int? CompanyLogoId { get; set; }

        /// <summary>
        /// CompanyName
        /// </summary>
        public string CompanyName { get; set; }

        /// <summary>
        /// ContactEmailAddress
        /// </summary>
        public string ContactEmailAddress { get; set; }

        /// <summary>
        /// ContactPhoneNumber
        /// </summary>
        public string ContactPhoneNumber { get; set; }

        /// <summary>
        /// ContactWebPage
        /// </summary>
        public string ContactWebPage { get; set; }

        /// <summary>
        /// ContractEnabled
        /// </summary>
        public bool? ContractEnabled { get; set; }

        /// <summary>
        /// Culture
        /// </summary>
        [ForeignKey]
        public int? CultureId { get; set; }

        /// <summary>
        /// CustomerEnabled
        /// </summary>
        public bool? CustomerEnabled { get; set; }

        /// <summary>
        /// CustomerLocationDateFormat
        /// </summary>
        [ForeignKey]
        public int? DateFormatId { get; set; }

        /// <summary>
        /// DefaultLocale
        /// </summary>
        [Required]
        public string DefaultLocale { get; set; }

        /// <summary>
        /// DivisionAndRegionEnabled
        /// </summary>
        public bool? DivisionAndRegionEnabled { get; set; }

        /// <summary>
        /// DuctTapePortal
        /// </summary>
        public string DuctTapePortal { get; set; }

        /// <summary>
        /// EmailPassword
        /// </summary>
        public string EmailPassword { get; set; }

        /// <summary>
        /// EmailPasswordBlob
        /// </summary>
        public byte[] EmailPasswordBlob { get; set; }

        /// <summary>
        /// EmailPort
        /// </summary>
        public string EmailPort { get; set; }

        /// <summary>
        /// EmailServer
        /// </summary>
        public string EmailServer { get; set; }

        /// <summary>
        /// EmailSSL
        /// </summary>
        public string EmailSSL { get; set; }

        /// <summary>
        /// EmailUser
        /// </summary>
        public string EmailUser { get; set; }

        /// <summary>
        /// FinancialEnabled
        /// </summary>
        public bool? FinancialEnabled { get; set; }

        /// <summary>
        /// FromAddress
        /// </summary>
        public string FromAddress { get; set; }

        /// <summary>
        /// FromAlias
        /// </summary>
        public string FromAlias { get; set; }

        /// <summary>
        /// GenericRefreshInterval
        /// </summary>
        [Required]
        public int? GenericRefreshInterval { get; set; }

        /// <summary>
        /// HostAuth
        /// </summary>
        public string HostAuth { get; set; }

        /// <summary>
        /// HostExtra
        /// </summary>
        public string HostExtra { get; set; }

        /// <summary>
        /// HostUrl
        /// </summary>
        public string HostUrl { get; set; }

        /// <summary>
        /// HostUser
        /// </summary>
        public string HostUser { get; set; }

        /// <summary>
        /// InspectionEnabled
        /// </summary>
        public bool? InspectionEnabled { get; set; }

        /// <summary>
        /// Integration
        /// </summary>
        public string Integration { get; set; }

        /// <summary>
        /// InventoryCostBasis
        /// </summary>
        [ForeignKey]
        public int? InventoryCostBasisId { get; set; }

        /// <summary>
        /// InventoryEnabled
        /// </summary>
        public bool? InventoryEnabled { get; set; }

        /// <summary>
        /// Latitude
        /// </summary>
        [Required]
        public double? Latitude { get; set; }

        /// <summary>
        /// LogDetail
        /// </summary>
        public string LogDetail { get; set; }

        /// <summary>
        /// Longitude
        /// </summary>
        [Required]
        public double? Longitude { get; set; }

        /// <summary>
        /// MaintenanceEnabled
        /// </summary>
        public bool? MaintenanceEnabled { get; set; }

        /// <summary>
        /// MaximumRowsToAdd
        /// </summary>
        public int? MaximumRowsToAdd { get; set; }

        /// <summary>
        /// MinimumSearchPrefix
        /// </summary>
        public int? MinimumSearchPrefix { get; set; }

        /// <summary>
        /// The setter below writes this backing field, but the MobileAlertEnabled getter returns
        /// false instead of reading it.
        /// </summary>
        private bool? _MobileAlertEnabled;
        /// <summary>
        /// MobileAlertEnabled
        /// </summary>
        public bool? MobileAlertEnabled
        {
            // Returns false whatever was assigned. Setting true or null and then reading gives
            // false, and this property never yields null, while the plain Mobile* flags read null
            // until they are set. Any code that reads through the property sees false.
            get
            {
                return false;
            }

            set
            {
                // The assigned value only lands in the backing field, so assigning has no effect
                // on what the getter above returns.
                _MobileAlertEnabled = value;
            }
        }


        /// <summary>
        /// This field is both written and returned, so the property behaves like an auto-property:
        /// it is null until assigned and then holds exactly the assigned value.
        /// </summary>
        private bool? _MobileAppointmentsEnabled;
        /// <summary>
        /// MobileAppointmentsEnabled
        /// </summary>
        public bool? MobileAppointmentsEnabled
        {
            // Returns the stored value unchanged, so writing true and reading back gives true, in
            // contrast with MobileAlertEnabled.
            get
            {
                return _MobileAppointmentsEnabled;
            }

            set
            {
                _MobileAppointmentsEnabled = value;
            }
        }


        /// <summary>
        /// Neither accessor converts the value, so a null assigned here reads back as null, and
        /// callers must treat it as distinct from false.
        /// </summary>
        private bool? _MobileContactsEnabled;
        /// <summary>
        /// MobileContactsEnabled
        /// </summary>
        public bool? MobileContactsEnabled
        {
            get
            {
                return _MobileContactsEnabled;
            }

            set
            {
                _MobileContactsEnabled = value;
            }
        }


        /// <summary>
        /// bool? has three states, and this store-and-return pair keeps all of them: true, false
        /// and null.
        /// </summary>
        private bool? _MobileCreateNewWorkOrder;
        /// <summary>
        /// MobileCreateNewWorkOrder
        /// </summary>
        public bool? MobileCreateNewWorkOrder
        {
            get
            {
                return _MobileCreateNewWorkOrder;
            }

            set
            {
                _MobileCreateNewWorkOrder = value;
            }
        }


        /// <summary>
        /// Same pass-through pattern as MobileAppointmentsEnabled; the field is private, so the
        /// property is the only way to reach the value from outside.
        /// </summary>
        private bool? _MobileEquipmentEnabled;
        /// <summary>
        /// MobileEquipmentEnabled
        /// </summary>
        public bool? MobileEquipmentEnabled
        {
            get
            {
                return _MobileEquipmentEnabled;
            }

            set
            {
                _MobileEquipmentEnabled = value;
            }
        }


        private bool? _MobileInspectionEnabled;
        /// <summary>
        /// MobileInspectionEnabled
        /// </summary>
        public bool? MobileInspectionEnabled
        {
            get
            {
                return _MobileInspectionEnabled;
            }

            set
            {
                _MobileInspectionEnabled = value;
            }
        }


        private bool? _MobileInventoryEnabled;
        /// <summary>
        /// MobileInventoryEnabled
        /// </summary>
        public bool? MobileInventoryEnabled
        {
            get
            {
                return _MobileInventoryEnabled;
            }

            set
            {
                _MobileInventoryEnabled = value;
            }
        }


        private bool? _MobileLaborEnabled;
        /// <summary>
        /// MobileLaborEnabled
        /// </summary>
        public bool? MobileLaborEnabled
        {
            get
            {
                return _MobileLaborEnabled;
            }

            set
            {
                _MobileLaborEnabled = value;
            }
        }


        private bool? _MobileMeterReadingsEnabled;
        /// <summary>
        /// MobileMeterReadingsEnabled
        /// </summary>
        public bool? MobileMeterReadingsEnabled
        {
            get
            {
                return _MobileMeterReadingsEnabled;
            }

            set
            {
                _MobileMeterReadingsEnabled = value;
            }
        }


        /// <summary>
        /// The setter below writes this backing field, but, as with MobileAlertEnabled, the getter
        /// returns false instead of reading it.
        /// </summary>
        private bool? _MobileOperationsEnabled;
        /// <summary>
        /// MobileOperationsEnabled
        /// </summary>
        public bool? MobileOperationsEnabled
        {
            // Always returns false, so this flag cannot read as true or null, whatever a caller or
            // a loaded record assigned.
            get
            {
                return false;
            }

            set
            {
                // The assignment is stored but stays invisible through the getter above: after
                // MobileOperationsEnabled = true, a read still gives false.
                _MobileOperationsEnabled = value;
            }
        }


        /// <summary>
        /// MobileOrdersEnabled is a separate member from the OrderEnabled auto-property further
        /// down; setting one does not change the other.
        /// </summary>
        private bool? _MobileOrdersEnabled;
        /// <summary>
        /// MobileOrdersEnabled
        /// </summary>
        public bool? MobileOrdersEnabled
        {
            get
            {
                return _MobileOrdersEnabled;
            }

            set
            {
                _MobileOrdersEnabled = value;
            }
        }


        /// <summary>
        /// MobilePunchClockEnabled is independent of the MobilePunchClockRoundingInterval
        /// auto-property that follows, and nothing here makes the interval depend on this flag
        /// being true.
        /// </summary>
        private bool? _MobilePunchClockEnabled;
        /// <summary>
        /// MobilePunchClockEnabled
        /// </summary>
        public bool? MobilePunchClockEnabled
        {
            get
            {
                return _MobilePunchClockEnabled;
            }

            set
            {
                _MobilePunchClockEnabled = value;
            }
        }


        /// <summary>
        /// MobilePunchClockRoundingInterval
        /// </summary>
        public int? MobilePunchClockRoundingInterval { get; set; }

        /// <summary>
        /// MobileRefreshInterval
        /// </summary>
        public int? MobileRefreshInterval { get; set; }

        /// <summary>
        /// Another plain pass-through flag, returning the stored value or null when it has not been
        /// assigned.
        /// </summary>
        private bool? _MobileRepairItemsEnabled;
        /// <summary>
        /// MobileRepairItemsEnabled
        /// </summary>
        public bool? MobileRepairItemsEnabled
        {
            get
            {
                return _MobileRepairItemsEnabled;
            }

            set
            {
                _MobileRepairItemsEnabled = value;
            }
        }


        private bool? _MobileSegmentsEnabled;
        /// <summary>
        /// MobileSegmentsEnabled
        /// </summary>
        public bool? MobileSegmentsEnabled
        {
            get
            {
                return _MobileSegmentsEnabled;
            }

            set
            {
                _MobileSegmentsEnabled = value;
            }
        }


        private bool? _MobileSummaryEnabled;
        /// <summary>
        /// MobileSummaryEnabled
        /// </summary>
        public bool? MobileSummaryEnabled
        {
            get
            {
                return _MobileSummaryEnabled;
            }

            set
            {
                _MobileSummaryEnabled = value;
            }
        }


        /// <summary>
        /// MobileTasksEnabled is the last of the field-backed Mobile* flags; the members after it
        /// go back to auto-properties.
        /// </summary>
        private bool? _MobileTasksEnabled;
        /// <summary>
        /// MobileTasksEnabled
        /// </summary>
        public bool? MobileTasksEnabled
        {
            get
            {
                return _MobileTasksEnabled;
            }

            set
            {
                _MobileTasksEnabled = value;
            }
        }


        /// <summary>
        /// MobileTechGPSLocationInterval
        /// </summary>
        [Required]
        public int? MobileTechGPSLocationInterval { get; set; }

        /// <summary>
        /// OrderEnabled
        /// </summary>
        public bool? OrderEnabled { get; set; }

        /// <summary>
        /// OrderLocationId
        /// </summary>
        [ForeignKey]
        public int? OrderLocationId { get; set; }

        /// <summary>
        /// qUnitEnabled
        /// </summary>
        public bool? qUnitEnabled { get; set; }

        /// <summary>
        /// QuoteEnabled
        /// </summary>
        public bool? QuoteEnabled { get; set; }

        /// <summary>
        /// RemitToAddress1
        /// </summary>
        public string RemitToAddress1 { get; set; }

        /// <summary>
        /// RemitToAddress2
        /// </summary>
        public string RemitToAddress2 { get; set; }

        /// <summary>
        /// RemitToAddress3
        /// </summary>
        public string RemitToAddress3 { get; set; }

        /// <summary>
        /// RemitToCity
        /// </summary>
        public string RemitToCity { get; set; }

        /// <summary>
        /// RemitToCountry
        /// </summary>
        public string RemitToCountry { get; set; }

        /// <summary>
        /// RemitToName
        /// </summary>
        public string RemitToName { get; set; }

        /// <summary>
        /// RemitToPostalCode
        /// </summary>
        public string RemitToPostalCode { get; set; }

        /// <summary>
        /// RemitToRegion
        /// </summary>
        public string RemitToRegion { get; set; }

        /// <summary>
        /// RemitToSubRegion
        /// </summary>
        public string RemitToSubRegion { get; set; }

        /// <summary>
        /// ReportAuthToken
        /// </summary>
        [Required]
        public string ReportAuthToken { get; set; }

        /// <summary>
        /// ReportHeaderBackgroundColor
        /// </summary>
        public string ReportHeaderBackgroundColor { get; set; }

        /// <summary>
        /// ReportHeaderBackgroundColorPrinter
        /// </summary>
        public string ReportHeaderBackgroundColorPrinter { get; set; }

        /// <summary>
        /// ReportHeaderFontColor
        /// </summary>
        public string ReportHeaderFontColor { get; set; }

        /// <summary>
        /// ReportHeaderFontColorPrinter
        /// </summary>
        public string ReportHeaderFontColorPrinter { get; set; }

        /// <summary>
        /// ReportingServerPassword
        /// </summary>
        public string ReportingServerPassword { get; set; }

        /// <summary>
        /// ReportingServerURL
        /// </summary>
        public string ReportingServerURL { get; set; }

        /// <summary>
        /// ReportingServerUserName
        /// </summary>
        public string ReportingServerUserName { get; set; }

        /// <summary>
        /// ReportLogo
        /// </summary>
        [ForeignKey]
        public int? ReportLogoId { get; set; }

        /// <summary>
        /// RMACOGSAccount
        /// </summary>
        [ForeignKey]
        public int? RMACOGSAccountId { get; set; }

        /// <summary>
        /// RMAEnabled
        /// </summary>
        public bool? RMAEnabled { get; set; }

        /// <summary>
        /// RMASalesAccount
        /// </summary>
        [ForeignKey]
        public int? RMASalesAccountId { get; set; }

        /// <summary>
        /// RMAScrapAccount
        /// </summary>
        [ForeignKey]
        public int? RMAScrapAccountId { get; set; }

        /// <summary>
        /// RMASrvLaborAccount
        /// </summary>
        [ForeignKey]
        public int? RMASrvLaborAccountId { get; set; }

        /// <summary>
        /// RMASrvOffsetAccount
        /// </summary>
        [ForeignKey]
        public int? RMASrvOffsetAccountId { get; set; }

        /// <summary>
        /// RMASrvRevAccount
        /// </summary>
        [ForeignKey]
        public int? RMASrvRevAccountId { get; set; }

        /// <summary>
        /// S3BucketName
        /// </summary>
        public string S3BucketName { get; set; }

        /// <summary>
        /// ScheduleEnabled
        /// </summary>
        public bool? ScheduleEnabled { get; set; }

        /// <summary>
        /// ScheduleOnePointOEnabled
        /// </summary>
        public bool? ScheduleOnePointOEnabled { get; set; }

        /// <summary>
        /// SchedulerLatitude
        /// </summary>
        [Required]
        public double? SchedulerLatitude { get; set; }

        /// <summary>
        /// SchedulerLongitude
        /// </summary>
        [Required]
        public double? SchedulerLongitude { get; set; }

        /// <summary>
        /// SchedulerRefreshInterval
        /// </summary>
        public int? SchedulerRefreshInterval { get; set; }

        /// <summary>
        /// SchedulerZoom
        /// </summary>
        [Required]
        public int? SchedulerZoom { get; set; }

        /// <summary>
        /// SCInstallmentTask
        /// </summary>
        public int? SCInstallmentTask { get; set; }

        /// <summary>
        /// SCNewContractTask
        /// </summary>
        public int? SCNewContractTask { get; set; }

        /// <summary>
        /// SCRenewContractTask
        /// </summary>
        public int? SCRenewContractTask { get; set; }

        /// <summary>
        /// ServiceProCDN
        /// </summary>
        public string ServiceProCDN { get; set; }

        /// <summary>
        /// ServiceTechWarehouseIds
        /// </summary>
        public string ServiceTechWarehouseIds { get; set; }

        /// <summary>
        /// showDebugWarningsAndErrors
        /// </summary>
        public bool? showDebugWarningsAndErrors { get; set; }

        /// <summary>
        /// SKey
        /// </summary>
        public string SKey { get; set; }

        /// <summary>
        /// SMCreditThresholdWarningPercent
        /// </summary>
        [Required]
        public double? SMCreditThresholdWarningPercent { get; set; }

        /// <summary>
        /// SMPriceMethod1
        /// </summary>
        public int? SMPriceMethod1 { get; set; }

        /// <summary>
        /// SMPriceMethod2
        /// </summary>
        public int? SMPriceMethod2 { get; set; }

        /// <summary>
        /// SMPriceMethod3
        /// </summary>
        public int? SMPriceMethod3 { get; set; }

        /// <summary>
        /// SMPriceMethod4
        /// </summary>
        public int? SMPriceMethod4 { get; set; }

        /// <summary>
        /// SPCOGSAccount
        /// </summary>
        [ForeignKey]
        public int? SPCOGSAccountId { get; set; }

        /// <summary>
        /// SPSalesAccount
        /// </summary>
        [ForeignKey]
        public int? SPSalesAccountId { get; set; }

        /// <summary>
        /// SPSoftAllocation
        /// </summary>
        [Required]
        public bool? SPSoftAllocation { get; set; }

        /// <summary>
        /// SPSrvLaborAccount
        /// </summary>
        [ForeignKey]
        public int? SPSrvLaborAccountId { get; set; }

        /// <summary>
        /// SPSrvOffsetAccount
        /// </summary>
        [ForeignKey]
        public int? SPSrvOffsetAccountId { get; set; }

        /// <summary>
        /// SPSrvRevAccount
        /// </summary>
        [ForeignKey]
        public int? SPSrvRevAccountId { get; set; }

        /// <summary>
        /// STARAccount
        /// </summary>
        [ForeignKey]
        public int? STARAccountId { get; set; }

        /// <summary>
        /// STARCashAccount
        /// </summary>
        [ForeignKey]
        public int? STARCashAccountId { get; set; }

        /// <summary>
        /// STARFreightAccount
        /// </summary>
        [ForeignKey]
        public int? STARFreightAccountId { get; set; }

        /// <summary>
        /// STARMiscChargeAccount
        /// </summary>
        [ForeignKey]
        public int? STARMiscChargeAccountId { get; set; }

        /// <summary>
        /// STInvAssetAccount
        /// </summary>
        [ForeignKey]
        public int? STInvAssetAccountId { get; set; }

        /// <summary>
        /// SupressCFSuperscript
        /// </summary>
        public bool? SupressCFSuperscript { get; set; }

        /// <summary>
        /// ToAddress
        /// </summary>
        public string ToAddress { get; set; }

        /// <summary>
        /// TokenDurationInHours
        /// </summary>
        [Required]
        public int? TokenDurationInHours { get; set; }

        /// <summary>
        /// WebSessionTimeout
        /// </summary>
        public int? WebSessionTimeout { get; set; }

        /// <summary>
        /// WOCOGSAccount
        /// </summary>
        [ForeignKey]
        public int? WOCOGSAccountId { get; set; }

        /// <summary>
        /// WOScrapAccount
        /// </summary>
        [ForeignKey]
        public int? WOScrapAccountId { get; set; }

        /// <summary>
        /// WOSrvLaborAccount
        /// </summary>
        [ForeignKey]
        public int? WOSrvLaborAccountId { get; set; }

        /// <summary>
        /// WOSrvOffsetAccount
        /// </summary>
        [ForeignKey]
        public int? WOSrvOffsetAccountId { get; set; }

        /// <summary>
        /// WOSrvRecAccount
        /// </summary>
        [ForeignKey]
        public int? WOSrvRecAccountId { get; set; }

        /// <summary>
        /// WOVarAccount
        /// </summary>
        [ForeignKey]
        public int? WOVarAccountId { get; set; }

        /// <summary>
        /// WOWIPAccount
        /// </summary>
        [ForeignKey]
        public int? WOWIPAccountId { get; set; }
        #endregion
    }
}
