/*
 * A base view cell for property editors that lays out a title, a required marker, an optional
 * square cell button and a grid where a subclass places its editor. The constructor fixes the
 * sizes and margins. On UWP it lifts the frame's content straight into View and sets FrameLayout
 * to null, so any later frame access must null-check it. Subclasses add their editor with AddChild
 * and call SetupBindings. OnBindingContextChanged then copies title, border spacing and button
 * settings from an ICommonPropertyCellViewModel.
 */
using Pelravel.CustomForms.Dialogs;
using Pelravel.CustomForms.Converters;
using Pelravel.CustomForms.IViewModels;
using Pelravel.Localization.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelravel.CustomForms.Cells
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PropertyCellBase : PelravelViewCell
	{
		protected const int DefaultControlHeight = 35;
		private static readonly BoolToLineBreakModeConverter WrapConverter = new BoolToLineBreakModeConverter();

		#region Properties

		/// <summary>
		/// Falls back to true when the binding context is not a common property cell view model.
		/// </summary>
		protected bool DisplaySideBorders => (BindingContext as ICommonPropertyCellViewModel)?.DisplaySideBorders ?? true;

		#endregion

		public PropertyCellBase()
		{
			InitializeComponent();

			// One platform-dependent value sets both width and height, so the button stays square.
			var buttonSize = DeviceCompat.OnRuntimePlatform(30, 30, 60);
			CellButton.WidthRequest = buttonSize;
			CellButton.HeightRequest = buttonSize;
			CellButton.Margin = new Thickness(0, 10, 0, 0);
			DisplayName.Margin = new Thickness(0, 10, 10, 0);
			FrameLayout.Margin = new Thickness(10, 0, 10, 0);
			FrameLayout.Padding = new Thickness(10, 0, 10, 2);
			if (Device.RuntimePlatform == "UWP")
			{
				var content = FrameLayout.Content;
				FrameLayout.Content = null;
				View = content;
				FrameLayout = null;
			}
		}

		protected void AddChild(View view)
		{
			view.Margin = new Thickness(0, 0, 10, 10);
			// Places the view at column 1, spanning up to column 3 exclusive (columns 1 and 2), in
			// row 1.
			GridLayout.Children.Add(view, 1, 3, 1, 2);
			GridLayout.IsClippedToBounds = true;
		}

		protected void RemoveView(View view = null)
		{
			// With no argument it picks the grid's third child by index; if GridLayout is null
			// this gives null and nothing is removed.
			var viewToRemove = view ?? GridLayout?.Children[2];

			if (viewToRemove != null)
			{
				GridLayout.Children.Remove(viewToRemove);
			}
		}

		protected virtual void SetupBindings()
		{
			RequiredBox.SetBinding(VisualElement.IsVisibleProperty, nameof(ICommonPropertyCellViewModel.ShowRequired));
			DisplayName.SetBinding(Label.LineBreakModeProperty, nameof(ICommonPropertyCellViewModel.ShouldWordWrapTitle), converter: WrapConverter);
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			if (!(BindingContext is ICommonPropertyCellViewModel vm))
			{
				return;
			}

			// Without side borders, the frame spacing is cleared and the title's right margin
			// drops from 10 to 0.
			if (!vm.DisplaySideBorders)
			{
				if (FrameLayout != null)
				{
					FrameLayout.Margin = 0;
					FrameLayout.Padding = 0;
				}

				CellButton.Margin = new Thickness(0, 10, 0, 0);
				DisplayName.Margin = new Thickness(0, 10, 0, 0);
			}

			DisplayName.Text = vm.Title;
			CellButton.IsVisible = vm.DisplayCellButton;
			if (vm.DisplayCellButton)
			{
				// An image takes precedence: button text, font and text colour are applied only
				// when no image is given.
				if (!string.IsNullOrWhiteSpace(vm.ButtonImage))
				{
					CellButton.ImageSource = vm.ButtonImage;
					if (!string.IsNullOrWhiteSpace(vm.ButtonContentColorHex))
					{
						CellButton.ImageColor = Color.FromHex(vm.ButtonContentColorHex);
					}
				}
				else if (!string.IsNullOrWhiteSpace(vm.ButtonText))
				{
					if (!string.IsNullOrWhiteSpace(vm.TextFontFamily))
					{
						CellButton.FontFamily = vm.TextFontFamily;
					}

					// A size of 0 or less keeps the button's default font size.
					if (vm.TextFontSize > 0)
					{
						CellButton.FontSize = vm.TextFontSize;
					}

					CellButton.Text = vm.ButtonText;
					if (!string.IsNullOrWhiteSpace(vm.ButtonContentColorHex))
					{
						CellButton.TextColor = Color.FromHex(vm.ButtonContentColorHex);
					}
				}

				CellButton.Command = vm.CellButtonCommand;
			}
		}
	}
}
