/*
 * Code-behind for a Telerik ListView template cell whose layout is defined in XAML that is
 * compiled at build time.
 */
namespace Forms.Views
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using Telerik.XamarinForms.DataVisualization.Gauges;
    using Forms.Behaviors;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TestWidgetXamlViewCell : Telerik.XamarinForms.DataControls.ListView.ListViewTemplateCell
    {
        public TestWidgetXamlViewCell()
        {
            // Builds the XAML-defined content; without this call the cell has no visual children.
            InitializeComponent();
        }
    }
}
