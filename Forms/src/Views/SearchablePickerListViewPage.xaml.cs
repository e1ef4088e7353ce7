/*
 * A popup page lists a picker's values as selectable items, filters them by a search term, and
 * writes the first chosen item's index back to the picker. The constructor builds the item list
 * from the picker's source. In single-select mode it hides OK and widens Cancel, and a tap closes
 * the page at once. Both close paths clear IsSelected on the items and unhook the search handler
 * before popping the modal, so no item stays marked after closing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Helpers;
using Pelravel.Common.Visual;
using Pelravel.CustomForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Forms.Views
{	
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SearchablePickerListViewPage : Rg.Plugins.Popup.Pages.PopupPage
	{
		private readonly PelravelPicker _picker;
		public IList<DisplayItem> DisplayItemSource { get; set; }
		public IList<DisplayItem> SelectedItems { get; private set; }
		public bool IsSearchEnabled = true;
		
		public bool IsSingleSelect = true;
		
		public SearchablePickerListViewPage(PelravelPicker picker, bool isSingleSelect = true)
		{
			MobileApp.CurrentApp.IsPickerScreenShowing = true;
			InitializeComponent();
			
			_picker = picker;
			IsSingleSelect = isSingleSelect;
			DisplayItemSource = CreateDisplayItems();
			MyListView.ItemsSource = DisplayItemSource;

			BackgroundColor = (Color) MobileApp.CurrentApp.Resources["DefaultBackgroundColor"];
			
			Title.Text = picker.DialogTitle;
			Title.SetDynamicResource(Label.TextColorProperty, "DefaultTextColor");

			searchBar.Placeholder = LLR.Instance.Search;
			// The search bar shows only when search is enabled, a minimum is set, and there are
			// strictly more items than that minimum; a minimum of 10 with 10 items keeps it
			// hidden.
			searchBar.IsVisible = picker.IsDialogSearchEnabled && picker.MinItemsBeforeDialogSearchEnabled != null && (int) picker.MinItemsBeforeDialogSearchEnabled < DisplayItemSource.Count;
			searchBar.TextChanged += SearchBar_TextChanged;
			
			btnOK.Text = LLR.Instance.Ok;
			btnOK.SetDynamicResource(StyleProperty, "StandardButtonStyle");
			btnOK.IsVisible = !IsSingleSelect;
			
			btnCancel.Text = LLR.Instance.Cancel;
			btnCancel.SetDynamicResource(StyleProperty, "StandardButtonStyle");
			if (IsSingleSelect)
			{
				// Cancel moves to column 0 and spans two columns, so it fills the row while OK is
				// hidden.
				Grid.SetColumn(btnCancel, 0);
				Grid.SetColumnSpan(btnCancel, 2);
			}
		}
		
		private void SearchBar_TextChanged(object sender, TextChangedEventArgs e)
		{
			// A null or whitespace-only text becomes empty here and restores the full list.
			var searchTerm = searchBar.Text?.ToLower().Trim();
			
			if (string.IsNullOrEmpty(searchTerm))
			{
				MyListView.ItemsSource = DisplayItemSource; // set it back to the full source
			}
			else
			{
				// Matching is a case-insensitive substring test on Title or a non-null Subtitle.
				// The filtered list is a new list holding the same item objects, so toggles made
				// while filtering also show in DisplayItemSource.
				MyListView.ItemsSource = DisplayItemSource.ToList()
					                         .FindAll(x => x.Title.ToLower().Contains(searchTerm) || (x.Subtitle?.ToLower().Contains(searchTerm) ?? false)); /* Search */
			}
		}
		
		private async void OnClose(object sender, EventArgs e)
		{
			// Selection is read from the full source rather than the filtered view, so items
			// picked under an earlier search term still count.
			SelectedItems = DisplayItemSource.Where(x => x.IsSelected).ToList();
			HandleSelectedItems(SelectedItems);
			await CleanupPage();
		}
		
		/// <summary>
		/// Cancel skips HandleSelectedItems, so the picker's index stays unchanged.
		/// </summary>
		private async void OnCancelledClose(object sender, EventArgs e)
		{
			// current behavior is to clear any selected items
			await CleanupPage();
		}
		
		private async System.Threading.Tasks.Task CleanupPage()
		{
			// clean up
			foreach (var item in DisplayItemSource.Where(x => x.IsSelected))
			{
				item.IsSelected = false;
			}
			
			searchBar.TextChanged -= SearchBar_TextChanged;
			
			await FormsNavigator.Instance.PopModalAsync();
		}
		
		void OnItemTapped(object sender, ItemTappedEventArgs e)
		{
			if (e.Item == null)
				return;
			
			// This reads the ListView's SelectedItem rather than e.Item, and toggling means a
			// second tap deselects in multi-select mode.
			var item = ((ListView) sender).SelectedItem as DisplayItem;
			item.IsSelected = !item.IsSelected;

			// close because it is only single selection (no OK button because it is not necessary)
			if (IsSingleSelect)
				OnClose(sender, e);
		}

		/// <summary>
		/// Sets/resets and creates the DisplayItem collection
		/// </summary>
		List<DisplayItem> CreateDisplayItems()
		{
			var displayItems = new List<DisplayItem> { };
			
			// ItemsSource takes precedence over Items when both are set; with neither, the list is
			// empty.
			if (_picker.ItemsSource != null || _picker.Items != null)
			{
				// check if the values are set
				var values = _picker.ItemsSource == null ? _picker.Items.Cast<object>().ToList() : _picker.ItemsSource.Cast<object>().ToList();
				
				for (int i = 0; i < values.Count; i++)
				{
					var displayItem = PerformConvertToDisplayItem(values[i], i);
					if (displayItem != null)
					{
						displayItems.Add(displayItem);
					}
				}
			}
			
			return displayItems;
		}
		
		private DisplayItem PerformConvertToDisplayItem(object obj, int uniqueIdentifier)
		{
			// With no converter, or one returning null, the fallback passes the list position
			// twice and uses obj.ToString() as the title; the third value gets position 2.
			var item = _picker.ConvertToDisplayItemFunction?.Invoke(obj);
			if (item == null)
				item = new DisplayItem(uniqueIdentifier, uniqueIdentifier, obj.ToString(), null, false);
			
			return item;
		}

		private void HandleSelectedItems(IList<DisplayItem> selectedItems)
		{
			try
			{
				// Only the first selected item's IndexInLinkedSource is used, even in multi-select
				// mode; an empty selection leaves the picker unchanged.
				var selectedIndex = selectedItems?.FirstOrDefault()?.IndexInLinkedSource;
				if (selectedIndex != null)
				{
					if (!_picker.DisplaySearchFromMainUI)
					{
						// The write is queued to the main thread here; otherwise it is set
						// directly.
						Device.BeginInvokeOnMainThread(() => { ((IElementController) _picker).SetValueFromRenderer(Picker.SelectedIndexProperty, selectedIndex); });
					}
					else
					{
						((IElementController) _picker).SetValueFromRenderer(Picker.SelectedIndexProperty, selectedIndex);
					}
				}
			}
			catch (Exception ex)
			{
				// Any failure while setting the index is printed and swallowed, so the page still
				// closes.
				Console.WriteLine(ex.ToString());
			}
		}
	}
}
