/*
 * Defines a list cell whose content is declared in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TotalTimeListCell : ViewCell
    {
        public TotalTimeListCell()
        {
            // Builds the XAML-declared views; without this call the cell shows nothing.
            InitializeComponent();
        }
    }
}
