/*
 * Declares a Code subtype whose only members are the primary-key and base-class overrides, stored
 * by SQLite-net under Id and serialized by its own Newtonsoft converter.
 */
using System;
using System.ComponentModel.DataAnnotations;
using SQLite;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
	[JsonConverter(typeof(CustomerType_JsonConverter))]
	public class CustomerType : Code
	{
		[PrimaryKey]
		public override Int32 Id { get; set; }
		public override DateTime CreatedDateTime { get; set; }
		public override Int32 CreatedUserId { get; set; }
		public override DateTime LastUpdatedDateTime { get; set; }
		public override Int32 LastUpdatedUserId { get; set; }
		public override DateTime? DeletedDateTime { get; set; }
		public override Boolean IsDeleted { get; set; }
	}
}
