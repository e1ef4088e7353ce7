/*
 * Code-behind for a content view whose XAML markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TestWidgetXaml : ContentView
    {
        public TestWidgetXaml()
        {
            // Builds the children declared in XAML; without it the view stays empty.
            InitializeComponent();
        }
    }
}
