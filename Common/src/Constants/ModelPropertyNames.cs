/*
 * Holds model column names as compile-time string constants, each value spelled exactly like its
 * constant's name.
 */
namespace Common.Constants
{
	/// <summary>
	/// Column names of the generated models, for SQL written by hand.
	/// </summary>
	public static class ModelPropertyNames
	{
		/// <summary>
		/// Being const, each value is copied into every calling assembly at build time, so renaming
		/// a column means rebuilding those assemblies.
		/// </summary>
		public const string Id = "Id";
		public const string InspectionId = "InspectionId";
		public const string OrderId = "OrderId";
		public const string OrderSegmentId = "OrderSegmentId";
		public const string CompletedDateTime = "CompletedDateTime";
		public const string InspectionResultId = "InspectionResultId";
		public const string IsChecklist = "IsChecklist";
		public const string IsDeleted = "IsDeleted";
		public const string LineType = "LineType";
		public const string ResultId = "ResultId";
		public const string IsChecklistInspectionRequired = "IsChecklistInspectionRequired";
		public const string RepairItemId = "RepairItemId";
	}
}
