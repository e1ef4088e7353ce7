/*
 * Rebuilds a list cell's action buttons whenever it is bound to a ServiceableItemCellViewModel,
 * keeping the grid's first two columns. Tablets and desktops get one equal-width column and button
 * per button view model. Other devices get a single 60-wide ellipsis button whose command offers
 * the choices.
 */
using System;
using System.Linq;
using Forms.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Forms.Controls;
using Forms.Helpers;
namespace Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServiceableItemCell : EntityCell
    {
        public ServiceableItemCell()
        {
            InitializeComponent();
        }

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			var context = BindingContext as ServiceableItemCellViewModel;
			if (context is null)
				return;

            // Without removing the columns past index 1 and their children, buttons from an
            // earlier binding would pile up on each rebind.
            if (GridLayout.ColumnDefinitions.Count > 2)
            {
                // ToList copies the matches first, so removing children doesn't change the
                // collection being enumerated.
                foreach (var child in GridLayout.Children.Where(c => Grid.GetColumn(c) > 1).ToList())
                    GridLayout.Children.Remove(child);
                // Counts down so indices stay valid; with 5 columns it removes 4, 3, then 2.
                for (int i = GridLayout.ColumnDefinitions.Count - 1; i > 1; i--)
                {
                    GridLayout.ColumnDefinitions.RemoveAt(i);
                }
            }

			if (Device.Idiom == TargetIdiom.Tablet || Device.Idiom == TargetIdiom.Desktop)
			{
				foreach (var button in context.ButtonViewModels)
				{
					string code = GetIconSource(button.CellButton.CodeNumber);
					var actual = String.IsNullOrWhiteSpace(code) ?
					  new Button { Text = button.CellButton.Value } :
                      (Button)new FAButton { Text = code };
                    
					actual.BindingContext = button;
					actual.BorderWidth = 2;
                    actual.FontSize = 16;
					actual.Command = context.GetButtonPressedCommand(button);
					
                    if (Device.RuntimePlatform == "UWP")
						actual.BackgroundColor = (Color)MobileApp.CurrentApp.Resources["ServiceProWhite"];
					
                    actual.SetBinding(Button.BackgroundColorProperty, "ButtonColor");
					actual.SetDynamicResource(VisualElement.StyleProperty, "ServicableButtonStyle");
					GridLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
					// The new view goes in the just-added column and fills rows 0 to 3. With two
					// base columns, the first button lands in column 2.
					GridLayout.Children.Add(actual, GridLayout.ColumnDefinitions.Count - 1, GridLayout.ColumnDefinitions.Count, 0, 3);
				}
			}
			else
			{
                FAButton actual = new FAButton
                {
                    BorderWidth = 2,
                    FontSize = 20,
					Text = FontIconHelper.Instance.Ellipsis,
					Command = ItemOperationHelper.Instance.HandleMultiButtonChoices(context),
					HorizontalOptions = LayoutOptions.FillAndExpand,
				};

				actual.SetDynamicResource(VisualElement.StyleProperty, "ServicableButtonStyle");
				GridLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(60) });
				GridLayout.Children.Add(actual, GridLayout.ColumnDefinitions.Count - 1, GridLayout.ColumnDefinitions.Count, 0, 3);
			}
		}

        /// <summary>
        /// Only "CLONE" maps to an icon glyph. Any other code gives null, so the caller falls back
        /// to a text button.
        /// </summary>
        protected string GetIconSource(string code)
        {
            switch (code)
            {
                case "CLONE":
                    return FontIconHelper.Instance.CopyPaste;
                default:
                    return null;
            }
        }
    }
}
