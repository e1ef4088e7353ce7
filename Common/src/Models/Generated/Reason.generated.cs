/*
 * Maps a reason code with a required default duration and an optional default task, linked by id
 * and, in memory, by object.
 */
using System;
using Common.Models;

namespace Common.Models.Generated
{
	[Newtonsoft.Json.JsonConverter(typeof(Reason_JsonConverter))]
	public class Reason : Code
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

		[ForeignKey] public int? DefaultTaskId { get; set; }

		#endregion // ForeignKey

		#region Properties

		[Required] public double? DefaultDuration { get; set; }

		#endregion // Properties

		#region SQLite.Ignore

		/// <summary>
		/// Task here is the model type reachable from these Common.Models namespaces.
		/// System.Threading.Tasks is not imported, so the name does not refer to the framework task
		/// type.
		/// </summary>
		[SQLite.Ignore] public Task DefaultTask { get; set; }

		#endregion // SQLite.Ignore
	} // Reason
} // Common.Models.Generated
