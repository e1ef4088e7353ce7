using System.Threading.Tasks;
using Xamarin.Forms;

namespace Forms
{
    /// <summary>
    /// The page that the navigator and dialoger act on (PageProxy gives the one in front); not
    /// Pelravel.MobileServices.Abstractions' IPage, which carries a view model's lifecycle hooks.
    /// </summary>
    public interface IPage
    {
        INavigation Navigation { get; }
        Task DisplayAlert(string title, string message, string cancel);
        Task<bool> DisplayAlert(string title, string message, string accept, string cancel);
        Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons);
    }
}
