/*
 * Nullable float property cell whose only addition to the base cell is setting the standard
 * save-on-entry delay at construction.
 */
using ViewModels.Infos;

namespace ViewModels
{
    public class EntityFloatCellViewModel : PropertyCellViewModel<float?, IPropertyCellInfo<float?>, IValueHandler<float?>>
    {
        #region Constructor

        public EntityFloatCellViewModel(float? value, IValueHandler<float?> valueHandler, IPropertyCellInfo<float?> info)
            : base(value, valueHandler, info) => SaveOnEntryDelayInMilliseconds = STANDARD_SAVE_DELAY;

        #endregion

    }
}
