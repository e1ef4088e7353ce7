using Xamarin.Forms;

namespace Pelravel.CustomForms
{
    public class PelravelContentPage : ContentPage
    {
        /// <summary>
        /// Lets code outside the page raise its appearing handler.
        /// </summary>
        public void OnPageAppearing()
        {
            OnAppearing();
        }
    }
}
