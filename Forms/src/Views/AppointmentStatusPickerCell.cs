/*
 * Shows either an entity picker or a loading row, switched by the binding context's IsLoading
 * value. The picker binds to the inverse of IsLoading and the loading grid binds to IsLoading
 * directly, so exactly one is visible at a time. The grid's label shows StatusText beside a
 * running activity indicator.
 */
using Xamarin.Forms;

namespace Forms.Views {
    public class AppointmentStatusPickerCell : EntityPropertyPickerCell {
        public AppointmentStatusPickerCell() : base() {
            this.EntityPicker.SetBinding(Label.IsVisibleProperty, "IsLoading", converter: new BoolInversionConverter());

            this.SetupLoadingGrid();
        }

        protected Grid LoadingGrid;

        private void SetupLoadingGrid() {
            var loadingLabel = new Label() {
                FontSize = 20,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };

            var indicator = new ActivityIndicator() {
                IsRunning = true,
                Color = (Color)MobileApp.CurrentApp.Resources["ServiceProOrange"],
                HorizontalOptions = LayoutOptions.StartAndExpand
            };

            // The grid starts hidden until its binding applies. The two equal star columns split
            // the width, pushing the label right and the indicator left so they meet in the
            // middle.
            this.LoadingGrid = new Grid() {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnSpacing = 5,
                RowDefinitions = {
                    new RowDefinition() { Height = 60 },
                },
                ColumnDefinitions = {
                    new ColumnDefinition() { Width = GridLength.Star },
                    new ColumnDefinition() { Width = GridLength.Star }
                },
                IsVisible = false
            };

            this.LoadingGrid.Children.Add(loadingLabel, 0, 0);
            this.LoadingGrid.Children.Add(indicator, 1, 0);

            // StatusText and IsLoading both resolve against the cell's binding context.
            loadingLabel.SetBinding(Label.TextProperty, "StatusText");
            this.LoadingGrid.SetBinding(Grid.IsVisibleProperty, "IsLoading");

            this.AddChild(this.LoadingGrid);
        }
    }
}
