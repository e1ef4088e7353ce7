/*
 * One log message with its timestamp, stored in SQLite where AutoIncrement lets the database
 * assign Id on insert; it implements the interfaces directly instead of deriving from ModelEntity.
 */
using Newtonsoft.Json;
using System;

namespace Common.Models {
	public class SystemLog : ISQLiteModel, Pelravel.Common.Models.IIdentifiableObject {
		#region Properties
		[SQLite.PrimaryKey, SQLite.AutoIncrement]
		public int Id { get; set; }
		public DateTime CreatedDateTime { get; set; }
		public int CreatedUserId { get; set; }
		public DateTime LastUpdatedDateTime { get; set; }
		public int LastUpdatedUserId { get; set; }
		public DateTime? DeletedDateTime { get; set; }
		public bool IsDeleted { get; set; }
		public string Message { get; set; }
		public DateTime TimeStamp { get; set; }
		#endregion Properties
	}
}
