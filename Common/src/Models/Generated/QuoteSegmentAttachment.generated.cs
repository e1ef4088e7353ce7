/*
 * Ties one attachment to one quote segment through two required ids, so the quote, line and
 * segment levels each have their own link table.
 */
using System;
using Common.Models;

namespace Common.Models.Generated
{
	[Newtonsoft.Json.JsonConverter(typeof(QuoteSegmentAttachment_JsonConverter))]
	public class QuoteSegmentAttachment : ModelEntity
	{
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

		/// <summary>
		/// The row stores only these two ids. The attachment's own data is reached through the
		/// Attachment object below, once that has been loaded.
		/// </summary>
		[Required][ForeignKey] public int? AttachmentId { get; set; }
		[Required][ForeignKey] public int? QuoteSegmentId { get; set; }

		#endregion // ForeignKey

		#region Properties

		#endregion // Properties

		#region SQLite.Ignore

		[SQLite.Ignore] public Attachment Attachment { get; set; }

		#endregion // SQLite.Ignore
	} // QuoteSegmentAttachment
} // Common.Models.Generated
