/*
 * Telerik list view template cell whose layout and bindings come entirely from its compiled XAML.
 */
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms.Xaml;

namespace Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CurrentAppointmentWidgetView : ListViewTemplateCell
    {
        public CurrentAppointmentWidgetView()
        {
            // Builds the cell's content from the XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
