/*
 * Nullable double cell that sets the standard save delay, a display digit count, an optional
 * dialog service and, in one constructor, a flag for accepting only higher new values. Setting
 * ValueLimit recomputes the excess-warning flag from the current value. The warning flags are
 * static and therefore shared by every instance of this class.
 */
using Pelravel.Localization.Interfaces;
using Pelravel.MobileServices.Abstractions;

using ViewModels.Infos;

namespace ViewModels
{
    public class EntityDoubleCellViewModel : PropertyCellViewModel<double?, IPropertyCellInfo<double?>, IValueHandler<double?>>
    {
        #region Fields

        /// <summary>
        /// Static: one value for all instances, so a change made through one cell is seen by all.
        /// </summary>
        static bool _hasDismissedExcessWarning;
        static bool _hasDismissedLimitWarning;
        bool _onlyAllowHigherNewValue;
        double? _valueLimit;

        #endregion

        #region Properties

        public double? ValueLimit
        {
            get => _valueLimit;
            set => SetProperty(ref _valueLimit, value, OnValueLimitChanged);
        }

        /// <summary>
        /// The flag becomes true only when a non-null limit is below a non-null Value. With Value
        /// 12.5 it is true for limit 10 and false for limit 20. Clearing the limit makes it false.
        /// </summary>
        void OnValueLimitChanged(double? newValue) => _hasDismissedExcessWarning = newValue != null ? (Value > newValue.Value && Value != null) : false;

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
        /// Chains to the five-argument constructor with true and 17 and then sets the save delay
        /// again.
        /// </summary>
        public EntityDoubleCellViewModel(double? value, IValueHandler<double?> valueHandler, IPropertyCellInfo<double?> info) :
                                          this(value, valueHandler, info, true, 17) => SaveOnEntryDelayInMilliseconds = STANDARD_SAVE_DELAY;

        /// <summary>
        /// Field initializers run before any constructor body, even though these fields are
        /// declared after a constructor.
        /// </summary>
        string[] _floatingSignVals = new string[] { "-", "-.", "-0.", "-0" };
        uint _digitsToDisplay = 17;

        /// <summary>
        /// Dialoger stays null and _onlyAllowHigherNewValue stays false with this form.
        /// </summary>
        public EntityDoubleCellViewModel(double? value, IValueHandler<double?> valueHandler, IPropertyCellInfo<double?> info, bool allowNegativeValues = true,
                                              uint digitsToDisplay = 17)
                    : base(value, valueHandler, info)
        {
            SaveOnEntryDelayInMilliseconds = STANDARD_SAVE_DELAY;
            DigitsToDisplay = digitsToDisplay;
        }

        /// <summary>
        /// Adds the dialog service; the higher-value flag stays false.
        /// </summary>
        public EntityDoubleCellViewModel(double? value, IValueHandler<double?> valueHandler, IPropertyCellInfo<double?> info, IDialoger dialoger,
                                              bool allowNegativeValues = true, uint digitsToDisplay = 17)
                    : base(value, valueHandler, info)
        {
            SaveOnEntryDelayInMilliseconds = STANDARD_SAVE_DELAY;
            DigitsToDisplay = digitsToDisplay;
            Dialoger = dialoger;
        }

        /// <summary>
        /// The only constructor that records onlyAllowHigherNewValue.
        /// </summary>
        public EntityDoubleCellViewModel(double? value, IValueHandler<double?> valueHandler, IPropertyCellInfo<double?> info, IDialoger dialoger,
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
