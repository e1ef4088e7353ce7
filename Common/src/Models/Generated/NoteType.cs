/*
 * Code-table entity for SQLite that adds two Required flags, IsPortalNote and IsRichText, plus a
 * related OrderTemplateNote collection.
 */
using SQLite;
using System;
using System.Collections.Generic;

namespace Common.Models.Generated
{
	[Newtonsoft.Json.JsonConverter(typeof(NoteType_JsonConverter))]
	public class NoteType : Code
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
		// (from IsPortalNote)
		[Required]
		public bool? IsPortalNote { get; set; }
		// (from IsRichText)
		[Required]
		public bool? IsRichText { get; set; }
		// (from Id)
		// Relationships
		//  (NoteType to OrderTemplateNote)
		//   Included as a Table
		[Ignore]
		public IEnumerable<OrderTemplateNote> OrderTemplateNote { get; set; }
		/// <summary>
		/// The OrderTemplateNote collection is marked Ignore, so sqlite-net keeps it out of the
		/// table. It stays null after construction until other code assigns it.
		/// </summary>
		public NoteType()
		{
		}
	}
}
