// Stand-in for the unserved Telerik UI for Xamarin primitives (Telerik.XamarinForms.Primitives): plain
// Xamarin.Forms views that hold what the app sets on them. No renderer draws them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Telerik.XamarinForms.Common;
using Xamarin.Forms;

namespace Telerik.XamarinForms.Common
{
    public class RadSolidColorBrush
    {
        public RadSolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }

    /// <summary>A path made of figures; coordinates are relative to the box of the view that shows it.</summary>
    public class RadPathGeometry
    {
        public List<RadPathFigure> Figures { get; } = new List<RadPathFigure>();
    }

    public class RadPathFigure
    {
        public Point StartPoint { get; set; }

        public List<RadLineSegment> Segments { get; } = new List<RadLineSegment>();
    }

    /// <summary>A straight line from the end of the previous segment (or the figure's start) to Point.</summary>
    public class RadLineSegment
    {
        public RadLineSegment(Point point)
        {
            Point = point;
        }

        public Point Point { get; set; }
    }
}

namespace Telerik.XamarinForms.Primitives
{
    /// <summary>A view that holds a geometry with its fill and stroke.</summary>
    public class RadPath : View
    {
        public RadPathGeometry Geometry { get; set; }

        public RadSolidColorBrush Fill { get; set; }

        public RadSolidColorBrush Stroke { get; set; }

        public double StrokeThickness { get; set; }
    }

    /// <summary>Shows its items one at a time through ItemTemplate; the stand-in shows the first.</summary>
    public class RadSlideView : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource),
            typeof(IEnumerable), typeof(RadSlideView), null, propertyChanged: (b, o, n) => ((RadSlideView)b).ShowFirstItem());

        private DataTemplate _itemTemplate;

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => _itemTemplate;
            set
            {
                _itemTemplate = value;
                ShowFirstItem();
            }
        }

        public bool ShowIndicators { get; set; }

        public bool IsInfiniteScrollingEnabled { get; set; }

        private void ShowFirstItem()
        {
            var item = ItemsSource?.Cast<object>().FirstOrDefault();
            if (item == null || ItemTemplate == null)
            {
                Content = null;
                return;
            }
            var view = (View)ItemTemplate.CreateContent();
            view.BindingContext = item;
            Content = view;
        }
    }
}
