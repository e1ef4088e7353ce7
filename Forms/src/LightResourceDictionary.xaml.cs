/*
 * Resource dictionary that fills itself from its paired XAML when constructed.
 */
using Xamarin.Forms.Xaml;

namespace Forms
{
    public partial class LightResourceDictionary : global::Xamarin.Forms.ResourceDictionary
    {
        public LightResourceDictionary()
        {
            InitializeComponent();
        }
    }
}
