// Stand-in for the unserved Telerik UI for Xamarin data controls (Telerik.XamarinForms.DataControls): a
// list view that is a plain Xamarin.Forms ListView underneath, and the cell and layout types it takes.
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;

namespace Telerik.XamarinForms.DataControls
{
    public class RadListView : Xamarin.Forms.ListView
    {
        /// <summary>The layout the items are arranged in (the stand-in lists them in one column).</summary>
        public ListViewLayoutBase LayoutDefinition { get; set; }

        public ListViewItemStyle ItemStyle { get; set; }

        public DataTemplateSelector ItemTemplateSelector
        {
            get => ItemTemplate as DataTemplateSelector;
            set => ItemTemplate = value;
        }
    }
}

namespace Telerik.XamarinForms.DataControls.ListView
{
    public class ListViewTemplateCell : ViewCell
    {
    }

    public abstract class ListViewLayoutBase
    {
        /// <summary>The height of an item.</summary>
        public double ItemLength { get; set; }
    }

    public class ListViewGridLayout : ListViewLayoutBase
    {
        public int SpanCount { get; set; }

        public double HorizontalItemSpacing { get; set; }

        public double VerticalItemSpacing { get; set; }
    }

    public class ListViewItemStyle : BindableObject
    {
        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor),
            typeof(Color), typeof(ListViewItemStyle), Color.Default);

        public Color BackgroundColor
        {
            get => (Color)GetValue(BackgroundColorProperty);
            set => SetValue(BackgroundColorProperty, value);
        }
    }
}
