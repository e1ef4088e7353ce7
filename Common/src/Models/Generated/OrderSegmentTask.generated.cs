/*
 * Holds one task row belonging to an order segment as a plain property bag, stored through
 * sqlite-net and serialized with Json.NET through the converter named on the class. The audit and
 * soft-delete fields override the ModelEntity base, and the nullable id properties point at
 * related rows. The SQLite.Ignore properties carry loaded related objects that never become
 * columns. No member has logic, so any rule implied by the attributes or constants is applied, if
 * at all, by code outside this class.
 */
using System;
using Common.Models;

namespace Common.Models.Generated
{
	[Newtonsoft.Json.JsonConverter(typeof(OrderSegmentTask_JsonConverter))]
	public class OrderSegmentTask : ModelEntity
	{
		#region const

		/// <summary>
		/// These length limits are compile-time constants only, and the string setters below accept
		/// text of any length, so callers must check against them.
		/// </summary>
		[Newtonsoft.Json.JsonIgnore] public const int DESCRIPTION_MAXLENGTH = -1;
		[Newtonsoft.Json.JsonIgnore] public const int NOTES_MAXLENGTH = -1;
		[Newtonsoft.Json.JsonIgnore] public const int TASKNAME_MAXLENGTH = 100;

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

		[ForeignKey] public int? CompletedById { get; set; }
		[ForeignKey] public int? IntegrationId { get; set; }
		/// <summary>
		/// It is declared nullable despite Required, so a new instance holds null here until it is
		/// assigned.
		/// </summary>
		[Required][ForeignKey] public int? OrderSegmentId { get; set; }
		[ForeignKey] public int? RepairItemId { get; set; }

		#endregion // ForeignKey

		#region Properties

		/// <summary>
		/// IsCompleted, CompletedDateTime and CompletedById are set independently, and nothing here
		/// keeps them in step.
		/// </summary>
		public DateTime? CompletedDateTime { get; set; }
		public string Description { get; set; }
		[Required] public bool? IsCompleted { get; set; }
		public string Notes { get; set; }
		public string TaskName { get; set; }
		[Required] public int? TaskNumber { get; set; }
		[Required] public int? TaskSort { get; set; }
		public byte? VistaSMCo { get; set; }

		#endregion // Properties

		#region SQLite.Ignore

		/// <summary>
		/// No id property in this class is tied to it, so whoever fills it decides which employee
		/// it holds, and it is never stored.
		/// </summary>
		[SQLite.Ignore] public Employee Employee { get; set; }
		[SQLite.Ignore] public OrderSegment OrderSegment { get; set; }
		[SQLite.Ignore] public RepairItem RepairItem { get; set; }

		#endregion // SQLite.Ignore
	} // OrderSegmentTask
} // Common.Models.Generated
