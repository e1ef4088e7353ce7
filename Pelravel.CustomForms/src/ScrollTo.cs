/*
 * Where to scroll: nowhere, to the top or to the bottom.
 */
namespace Pelravel.CustomForms
{
    public enum ScrollTo
    {
        None,
        Top,
        Bottom
    }
}
