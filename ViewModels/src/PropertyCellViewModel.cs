/*
 * Implements a generic view model for one editable property cell. It holds a value of type T,
 * delegates validation, change decisions and persistence to a handler, and passes its
 * configuration flags through to an info object. Assigning Value goes through SetValueHelper,
 * where either an externally supplied SetValueAsync takes over or ShouldValueChange decides. An
 * accepted value is committed by PerformSetValueAfterShouldChangeCheck, either at once or after a
 * cancellable delay. Committing recomputes validity and starts a save pipeline that can skip,
 * save, handle the change, translate the entity id and raise ValueChanged. The value seen before
 * the latest change is kept in _oldValue for those later validation and save calls.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ViewModels.Infos;

namespace ViewModels
{
    public class PropertyCellViewModel<T, TInfo, THandler> :
        CellViewModel<TInfo>,
        IPropertyCellViewModel<T, TInfo, THandler>
            where TInfo : class, IPropertyCellInfo<T>
            where THandler : IValueHandler<T>
    {
        private int _maxLength;
        private bool _required;

        /// <summary>
        /// Hides the base Info with an as-cast, so it is null when the base info is not a TInfo.
        /// Every pass-through property below would then throw a NullReferenceException.
        /// </summary>
        public TInfo Info => base.Info as TInfo;

        public int MaxLength
        {
            get => _maxLength;
            set => SetProperty(ref _maxLength, value);
        }

        public bool Required
        {
            get => _required;
            set => SetProperty(ref _required, value);
        }

        /// <summary>
        /// The default of -1 commits at once; 0 or more debounces commits. With 1000, three edits
        /// made within one second commit only the last, because each accepted edit cancels the
        /// pending delay.
        /// </summary>
        public int SaveOnEntryDelayInMilliseconds
        {
            get => _saveOnEntryDelayInMilliseconds;

            set => SetProperty(ref _saveOnEntryDelayInMilliseconds, value);
        }

        public event EventHandler<bool> HasAcceptableValueChanged;

        /// <summary>
        /// Each read raises HasAcceptableValueChanged, so every binding refresh triggered by
        /// OnPropertyChanged(nameof(ShowRequired)) also notifies subscribers. It is true only when
        /// the cell is required, enabled and invalid.
        /// </summary>
        public bool ShowRequired
        {
            get
            {
                var shouldDisplay = Required && IsEnabled && !IsValid;
                HasAcceptableValueChanged?.Invoke(this, shouldDisplay);
                return shouldDisplay;
            }
        }

        public bool ShouldFirePropertyChangedOnUpdate
        {
            get => Info.ShouldFirePropertyChangedOnUpdate;
            set => Info.ShouldFirePropertyChangedOnUpdate = value;
        }

        public bool ShouldDisplayShowOnMobileWarning
        {
            get => Info.ShouldDisplayShowOnMobileWarning;
            set => Info.ShouldDisplayShowOnMobileWarning = value;
        }

        public bool ShouldDisplaySortOrder
        {
            get => Info.ShouldDisplaySortOrder;
            set => Info.ShouldDisplaySortOrder = value;
        }

        public int? UserDefinedFieldId
        {
            get => Info.UserDefinedFieldId;
            set => Info.UserDefinedFieldId = value;
        }

        public string UserDefinedType
        {
            get => Info.UserDefinedType;
            set => Info.UserDefinedType = value;
        }

        public string UserDefinedTable
        {
            get => Info.UserDefinedTable;
            set => Info.UserDefinedTable = value;
        }

        public bool AllowFVSEditing
        {
            get => Info.AllowFVSEditing;
            set => Info.AllowFVSEditing = value;
        }

        public bool AllowRequiredToChange
        {
            get => Info.AllowRequiredToChange;
            set => Info.AllowRequiredToChange = value;
        }

        public bool AllowEditableToChange
        {
            get => Info.AllowEditableToChange;
            set => Info.AllowEditableToChange = value;
        }

        public bool AllowShowOnMobileToChange
        {
            get => Info.AllowShowOnMobileToChange;
            set => Info.AllowShowOnMobileToChange = value;
        }

        /// <summary>
        /// May be null at construction, but ShouldValueChange and OnValueChangedAsync call it
        /// without a null check, so it must be set before Value is assigned.
        /// </summary>
        public THandler ValueHandler { get; set; }
        public string PropertyName
        {
            get => Info.PropertyName;
            set => Info.PropertyName = value;
        }
        public string EntityType
        {
            get => Info.EntityType;
            set => Info.EntityType = value;
        }

        protected const int STANDARD_SAVE_DELAY = 1000;
        private int _saveOnEntryDelayInMilliseconds = -1;
        protected T _oldValue, _value;
        private bool _isLoading;

        public bool IsValid { get; protected set; } = true;

        /// <summary>
        /// Stores the initial value directly in _value, bypassing the Value setter, so no save or
        /// change events occur. Validity is judged against default(T) as the old value, and a null
        /// handler counts as valid.
        /// </summary>
        public PropertyCellViewModel(T value, THandler valueHandler, TInfo info) : base(info)
        {
            TokenSource = new CancellationTokenSource();

            ValueHandler = valueHandler;

            MaxLength = -1;

            _value = value;
            IsValid = ValueHandler?.IsValid(default(T), value) ?? true;
        }

        /// <summary>
        /// Drops the handler and the remembered old value before the base release runs.
        /// </summary>
        protected override void ReleaseManagedResources()
        {
            ValueHandler = default;
            _oldValue = default;

            base.ReleaseManagedResources();
        }

        /// <summary>
        /// Lets callers refresh the binding explicitly, for example when
        /// ShouldFirePropertyChangedOnUpdate is off and commits stay silent.
        /// </summary>
        public virtual void TriggerValueBinding()
        {
            OnPropertyChanged(nameof(Value));
        }

        public bool IsEditable
        {
            get => Info.IsEditable;
            // Writes the flag to the info first, then lets the overridable hook enable or disable
            // the cell.
            set
            {
                Info.IsEditable = value;
                OnEditableOnMobileChanged(value);
            }
        }

        protected virtual void OnEditableOnMobileChanged(bool newValue)
        {
            IsEnabled = newValue;
        }

        public T Value
        {
            get => GetValue();
            set => SetValueHelper(value);
        }

        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value, OnIsLoadingChanged);
        }

        protected virtual void OnIsLoadingChanged(bool newValue) { }

        /// <summary>
        /// Uses default(T) as the "empty" marker. For T=int, a Value of 0 returns the converted
        /// fallback. Convert.ChangeType needs IConvertible values and throws when converting null
        /// to a value type.
        /// </summary>
        public U GetValueOrDefault<U>(T valueToReturnIfIsDefault)
        {
            if (EqualityComparer<T>.Default.Equals(Value, default(T)))
            {
                return ConvertValue<U>(valueToReturnIfIsDefault);
            }

            return ConvertValue<U>(Value);
        }

        protected V ConvertValue<V>(T original)
        {
            return (V)Convert.ChangeType(original, typeof(V));
        }

        protected virtual T GetValue() => _value;
        protected virtual void SetValue(T value) => _value = value;

        protected CancellationTokenSource TokenSource { get; set; }

        /// <summary>
        /// Cancelling makes the pending Task.Delay end as canceled, so its OnlyOnRanToCompletion
        /// continuation never runs. A new source is required because a cancelled one stays
        /// cancelled.
        /// </summary>
        protected virtual void CancelAndResetToken()
        {
            TokenSource.Cancel();
            TokenSource = new CancellationTokenSource();
        }

        private void SetValueHelper(T newValue)
        {
            // A supplied SetValueAsync replaces the whole normal path: no ShouldValueChange, no
            // delay and no commit happen here, and the returned task is not awaited.
            if(SetValueAsync != null)
            {
                SetValueAsync(this, newValue).ConfigureAwait(false);
                return;
            }

            // Compares against the committed Value, not any value still waiting in a delay.
            if (!ShouldValueChange(Value, newValue))
            {
                return;
            }

            if (SaveOnEntryDelayInMilliseconds >= 0)
            {
                CancelAndResetToken();

                // The continuation reads newValue captured at this call, so only the last
                // uncancelled edit is committed.
                Task.Delay(SaveOnEntryDelayInMilliseconds, TokenSource.Token).ContinueWith
                (
                    t =>
                    {
                        PerformSetValueAfterShouldChangeCheck(newValue);
                    },
                    TaskContinuationOptions.OnlyOnRanToCompletion
                );

                return;
            }

            PerformSetValueAfterShouldChangeCheck(newValue);
        }

        /// <summary>
        /// Being public, it lets callers commit a value without the handler's ShouldChange check.
        /// It passes the _value field, not GetValue(), to OnValueChanged.
        /// </summary>
        public virtual void PerformSetValueAfterShouldChangeCheck(T newValue)
        {
            SetValue(newValue);
            OnValueChanged(_value);

            if (ShouldFirePropertyChangedOnUpdate)
            {
                OnPropertyChanged(nameof(Value));
            }
        }

        public Func<IPropertyCellViewModel, T, Task> SetValueAsync { get; set; }

        public void ResetValue()
        {
            ResetValueHelper();
        }

        /// <summary>
        /// Overrides the notification flag only for the duration of the reset. With a non-negative
        /// delay the deferred commit reads the flag after it has been restored.
        /// </summary>
        public void ResetValue(bool shouldFirePropertyChanged)
        {
            var shouldStillFired = ShouldFirePropertyChangedOnUpdate;
            ShouldFirePropertyChangedOnUpdate = shouldFirePropertyChanged;

            ResetValueHelper();

            ShouldFirePropertyChangedOnUpdate = shouldStillFired;
        }

        /// <summary>
        /// Resetting goes through Value, so it follows the same checks, delay and save path.
        /// Exceptions thrown synchronously along that path are swallowed.
        /// </summary>
        protected virtual void ResetValueHelper()
        {
            try
            {
                Value = default;
            }
            catch (Exception)
            {
            }
        }

        protected virtual bool PerformValidation(T oldValue, T newValue) => true;

        /// <summary>
        /// Updates IsValid before the commit only for required cells. _oldValue is recorded even
        /// when the handler rejects the change.
        /// </summary>
        protected virtual bool ShouldValueChange(T oldValue, T newValue)
        {
            if (Required)
            {
                IsValid = ValueHandler.IsValid(oldValue, newValue) && PerformValidation(oldValue, newValue);
                OnPropertyChanged(propertyName: nameof(ShowRequired));
            }

            _oldValue = oldValue;
            return ValueHandler.ShouldChange(oldValue, newValue);
        }

        private void OnValueChanged(T newValue)
        {
            // Validity is recomputed on every committed change, through both the handler's
            // IsValid and PerformValidation.
            IsValid = (ValueHandler?.IsValid(_oldValue, newValue) ?? true) && PerformValidation(_oldValue, newValue);
            OnPropertyChanged(propertyName: nameof(ShowRequired));

            // Without a ValueChangedAsync delegate the built-in save pipeline runs; a supplied
            // delegate replaces it entirely. Neither task is awaited.
            if (ValueChangedAsync == null)
            {
                OnValueChangedAsync(newValue).ConfigureAwait(false);
                return;
            }
            
            ValueChangedAsync(newValue).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns the raw field boxed; subclasses may override it to persist a different
        /// representation.
        /// </summary>
        protected virtual object GetValueForSaveEntity() => _value;

        public Func<T, Task> ValueChangedAsync { get; set; }

        protected async virtual Task OnValueChangedAsync(T newValue)
        {
            // Item2 becomes the last-updated date whether or not the save is skipped; Item1 true
            // means no save at all.
            var results = await ValueHandler.ShouldPerformValueSave(_oldValue, newValue, Info);
            UpdateLastUpdateDate(results.Item2);

            if (results.Item1)
            {
                return;
            }

            // Steps run in order: save with the current UTC ticks, let the handler react, then
            // replace EntityId with the database's translated id. ValueChanged fires only when all
            // of these complete.
            await ValueHandler.SaveEntityProperty(Info, GetValueForSaveEntity(), DateTime.UtcNow.Ticks);

            await ValueHandler.HandleChange(Info, _oldValue, newValue, Required);

            Info.EntityId = await ValueHandler.Database.TranslateId(Info.EntityType, Info.EntityId);

            ValueChanged?.Invoke(this, new EventArgs());
        }

        public event EventHandler ValueChanged;

        public override void SetTitleLocalized(string key = null)
        {
            // Uses the explicit key first, then LocalizationKey, then PropertyName. If all are
            // null or empty, the title is left unchanged.
            var keyToUse = key ?? LocalizationKey ?? PropertyName;

            if (!string.IsNullOrEmpty(keyToUse))
            {
                SetTitle(Localizer?.GetLabel(keyToUse));
            }
        }

        protected override void OnTitleChanged(string newValue) => AddOnToTitle(newValue);

        /// <summary>
        /// For a title "Name", sort order 3 and the warning flag on, the result is "Name [3] - Show
        /// on mobile set to false". The result is written straight to _title, and only when at
        /// least one suffix applies.
        /// </summary>
        public void AddOnToTitle(string currentTitle)
        {
            if (string.IsNullOrEmpty(currentTitle))
            {
                return;
            }

            if (ShouldDisplaySortOrder)
            {
                currentTitle = $"{currentTitle} [{SortOrder}]";
            }

            if (ShouldDisplayShowOnMobileWarning)
            {
                currentTitle += " - Show on mobile set to false";
            }

            if (ShouldDisplaySortOrder || ShouldDisplayShowOnMobileWarning)
            {
                _title = currentTitle;
            }
        }

        public void SetFVSData(string type, string propertyName)
        {
            // Unlike the pass-through properties, this tolerates a missing or mismatched info by
            // doing nothing.
            if (Info == null)
            {
                return;
            }

            Info.FVS_EntityType = type;
            Info.FVS_PropertyName = propertyName;
        }

        protected virtual void UpdateLastUpdateDate(DateTime newValue)
        {
            // Only infos that are PropertyCellInfo<T> carry LastUpdated; other info types ignore
            // the date.
            if (Info is PropertyCellInfo<T> lastUpCellInfo)
            {
                lastUpCellInfo.LastUpdated = newValue;
            }
        }

        /// <summary>
        /// These untyped accessors box the value, handler and info; the generic overloads cast them
        /// through PerformCast.
        /// </summary>
        public object GetPropertyValue() => Value;
        public TResult GetPropertyValue<TResult>() => PerformCast<TResult>(GetPropertyValue());
        public object GetPropertyHandler() => ValueHandler;
        public THandle GetPropertyHandler<TResult, THandle>()
            where THandle : IValueHandler<TResult>
        {
            return PerformCast<THandle>(GetPropertyHandler());
        }

        public object GetPropertyInfo() => Info;

        public TResultInfo GetPropertyInfo<TResult, TResultInfo>()
            where TResultInfo : IPropertyCellInfo<TResult>
        {
            return PerformCast<TResultInfo>(GetPropertyInfo());
        }
    }
}
