/*
 * SQLite row that stores one timestamp under a Name, with an auto-incremented Id and audit fields.
 */
using SQLite;
using System;

namespace Common.Models
{
	public class LastSyncTime : ISQLiteModel
	{
		[PrimaryKey, AutoIncrement]
		public int Id { get; set; }
		public DateTime CreatedDateTime { get; set; }
		public int CreatedUserId { get; set; }
		public DateTime LastUpdatedDateTime { get; set; }
		public int LastUpdatedUserId { get; set; }
		public DateTime? DeletedDateTime { get; set; }
		public bool IsDeleted { get; set; }

		public string Name { get; set; }

		/// <summary>
		/// Time is a plain DateTime, and its kind or time zone is not fixed here.
		/// </summary>
		public DateTime Time { get; set; }
	}
}
