/*
 * Single-line entry cell whose enabled state, text, focus and border colour all follow the bound
 * view model; text and focus bind two-way, so edits and focus changes flow back to it.
 */
using Pelravel.CustomForms;
using Xamarin.Forms;
using static Xamarin.Forms.VisualElement;

namespace Forms.Views
{
	public class EntityPropertyRequiredEntryCell : CustomPropertyCellBase
	{
		protected PelravelEntry EntryItem;

		public EntityPropertyRequiredEntryCell()
		{
			EntryItem = new PelravelEntry();

			EntryItem.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled");
			EntryItem.SetBinding(Xamarin.Forms.Entry.TextProperty, "Value", BindingMode.TwoWay);
			EntryItem.SetBinding(IsFocusedProperty, "IsFocused", BindingMode.TwoWay);
			EntryItem.SetBinding(PelravelEntry.BorderColorProperty, "BorderColor");

			this.AddChild(this.EntryItem);
		}
	}
}
