/*
 * String cell where an empty string is stored as null and a stored null is read back as empty, so
 * callers see the two as the same. Validation rejects null, empty and whitespace-only text.
 */
using Pelravel.MobileServices.Abstractions;

using ViewModels.Infos;

namespace ViewModels
{
    public class EntityStringCellViewModel : PropertyCellViewModel<string, IPropertyCellInfo<string>, IValueHandler<string>>
    {
        #region Constructor

        public EntityStringCellViewModel(string value, IValueHandler<string> valueHandler, IPropertyCellInfo<string> info, int maxLength = -1)
            : base(value, valueHandler, info)
        {
            SaveOnEntryDelayInMilliseconds = STANDARD_SAVE_DELAY;

            // The default of -1 leaves the base MaxLength untouched; 0 or more overrides it.
            if (maxLength > -1)
                MaxLength = maxLength;
        }

        #endregion

        #region Methods

        protected override string GetValue() => _value != null ? _value.ToString() : string.Empty;

        protected override void SetValue(string value) => _value = value == string.Empty ? null : value;

        protected override bool PerformValidation(string oldValue, string newValue) => !string.IsNullOrWhiteSpace(newValue);

        #endregion
    }
}
