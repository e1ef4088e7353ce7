namespace Common.Models.Generated
{
    using System;
    using System.Collections.Generic;
    using SQLite;
    using Newtonsoft.Json;

    /// <summary>
    /// The ShipTo Entity.
    /// </summary>
    [JsonConverter(typeof(ShipTo_JsonConverter))]
    public class ShipTo : ModelEntity
    {
        #region Maximum Text Length Definitions
        /// <summary>
        /// As in Settings, these constants are static and never serialized. Each gives the most
        /// characters the matching ShipTo string may hold; for example, a 51-character City is one
        /// over CITY_MAXLENGTH. ADDRESS1 allows 200 characters, while ADDRESS2 and ADDRESS3 allow
        /// 100 each.
        /// </summary>
        [JsonIgnore]
        public const int ADDRESS1_MAXLENGTH = 200;
        [JsonIgnore]
        public const int ADDRESS2_MAXLENGTH = 100;
        [JsonIgnore]
        public const int ADDRESS3_MAXLENGTH = 100;
        [JsonIgnore]
        public const int ATTENTION_MAXLENGTH = 250;
        [JsonIgnore]
        public const int CITY_MAXLENGTH = 50;
        [JsonIgnore]
        public const int COUNTRY_MAXLENGTH = 50;
        [JsonIgnore]
        public const int EMAIL_MAXLENGTH = 250;
        /// <summary>
        /// An extension is limited to 5 characters. "12345" fits, but "123456" is one over.
        /// </summary>
        [JsonIgnore]
        public const int EXT_MAXLENGTH = 5;
        /// <summary>
        /// ExternalId is a string marked as a foreign key, so it is matched by text, not by number,
        /// and may hold up to 100 characters. ExternalNumber is a separate field with a
        /// 250-character limit.
        /// </summary>
        [JsonIgnore]
        public const int EXTERNALID_MAXLENGTH = 100;
        [JsonIgnore]
        public const int EXTERNALNUMBER_MAXLENGTH = 250;
        [JsonIgnore]
        public const int FAX_MAXLENGTH = 20;
        /// <summary>
        /// NOTES_MAXLENGTH is -1 rather than a count. A check written as "length &lt;= limit" would
        /// fail for any non-empty Notes value, so a negative limit must be handled separately.
        /// </summary>
        [JsonIgnore]
        public const int NOTES_MAXLENGTH = -1;
        [JsonIgnore]
        public const int PHONE_MAXLENGTH = 30;
        [JsonIgnore]
        public const int POSTALCODE_MAXLENGTH = 50;
        [JsonIgnore]
        public const int REGION_MAXLENGTH = 50;
        [JsonIgnore]
        public const int SHIPTONAME_MAXLENGTH = 250;
        /// <summary>
        /// ShipToNumber is marked Required and may hold up to 250 characters. Null and empty values
        /// need to be handled before saving against this limit.
        /// </summary>
        [JsonIgnore]
        public const int SHIPTONUMBER_MAXLENGTH = 250;
        [JsonIgnore]
        public const int SUBREGION_MAXLENGTH = 50;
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
        /// Address1
        /// </summary>
        public string Address1 { get; set; }

        /// <summary>
        /// Address2
        /// </summary>
        public string Address2 { get; set; }

        /// <summary>
        /// Address3
        /// </summary>
        public string Address3 { get; set; }

        /// <summary>
        /// Attention
        /// </summary>
        public string Attention { get; set; }

        /// <summary>
        /// City
        /// </summary>
        public string City { get; set; }

        /// <summary>
        /// Confidence
        /// </summary>
        public int? Confidence { get; set; }

        /// <summary>
        /// Contract
        /// </summary>
        [Ignore]
        public IEnumerable<Contract> Contract { get; set; }

        /// <summary>
        /// Country
        /// </summary>
        public string Country { get; set; }

        /// <summary>
        /// CustomerContact
        /// </summary>
        [Ignore]
        public IEnumerable<CustomerContact> CustomerContact { get; set; }

        /// <summary>
        /// Customer
        /// </summary>
        [Required]
        [ForeignKey]
        public int? CustomerId { get; set; }

        /// <summary>
        /// DefaultOnCustomers
        /// </summary>
        [Ignore]
        public IEnumerable<Customer> DefaultOnCustomer { get; set; }

        /// <summary>
        /// DefaultSalesRep
        /// </summary>
        [ForeignKey]
        public int? DefaultSalespersonId { get; set; }

        /// <summary>
        /// DefaultWarehouse
        /// </summary>
        [Required]
        [ForeignKey]
        public int? DefaultWarehouseId { get; set; }

        /// <summary>
        /// Email
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Ext
        /// </summary>
        public string Ext { get; set; }

        /// <summary>
        /// ExternalId
        /// </summary>
        [ForeignKey]
        public string ExternalId { get; set; }

        /// <summary>
        /// ExternalNumber
        /// </summary>
        public string ExternalNumber { get; set; }

        /// <summary>
        /// Fax
        /// </summary>
        public string Fax { get; set; }

        /// <summary>
        /// GeocodedDateTime
        /// </summary>
        public DateTime? GeocodedDateTime { get; set; }

        /// <summary>
        /// GeolocationConfirmed
        /// </summary>
        [Required]
        public bool? GeolocationConfirmed { get; set; }

        /// <summary>
        /// GeolocationSource
        /// </summary>
        [ForeignKey]
        public int? GeolocationSourceId { get; set; }

        /// <summary>
        /// Language
        /// </summary>
        [ForeignKey]
        public int? LanguageId { get; set; }

        /// <summary>
        /// LastIntegratedDateTime
        /// </summary>
        public DateTime? LastIntegratedDateTime { get; set; }

        /// <summary>
        /// Latitude
        /// </summary>
        public double? Latitude { get; set; }

        /// <summary>
        /// Longitude
        /// </summary>
        public double? Longitude { get; set; }

        /// <summary>
        /// Notes
        /// </summary>
        public string Notes { get; set; }

        /// <summary>
        /// Phone
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// PostalCode
        /// </summary>
        public string PostalCode { get; set; }

        /// <summary>
        /// Region
        /// </summary>
        public string Region { get; set; }

        /// <summary>
        /// ShipToName
        /// </summary>
        public string ShipToName { get; set; }

        /// <summary>
        /// ShipToNumber
        /// </summary>
        [Required]
        public string ShipToNumber { get; set; }

        /// <summary>
        /// ShipToRegion
        /// </summary>
        [Required]
        [ForeignKey]
        public int? ShipToRegionId { get; set; }

        /// <summary>
        /// ShipToTaxCode
        /// </summary>
        [Ignore]
        public IEnumerable<ShipToTaxCode> ShipToTaxCode { get; set; }

        /// <summary>
        /// ShipVia
        /// </summary>
        [Required]
        [ForeignKey]
        public int? ShipViaId { get; set; }

        /// <summary>
        /// Site
        /// </summary>
        [Ignore]
        public IEnumerable<Site> Site { get; set; }

        /// <summary>
        /// SubRegion
        /// </summary>
        public string SubRegion { get; set; }

        /// <summary>
        /// TaxSchedule
        /// </summary>
        [ForeignKey]
        public int? TaxScheduleId { get; set; }

        /// <summary>
        /// TimeZone
        /// </summary>
        [ForeignKey]
        public int? TimeZoneId { get; set; }

        /// <summary>
        /// VistaSMCo
        /// </summary>
        public byte? VistaSMCo { get; set; }

        /// <summary>
        /// Customer
        /// </summary>
        [Ignore]
        public Customer Customer { get; set; }

        /// <summary>
        /// DefaultWarehouse
        /// </summary>
        [Ignore]
        public Warehouse DefaultWarehouse { get; set; }

        /// <summary>
        /// GeolocationSource
        /// </summary>
        [Ignore]
        public GeolocationSource GeolocationSource { get; set; }

        /// <summary>
        /// ShipToRegion
        /// </summary>
        [Ignore]
        public Region ShipToRegion { get; set; }

        /// <summary>
        /// ShipVia
        /// </summary>
        [Ignore]
        public ShipVia ShipVia { get; set; }
        #endregion
    }
}
