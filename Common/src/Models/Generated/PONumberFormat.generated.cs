/*
 * Holds one purchase order number format entry: a code number, a value, an optional description
 * and comments, and a sort order. It has no foreign keys or navigation properties, so each row
 * stands alone.
 */
using System;
using Common.Models;

namespace Common.Models.Generated
{
	[Newtonsoft.Json.JsonConverter(typeof(PONumberFormat_JsonConverter))]
	public class PONumberFormat : ModelEntity
	{
		#region const

		/// <summary>
		/// Each limit matches one string property below by name. The setters do not apply them, so
		/// input such as a 300-character comment is accepted here and must be checked before
		/// storage.
		/// </summary>
		[Newtonsoft.Json.JsonIgnore] public const int CODENUMBER_MAXLENGTH = 50;
		[Newtonsoft.Json.JsonIgnore] public const int COMMENTS_MAXLENGTH = 250;
		[Newtonsoft.Json.JsonIgnore] public const int DESCRIPTION_MAXLENGTH = 250;
		[Newtonsoft.Json.JsonIgnore] public const int VALUE_MAXLENGTH = 250;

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

		#region Properties

		[Required] public string CodeNumber { get; set; }
		public string Comments { get; set; }
		public string Description { get; set; }
		[Required] public int? SortOrder { get; set; }
		[Required] public string Value { get; set; }

		#endregion // Properties
	} // PONumberFormat
} // Common.Models.Generated
