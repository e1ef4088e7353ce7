/*
 * A resource dictionary whose XAML is compiled at build time rather than parsed at runtime.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Forms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LightResourceDictionary : ResourceDictionary
    {
        public LightResourceDictionary()
        {
            // Adds the resources declared in this class's XAML to the dictionary.
            InitializeComponent();
        }
    }
}
