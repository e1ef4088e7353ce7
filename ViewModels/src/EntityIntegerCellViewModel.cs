/*
 * Nullable int property cell whose only addition to the base cell is setting the standard
 * save-on-entry delay at construction.
 */
using ViewModels.Infos;

namespace ViewModels
{
    public class EntityIntegerCellViewModel : PropertyCellViewModel<int?, IPropertyCellInfo<int?>, IValueHandler<int?>>
    {
        #region Constructor

        public EntityIntegerCellViewModel(int? value, IValueHandler<int?> valueHandler, IPropertyCellInfo<int?> info)
            : base(value, valueHandler, info) => SaveOnEntryDelayInMilliseconds = STANDARD_SAVE_DELAY;

        #endregion
    }
}
