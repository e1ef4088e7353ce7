/*
 * Event data carrying a picker's display strings and selected index, both set once at
 * construction.
 */
using Common.Models.Generated;
using System.Collections.Generic;

namespace Forms
{
	public class PickerItemsChangedArgs
		: System.EventArgs
	{
		public List<string> Items { get; protected set; }

		public int SelectedIndex { get; protected set; }

		public PickerItemsChangedArgs(List<string> items, int selectedIndex)
		{
			Items = items;
			SelectedIndex = selectedIndex;
		}
	}
}
