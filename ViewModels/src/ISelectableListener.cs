using System;
namespace ViewModels
{
    /// <summary>
    /// Adds change notifications to a selectable, with a separate event for index changes and for
    /// item changes.
    /// </summary>
    public interface ISelectableListener<T> : ISelectable<T>
    {
            /// <summary>
            /// Raises SelectedIndexChanged with the old and new index.
            /// </summary>
            void OnSelectedIndexChanged(PickerChangeArgs<int> eventArgs);

            /// <summary>
            /// Raises SelectedItemChanged with the old and new item.
            /// </summary>
            void OnSelectedItemChanged(PickerChangeArgs<T> eventArgs);

            //Triggered when the selected index changes
            event EventHandler<PickerChangeArgs<int>> SelectedIndexChanged;

            //Triggered when the selected item changes
            event EventHandler<PickerChangeArgs<T>> SelectedItemChanged;
    }
}
