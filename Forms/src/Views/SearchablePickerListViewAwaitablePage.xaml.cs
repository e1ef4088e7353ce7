/*
 * Shows a modal popup where the user picks one or several items from a list, which a search bar
 * can filter, and lets callers await its closing through PageClosedTask. The caller assigns
 * DisplayItemSource, and OnAppearing binds it to the list. In single-select mode a tap closes the
 * page at once; otherwise OnClose gathers the selected items. Closing clears the selection flags,
 * pops the modal and completes the task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common.Helpers;
using Pelravel.Common.Visual;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;

namespace Forms.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SearchablePickerListViewAwaitablePage : PopupPage
	{
		private bool _reloadItemSourceOnAppearing;
		public IList<DisplayItem> DisplayItemSource { get; set; }
		public IList<DisplayItem> SelectedItems { get; private set; }

		/// <summary>
		/// Both CleanupPage and OnDisappearing complete this task, so TrySetResult lets the second
		/// call pass without throwing.
		/// </summary>
		public Task PageClosedTask => _tcs.Task;
		private TaskCompletionSource<bool> _tcs { get; set; }
		public bool IsSearchEnabled = true;
		public bool IsSingleSelect = true;
		public bool IsCancelable = true;

		public SearchablePickerListViewAwaitablePage(string title, bool isSearchBarVisible, bool isCancelable, bool isSingleSelect = true)
		{
			MobileApp.CurrentApp.IsPickerScreenShowing = true;
			InitializeComponent();

			IsSingleSelect = isSingleSelect;
			IsCancelable = isCancelable;
			_reloadItemSourceOnAppearing = true;
			_tcs = new TaskCompletionSource<bool>();
			BackgroundColor = (Color)MobileApp.CurrentApp.Resources["DefaultBackgroundColor"];
			Title.Text = title;

			Title.SetDynamicResource(Label.TextColorProperty, "DefaultTextColor");

			searchBar.Placeholder = LLR.Instance.Search;
			searchBar.IsVisible = isSearchBarVisible;
			searchBar.TextChanged += SearchBar_TextChanged;

			btnOK.Text = LLR.Instance.Ok;
			btnOK.SetDynamicResource(VisualElement.StyleProperty, "StandardButtonStyle");
			btnOK.IsVisible = !IsSingleSelect;
			btnCancel.Text = LLR.Instance.Cancel;
			btnCancel.SetDynamicResource(VisualElement.StyleProperty, "StandardButtonStyle");
			btnCancel.IsVisible = IsCancelable;

			if (IsSingleSelect)
			{
				// The OK button is hidden in single-select mode, so Cancel takes both columns.
				Grid.SetColumn(btnCancel, 0);
				Grid.SetColumnSpan(btnCancel, 2);
			}
		}

		private void SearchBar_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Matching ignores case and outer spaces: "  Ab" becomes "ab" and matches a Title of
			// "Cab".
			var searchTerm = searchBar.Text?.ToLower().Trim();

			if (string.IsNullOrEmpty(searchTerm))
			{
				MyListView.ItemsSource = DisplayItemSource;
			}
			else
			{
				MyListView.ItemsSource = DisplayItemSource.ToList().FindAll(x => x.Title.ToLower().Contains(searchTerm) || x.Subtitle.ToLower().Contains(searchTerm));
			}
		}

		protected override void OnAppearing()
		{
			if (_reloadItemSourceOnAppearing)
			{
				MyListView.ItemsSource = DisplayItemSource;
			}

			base.OnAppearing();
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			_tcs.TrySetResult(true);
		}

		public async void OnClose(object sender, EventArgs e)
		{
			// This must run before CleanupPage, which clears IsSelected and would leave the result
			// empty. A cancel never sets SelectedItems.
			SelectedItems = DisplayItemSource.Where(x => x.IsSelected).ToList();
			await CleanupPage();
		}

		private async void OnCancelledClose(object sender, EventArgs e)
		{
			await CleanupPage();
		}

		public async Task CleanupPage()
		{
			// Resetting the shared items lets the same source be shown again with nothing
			// selected.
			foreach (var item in DisplayItemSource.Where(x => x.IsSelected))
			{
				item.IsSelected = false;
			}

			searchBar.TextChanged -= SearchBar_TextChanged;
			await FormsNavigator.Instance.PopModalAsync();
			_tcs.TrySetResult(true);
		}

		private void OnItemTapped(object sender, ItemTappedEventArgs e)
		{
			if (e.Item == null)
			{
				return;
			}

			var item = (sender as ListView).SelectedItem as DisplayItem;
			// In single-select mode this sets the flag just before OnClose reads it.
			item.IsSelected = !item.IsSelected;

			if (IsSingleSelect)
			{
				OnClose(sender, e);
			}
		}
	}
}
