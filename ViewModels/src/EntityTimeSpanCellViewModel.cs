/*
 * Edits a nullable duration that the entity stores as a number of hours. A double of hours becomes
 * a TimeSpan on construction, and TotalHours is handed back when saving.
 */
using System;
using ViewModels.Infos;

namespace ViewModels
{
    public class EntityTimeSpanCellViewModel : PropertyCellViewModel<TimeSpan?, IPropertyCellInfo<TimeSpan?>,
        IValueHandler<TimeSpan?>>
    {
        public EntityTimeSpanCellViewModel(TimeSpan? value, IValueHandler<TimeSpan?> valueHandler,
            IPropertyCellInfo<TimeSpan?> info, int interval = 1) : base(value, valueHandler, info)
        {
            MinuteInterval = interval;
        }

        /// <summary>
        /// A null hour count starts the cell at zero.
        /// </summary>
        public EntityTimeSpanCellViewModel(double? value, IValueHandler<TimeSpan?> valueHandler,
            IPropertyCellInfo<TimeSpan?> info, int interval = 1) : this(TryFromHours(value ?? 0), valueHandler, info,
            interval)
        {
        }

        public int MinuteInterval { get; }

        /// <summary>
        /// Reads a null duration as zero, while validation still rejects null.
        /// </summary>
        protected override TimeSpan? GetValue()
        {
            return _value ?? TimeSpan.FromSeconds(0);
        }

        protected override bool PerformValidation(TimeSpan? oldValue, TimeSpan? newValue)
        {
            return newValue != null;
        }

        /// <summary>
        /// TimeSpan.FromHours throws OverflowException outside the TimeSpan range, and the result
        /// is then clamped. A huge positive count becomes TimeSpan.MaxValue and a huge negative one
        /// becomes TimeSpan.MinValue.
        /// </summary>
        private static TimeSpan TryFromHours(double hours)
        {
            TimeSpan result = new TimeSpan();
            try
            {
                result = TimeSpan.FromHours(hours);
            }
            catch (OverflowException)
            {
                // If it's greater than the capacity of TimetSpan, than it's Max
                result = TimeSpan.MaxValue.TotalHours < hours ? TimeSpan.MaxValue : TimeSpan.MinValue;
            }
            return result;
        }

        protected override object GetValueForSaveEntity()
        {
            return Value?.TotalHours;
        }
    }
}
