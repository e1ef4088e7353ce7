/*
 * Gives shared, lazily fetched access to the platform's registered dialog service.
 */
using Xamarin.Forms;
namespace Pelravel.CustomForms.Helpers
{
    public class DialogHelper
    {
        private static IDialogService _instance = null;
        public static IDialogService Instance
        {
            get
            {
                // The first access fetches the global instance and caches it. If none is
                // registered, null is returned and the lookup repeats on the next access.
                if(_instance == null)
                    _instance = DependencyService.Get<IDialogService>(DependencyFetchTarget.GlobalInstance);
                
                return _instance;
            }
        }
    }
}
