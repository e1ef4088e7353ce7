/*
 * Non-null bool property cell shown as a checkbox with an icon, an image colour and a centring
 * flag. Setting the value refreshes the binding and then calls an optional callback. The async
 * change handler asks the value handler whether to skip saving. When it does not skip, the handler
 * saves "1"/"0" with the current UTC ticks, reports the change, and finally replaces Info.EntityId
 * with the id returned by the database's TranslateId.
 */
using System;
using System.Threading.Tasks;

using ViewModels.Infos;

namespace ViewModels
{
    public class EntityCheckBoxSettingCellViewModel : PropertyCellViewModel<bool, IPropertyCellInfo<bool>, IValueHandler<bool>>
    {
        public bool ShouldCenterText { get; set; }

        #region Fields

        string _imageColor;
        Action<object, bool> _onCheckChangedAction;

        #endregion

        #region Properties

        public string ImageColor
        {
            get => _imageColor;
            set => SetProperty(ref _imageColor, value);
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Defaults: no icon, "#FF3084BF" as the colour, centred text.
        /// </summary>
        public EntityCheckBoxSettingCellViewModel(bool value, IValueHandler<bool> valueHandler, IPropertyCellInfo<bool> info)
            : this(value, valueHandler, info, null, null, true) { }

        public EntityCheckBoxSettingCellViewModel(bool value, IValueHandler<bool> valueHandler, IPropertyCellInfo<bool> info,
                                                  bool shouldCenterText)
            : this(value, valueHandler, info, null, null, shouldCenterText) { }

        public EntityCheckBoxSettingCellViewModel(bool value, IValueHandler<bool> valueHandler, IPropertyCellInfo<bool> info,
                                                  string source = null, string sourceColor = null, bool shouldCenterText = true)
                    : base(value, valueHandler, info)
        {
            Icon = source;
            // A null colour falls back to the same default as the other constructors.
            ImageColor = (sourceColor == null) ? "#FF3084BF" : sourceColor;
            ShouldCenterText = shouldCenterText;
        }

        #endregion

        #region Methods

        protected override object GetValueForSaveEntity() => Value ? "1" : "0";

        /// <summary>
        /// Returns false when a callback ran and true when none is set; SetValue ignores the
        /// result.
        /// </summary>
        bool OnCheckChanged(object sender, bool newVal)
        {
            if (OnCheckChangedAction != null)
            {
                OnCheckChangedAction.Invoke(sender, newVal);
                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// The base setter runs before TriggerValueBinding and the callback. The callback receives
        /// the value as passed in here.
        /// </summary>
        protected override void SetValue(bool value)
        {
            base.SetValue(value);

            TriggerValueBinding();
            OnCheckChanged(this, value);
        }

        #endregion

        public Action<object, bool> OnCheckChangedAction
        {
            get => _onCheckChangedAction;
            set => SetProperty(ref _onCheckChangedAction, value);
        }

        protected override async Task OnValueChangedAsync(bool newValue)
        {
            // Item1 true means skip the save. Item2 goes to UpdateLastUpdateDate even when the
            // save is skipped.
            var saveInfo = await ValueHandler.ShouldPerformValueSave(_oldValue, newValue, Info);
            UpdateLastUpdateDate(saveInfo.Item2);

            if (saveInfo.Item1)
                return;

            // The save and HandleChange both run with the EntityId held before translation,
            // because the translation comes last.
            await ValueHandler.SaveEntityProperty(Info, GetValueForSaveEntity(), (DateTime.UtcNow).Ticks);
            await ValueHandler.HandleChange(Info, _oldValue, newValue, Required);

            // The translated id overwrites Info.EntityId, so later calls through this Info use it.
            Info.EntityId = await ValueHandler.Database.TranslateId(Info.EntityType, Info.EntityId);
        }
    }
}
