using System.Collections.Generic;

namespace ViewModels.Infos
{
    /// <summary>
    /// A picker info is at once a typed property value, a collection of choices, something that can
    /// be cleared and a selection. As a result it exposes both LinkedItems and GenericItems, and a
    /// SelectedItem next to Value, so implementations have to keep these in step. HasChoices is
    /// meant to ignore the none choice.
    /// </summary>
    public interface IPickerCellInfo<T> : IPropertyCellInfo<T>, ICollectionInfo<T>, IClearable, ISelectable<T>
    {
        /// <summary>
        /// Gets the items this picker can choose from.
        /// </summary>
        /// <value>The items of the picker.</value>
        IReadOnlyCollection<T> GenericItems { get; }
        /// <summary>
        /// True if this picker has any choices to show (other than none).
        /// </summary>
        /// <value><c>true</c> if has choices; otherwise, <c>false</c>.</value>
        bool HasChoices { get; set; }
        /// <summary>
        /// Drop down should contain only value in otherValue
        /// </summary>
        bool OnlyDisplayValue { get; set; }
        /// <summary>
        /// Whether the selected item should be nevigable
        /// </summary>
        bool EnableNavigationToItemDetailFromPicker { get; set; }
    }
}
