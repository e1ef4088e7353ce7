/*
 * Holds a nullable bool for a property cell, accepts only non-null values on change, and saves the
 * value as a text token: "NULL" when empty, otherwise "1"/"0", or "true"/"false" when the word
 * flag is set at construction. A static parser maps such tokens back to bool?.
 */
using System;

using ViewModels.Infos;

namespace ViewModels
{
    public class EntityBoolCellViewModel : PropertyCellViewModel<bool?, IPropertyCellInfo<bool?>, IValueHandler<bool?>>
    {
        bool _shouldSaveAsWord;

        #region Constructor

        public EntityBoolCellViewModel(bool? value, IValueHandler<bool?> valueHandler, IPropertyCellInfo<bool?> info)
            : base(value, valueHandler, info) { }

        /// <summary>
        /// A three-argument call binds to the other constructor, because overload resolution
        /// prefers the candidate with no omitted optional parameters. The word form is therefore
        /// enabled only by passing the fourth argument explicitly.
        /// </summary>
        public EntityBoolCellViewModel(bool? value, IValueHandler<bool?> valueHandler, IPropertyCellInfo<bool?> info, bool shouldSaveAsWord = false)
            : this(value, valueHandler, info) => _shouldSaveAsWord = shouldSaveAsWord;

        #endregion


        /// <summary>
        /// bool.TryParse is tried first, which accepts "true"/"false" in any case. If that fails,
        /// "1" or "t" gives true and "0" or "f" gives false. Anything else, or null, gives null:
        /// "T" becomes true, "yes" becomes null.
        /// </summary>
        protected static Boolean? Parse(String value)
        {
            var res = bool.TryParse(value, out bool result);

            if (!res && value != null)
            {
                if (value == "1" || value.Equals("t", StringComparison.InvariantCultureIgnoreCase))
                {
                    result = true;
                    res = true;
                }
                if (value == "0" || value.Equals("f", StringComparison.InvariantCultureIgnoreCase))
                {
                    result = false;
                    res = true;
                }
            }

            return res ? (bool?)result : null;
        }

        /// <summary>
        /// A stored null is read back as false.
        /// </summary>
        protected override bool? GetValue() => _value.GetValueOrDefault();


        protected override object GetValueForSaveEntity()
        {
            if (!Value.HasValue)
                return "NULL";

            if (!_shouldSaveAsWord)
                return Value.Value ? "1" : "0";
            else
                return Value.Value ? "true" : "false";
        }

        /// <summary>
        /// A change to null is rejected.
        /// </summary>
        protected override bool PerformValidation(bool? oldValue, bool? newValue) => newValue.HasValue;
    }
}
