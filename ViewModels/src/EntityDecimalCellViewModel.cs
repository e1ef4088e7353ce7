/*
 * Nullable decimal cell that sets the standard save delay, a display digit count, an optional
 * dialog service and, in one constructor, a flag for accepting only higher new values. Setting
 * ValueLimit recomputes the excess-warning flag from the current value. The warning flags are
 * static, so every instance of this class reads and writes the same two values.
 */
using Pelravel.Localization.Interfaces;
using Pelravel.MobileServices.Abstractions;

using ViewModels.Infos;

namespace ViewModels
{
    public class EntityDecimalCellViewModel : PropertyCellViewModel<decimal?, IPropertyCellInfo<decimal?>, IValueHandler<decimal?>>
    {
        #region Fields

        /// <summary>
        /// Static: shared by all instances, so a change made through one cell is seen by all.
        /// </summary>
        static bool _hasDismissedExcessWarning;
        static bool _hasDismissedLimitWarning;
        /// <summary>
        /// Set only by the constructor that takes onlyAllowHigherNewValue; it stays false
        /// otherwise.
        /// </summary>
        bool _onlyAllowHigherNewValue;
        decimal? _valueLimit;
        string[] _floatingSignVals = new string[] { "-", "-.", "-0.", "-0" };
        /// <summary>
        /// Default of 17 digits, the same value the constructor parameters default to.
        /// </summary>
        uint _digitsToDisplay = 17;

        #endregion

        #region Properties

        public decimal? ValueLimit
        {
            get => _valueLimit;
            set => SetProperty(ref _valueLimit, value, OnValueLimitChanged);
        }

        /// <summary>
        /// The flag becomes true only when a non-null limit is below a non-null Value. With Value
        /// 12 it is true for limit 10 and false for limit 15. Clearing the limit, or a null Value,
        /// makes it false.
        /// </summary>
        void OnValueLimitChanged(decimal? newValue) => _hasDismissedExcessWarning = newValue != null ? (Value > newValue.Value && Value != null) : false;

        public uint DigitsToDisplay
        {
            get => _digitsToDisplay;
            set => SetProperty(ref _digitsToDisplay, value);
        }

        protected IDialoger Dialoger { get; private set; }

        /// <summary>
        /// Null when Info is null or its Localization is not an IDoubleCellLocalization.
        /// </summary>
        protected IDoubleCellLocalization CellLocalization => Info?.Localization as IDoubleCellLocalization;

        #endregion

        #region Constructor

        /// <summary>
        /// Leaves DigitsToDisplay at its field default of 17 and Dialoger null.
        /// </summary>
        public EntityDecimalCellViewModel(decimal? value, IValueHandler<decimal?> valueHandler, IPropertyCellInfo<decimal?> info)
                : base(value, valueHandler, info) => SaveOnEntryDelayInMilliseconds = STANDARD_SAVE_DELAY;

        /// <summary>
        /// Sets DigitsToDisplay through the property setter; Dialoger stays null.
        /// </summary>
        public EntityDecimalCellViewModel(decimal? value, IValueHandler<decimal?> valueHandler, IPropertyCellInfo<decimal?> info, bool allowNegativeValues = true,
                                              uint digitsToDisplay = 17)
                    : base(value, valueHandler, info)
        {
            SaveOnEntryDelayInMilliseconds = STANDARD_SAVE_DELAY;
            DigitsToDisplay = digitsToDisplay;
        }

        /// <summary>
        /// Same as the previous constructor, but also keeps the dialog service for later use
        /// through Dialoger.
        /// </summary>
        public EntityDecimalCellViewModel(decimal? value, IValueHandler<decimal?> valueHandler, IPropertyCellInfo<decimal?> info,
                                      IDialoger dialoger, bool allowNegativeValues = true, uint digitsToDisplay = 17)
                    : base(value, valueHandler, info)
        {
            SaveOnEntryDelayInMilliseconds = STANDARD_SAVE_DELAY;
            DigitsToDisplay = digitsToDisplay;
            Dialoger = dialoger;
        }

        /// <summary>
        /// The only constructor that records onlyAllowHigherNewValue.
        /// </summary>
        public EntityDecimalCellViewModel(decimal? value, IValueHandler<decimal?> valueHandler, IPropertyCellInfo<decimal?> info, IDialoger dialoger,
                                                bool onlyAllowHigherNewValue, bool allowNegativeValues = true, uint digitsToDisplay = 17)
                    : base(value, valueHandler, info)
        {
            SaveOnEntryDelayInMilliseconds = STANDARD_SAVE_DELAY;
            _onlyAllowHigherNewValue = onlyAllowHigherNewValue;
            DigitsToDisplay = digitsToDisplay;
            Dialoger = dialoger;
        }
        #endregion

    }
}
