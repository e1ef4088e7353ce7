/*
 * Builds a placeholder card: a numbered title label and a body label in a star-sized grid, wrapped
 * in an inner ContentView that carries the caller's background color. The label colors are read
 * from the current app's resources when the widget is built, so those keys must exist there and
 * hold Color values.
 */
using Xamarin.Forms;

namespace Forms.Views
{
    public class TestWidget : ContentView
    {
        public TestWidget(int widgetNumber, Color color)
        {
            var grid = new Grid()
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = 0,
                RowDefinitions = new RowDefinitionCollection(),
                ColumnDefinitions = new ColumnDefinitionCollection()
            };

            // The three rows share the height equally, but only the first two get content, so the
            // empty third row still takes a third of it.
            grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Star });

            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });

            var label1 = new Label
            {
                Text = "Widget" + widgetNumber + " Title",
                TextColor = (Color)MobileApp.CurrentApp.Resources["DefaultTextColor"],
                BackgroundColor = (Color)MobileApp.CurrentApp.Resources["ServiceProTransparent"]
            };

            var label2 = new Label
            {
                Text = "Widget Body",
                TextColor = (Color)MobileApp.CurrentApp.Resources["DefaultTextColor"],
                BackgroundColor = (Color)MobileApp.CurrentApp.Resources["ServiceProTransparent"]
            };

            // The arguments are left, right, top and bottom. Columns 0 to 2 span both columns, and
            // rows 0 to 1 are the first row, so label2 below fills the second row.
            grid.Children.Add(label1, 0, 2, 0, 1);
            grid.Children.Add(label2, 0, 2, 1, 2);

            var content = new ContentView
            {
                Content = grid,
                BackgroundColor = color,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            Content = content;
        }
    }
}
