/*
 * Reports whether an element sits somewhere inside a Cell by walking up its parent chain.
 */
using Xamarin.Forms;

namespace Pelravel.CustomForms
{
    public static class ElementExtensions
    {
        public static bool IsInCell(this Element target)
        {
            while (target.Parent != null)
            {
                // Only ancestors are tested, never the starting element itself.
                if (target.Parent is Cell)
                    return true;
                target = target.Parent;
            }

            return false;
        }
    }
}
