/*
 * Shows a string property as a multi-line editor when its view model is enabled and as a plain
 * label otherwise, with both bound to Value. A TextChanged handler is attached only while the cell
 * is on screen, and it rolls back any edit longer than the editor's MaxLength.
 */
using Forms.ViewModels;
using Pelravel.CustomForms;
using ViewModels;
using Xamarin.Forms;

namespace Forms.Views
{
	public class EntityPropertyMultiLineEntryCell : CustomPropertyCellBase
	{
		protected PelravelEditor EditorItem;
		protected Xamarin.Forms.Label LabelItem;

		public EntityPropertyMultiLineEntryCell()
		{
			EditorItem = new PelravelEditor()
			{
				VerticalOptions = LayoutOptions.FillAndExpand
			};

			if (Device.RuntimePlatform != Device.Android)
			{
				EditorItem.HeightRequest = 105;
			}

			EditorItem.SetBinding(Xamarin.Forms.Editor.TextProperty, "Value");

			LabelItem = new Xamarin.Forms.Label()
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				Margin = new Thickness(5,0,0,0)
			};

			LabelItem.SetBinding(Xamarin.Forms.Label.TextProperty, "Value");
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			if (!(BindingContext is EntityStringCellViewModel vm))
			{
				return;
			}
			// Both views are removed first so that a reused cell, rebound to another view model,
			// ends up with exactly one of them.
			this.RemoveView(this.LabelItem);
			this.RemoveView(this.EditorItem);

			if (!vm.IsEnabled)
			{
				this.AddChild(this.LabelItem);
			}
			else
			{
				// A MaxLength of zero or less leaves the editor's existing limit untouched.
				if (vm.MaxLength > 0)
				{
					this.EditorItem.MaxLength = vm.MaxLength;
				}

				this.AddChild(this.EditorItem);
			}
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

			// Example: with MaxLength 10, an edit that reaches 12 characters restores the previous
			// text, so the change is dropped rather than trimmed.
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
	}
}
