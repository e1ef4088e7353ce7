using System.Collections.Generic;
using Pelravel.Localization.Interfaces;

namespace ViewModels.Infos
{
    /// <summary>
    /// Info for picker cells. The picker view models write HasChoices from their item list and pass
    /// OnlyDisplayValue to the display-string function.
    /// </summary>
    public class PickerCellInfo<T> : PropertyCellInfo<T>, IPickerCellInfo<T>
    {
        public PickerCellInfo() : this(null)
        {
        }

        public PickerCellInfo(IViewModelLocalization localization) : base(localization)
        {
        }

        /// <summary>
        /// GenericItems, LinkedItems and IsClearable are getter-only and never assigned here, so
        /// they keep their defaults.
        /// </summary>
        public IReadOnlyCollection<T> GenericItems { get; }

        public int SelectedIndex { get; set; }

        public T SelectedItem { get; set; }

        public bool HasChoices { get; set; }

        public bool OnlyDisplayValue { get; set; }

        public bool EnableNavigationToItemDetailFromPicker { get; set; }

        public IReadOnlyCollection<T> LinkedItems { get; }

        public bool IsClearable { get; }
    }
}
