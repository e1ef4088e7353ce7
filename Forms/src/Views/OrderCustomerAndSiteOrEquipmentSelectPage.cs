/*
 * Builds an entity list page for picking a customer together with a site or equipment. It adds a
 * bound new-customer button to the base page's button layout and extends the search area with a
 * results label. All text, visibility and commands come from the binding context.
 */
using Common.Helpers;
using Forms.Helpers;
using Pelravel.CustomForms;
using Xamarin.Forms;

namespace Forms.Views
{
	public class OrderCustomerAndSiteOrEquipmentSelectPage : EntityListPage
	{
		#region UIControls
		protected Button NewCustomerButton;
		#endregion
		public OrderCustomerAndSiteOrEquipmentSelectPage(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
		{

			// The button uses the base page's default button font size and is hidden or shown by
			// IsNewCustomerCreationVisible.
			NewCustomerButton = new Button
			{
				FontSize = GetDefaultNamedSizeForButton(),
			};
			NewCustomerButton.SetDynamicResource(StyleProperty, "InnerButtonLayoutStyle");
			ButtonLayout.Children.Add(NewCustomerButton);

			NewCustomerButton.SetBinding(Button.TextProperty, "NewCustomerText");
			NewCustomerButton.SetBinding(Button.CommandProperty, "NewCustomerCommand");
			NewCustomerButton.SetBinding(IsVisibleProperty, "IsNewCustomerCreationVisible");
			// The button row goes into row 4 only when the navigator reports a non-modal page; a
			// null navigator gives null, which is not false, so the row is also left out then.
			if (FormsNavigator.Instance?.ShowingModal == false)
			{
				ContentLayout.Children.Add(ButtonLayout, 0, 4);
			}
		}

		protected override bool UseComplexSearchLayout
		{
			get { return true; }
		}
		/// <summary>
		/// Extends the base search layout by setting the bound placeholder and adding a results
		/// label with bound text and visibility.
		/// </summary>
		protected override StackLayout GetSearchLayout()
		{
			var layout = base.GetSearchLayout();

			SearchBar.SetBinding(SearchBar.PlaceholderProperty, "PlaceHolderText");
			var resultLabel = new Label();
			resultLabel.SetBinding(Label.TextProperty, "ResultsLabel");
			resultLabel.SetBinding(VisualElement.IsVisibleProperty, "ResultsLabelVisible");
			layout.Children.Add(resultLabel);

			return layout;
		}
	}
}
