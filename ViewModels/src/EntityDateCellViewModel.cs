/*
 * Nullable date cell that keeps only the calendar date, stored with UTC kind, and hands it back
 * relabelled as local kind. The relabelling does not shift the clock value. The cell is clearable
 * and rejects null, DateTime.MinValue and DateTime.MaxValue.
 */
using System;

using ViewModels.Infos;

namespace ViewModels
{
    public class EntityDateCellViewModel : PropertyCellViewModel<DateTime?, IPropertyCellInfo<DateTime?>, IValueHandler<DateTime?>>, IClearable
    {
        #region Properties

        public bool IsClearable { get; }

        #endregion

        #region Constructor

        public EntityDateCellViewModel(DateTime? value, IValueHandler<DateTime?> valueHandler, IPropertyCellInfo<DateTime?> info)
            : base(value, valueHandler, info) => IsClearable = true;

        #endregion

        #region Methods

        /// <summary>
        /// Only Kind changes here; the stored midnight is still midnight after relabelling.
        /// </summary>
        protected override DateTime? GetValue() => _value != null ? DateTime.SpecifyKind(_value.Value, DateTimeKind.Local) : (DateTime?)null;

        protected override bool PerformValidation(DateTime? oldValue, DateTime? newValue) => newValue != null && newValue.Value < DateTime.MaxValue && newValue.Value > DateTime.MinValue;

        /// <summary>
        /// The time of day is dropped, so a value at 15:30 is stored as midnight of the same day
        /// with UTC kind.
        /// </summary>
        protected override void SetValue(DateTime? value) => _value = value != null ? (DateTime?)DateTime.SpecifyKind(value.Value.Date, DateTimeKind.Utc) : null;

        #endregion
    }
}
