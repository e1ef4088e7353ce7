/*
 * Shows an editable multi-line text property with a parse button beside its title; the button's
 * command and visibility come from ParseContentsCommand and ShowParseButton. CreateStandardGrid
 * builds the editor, the button and the grid. CreateEnhancedGrid reuses that grid and rearranges
 * its columns to fit a dirty-state image, and AddChild places the editor in the second row under
 * the title. While the cell is on screen, edits longer than the editor's MaxLength are rolled
 * back.
 */
using Pelravel.CustomForms;
using Xamarin.Forms;
using static Xamarin.Forms.VisualElement;
using Forms.ViewModels;
using Forms.Helpers;
using Common.Helpers;
using Common.Constants;

namespace Forms.Views
{
	public class EntityPropertyParsableEditorCell : CustomPropertyCellBase
	{
		protected PelravelEditor EditorItem;
		protected Xamarin.Forms.Label LabelItem;
		protected PelravelButton ParseButton;

		public EntityPropertyParsableEditorCell()
		{
			// EditorItem is created in CreateStandardGrid, so that method must have run before
			// this constructor body uses it.
			if (Device.RuntimePlatform != Device.Android)
			{
				EditorItem.HeightRequest = 105;
			}

			EditorItem.SetBinding(Editor.TextProperty, "Value");
			EditorItem.SetBinding(VisualElement.IsEnabledProperty, "IsEditable");

			this.AddChild(this.EditorItem);
		}

		void EditorItemOnTextChanged(object sender, TextChangedEventArgs e)
		{
			if (EditorItem == null)
				return;

			if (Device.RuntimePlatform == Device.Android)
			{
				EditorItem.Invalidate();
			}

			if (EditorItem.MaxLength <= 0)
			{
				return;
			}

			if (string.IsNullOrEmpty(e.NewTextValue))
			{
				return;
			}

			if (e.NewTextValue.Length > EditorItem.MaxLength)
			{
				EditorItem.Text = e.OldTextValue;
			}
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			this.EditorItem.TextChanged += EditorItemOnTextChanged;
		}

		protected override void OnDisappearing()
		{
			this.EditorItem.TextChanged -= EditorItemOnTextChanged;
			base.OnDisappearing();
		}

		protected override void AddChild(View view)
		{
			view.Margin = new Thickness(10, 0, 10, 10);
			// Spans two columns starting at _childColumnDestination in row 1; in the enhanced grid
			// that means columns 2 and 3, so the editor sits under both the title and the parse
			// button.
			ViewLayout.Children.Add(view, _childColumnDestination, _childColumnDestination + 2, 1,2);
			this.ViewLayout.IsClippedToBounds = true;
		}

		protected override void CreateEnhancedGrid()
		{
			// For parser button
			this._childColumnDestination = 2;

			// Builds the editor, the button and the standard grid first; its columns and children
			// are then replaced, so only the controls carry over.
			CreateStandardGrid();

			ViewLayout.ColumnDefinitions = new ColumnDefinitionCollection
			{
				new ColumnDefinition { Width = 10 },
				new ColumnDefinition { Width = GridLength.Auto },
				new ColumnDefinition { Width = GridLength.Star },
				new ColumnDefinition { Width = GridLength.Auto }
			};

			// Clear the children to we don't
			// Force an ovveride on all drived child property cells
			ViewLayout.Children.Clear();

			// RequiredBox and DirtyImage span both rows down the left edge, and the title and
			// button share row 0, which leaves row 1 for the editor.
			ViewLayout.Children.Add(RequiredBox, 0, 1, 0, 2);
			ViewLayout.Children.Add(DirtyImage, 1, 2, 0, 2);
			ViewLayout.Children.Add(DisplayName, 2, 0);
			ViewLayout.Children.Add(ParseButton, 3, 0);
		}

		protected override void CreateStandardGrid()
		{
			EditorItem = new PelravelEditor()
			{
				VerticalOptions = LayoutOptions.FillAndExpand
			};

			ParseButton = new PelravelButton
			{
				Text = LLR.Instance.MobileOrderNotePhoneIcon,
				FontSize = DeviceHelper.OnPlatform(ios: 36, android: 20, windows: 36),
				Margin = new Thickness(0,5,10,5)
			};

			ParseButton.SetBinding(Button.CommandProperty, "ParseContentsCommand");
			ParseButton.SetBinding(IsVisibleProperty, "ShowParseButton");

			ViewLayout = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
			
			ViewLayout.Padding = 0;
			ViewLayout.Margin = 0;
			
			ViewLayout.RowDefinitions = new RowDefinitionCollection
			{
				new RowDefinition { Height = GridLength.Star },
				new RowDefinition { Height = GridLength.Auto }
			};

			ViewLayout.ColumnDefinitions = new ColumnDefinitionCollection
			{
				new ColumnDefinition { Width = 10 },
				new ColumnDefinition { Width = GridLength.Star },
				new ColumnDefinition { Width = GridLength.Auto }
			};

			// Only UWP gets a background from this app resource, which must exist and hold a Color
			// or the lookup or cast fails.
			if (Device.RuntimePlatform == Device.UWP)
			{
				ViewLayout.BackgroundColor = (Color)MobileApp.CurrentApp.Resources["ServiceProTransparent"];
			}

			ViewLayout.Children.Add(RequiredBox, 0, 1, 0, 2);
			ViewLayout.Children.Add(DisplayName, 1, 0);
			ViewLayout.Children.Add(ParseButton, 2, 0);
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			if (!(BindingContext is EntityParsableStringCellViewModel vm))
			{
				return;
			}

			// A limit is applied only for an enabled view model with a positive MaxLength;
			// otherwise the editor keeps the limit it already had.
			if (vm.IsEnabled)
			{
				if (vm.MaxLength > 0)
				{
					this.EditorItem.MaxLength = vm.MaxLength;
				}
			}
		}
	}
}
