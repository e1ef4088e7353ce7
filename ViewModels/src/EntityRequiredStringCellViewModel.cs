/*
 * String cell that acts on focus changes rather than on each edit. Gaining focus marks the cell
 * selected and sets a highlight border. Losing focus after selection does nothing if the text is
 * unchanged and flags an empty value with error colours. Otherwise it reports the change to the
 * value handler and takes the new text as the baseline.
 */
using System.Threading.Tasks;

using ViewModels.Infos;

namespace ViewModels
{
    public class EntityRequiredStringCellViewModel : EntityStringCellViewModel
    {
        #region Fields

        bool _selected;
        /// <summary>
        /// The last accepted text: the baseline for change detection and the fallback for saving.
        /// </summary>
        string _initValue;
        bool _isFocused;
        string _borderColor = "#FF3084BF";

        #endregion

        #region Constructor

        public EntityRequiredStringCellViewModel(string value, IValueHandler<string> valueHandler, IPropertyCellInfo<string> info)
            : base(value, valueHandler, info)
        {
            _initValue = value;
            BackgroundColor = "#FFFFFFFF";
        }

        #endregion

        #region Properties

        public bool IsFocused { get => _isFocused; set => SetProperty(ref _isFocused, value, OnIsFocusedChanged); }

        /// <summary>
        /// Passes the async work to AsyncRelayCommand.CreateAndExecute, so the property setter does
        /// not await it.
        /// </summary>
        void OnIsFocusedChanged(bool newValue) => AsyncRelayCommand.CreateAndExecute(t => OnIsFocusedChangedAsync(newValue));

        public string BorderColor { get => _borderColor; set => SetProperty(ref _borderColor, value); }

        #endregion

        #region Methods

        async Task OnIsFocusedChangedAsync(bool newValue)
        {
            // Colours are reset on every focus change, so an error highlight lasts only until the
            // next one.
            BorderColor = "#FF3084BF";
            BackgroundColor = "#FFFFFFFF";

            if (!newValue && _selected)
            {
                // Unchanged text just clears the selection without reporting anything.
                if (Value == _initValue)
                {
                    _selected = false;
                    return;
                }

                // An empty value keeps the old baseline, so a later non-empty value is reported
                // against the last accepted text.
                if (string.IsNullOrEmpty(Value))
                {
                    _selected = false;
                    BorderColor = "#FFFF0000";
                    BackgroundColor = "#FFFFE6E6";
                    return;
                }
                else
                {
                    _selected = false;
                    await ValueHandler.HandleChange(Info, _initValue, Value, Required);
                    // Updated only after HandleChange completes, so the next comparison uses the
                    // accepted value.
                    _initValue = Value;
                    OnPropertyChanged("ShowRequired");
                }
            }

            if (newValue)
            {
                _selected = true;
                BorderColor = "#FFF89406";
            }
        }

        /// <summary>
        /// Falls back to the baseline only when Value is null.
        /// </summary>
        protected override object GetValueForSaveEntity() => Value ?? _initValue;

        #endregion
    }
}
