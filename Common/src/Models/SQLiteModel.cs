/*
 * Plain ISQLiteModel implementation without SQLite attributes; DELETED equals the string "DELETED"
 * through nameof.
 */
using System;

namespace Common.Models
{
	public class SQLiteModel : ISQLiteModel
	{
		public int Id { get; set; }
		public DateTime CreatedDateTime { get; set; }
		public int CreatedUserId { get; set; }
		public DateTime LastUpdatedDateTime { get; set; }
		public int LastUpdatedUserId { get; set; }
		public DateTime? DeletedDateTime { get; set; }
		public bool IsDeleted { get; set; }

		public const string DELETED = nameof(DELETED);
	}
}
