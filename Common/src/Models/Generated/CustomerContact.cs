/*
 * Defines a contact row belonging to a customer, stored by SQLite-net and serialized through its
 * own Newtonsoft converter. Required text and flags use [Required], so validation rejects null; an
 * empty string is also rejected by default. Optional fields such as Email, Title and ShipToId may
 * be null. The related collections and the Customer and ShipTo objects are ignored by SQLite-net
 * and must be assigned separately.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using SQLite;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
	[JsonConverter(typeof(CustomerContact_JsonConverter))]
	public class CustomerContact : ModelEntity
	{
		[PrimaryKey]
		public override Int32 Id { get; set; }
		public override DateTime CreatedDateTime { get; set; }
		public override Int32 CreatedUserId { get; set; }
		public override DateTime LastUpdatedDateTime { get; set; }
		public override Int32 LastUpdatedUserId { get; set; }
		public override DateTime? DeletedDateTime { get; set; }
		public override Boolean IsDeleted { get; set; }
		/// <summary>
		/// These five collections are never filled by SQLite-net, so they are null after a read.
		/// </summary>
		[Ignore]
		public IEnumerable<Call> Call { get; set; }
		[Ignore]
		public IEnumerable<ContactInfo> ContactInfo { get; set; }
		[Ignore]
		public IEnumerable<Contract> Contract { get; set; }
		[Ignore]
		public IEnumerable<CustomerContactAttachment> CustomerContactAttachment { get; set; }
		/// <summary>
		/// CustomerId is required, so every contact must point at a customer before it passes
		/// validation.
		/// </summary>
		[Required]
		[ForeignKey]
		public Int32? CustomerId { get; set; }
	    [JsonIgnore ]
		public const Int32 EMAIL_MAXLENGTH = 250;
		public String Email { get; set; }
	    [JsonIgnore ]
		public const Int32 EXT_MAXLENGTH = 5;
		public String Ext { get; set; }
	    [JsonIgnore ]
		public const Int32 FIRSTNAME_MAXLENGTH = 50;
		[Required]
		public String FirstName { get; set; }
		/// <summary>
		/// IsDefault must be non-null, but nothing here limits how many contacts of one customer
		/// have it set to true.
		/// </summary>
		[Required]
		public Boolean? IsDefault { get; set; }
	    [JsonIgnore ]
		public const Int32 LASTNAME_MAXLENGTH = 50;
		[Required]
		public String LastName { get; set; }
	    [JsonIgnore ]
		public const Int32 LOCATION_MAXLENGTH = 250;
		public String Location { get; set; }
	    /// <summary>
	    /// Notes uses -1 rather than a positive limit, unlike the other text fields.
	    /// </summary>
	    [JsonIgnore ]
		public const Int32 NOTES_MAXLENGTH = -1;
		public String Notes { get; set; }
		[Ignore]
		public IEnumerable<Order> Order { get; set; }
	    [JsonIgnore ]
		public const Int32 PHONE_MAXLENGTH = 30;
		[Required]
		public String Phone { get; set; }
		[Required]
		public Boolean? ReceiveTechTrackerEmail { get; set; }
		[Required]
		public Boolean? ReceiveTechTrackerText { get; set; }
		/// <summary>
		/// ShipToId is optional; a null value means the contact has no ship-to link.
		/// </summary>
		[ForeignKey]
		public Int32? ShipToId { get; set; }
	    [JsonIgnore ]
		public const Int32 SMSNUMBER_MAXLENGTH = 30;
		public String SMSNumber { get; set; }
	    [JsonIgnore ]
		public const Int32 TITLE_MAXLENGTH = 100;
		public String Title { get; set; }
	    [JsonIgnore ]
		public const Int32 VISTACONTACTKEY_MAXLENGTH = 50;
		public String VistaContactKey { get; set; }
		public Byte? VistaSMCo { get; set; }
		[Ignore]
		public Customer Customer { get; set; }
		[Ignore]
		public ShipTo ShipTo { get; set; }
	}
}
