/*
 * Nullable double cell used as a slider, with a range defaulting to 0 to 10. A stored null is read
 * back as 0 and a change to null is rejected. The constructor takes a non-null double, and the
 * bounds are only stored; the value is not checked against them here.
 */
using ViewModels.Infos;

namespace ViewModels
{
    public class EntitySliderCellViewModel : PropertyCellViewModel<double?, IPropertyCellInfo<double?>, IValueHandler<double?>>
    {
        #region Properties

        public double MaxValue { get; set; }

        public double MinValue { get; set; }

        #endregion

        #region Constructor

        public EntitySliderCellViewModel(double value, IValueHandler<double?> valueHandler, IPropertyCellInfo<double?> info, double max = 10,
                                                double min = 0)
                    : base(value, valueHandler, info)
        {
            MaxValue = max;
            MinValue = min;
        }

        #endregion

        protected override double? GetValue() => _value.GetValueOrDefault();

        protected override bool PerformValidation(double? oldValue, double? newValue) => newValue.HasValue;
    }
}
