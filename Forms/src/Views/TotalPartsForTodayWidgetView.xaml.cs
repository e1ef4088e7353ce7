/*
 * A Telerik list view template cell whose layout is defined in its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TotalPartsForTodayWidgetView : Telerik.XamarinForms.DataControls.ListView.ListViewTemplateCell
    {
        public TotalPartsForTodayWidgetView()
        {
            // Loads the XAML-defined controls into this cell; without it the cell renders empty.
            InitializeComponent();
        }
    }
}
