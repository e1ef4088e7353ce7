/*
 * Code-behind for a Telerik list view template cell whose layout is declared in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Telerik.XamarinForms.DataControls.ListView;

namespace Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PredictedApptDistanceWidgetView : ListViewTemplateCell
    {
        public PredictedApptDistanceWidgetView()
        {
            // Loads the XAML-declared layout into this cell; its named elements stay null until
            // this runs.
            InitializeComponent();
        }
    }
}
