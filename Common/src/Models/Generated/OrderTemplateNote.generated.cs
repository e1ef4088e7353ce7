/*
 * Stores a note on an order template: its text, a required note type, an optional attachment id,
 * and related objects that callers can attach.
 */
using System;
using Common.Models;

namespace Common.Models.Generated
{
	[Newtonsoft.Json.JsonConverter(typeof(OrderTemplateNote_JsonConverter))]
	public class OrderTemplateNote : ModelEntity
	{
		#region const

		[Newtonsoft.Json.JsonIgnore] public const int CONTENTS_MAXLENGTH = -1;

		#endregion

		#region SQLite.PrimaryKey

		[SQLite.PrimaryKey]
		public override int Id { get; set; }

		#endregion

		#region ModelEntity (override)

		public override DateTime CreatedDateTime { get; set; }
		public override int CreatedUserId { get; set; }
		public override DateTime LastUpdatedDateTime { get; set; }
		public override int LastUpdatedUserId { get; set; }
		public override DateTime? DeletedDateTime { get; set; }
		public override bool IsDeleted { get; set; }

		#endregion

		#region ForeignKey

		[ForeignKey] public int? AttachmentId { get; set; }
		/// <summary>
		/// It sits in the ForeignKey region but has no ForeignKey attribute. Only the attributes,
		/// not the region, change how a property is treated, so it maps as an ordinary text column.
		/// </summary>
		[Required] public string Contents { get; set; }
		[Required][ForeignKey] public int? NoteTypeId { get; set; }
		[Required][ForeignKey] public int? OrderTemplateId { get; set; }
		public byte? VistaSMCo { get; set; }

		#endregion // ForeignKey

		#region Properties

		#endregion // Properties

		#region SQLite.Ignore

		[SQLite.Ignore] public Attachment Attachment { get; set; }
		/// <summary>
		/// This class has no employee id, so this object is set only by code that assigns it
		/// directly, and it is never persisted.
		/// </summary>
		[SQLite.Ignore] public Employee Employee { get; set; }
		[SQLite.Ignore] public NoteType NoteType { get; set; }

		#endregion // SQLite.Ignore
	} // OrderTemplateNote
} // Common.Models.Generated
