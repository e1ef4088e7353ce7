/*
 * NavigationPage subclass where only the parameterless constructor gives Title a single space.
 */
using Xamarin.Forms;

namespace Pelravel.CustomForms
{
    public class PelravelNavigationPage : Xamarin.Forms.NavigationPage
    {
        public PelravelNavigationPage() : base()
        {
            Title = " ";
        }

        /// <summary>
        /// Leaves Title as the base class sets it.
        /// </summary>
        public PelravelNavigationPage(Page root) : base(root)
        {
        }
    }
}
