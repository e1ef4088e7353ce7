/*
 * Describes a supplier as a SQLite row with the ModelEntity audit columns. It holds contact,
 * address, tax and integration fields, along with integer or string keys to related lookup tables.
 * The constants publish text length limits for callers, but neither the properties nor the table
 * mapping in this class enforce them. Properties marked Ignore hold related objects or a
 * purchase-order collection in memory, and SQLite neither saves nor fills them. JSON passes
 * through the named converter.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;
using System;

namespace Common.Models.Generated
{
	[JsonConverter(typeof(Vendor_JsonConverter))]
	public partial class Vendor : ModelEntity
	{
		/// <summary>
		/// Each limit is a compile-time constant that callers read by name. Nothing in this class
		/// truncates or rejects a longer Address1.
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
		public const int CONTACTNAME_MAXLENGTH = 250;
		
		[JsonIgnore]
		public const int COUNTRY_MAXLENGTH = 50;
		
		[JsonIgnore]
		public const int EMAIL_MAXLENGTH = 250;
		
		[JsonIgnore]
		public const int EXT_MAXLENGTH = 5;
		
		[JsonIgnore]
		public const int EXTERNALID_MAXLENGTH = 100;
		
		[JsonIgnore]
		public const int EXTERNALNUMBER_MAXLENGTH = 250;
		
		[JsonIgnore]
		public const int FAX_MAXLENGTH = 20;
		
		[JsonIgnore]
		public const int FEDERALIDNUMBER_MAXLENGTH = 50;
		
		[JsonIgnore]
		public const int NOTES_MAXLENGTH = -1;
		
		[JsonIgnore]
		public const int POSTALCODE_MAXLENGTH = 50;
		
		[JsonIgnore]
		public const int REGION_MAXLENGTH = 50;
		
		[JsonIgnore]
		public const int SORTNAME_MAXLENGTH = 50;
		
		[JsonIgnore]
		public const int SUBREGION_MAXLENGTH = 50;
		
		[JsonIgnore]
		public const int TELEPHONENUMBER_MAXLENGTH = 30;
		
		[JsonIgnore]
		public const int VENDORNAME_MAXLENGTH = 50;
		
		[JsonIgnore]
		public const int VENDORNUMBER_MAXLENGTH = 50;

		[PrimaryKey]
		public override int Id { get; set; }

		public override DateTime CreatedDateTime { get; set; }

		public override int CreatedUserId { get; set; }

		public override DateTime LastUpdatedDateTime { get; set; }

		public override int LastUpdatedUserId { get; set; }

		public override DateTime? DeletedDateTime { get; set; }

		public override bool IsDeleted { get; set; }

		public string Address1 { get; set; }

		public string Address2 { get; set; }

		public string Address3 { get; set; }

		public string Attention { get; set; }

		/// <summary>
		/// As a bool? this holds three states: true, false and null. Null is what a new instance
		/// starts with, even though the property is marked required.
		/// </summary>
		[Required]
		public bool? C1099 { get; set; }

		public string City { get; set; }

		public string ContactName { get; set; }

		public string Country { get; set; }

		public string Email { get; set; }

		public string Ext { get; set; }

		/// <summary>
		/// This key is a string, unlike the int? keys elsewhere in the class, so a missing value is
		/// null rather than 0.
		/// </summary>
		[ForeignKey]
		public string ExternalId { get; set; }

		public string ExternalNumber { get; set; }

		public string Fax { get; set; }

		public string FederalIdNumber { get; set; }

		[ForeignKey]
		public int? FederalIdTypeId { get; set; }

		[ForeignKey]
		public int? FOBId { get; set; }

		[Required]
		public bool? IsActive { get; set; }

		public DateTime? LastIntegratedDateTime { get; set; }

		public double? LeadTime { get; set; }

		[Required]
		public bool? LinkSortName { get; set; }

		public string Notes { get; set; }

		public string PostalCode { get; set; }

		/// <summary>
		/// The collection is not a column, so it stays null until code assigns it. Callers
		/// enumerating it must check for null first.
		/// </summary>
		[Ignore]
		public IEnumerable<PurchaseOrder> PurchaseOrder { get; set; }

		[ForeignKey]
		public int? PurchaseOrderPayTermsId { get; set; }

		public string Region { get; set; }

		[ForeignKey]
		public int? ShipViaId { get; set; }

		/// <summary>
		/// This is a required string, but C# does not stop a null or an empty string from being
		/// stored.
		/// </summary>
		[Required]
		public string SortName { get; set; }

		public string SubRegion { get; set; }

		public string TelephoneNumber { get; set; }

		[ForeignKey]
		public int? TermsId { get; set; }

		[Required]
		public string VendorName { get; set; }

		[Required]
		public string VendorNumber { get; set; }

		[ForeignKey]
		public int? VendorStatusId { get; set; }

		[ForeignKey]
		public int? VendorTypeId { get; set; }
		
		/// <summary>
		/// A byte holds values from 0 through 255, and null covers the unset case. Anything larger
		/// has to be narrowed by a cast or conversion before it is assigned.
		/// </summary>
		public byte? VistaVendorGroup { get; set; }

		/// <summary>
		/// Typed as Employee and ignored by SQLite, so it is only set by code that loads it
		/// explicitly.
		/// </summary>
		[Ignore]
		public Employee LastUpdatedUser { get; set; }

		/// <summary>
		/// This, ShipVia and Terms are not stored. Assigning one does not change its int? key
		/// above, so the object and its key can drift apart unless both are set together.
		/// </summary>
		[Ignore]
		public PurchaseOrderPayTerms PurchaseOrderPayTerms { get; set; }

		[Ignore]
		public ShipVia ShipVia { get; set; }

		[Ignore]
		public Terms Terms { get; set; }
	}
}
