/*
 * Code-behind for a Telerik list view template cell whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TotalTimeWidgetView : Telerik.XamarinForms.DataControls.ListView.ListViewTemplateCell
    {
        public TotalTimeWidgetView()
        {
            // Loads the controls declared in this cell's XAML markup.
            InitializeComponent();
        }
    }
}
