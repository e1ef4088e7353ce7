/*
 * Code-table entity for SQLite with no fields beyond those Code defines; it only redeclares the
 * primary key and audit properties.
 */
using SQLite;
using System;

namespace Common.Models.Generated
{
	[Newtonsoft.Json.JsonConverter(typeof(Job_JsonConverter))]
	public class Job : Code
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
		/// <summary>
		/// sqlite-net needs a parameterless constructor to create objects when it reads rows.
		/// </summary>
		public Job()
		{
		}
	}
}
