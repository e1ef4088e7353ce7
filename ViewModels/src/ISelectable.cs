/*
 * Exposes a selection both as an index and as an item.
 */
using System.Runtime.CompilerServices;
using Pelravel.Common;

namespace ViewModels
{
    public interface ISelectable<T>
    {
        int SelectedIndex { get; set; }
        T SelectedItem { get; set; }
    }
}
