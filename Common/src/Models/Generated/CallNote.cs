/*
 * Holds one note row, stored in SQLite under a caller-supplied primary key and read or written as
 * JSON through CallNote_JsonConverter. The required CallLineId and NoteTypeId, plus the optional
 * AttachmentId, are the persisted links; the matching navigation objects, including CreatedUser
 * for CreatedUserId, are SQLite.Ignore and must be filled by other code.
 */
using Newtonsoft.Json;
using System;

namespace Common.Models.Generated {
	[Newtonsoft.Json.JsonConverter(typeof(CallNote_JsonConverter))]
	public class CallNote : ModelEntity {
		#region Properties
		/// <summary>
		/// OrderId carries no ForeignKey attribute, unlike the other id links in this class.
		/// </summary>
		public Nullable<int> OrderId { get; set; }
		[SQLite.PrimaryKey]
		public override int Id { get; set; }
		public override DateTime CreatedDateTime { get; set; }
		public override int CreatedUserId { get; set; }
		public override DateTime LastUpdatedDateTime { get; set; }
		public override int LastUpdatedUserId { get; set; }
		public override DateTime? DeletedDateTime { get; set; }
		public override bool IsDeleted { get; set; }
		[ForeignKey]
		public Nullable<int> AttachmentId { get; set; }
		[Required, ForeignKey]
		public Nullable<int> CallLineId { get; set; }
		[Required]
		public String Contents { get; set; }
		[Required, ForeignKey]
		public Nullable<int> NoteTypeId { get; set; }
		[SQLite.Ignore]
		public Common.Models.Generated.Attachment Attachment { get; set; }
		[SQLite.Ignore]
		public Common.Models.Generated.CallLine CallLine { get; set; }
		[SQLite.Ignore]
		public Common.Models.Generated.Employee CreatedUser { get; set; }
		[SQLite.Ignore]
		public Common.Models.Generated.NoteType NoteType { get; set; }
		#endregion
		#region Member Constants
		[JsonIgnore]
		public const int CONTENTS_MAXLENGTH = -1;
		#endregion
	}
}
