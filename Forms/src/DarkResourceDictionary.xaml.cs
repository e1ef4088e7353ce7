/*
 * Fills this resource dictionary at runtime by loading the XAML that belongs to its own type.
 */
using Xamarin.Forms.Xaml;

namespace Forms
{
    public partial class DarkResourceDictionary : Xamarin.Forms.ResourceDictionary
    {
        private void __InitComponentRuntime()
        {
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml<DarkResourceDictionary>(this, typeof(DarkResourceDictionary));
        }
    }
}
