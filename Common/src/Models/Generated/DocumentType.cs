/*
 * Defines a document type with a required code number, value and sort order and an optional
 * comment, stored by SQLite-net and serialized through its own converter. Its Attachment
 * collection is ignored by storage and must be assigned separately.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using SQLite;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
	[JsonConverter(typeof(DocumentType_JsonConverter))]
	public class DocumentType : ModelEntity
	{
		[PrimaryKey]
		public override Int32 Id { get; set; }
		public override DateTime CreatedDateTime { get; set; }
		public override Int32 CreatedUserId { get; set; }
		public override DateTime LastUpdatedDateTime { get; set; }
		public override Int32 LastUpdatedUserId { get; set; }
		public override DateTime? DeletedDateTime { get; set; }
		public override Boolean IsDeleted { get; set; }
		[Ignore]
		public IEnumerable<Attachment> Attachment { get; set; }
	    [JsonIgnore ]
		public const Int32 CODENUMBER_MAXLENGTH = 50;
		[Required]
		public String CodeNumber { get; set; }
	    [JsonIgnore ]
		public const Int32 COMMENTS_MAXLENGTH = 250;
		public String Comments { get; set; }
		/// <summary>
		/// SortOrder is Int32? under [Required], so validation rejects a row that never had an
		/// order set, while 0 is accepted.
		/// </summary>
		[Required]
		public Int32? SortOrder { get; set; }
	    [JsonIgnore ]
		public const Int32 VALUE_MAXLENGTH = 250;
		/// <summary>
		/// Value is required and limited to 250 characters; the limit is only declared, not
		/// checked.
		/// </summary>
		[Required]
		public String Value { get; set; }
	}
}
