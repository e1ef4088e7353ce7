using System;
using System.Collections;

namespace ViewModels
{
    /// <summary>
    /// Interface for a picker cell view model.
    /// </summary>
    public interface IPickerCellViewModel : IPropertyCellViewModel
    {
        /// <summary>
        /// The position of the current choice within GenericItems.
        /// </summary>
        int SelectedIndex { get; set; }
        /// <summary>
        /// Untyped so callers can reach the items without knowing the picker's item type.
        /// </summary>
        IList GenericItems { set; get; }
        Func<object, (string, string)> GetDisplayString { get; }
        /// <summary>
        /// Takes the item and the only-display-value flag and returns a title and subtitle pair.
        /// </summary>
        Func<object, bool, (string, string)> GetDisplayStringFunc { get; set; }
        /// <summary>
        /// Receives the old and new item; returning false means the selection should not change.
        /// </summary>
        Func<object, object, bool> ShouldSelectedItemChange { get; set; }
        /// <summary>
        /// Receives the old and new index, matching ShouldSelectedItemChange for index-based
        /// changes.
        /// </summary>
        Func<int, int, bool> ShouldIndexChange { get; set; }
    }

    /// <summary>
    /// Interface for a picker cell view model whose items are of type T.
    /// </summary>
    public interface IPickerCellViewModel<T> : IPickerCellViewModel
    {
    }
}
