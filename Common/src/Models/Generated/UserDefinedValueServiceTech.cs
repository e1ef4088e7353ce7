/*
 * Records one user-defined field value for a service technician. It pairs a text Value and
 * optional list-entry and signature keys with a required field-definition key and record key.
 * SQLite persists it with the ModelEntity audit columns, and the named converter handles JSON.
 */
using Newtonsoft.Json;
using SQLite;
using System;

namespace Common.Models.Generated
{
	[JsonConverter(typeof(UserDefinedValueServiceTech_JsonConverter))]
	public partial class UserDefinedValueServiceTech : ModelEntity
	{
		[JsonIgnore]
		public const int VALUE_MAXLENGTH = -1;

		[PrimaryKey]
		public override int Id { get; set; }

		public override DateTime CreatedDateTime { get; set; }

		public override int CreatedUserId { get; set; }

		public override DateTime LastUpdatedDateTime { get; set; }

		public override int LastUpdatedUserId { get; set; }

		public override DateTime? DeletedDateTime { get; set; }

		public override bool IsDeleted { get; set; }

		[Required]
		[ForeignKey]
		public int? RecordId { get; set; }

		[ForeignKey]
		public int? SignatureId { get; set; }

		[Required]
		[ForeignKey]
		public int? UserDefinedFieldId { get; set; }

		[ForeignKey]
		public int? UserDefinedListValueId { get; set; }

		public string Value { get; set; }
	
		/// <summary>
		/// Held in memory only, because SQLite neither stores nor loads it. None of the key
		/// properties in this class is named for it.
		/// </summary>
		[Ignore]
		public ServiceTech ServiceTech { get; set; }

		[Ignore]
		public Signature Signature { get; set; }

		[Ignore]
		public UserDefinedField UserDefinedField { get; set; }

		[Ignore]
		public UserDefinedListValue UserDefinedListValue { get; set; }
	}
}
