namespace Common.Constants
{
	/// <summary>
	/// Table names of the generated models (each table is named after its class), for SQL written
	/// by hand.
	/// </summary>
	public static class ModelTableNames
	{
		public const string OrderSegment = "OrderSegment";
		public const string InspectionResult = "InspectionResult";
		public const string OrderLine = "OrderLine";
		public const string Inspection = "Inspection";
		public const string InvalidInspectionPostAttempt = "InvalidInspectionPostAttempt";
		public const string OrderLineStatus = "OrderLineStatus";
		public const string OrderSegmentStatus = "OrderSegmentStatus";
		public const string ServiceTech = "ServiceTech";
		public const string Equipment = "Equipment";
		public const string RepairItem = "RepairItem";
	}
}
