/*
 * Builds a list cell that shows an inventory name above a search editor, with a button to the left
 * of the editor, all bound by property name to the cell's binding context. The constructor creates
 * and places the views once and hands the grid to AddChild. When the binding context changes, a
 * PurchaseOrderItemInventorySelectionCellViewModel decides the button's icon and command: reset
 * when valid inventory exists, otherwise add or change. Items that are not editable get gray
 * styling instead.
 */
using Xamarin.Forms;
using static Xamarin.Forms.VisualElement;

namespace Forms.Views
{
	internal class PurchaseOrderItemInventorySelectionCell : CustomPropertyCellBase
	{
		Grid GridLayout;

		Label AssociatedInventory;

		public Editor SearchBox;

		Controls.FAButton InventoryButton;

		public PurchaseOrderItemInventorySelectionCell ()
		{
			// The two star rows split the height evenly: the label sits in the top row and the
			// button and search box share the bottom row.
			GridLayout = new Grid () {
				InputTransparent = false,
				ColumnSpacing = 2,
				RowSpacing = 2,
				VerticalOptions = LayoutOptions.End,
				RowDefinitions = new RowDefinitionCollection {
					new RowDefinition {
						Height = new GridLength (1, GridUnitType.Star)
					},
					new RowDefinition {
						Height = new GridLength (1, GridUnitType.Star)
					},
				},
				ColumnDefinitions = new ColumnDefinitionCollection {
					new ColumnDefinition {
						// The first column sizes to the button, while the star column holds
						// the label and search box.
						Width = GridLength.Auto
					},
					new ColumnDefinition {
						Width = new GridLength (1, GridUnitType.Star)
					}
				}
			};
			AssociatedInventory = new Label {
				VerticalOptions = LayoutOptions.End,
				LineBreakMode = Helpers.DeviceHelper.OnPlatform (LineBreakMode.TailTruncation, LineBreakMode.WordWrap, LineBreakMode.WordWrap),
				FontSize = 16
			};
			SearchBox = new Editor () {
				InputTransparent = false,
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.Center,
				Placeholder = Common.Helpers.LLR.Instance.EnterItemNumber,
				FontSize = 12,
				Margin = 0,
				HeightRequest = 40,
				MaxLength = Common.Helpers.SettingsAbstraction.Instance.IsVista ? 20 : 250
			};

			InventoryButton = new Controls.FAButton {
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Start,
				InputTransparent = false,
				BackgroundColor = (Color)MobileApp.CurrentApp.Resources["ServiceProTransparent"],
				TextColor = (Color)MobileApp.CurrentApp.Resources["DefaultSelectableColor"],
				FontSize = 40,
				FontAttributes = FontAttributes.Bold,
				Margin = 0,
				Padding = 0
			};

			if (Device.RuntimePlatform == Device.iOS) {
				InventoryButton.WidthRequest = 55;
			}

			// The arguments are left, right, top and bottom, so (0, 1, 1, 2) puts the button in
			// column 0 of the second row, leaving the top-left cell empty.
			GridLayout.Children.Add (InventoryButton, 0, 1, 1, 2);
			GridLayout.Children.Add (AssociatedInventory, 1, 2, 0, 1);
			GridLayout.Children.Add (SearchBox, 1, 2, 1, 2);

			AssociatedInventory.SetBinding (Label.TextProperty, "AssociatedInventoryName");
			SearchBox.SetBinding (Editor.TextProperty, "SearchText");
			// The search box and the button both follow IsEditable, so a non-editable item shows
			// only the inventory label.
			SearchBox.SetBinding (Editor.IsVisibleProperty, "IsEditable");

			InventoryButton.SetBinding (IsVisibleProperty, "IsEditable");

			AddChild (GridLayout);
		}

		protected override void OnBindingContextChanged ()
		{
			// Any other context, including null, returns here without reaching
			// base.OnBindingContextChanged.
			if (!(BindingContext is Forms.ViewModels.PurchaseOrderItemInventorySelectionCellViewModel vm)) {
				return;
			}

			// Icon and command are chosen from the view model's values at the moment the context
			// is assigned.
			if (vm.IsEditable) {
				if (vm.HasValidInventory)
				{
					// The empty-string fallback keeps the button text non-null if the icon lookup
					// returns null.
					InventoryButton.Text = Helpers.FontIconHelper.Instance.MinusCircle ?? "";
					InventoryButton.SetBinding (Button.CommandProperty, "ResetInventoryButtonCommand");
				}
				else
				{
					InventoryButton.Text = Helpers.FontIconHelper.Instance.Add ?? "";
					InventoryButton.SetBinding (Button.CommandProperty, "AddOrChangeInventoryButtonCommand");
				}
			}
			else {
				// No command is bound on this path; only the button text and the search box
				// background turn gray.
				InventoryButton.TextColor = (Color)MobileApp.CurrentApp.Resources["ServiceProGray"];
				SearchBox.BackgroundColor = (Color)MobileApp.CurrentApp.Resources["ServiceProGray"];
			}

			base.OnBindingContextChanged ();
		}
	}
}
