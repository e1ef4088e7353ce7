namespace Common.Enums
{
	/// <summary>
	/// The order of the sections on an order line's detail page.
	/// </summary>
	public enum GroupSortOrder
	{
		Details,
		Checklists,
		Photos,
		SerialNumbers
	}
}
