/*
 * Defines the customer row that SQLite-net stores and that Newtonsoft.Json reads and writes
 * through its own converter type. Scalar properties map to table columns, with Id as the primary
 * key. Properties marked [Ignore] hold related objects and collections that SQLite-net neither
 * stores nor fills, so after a plain read they stay null until other code assigns them. Nullable
 * value types paired with [Required] let DataAnnotations validation reject a value that was never
 * set. The *_MAXLENGTH constants state text limits, but nothing in this class checks or truncates
 * against them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using SQLite;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
	/// <summary>
	/// Newtonsoft.Json hands both writing and reading of Customer to the named converter, so the
	/// JSON shape is decided there rather than by these property declarations.
	/// </summary>
	[JsonConverter(typeof(Customer_JsonConverter))]
	public class Customer : ModelEntity
	{
		/// <summary>
		/// These evaluate to "Customer" and "Id"; nameof keeps the strings in step if the class or
		/// property is renamed.
		/// </summary>
		public const string TableName = nameof(Customer);
		public const string IdField = nameof(Id);

		/// <summary>
		/// SQLite-net treats Id as the table's primary key. Id and the fields down to IsDeleted
		/// override base-class members, so code holding the base type reads and writes these same
		/// values.
		/// </summary>
		[PrimaryKey]
		public override Int32 Id { get; set; }
		public override DateTime CreatedDateTime { get; set; }
		public override Int32 CreatedUserId { get; set; }
		public override DateTime LastUpdatedDateTime { get; set; }
		public override Int32 LastUpdatedUserId { get; set; }
		public override DateTime? DeletedDateTime { get; set; }
		public override Boolean IsDeleted { get; set; }
		/// <summary>
		/// [Required] on a Nullable type fails validation only when the value is null. On a plain
		/// DateTime the attribute could never fail, because the default value would count as set.
		/// </summary>
		[Required]
		public DateTime? AccountDate { get; set; }
	    /// <summary>
	    /// The limit constants are compile-time values on the type, not per row. For example,
	    /// Address1 allows 200 characters while Address2 and Address3 allow 100, and the setters
	    /// accept any length.
	    /// </summary>
	    [JsonIgnore ]
		public const Int32 ADDRESS1_MAXLENGTH = 200;
		public String Address1 { get; set; }
	    [JsonIgnore ]
		public const Int32 ADDRESS2_MAXLENGTH = 100;
		public String Address2 { get; set; }
	    [JsonIgnore ]
		public const Int32 ADDRESS3_MAXLENGTH = 100;
		public String Address3 { get; set; }
	    [JsonIgnore ]
		public const Int32 ATTENTION_MAXLENGTH = 250;
		public String Attention { get; set; }
		/// <summary>
		/// Foreign keys are nullable Int32, so an absent link reads as null rather than 0.
		/// </summary>
		[ForeignKey]
		public Int32? BillToId { get; set; }
	    [JsonIgnore ]
		public const Int32 CITY_MAXLENGTH = 50;
		public String City { get; set; }
	    [JsonIgnore ]
		public const Int32 COUNTRY_MAXLENGTH = 50;
		public String Country { get; set; }
		[Required]
		public Double? CreditBalance { get; set; }
		[Required]
		public Boolean? CreditHold { get; set; }
		public Double? CreditLimit { get; set; }
		/// <summary>
		/// Child collections are skipped by SQLite-net and are null after loading unless assigned,
		/// so enumerating them without a null check throws.
		/// </summary>
		[Ignore]
		public IEnumerable<CustomerAttachment> CustomerAttachment { get; set; }
		[Ignore]
		public IEnumerable<CustomerContact> CustomerContact { get; set; }
	    [JsonIgnore ]
		public const Int32 CUSTOMERNAME_MAXLENGTH = 100;
		[Required]
		public String CustomerName { get; set; }
	    [JsonIgnore ]
		public const Int32 CUSTOMERNUMBER_MAXLENGTH = 50;
		public String CustomerNumber { get; set; }
		[Required]
		[ForeignKey]
		public Int32? CustomerTypeId { get; set; }
		public DateTime? DateOfLastSale { get; set; }
		public Double? DiscountPercent { get; set; }
		[ForeignKey]
		public Int32? DivisionId { get; set; }
	    [JsonIgnore ]
		public const Int32 EMAIL_MAXLENGTH = 250;
		public String Email { get; set; }
	    [JsonIgnore ]
		public const Int32 EXEMPTNUMBER_MAXLENGTH = 50;
		public String ExemptNumber { get; set; }
	    [JsonIgnore ]
		public const Int32 EXT_MAXLENGTH = 5;
		public String Ext { get; set; }
	    [JsonIgnore ]
		public const Int32 EXTERNALID_MAXLENGTH = 100;
		/// <summary>
		/// ExternalId is a string marked as a foreign key, unlike the Int32 keys elsewhere, and its
		/// limit is 100 characters.
		/// </summary>
		[ForeignKey]
		public String ExternalId { get; set; }
	    [JsonIgnore ]
		public const Int32 EXTERNALNUMBER_MAXLENGTH = 250;
		public String ExternalNumber { get; set; }
	    [JsonIgnore ]
		public const Int32 FAX_MAXLENGTH = 20;
		public String Fax { get; set; }
		[Required]
		public Boolean? FinanceCharge { get; set; }
		[Required]
		public Boolean? ForcePO { get; set; }
		[Required]
		public Boolean? IsActive { get; set; }
		[Ignore]
		public IEnumerable<JobPhase> JobPhase { get; set; }
		[ForeignKey]
		public Int32? LanguageId { get; set; }
		public DateTime? LastIntegratedDateTime { get; set; }
		[Required]
		public Boolean? LinkSortName { get; set; }
	    /// <summary>
	    /// Notes has -1 instead of a positive limit, so code that applies these constants as upper
	    /// bounds must handle it separately.
	    /// </summary>
	    [JsonIgnore ]
		public const Int32 NOTES_MAXLENGTH = -1;
		public String Notes { get; set; }
		public Double? OpenOrderAmount { get; set; }
		[Required]
		public Boolean? OvertimeAuthorized { get; set; }
		[Ignore]
		public IEnumerable<Payment> Payment { get; set; }
	    [JsonIgnore ]
		public const Int32 PHONE_MAXLENGTH = 30;
		public String Phone { get; set; }
	    [JsonIgnore ]
		public const Int32 POSTALCODE_MAXLENGTH = 50;
		public String PostalCode { get; set; }
		[Required]
		public Double? PTD_Costs { get; set; }
		[Required]
		public Double? PTD_Sales { get; set; }
	    [JsonIgnore ]
		public const Int32 REGION_MAXLENGTH = 50;
		public String Region { get; set; }
		[Ignore]
		public IEnumerable<ShipTo> ShipTo { get; set; }
		[ForeignKey]
		public Int32? ShipToDefaultId { get; set; }
		[ForeignKey]
		public Int32? SiteDefaultId { get; set; }
	    [JsonIgnore ]
		public const Int32 SORTNAME_MAXLENGTH = 100;
		[Required]
		public String SortName { get; set; }
		[Required]
		[ForeignKey]
		public Int32? StatementFrequencyId { get; set; }
	    [JsonIgnore ]
		public const Int32 SUBREGION_MAXLENGTH = 50;
		public String SubRegion { get; set; }
		[Required]
		public Boolean? Taxable { get; set; }
		[Required]
		[ForeignKey]
		public Int32? TermsId { get; set; }
	    [JsonIgnore ]
		public const Int32 TERRITORY_MAXLENGTH = 50;
		public String Territory { get; set; }
		/// <summary>
		/// The Vista* values are Byte?, so each holds 0 to 255 or null, and none of the three
		/// carries [Required].
		/// </summary>
		public Byte? VistaCustGroup { get; set; }
		public Byte? VistaJCCo { get; set; }
		public Byte? VistaSMCo { get; set; }
		[Required]
		public Double? YTD_Costs { get; set; }
		[Required]
		public Double? YTD_Sales { get; set; }
		/// <summary>
		/// Single related objects are ignored by SQLite-net just like the collections. Assigning
		/// one does not change any *Id property, so an object and its key can disagree until code
		/// sets both.
		/// </summary>
		[Ignore]
		public Site BillTo { get; set; }
		[Ignore]
		public CustomerType CustomerType { get; set; }
		[Ignore]
		public Division Division { get; set; }
		[Ignore]
		public ShipTo ShipToDefault { get; set; }
		[Ignore]
		public Site SiteDefault { get; set; }
		[Ignore]
		public StatementFrequency StatementFrequency { get; set; }
		[Ignore]
		public Terms Terms { get; set; }
	}
}
