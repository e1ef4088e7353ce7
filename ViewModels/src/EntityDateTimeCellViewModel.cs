/*
 * Nullable date-and-time cell that stores values converted to UTC through LocalToUtc and returns
 * them converted back through UtcToLocal. It also carries a minute interval and a clearable flag.
 * Validation rejects null and the two DateTime extremes.
 */
using System;

using ViewModels.Extensions;
using ViewModels.Infos;

namespace ViewModels
{
    public class EntityDateTimeCellViewModel : PropertyCellViewModel<DateTime?, IPropertyCellInfo<DateTime?>, IValueHandler<DateTime?>>, IClearable
    {
        #region Properties

        public int MinuteInterval { get; }

        public bool IsClearable { get; }

        #endregion

        #region Constructor

        /// <summary>
        /// The three-argument form uses an interval of 1 and is clearable.
        /// </summary>
        public EntityDateTimeCellViewModel(DateTime? value, IValueHandler<DateTime?> valueHandler, IPropertyCellInfo<DateTime?> info)
            : this(value, valueHandler, info, 1) { }

        /// <summary>
        /// The interval is stored as given, with no range check.
        /// </summary>
        public EntityDateTimeCellViewModel(DateTime? value, IValueHandler<DateTime?> valueHandler, IPropertyCellInfo<DateTime?> info, int invertal = 1, bool isClearable = true)
            : base(value, valueHandler, info)
        {
            MinuteInterval = invertal;
            IsClearable = isClearable;
        }

        #endregion

        #region Methods

        protected override DateTime? GetValue() => _value.HasValue ? _value.UtcToLocal() : (DateTime?)null;

        protected override void SetValue(DateTime? value) => _value = value.HasValue ? value.LocalToUtc() : (DateTime?)null;

        /// <summary>
        /// Bounds are strict: a value must be greater than DateTime.MinValue and less than
        /// DateTime.MaxValue.
        /// </summary>
        protected override bool PerformValidation(DateTime? oldValue, DateTime? newValue) => newValue != null && newValue.Value < DateTime.MaxValue && newValue.Value > DateTime.MinValue;

        #endregion
    }
}
