// Stand-in for Rg.Plugins.Popup, which is not served: a popup page is a plain content page here, shown
// the way the app pushes it.
namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : Xamarin.Forms.ContentPage
    {
    }
}
