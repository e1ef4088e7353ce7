/*
 * Abstracts user dialogs: a one-button alert, a two-button alert yielding a bool, and an action
 * sheet whose result PhotoHelper compares against button text.
 */
using System.Threading.Tasks;
namespace Pelravel.MobileServices.Abstractions
{
    public interface IDialoger
    {
        Task DisplayAlert(string title, string message, string cancel);
        Task<bool> DisplayAlert(string title, string message, string accept, string cancel);
        Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons);
    }
}
