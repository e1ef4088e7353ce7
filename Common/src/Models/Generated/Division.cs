/*
 * Defines a Code subtype for divisions with a required name and number, an optional external id
 * and number, notes, and the last integration time. It is stored by SQLite-net and serialized
 * through its own converter. Its six related collections are ignored by storage and are null until
 * assigned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using SQLite;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
	[JsonConverter(typeof(Division_JsonConverter))]
	public class Division : Code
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
		/// None of these collections is loaded by SQLite-net, so enumerating them without a null
		/// check throws.
		/// </summary>
		[Ignore]
		public IEnumerable<Call> Call { get; set; }
		[Ignore]
		public IEnumerable<Contract> Contract { get; set; }
		[Ignore]
		public IEnumerable<Customer> Customer { get; set; }
	    [JsonIgnore ]
		public const Int32 DIVISIONNAME_MAXLENGTH = 250;
		[Required]
		public String DivisionName { get; set; }
	    [JsonIgnore ]
		public const Int32 DIVISIONNUMBER_MAXLENGTH = 50;
		[Required]
		public String DivisionNumber { get; set; }
		[Ignore]
		public IEnumerable<Employee> Employee { get; set; }
	    [JsonIgnore ]
		public const Int32 EXTERNALID_MAXLENGTH = 100;
		/// <summary>
		/// ExternalId is a foreign key of type string, limited to 100 characters.
		/// </summary>
		[ForeignKey]
		public String ExternalId { get; set; }
	    [JsonIgnore ]
		public const Int32 EXTERNALNUMBER_MAXLENGTH = 250;
		public String ExternalNumber { get; set; }
		public DateTime? LastIntegratedDateTime { get; set; }
	    /// <summary>
	    /// Notes here is limited to 250, unlike the -1 used for Notes in Customer and
	    /// CustomerContact.
	    /// </summary>
	    [JsonIgnore ]
		public const Int32 NOTES_MAXLENGTH = 250;
		public String Notes { get; set; }
		[Ignore]
		public IEnumerable<Order> Order { get; set; }
		[Ignore]
		public IEnumerable<ServiceTech> ServiceTech { get; set; }
	}
}
