/*
 * Holds a wrapper for a single query result and a SQLite row that links an inspection result to an
 * order line through an auto-incremented Id.
 */
using SQLite;

namespace Common.Models
{
    /// <summary>
    /// Carries a single Result of type TResult.
    /// </summary>
    public class SingleColumnSelector<TResult>
    {
        public TResult Result { get; set; }
    }

    public class OrderLineInspectionResultNotification : ModelEntity
	{
		[PrimaryKey, AutoIncrement]
		public override int Id { get; set; }
		public override System.DateTime CreatedDateTime { get; set; }
		public override int CreatedUserId { get; set; }
		public override System.DateTime LastUpdatedDateTime { get; set; }
		public override int LastUpdatedUserId { get; set; }
		public override System.DateTime? DeletedDateTime { get; set; }
		public override bool IsDeleted { get; set; }

		public int InspectionResultId { get; set; }
		public int OrderLineId { get; set; }
	}
}
