/*
 * Forwards alert and action-sheet calls to a page obtained from the supplied resolver, which runs
 * again on every member access instead of once at construction, so the target follows whatever
 * page is current.
 */
using System;
using System.Threading.Tasks;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using Xamarin.Forms;

namespace Forms
{
    public class PageProxy: IPage
    {
        private readonly Func<Page> _pageResolver;

        public PageProxy(Func<Page> pageResolver)
        {
            this._pageResolver = pageResolver;
        }
        /// <summary>
        /// Evaluated anew on each use; Navigation yields null when the resolver returns null.
        /// </summary>
        private Page? Page => _pageResolver();

        public INavigation? Navigation => Page?.Navigation;

        public Task DisplayAlert(string? title, string? message, string? cancel)
        {
            return Page.DisplayAlert(title, message, cancel);
        }

        public Task<bool> DisplayAlert(string? title, string? message, string? accept, string? cancel)
        {
            return Page.DisplayAlert(title, message, accept, cancel);
        }

        public Task<string?> DisplayActionSheet(string? title, string? cancel, string? destruction, params string[] buttons)
        {
            return Page.DisplayActionSheet(title, cancel, destruction, buttons);
        }
    }
}
