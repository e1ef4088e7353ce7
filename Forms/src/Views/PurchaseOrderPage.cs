/*
 * Adds a complete-order button to a list page built on EntityListPage, binding its command,
 * visibility and enabled state to the view model by property name.
 */
using Xamarin.Forms;
using ViewModels;

namespace Forms.Views
{
	class PurchaseOrderPage : EntityListPage
	{
		protected Button CompleteButton;

		public PurchaseOrderPage (Xamarin.Forms.ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
		{
			SetUpCompleteButton ();

			// ButtonLayout, which already holds the button, goes into column 0, row 4 of
			// ContentLayout (left 0, right 1, top 4, bottom 5).
			ContentLayout.Children.Add (ButtonLayout, 0, 1, 4, 5);
		}

		protected void SetUpCompleteButton ()
		{
			CompleteButton = new Button () {
				Text = Common.Helpers.LLR.Instance.CompletePurchaseOrder,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				FontSize = GetDefaultNamedSizeForButton (),
			};

			CompleteButton.SetBinding (Button.CommandProperty, "CompletePurchaseOrderCommand");
			CompleteButton.SetBinding (IsVisibleProperty, "ShouldShowCompleteButton");
			CompleteButton.SetBinding (IsEnabledProperty, "CanCompletePO");
			CompleteButton.SetDynamicResource (StyleProperty, "StandardButtonStyle");
			ButtonLayout.Children.Add (CompleteButton);
		}
	}
}
