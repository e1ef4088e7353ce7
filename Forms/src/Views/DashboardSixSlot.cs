/*
 * Shows a dashboard page whose two-column grid holds a title row plus widgets built from the bound
 * view model. The constructor builds the grid and title. When the binding context becomes a
 * DashboardPageViewModel with contents, each item becomes a widget placed left to right, two per
 * row, starting below the title. The _count field carries the current item index from that layout
 * loop into GetWidgetView.
 */
using System.Linq;
using Forms.ViewModels;
using ViewModels;
using ViewModels.Infos;
using Xamarin.Essentials;
using Xamarin.Forms;


namespace Forms.Views
{
    public class DashboardSixSlot : BasePage
    {
        protected Grid ViewLayout = null;
        /// <summary>
        /// Zero-based index of the item being laid out; GetWidgetView reads it before the loop
        /// increments it.
        /// </summary>
        private int _count;

        public DashboardSixSlot(ListViewCachingStrategy caching)
            : base()
        {
            ViewLayout = new Grid()
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = 4,
                RowDefinitions = new RowDefinitionCollection(),
                ColumnDefinitions = new ColumnDefinitionCollection()
            };

            ViewLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            ViewLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            ViewLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            ViewLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            ViewLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            ViewLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            ViewLayout.Children.Add(new Label
            {
                Text = "Title cell of the landing page.",
                TextColor = (Color)MobileApp.CurrentApp.Resources["Red"],
                FontSize = 10,
            }, 0, 2, 0, 1);

            Content = ViewLayout;
        }
        
        /// <summary>
        /// Fixed six-widget layout: the title spans row 0, then widgets 1 to 6 each take one cell
        /// of a two-column by three-row block.
        /// </summary>
        protected virtual void AddGridChildren()
        {
            ViewLayout.Children.Add(new Label
            {
                Text = "Title cell of the landing page.",
                TextColor = (Color)MobileApp.CurrentApp.Resources["Red"],
                FontSize = 10
            }, 0, 2, 0, 1);

            ViewLayout.Children.Add(new TestWidget(1, (Color)MobileApp.CurrentApp.Resources["DarkMagenta"]), 0, 1, 1, 2);
            ViewLayout.Children.Add(new TestWidget(2, (Color)MobileApp.CurrentApp.Resources["DarkSlateBlue"]), 1, 2, 1, 2);
            ViewLayout.Children.Add(new TestWidget(3, (Color)MobileApp.CurrentApp.Resources["DarkOrchid"]), 0, 1, 2, 3);
            ViewLayout.Children.Add(new TestWidget(4, (Color)MobileApp.CurrentApp.Resources["Red"]), 1, 2, 2, 3);
            ViewLayout.Children.Add(new TestWidget(5, (Color)MobileApp.CurrentApp.Resources["Navy"]), 0, 1, 3, 4);
            ViewLayout.Children.Add(new TestWidget(6, (Color)MobileApp.CurrentApp.Resources["BlueViolet"]), 1, 2, 3, 4);
        }
        
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Any other context, including null, returns early and leaves the grid holding only
            // its title.
            var bc = BindingContext as DashboardPageViewModel;
            if(bc == null) {
                return;
            }
            if(!bc.Contents.Any()) {
                return;
            }
            // The index restarts at zero on every binding-context change.
            _count = 0;
            int col = 0;
            // Row 1 is the first row below the title row.
            int row = 1;
            foreach(var wvm in bc.Contents) {
                ViewLayout.Children.Add(GetWidgetView(wvm), col, row);
                col++;
                // For example, with three items the first lands at column 0 row 1 and the second
                // at column 1 row 1. Column then reaches 2, so it wraps to 0, the row moves to 2,
                // and the third item goes to column 0 row 2.
                if (col > 0 && col % 2 == 0)
                {
                    col = 0;
                    row++;
                }
                _count++;
            }
        }

        View GetWidgetView(IWidgetViewModel wvm)
        {
            // SortOrder becomes the widget number; when the item itself is null, the zero-based
            // position held in _count is used instead.
            return new TestWidget(wvm?.SortOrder ?? this._count, (Color)MobileApp.CurrentApp.Resources["ServiceProBlue"]);
        }
    }
}
