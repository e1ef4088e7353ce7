/*
 * Code-table entity for SQLite whose only added column is the nullable byte VistaSMCo, which,
 * unlike many fields in these models, has no Required attribute.
 */
using SQLite;
using System;

namespace Common.Models.Generated
{
	/// <summary>
	/// Serialization goes through a type-specific converter rather than Newtonsoft's default
	/// handling.
	/// </summary>
	[Newtonsoft.Json.JsonConverter(typeof(Modifier_JsonConverter))]
	public class Modifier : Code
	{
		// Columns
		[PrimaryKey]
		public override int Id { get; set; }
		public override System.DateTime CreatedDateTime { get; set; }
		public override int CreatedUserId { get; set; }
		public override System.DateTime LastUpdatedDateTime { get; set; }
		public override int LastUpdatedUserId { get; set; }
		public override System.DateTime? DeletedDateTime { get; set; }
		public override bool IsDeleted { get; set; }
		// (from VistaSMCo)
		public byte? VistaSMCo { get; set; }
		public Modifier()
		{
		}
	}
}
