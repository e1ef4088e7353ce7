/*
 * A tappable row for choosing a labor line: a red dot for required entries, a title over the
 * current value, and a ">" marker on the right. Each part binds by name to the row's view model
 * ("ShowRequired", "Title", "ValueString"). A tap anywhere on the row runs "ChooseCommand".
 */
using Forms.Controls;
using Forms.Helpers;

using Pelravel.CustomForms;
using Xamarin.Forms;
using static Xamarin.Forms.VisualElement;

namespace Forms.Views
{
    public class LaborLineChooseCell : CustomViewCell
    {
        protected const int DefaultControlHeight = 35;

        protected Grid ViewLayout;

        protected Image RequiredImage;

        public Label DisplayName;
        
        public Label ValueLabel;
        
        public Label ChooseButton;

        public LaborLineChooseCell()
        {
            // A red circle icon, hidden by default; its visibility follows "ShowRequired".
            RequiredImage = new PelravelImage
            {
                Source = new FAFontImageSource
                {
                    Glyph = FontIconHelper.Instance.Circle,
                    Color = (Color)MobileApp.CurrentApp.Resources["RedTextColor"],
                },
                IsVisible = false,
            };

            RequiredImage.SetBinding(IsVisibleProperty, "ShowRequired");            

            // Title and value share one style; tail truncation keeps long text on one line.
            DisplayName = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 16,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation
            };

            DisplayName.SetBinding(Label.TextProperty, "Title");

            ValueLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 16,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation
            };

            ValueLabel.SetBinding(Label.TextProperty, "ValueString");

            // A plain label is used as the chooser marker; it has no tap handler of its own, so
            // taps reach the row's recognizer.
            ChooseButton = new Label
            {
                Text = ">",
                FontSize = 20,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };            

            // Three columns: the two star columns share the spare width equally and hold the
            // marker and the chevron, while the auto column in the middle holds the text. Two
            // rows, equal in height, hold title and value.
            Grid grid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto)    },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                },
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star)    }
                },
                Padding = new Thickness(15, 10, 15, 10)
            };
            // The required marker sits beside the title in row 0.
            grid.Children.Add(RequiredImage, 0, 0);

            grid.Children.Add(DisplayName, 1, 0);
            grid.Children.Add(ValueLabel, 1, 1);

            // Left 2, right 3, top 0, bottom 2: the chevron spans both rows in column 2, so it is
            // centred across the row.
            grid.Children.Add(ChooseButton, 2, 3, 0, 2);

            // The grid is both the cell's view and the layout kept for later access.
            View = ViewLayout = grid;

            // Attached to the whole grid, so a tap on any part of the row runs the bound command.
            TapGestureRecognizer gestureRecognizer = new TapGestureRecognizer();
            
            gestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, "ChooseCommand");
            
            ViewLayout.GestureRecognizers.Add(gestureRecognizer);            
        }
    }
}
