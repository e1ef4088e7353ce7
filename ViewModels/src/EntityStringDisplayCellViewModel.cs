/*
 * Read-only string cell for display: it is disabled and has a no-op setter, so its text is fixed
 * at construction. The text size defaults to 20.
 */
using ViewModels.Infos;

namespace ViewModels
{
    public class EntityStringDisplayCellViewModel : PropertyCellViewModel<string, IPropertyCellInfo<string>, IValueHandler<string>>
    {
        #region Fields

        int _textSize = 20;

        #endregion

        #region Properties

        public int TextSize
        {
            get { return _textSize; }
            set
            {
                SetProperty(ref _textSize, value);
            }
        }

        #endregion

        #region Constructor

        public EntityStringDisplayCellViewModel(string val, IValueHandler<string> valueHandler, IPropertyCellInfo<string> info)
         : base(null, valueHandler, info)
        {
            IsEnabled = false;
            // Null or empty text becomes a single space, so the stored text is never empty.
            _value = string.IsNullOrEmpty(val) ? " " : val;
        }

        #endregion


        #region Methods

        protected override void SetValue(string value) { }

        #endregion
    }
}
