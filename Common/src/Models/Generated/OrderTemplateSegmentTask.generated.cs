/*
 * Describes a task on an order template segment. It has the same shape as the order segment task
 * but lacks the completion date, completion flag and completer id, so it carries the task's name,
 * number, sort key and optional repair item with no progress state. It is stored through
 * sqlite-net and serialized with its own Json.NET converter.
 */
using System;
using Common.Models;

namespace Common.Models.Generated
{
	[Newtonsoft.Json.JsonConverter(typeof(OrderTemplateSegmentTask_JsonConverter))]
	public class OrderTemplateSegmentTask : ModelEntity
	{
		#region const

		[Newtonsoft.Json.JsonIgnore] public const int DESCRIPTION_MAXLENGTH = -1;
		[Newtonsoft.Json.JsonIgnore] public const int NOTES_MAXLENGTH = -1;
		/// <summary>
		/// Its value equals TASKNAME_MAXLENGTH on OrderSegmentTask, but the two are separate
		/// constants, so changing one does not change the other.
		/// </summary>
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

		[ForeignKey] public int? IntegrationId { get; set; }
		[Required][ForeignKey] public int? OrderTemplateSegmentId { get; set; }
		[ForeignKey] public int? RepairItemId { get; set; }

		#endregion // ForeignKey

		#region Properties

		public string Description { get; set; }
		public string Notes { get; set; }
		public string TaskName { get; set; }
		/// <summary>
		/// TaskNumber and TaskSort are both nullable integers with no check between them. Nothing
		/// here requires them to be unique or contiguous within a segment.
		/// </summary>
		[Required] public int? TaskNumber { get; set; }
		[Required] public int? TaskSort { get; set; }
		public byte? VistaSMCo { get; set; }

		#endregion // Properties

		#region SQLite.Ignore

		[SQLite.Ignore] public RepairItem RepairItem { get; set; }

		#endregion // SQLite.Ignore
	} // OrderTemplateSegmentTask
} // Common.Models.Generated
