/*
 * Builds, entirely in code, the list row for one choice. The row is a four-column grid holding a
 * check image, a value and description text block, a red info icon and a pair of sub-item buttons.
 * Every visible value and both button commands come from bindings by property name against the
 * row's binding context, so the cell keeps no data of its own. The constructor creates the child
 * views first, places them in the grids, sets the outer grid as the cell's View and only then
 * attaches the bindings.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Forms.Views
{
    public class ChoiceCell : Forms.Controls.CustomCellBase
    {

        #region Fields

        protected Grid CellLayout;
        protected StackLayout CheckedLayout;
        protected Image CheckedImage;
        protected Image ImportantImage;
        protected Label ValueLabel;
        protected Label DescriptionLabel;
        protected Grid SubInspectionButtonGrid;
        protected StackLayout ButtonLayout;
        protected Pelravel.CustomForms.PelravelButton SubInspectionHintButton;
        protected Pelravel.CustomForms.PelravelButton SubInspectionButton;
        #endregion

        public ChoiceCell()
        {
            // Create Checked Image
            this.CheckedImage = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.Fill,
                BackgroundColor = (Color)MobileApp.CurrentApp.Resources["ServiceProTransparent"]
            };

            // Create Value and Description Labels
            var val1 = new StackLayout() { Orientation = StackOrientation.Vertical, Children = { (this.ValueLabel = new Label() { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 14 }), (this.DescriptionLabel = new Label() { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 12 }) } };
            // Left padding is zero because the outer grid's 10-unit column spacing already
            // separates the text from the check column.
            val1.Padding = new Thickness(0, 10, 10, 10);
            val1.VerticalOptions = LayoutOptions.CenterAndExpand;
            // Start keeps the text block against the left edge of its star-sized column instead of
            // stretching or centring it.
            val1.HorizontalOptions = LayoutOptions.Start;

            // Create Sub Buttons
            SubInspectionHintButton = new Pelravel.CustomForms.PelravelButton
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                InputTransparent = false,
                Text = ">",
                FontSize = 20,
                WidthRequest = 75
            };

            // Uses the same settings as the hint button, so when both are shown the pair requests
            // 150 units side by side.
            SubInspectionButton = new Pelravel.CustomForms.PelravelButton
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                InputTransparent = false,
                Text = ">",
                FontSize = 20,
                WidthRequest = 75
            };

            // Starts hidden; the binding at the end of the constructor decides when it appears.
            ImportantImage = new Image
            {
                Source = new Controls.FAFontImageSource()
                {
                    Glyph = Helpers.FontIconHelper.Instance.InfoCircle,
                    Size = 20,
                    Color = (Color)MobileApp.CurrentApp.Resources["RedTextColor"]
                },
                IsVisible = false,
                VerticalOptions = LayoutOptions.Center
            };

            // Both columns are Auto-sized, so each one follows the width of the button it holds.
            SubInspectionButtonGrid = new Grid()
            {
                Padding = new Thickness(0,0,0,0),
                ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Auto) }, new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Auto) } }
            };

            // The hint button goes in the left column and the main sub-item button in the right.
            SubInspectionButtonGrid.Children.Add(SubInspectionHintButton, 0, 0);
            SubInspectionButtonGrid.Children.Add(SubInspectionButton, 1, 0);

            // Cell Layout Grid
            this.CellLayout = new Grid()
            {
                Padding = new Thickness(20, 0, 0, 0),
                ColumnSpacing = 10,
                ColumnDefinitions = new ColumnDefinitionCollection() { new ColumnDefinition() { Width = 30 }, new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) }, new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Auto) }, new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Auto) } },
                RowDefinitions = new RowDefinitionCollection() { new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) } }
            };
            // Column 0 is fixed at 30 for the check image, and the star column 1 takes whatever is
            // left. For example, a 400-wide row loses 20 of left padding, 30 of spacing, 30 for
            // the check, 20 for the icon and 150 for both buttons, which leaves 150 for the text.
            this.CellLayout.Children.Add(this.CheckedImage, 0, 0);
            
            this.CellLayout.Children.Add(val1, 1, 0);
            this.CellLayout.Children.Add(ImportantImage, 2, 0);
            // The last column is auto-sized, so it takes the width of whichever buttons are
            // visible in the button grid.
            this.CellLayout.Children.Add(SubInspectionButtonGrid, 3, 0);

            // The cell shows only this grid, so the layout must be complete before the bindings
            // below resolve against the row's item.
            this.View = CellLayout;

            // Bindings
            this.ValueLabel.SetBinding(Label.TextProperty, "Value");
            this.DescriptionLabel.SetBinding(Label.TextProperty, "Description");
            // The background is bound on the whole grid, so each item can colour its entire row.
            this.CellLayout.SetBinding(Layout.BackgroundColorProperty, "BackgroundColor");
            this.CheckedImage.SetBinding(Image.SourceProperty, "CheckedImage");
            // The check image gets its source from CheckedImage but shows only while Selected is
            // true.
            this.CheckedImage.SetBinding(Image.IsVisibleProperty, "Selected");
            // This hides the whole button group at once, separately from each button's own
            // visibility binding below.
            this.SubInspectionButtonGrid.SetBinding(Image.IsVisibleProperty, "SubButtonGridVisible");
            this.SubInspectionHintButton.SetBinding(Button.ImageProperty, "SubHintImage");
            this.SubInspectionHintButton.SetBinding(Button.CommandProperty, "HintCommand");
            this.SubInspectionHintButton.SetBinding(Image.IsVisibleProperty, "SubHintVisible");
            this.SubInspectionButton.SetBinding(Button.ImageProperty, "SubLinkImage");
            this.SubInspectionButton.SetBinding(Image.IsVisibleProperty, "SubLinkVisible");
            this.SubInspectionButton.SetBinding(Button.CommandProperty, "LoadSubCommand");
            // As a dynamic resource, the style follows later changes to StandardButtonStyle; the
            // hint button gets no such style.
            this.SubInspectionButton.SetDynamicResource(VisualElement.StyleProperty, "StandardButtonStyle");
            // The red info icon appears only while ShowHasInspectionWithInvalidQuestions is true.
            this.ImportantImage.SetBinding(Image.IsVisibleProperty, "ShowHasInspectionWithInvalidQuestions");
        }
    }
}
