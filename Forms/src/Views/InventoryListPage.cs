/*
 * Builds an inventory list page whose search area adds two view-model-bound pickers, one for
 * product category and one for subcategory, below the base search controls. The subcategory picker
 * shows only while the view model's IsSubProductCategoryVisible is true. Tapping either picker
 * opens a searchable list page modally and hands it that picker.
 */
using System;
using Forms.ViewModels;
using Pelravel.CustomForms;
using Xamarin.Forms;

namespace Forms.Views
{
	public class InventoryListPage : EntityListPage
	{
		protected PelravelBindablePicker ProductCategoryPicker;

		protected PelravelBindablePicker SubProductCategoryPicker;
		
		public InventoryListPage(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
		{
			
		}

		/// <summary>
		/// Returning true makes the base page use its complex search layout, which GetSearchLayout
		/// then extends.
		/// </summary>
		protected override bool UseComplexSearchLayout => true;

		protected override StackLayout GetSearchLayout()
		{
			var rootLayout = base.GetSearchLayout();

			SearchBar.SetBinding(SearchBar.PlaceholderProperty, "PlaceHolderText");

			ProductCategoryPicker = new PelravelBindablePicker()
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Picker_OnClicked = ShowProductCategoryPickerList
			};			
			
			ProductCategoryPicker.SetBinding(PelravelBindablePicker.ItemsSourceProperty, "ProductCategoryItems");
			// The two-way binding writes the picker's index back to ProductCategorySelectedIndex,
			// so a selection reaches the view model.
			ProductCategoryPicker.SetBinding(PelravelBindablePicker.IndexProperty, "ProductCategorySelectedIndex", BindingMode.TwoWay);

			
			
			SubProductCategoryPicker = new PelravelBindablePicker()
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Picker_OnClicked = ShowSubProductCategoryPickerList
			};			
			
			SubProductCategoryPicker.SetBinding(PelravelBindablePicker.ItemsSourceProperty, "SubProductCategoryItems");
			SubProductCategoryPicker.SetBinding(PelravelBindablePicker.IndexProperty, "SubProductCategorySelectedIndex", BindingMode.TwoWay);
			SubProductCategoryPicker.SetBinding(IsVisibleProperty, "IsSubProductCategoryVisible");			

			// items layout
			rootLayout.Children.Add(ProductCategoryPicker);
			// Both pickers are appended after the base layout's existing children, product
			// category first.
			rootLayout.Children.Add(SubProductCategoryPicker);

			return rootLayout;
		}

		/// <summary>
		/// The pickers exist before either handler can run, because each handler is attached only
		/// when GetSearchLayout creates its picker.
		/// </summary>
		public async void ShowProductCategoryPickerList(object sender, EventArgs e)
		{
			await FormsNavigator.Instance.PushModalAsync(new SearchablePickerListViewPage(ProductCategoryPicker, true));
		}

		public async void ShowSubProductCategoryPickerList(object sender, EventArgs e)
		{
			await FormsNavigator.Instance.PushModalAsync(new SearchablePickerListViewPage(SubProductCategoryPicker, true));
		}
	}
}
