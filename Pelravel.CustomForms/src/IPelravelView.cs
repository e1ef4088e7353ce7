/*
 * Internal contract for a view that exposes its localization provider.
 */
using Pelravel.Localization.Interfaces;

namespace Pelravel.CustomForms
{
    interface IPelravelView
    {
        IViewLocalization Localizer { get; }
    }
}
