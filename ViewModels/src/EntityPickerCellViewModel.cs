/*
 * Picker cells that bind a view to one entity chosen from a list. The abstract base holds the
 * change predicates, remembers the previous selection, raises the two change events, and saves the
 * chosen entity as its Id text. The filtered variant keeps the full source list and, when the
 * selected item changes, rebuilds GenericItems from the value handler's filtered set around the
 * new Id. The plain variant copies the items once and can put a null "none" row at index 0. It
 * builds one DisplayItem per entry for GenericItems and maps index selections back onto Value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Pelravel.Common.Models;
using ViewModels.Extensions;
using ViewModels.Infos;
using Pelravel.Common.Visual;

namespace ViewModels
{
    public abstract class
        BaseEntityPickerCellViewModel<T, TInfo, THandler> : PropertyCellViewModel<T, TInfo, THandler>,
            IPickerCellViewModel<T> where T : class, IIdentifiableObject where TInfo : class, IPickerCellInfo<T>
        where THandler : IPickerValueHandler<T>
    {
        /// <summary>
        /// Both predicates start out answering true for any pair of values. SelectedItem in the
        /// filtered picker and SelectedIndex in the plain picker pass them to SetProperty.
        /// </summary>
        private Func<object, object, bool> _shouldSelectedItemChange = (i, i1) => true;
        private Func<int, int, bool> _shouldIndexChange = (i, i1) => true;

        public BaseEntityPickerCellViewModel(T value, THandler valueHandler, TInfo info)
            : base(value, valueHandler, info)
        {
        }

        /// <summary>
        /// Fixes the bool argument of GetDisplayStringFunc to true, so a binding can call it with
        /// the item alone.
        /// </summary>
        public Func<object, (string, string)> GetDisplayString => (obj =>
            GetDisplayStringFunc.Invoke(obj, true));

        /// <summary>
        /// These are set only after the change events have fired. While a handler runs they still
        /// hold the selection from before the current change. PreviousSelectedIndex stays null
        /// until the first index event.
        /// </summary>
        protected T PreviousSelectedItem { get; set; }
        protected int? PreviousSelectedIndex { get; set; }

        public Func<object, object, bool> ShouldSelectedItemChange
        {
            get { return _shouldSelectedItemChange; }
            set { SetProperty(ref _shouldSelectedItemChange, value); }
        }

        public Func<int, int, bool> ShouldIndexChange
        {
            get { return _shouldIndexChange; }
            set { SetProperty(ref _shouldIndexChange, value); }
        }

        public abstract Func<object, bool, (string, string)> GetDisplayStringFunc { get; set; }
        public abstract IList GenericItems { get; set; }

        public abstract IList GetItems();

        public abstract T SelectedItem { get; set; }
        public abstract int SelectedIndex { get; set; }
        public event EventHandler<PickerChangeArgs<int>> SelectedIndexChanged;

        public void OnSelectedIndexChanged(PickerChangeArgs<int> eventArgs)
        {
            SelectedIndexChanged?.Invoke(this, eventArgs);
            PreviousSelectedIndex = eventArgs.NewValue;
        }

        public event EventHandler<PickerChangeArgs<T>> SelectedItemChanged;

        public void OnSelectedItemChanged(PickerChangeArgs<T> eventArgs)
        {
            SelectedItemChanged?.Invoke(this, eventArgs);
            PreviousSelectedItem = eventArgs.NewValue;
        }

        /// <summary>
        /// Saves the entity as the text of its Id, or null when no entity is set. For example, an
        /// entity with Id 42 is saved as "42".
        /// </summary>
        protected override object GetValueForSaveEntity()
        {
            var idObj = _value as IIdentifiableObject;
            if (idObj == null)
                return null;
            return idObj.Id.ToString();
        }
    }

    public class EntityFilteredPickerCellViewModel<T, TInfo, THandler> : BaseEntityPickerCellViewModel<T, TInfo, THandler>
        where T : class, IIdentifiableObject where TInfo : class, IPickerCellInfo<T> where THandler : IPickerValueHandler<T>
    {
        private readonly List<T> _internalList;
        private readonly bool _shouldFilter;
        private T _selectedItem;
        private Func<object, bool, (string, string)> _getDisplayStringFunc;
        private IList _genericItems;
        protected int _selectedIndex = -1;

        public EntityFilteredPickerCellViewModel(T value, IEnumerable<T> items, THandler valueHandler,
            TInfo info) : base(value, valueHandler, info)
        {
            GetDisplayStringFunc = ValueHandler.DisplayString.GetDisplayString;

            // Null items give a null _internalList, and that null is what CanPerformFiltering
            // receives.
            _internalList = items?.ToList();
            _shouldFilter = ValueHandler.CanPerformFiltering(_internalList);
            // When the handler declines to filter, construction stops here: _selectedItem stays
            // null, GenericItems is never set and Initialized stays false.
            if (!_shouldFilter)
                return;

            _selectedItem = value;
            // A null starting value filters around Id 0.
            UpdateGenericItems(value?.Id ?? default(int));

            Initialized = true;
        }

        public bool Initialized { get; set; }

        /// <summary>
        /// Copies the handler's filtered set into a new List, so GenericItems gets a fresh instance
        /// on every refresh.
        /// </summary>
        protected virtual void UpdateGenericItems(int currentId)
        {
            var list = ValueHandler.GetFilteredSet(_internalList, currentId);
            GenericItems = new List<T>(list);
        }

        public sealed override T SelectedItem
        {
            get { return _selectedItem; }
            set { SetProperty(ref _selectedItem, value, OnSelectedItemChanged, ShouldSelectedItemChange); }
        }

        /// <summary>
        /// Order matters here. Value is written and the list refiltered around the new Id before
        /// listeners hear of the change, so they already see the new list. A null item refilters
        /// around 0.
        /// </summary>
        protected virtual void OnSelectedItemChanged(T newValue)
        {
            Value = newValue;
            UpdateGenericItems(newValue?.Id ?? default(int));
            OnSelectedItemChanged(new PickerChangeArgs<T>(PreviousSelectedItem, newValue, nameof(SelectedItem)));
        }

        /// <summary>
        /// Returns the unfiltered source list, not the filtered GenericItems.
        /// </summary>
        public override IList GetItems()
        {
            return _internalList;
        }

        public sealed override Func<object, bool, (string, string)> GetDisplayStringFunc
        {
            get { return _getDisplayStringFunc; }
            set { SetProperty(ref _getDisplayStringFunc, value); }
        }

        public sealed override int SelectedIndex
        {
            get { return _selectedIndex; }
            set { SetProperty(ref _selectedIndex, value); }
        }

        public sealed override IList GenericItems
        {
            get { return _genericItems; }
            set { SetProperty(ref _genericItems, value); }
        }
    }

    public class EntityPickerCellViewModel<T, TInfo, THandler> : BaseEntityPickerCellViewModel<T, TInfo, THandler>,
        IClearable where T : class, IIdentifiableObject where TInfo : class, IPickerCellInfo<T> where THandler : IPickerValueHandler<T>
    {
        private IList _genericItems;
        private Func<object, bool, (string, string)> _getDisplayStringFunc;
        private T _selectedItem;

        /// <summary>
        /// Without items the picker keeps its empty Items list and has no display rows.
        /// </summary>
        public EntityPickerCellViewModel(T value, THandler valueHandler, TInfo info)
            : this(value, null, valueHandler, info)
        {
        }

        public EntityPickerCellViewModel(T value, IEnumerable<T> items, THandler valueHandler,
            TInfo info) : this(value, items, valueHandler, info, false)
        {
        }

        /// <summary>
        /// Starts on the item at startingIndex among items (none when out of range).
        /// </summary>
        public EntityPickerCellViewModel(int startingIndex, IEnumerable<T> items, THandler valueHandler,
            TInfo info, bool clearable = false) : this(items?.ElementAtOrDefault(startingIndex), items, valueHandler, info, clearable)
        {
        }

        /// <summary>
        /// Starts as an empty list, so GetItems and Items.IndexOf still work when the constructor
        /// got no items.
        /// </summary>
        private List<T> _items = new List<T>();
        protected int _selectedIndex = -1;

        public EntityPickerCellViewModel(T value, IEnumerable<T> items, THandler valueHandler,
            TInfo info, bool clearable) : base(value, valueHandler, info)
        {
            GetDisplayStringFunc = ValueHandler.DisplayString.GetDisplayString;
            IsClearable = clearable;

            // Null items leave Items empty, GenericItems unset, the index at -1 and IsValid
            // untouched.
            if (items == null)
                return;

            Items = items.ToList();

            // The null entry at index 0 is the "none" row of a clearable picker, and every real
            // item shifts up by one.
            if (IsClearable)
                Items.Insert(0, null);

            // Rebuilt here because the null row was inserted into the list in place, after the
            // Items setter had already run.
            GenericItems = Items.Select(x => GetDisplayItem(x, Items.IndexOf(x))).ToList();

            // Example: clearable with items [A, B] and value B gives Items [null, A, B] and index
            // 2. Clearable with value null gives 0. Non-clearable with value null gives -1, as
            // does any value not in the list.
            _selectedIndex = value != null ? Items.IndexOf(value) : IsClearable ? 0 : -1;
            IsValid = PerformValidation(null, value);
        }

        public bool IsClearable { get; }

        /// <summary>
        /// The null row gets Id -1, and a blank title or subtitle falls back to the handler's
        /// "none" texts, so the null row always shows those. The index comes from IndexOf, so a
        /// duplicated entry gets the index of its first copy.
        /// </summary>
        private DisplayItem GetDisplayItem(T item, int index)
        {
            var result = (item != null) ? GetDisplayStringFunc(item, Info.OnlyDisplayValue) : (null, null);
            return new DisplayItem(item?.Id ?? -1, index,
                                    string.IsNullOrWhiteSpace(result.Item1) ? ValueHandler.DisplayString.NoneTitleText : result.Item1,
                                    string.IsNullOrWhiteSpace(result.Item2) ? ValueHandler.DisplayString.NoneSubtitleText : result.Item2);
        }

        public List<T> Items
        {
            get { return _items; }
            set { SetProperty(ref _items, value, OnItemsChanged); }
        }

        /// <summary>
        /// HasChoices is true only for a non-null, non-empty list. A null list also clears
        /// GenericItems.
        /// </summary>
        private void OnItemsChanged(List<T> newValue)
        {
            Info.HasChoices = newValue != null && newValue.Count > 0;
            if (newValue == null)
            {
                GenericItems = null;
                return;
            }

            GenericItems = newValue.Select(x => GetDisplayItem(x, newValue.IndexOf(x))).ToList();
        }

        public override IList GetItems()
        {
            return Items;
        }

        public sealed override IList GenericItems
        {
            get { return _genericItems; }
            set { SetProperty(ref _genericItems, value); }
        }

        private void OnGenericItemsChanged(IList newValue)
        {
            Items = newValue.Cast<T>().ToList();
        }

        public sealed override Func<object, bool, (string, string)> GetDisplayStringFunc
        {
            get { return _getDisplayStringFunc; }
            set { SetProperty(ref _getDisplayStringFunc, value); }
        }

        /// <summary>
        /// The cell is enabled only when there are choices and the new flag is true. With no
        /// choices it stays disabled whatever the flag says.
        /// </summary>
        protected override void OnEditableOnMobileChanged(bool newValue)
        {
            IsEnabled = Info.HasChoices & newValue;
        }

        public sealed override T SelectedItem
        {
            get { return _selectedItem; }
            set { SetProperty(ref _selectedItem, value, OnSelectedItemChanged); }
        }

        /// <summary>
        /// Unlike the filtered picker, this does not write Value; it only raises the event.
        /// </summary>
        protected virtual void OnSelectedItemChanged(T newValue)
        {
            OnSelectedItemChanged(new PickerChangeArgs<T>(PreviousSelectedItem, newValue, nameof(SelectedItem)));
        }

        /// <summary>
        /// Writes the backing field directly, so ShouldIndexChange is not consulted and no
        /// SelectedIndexChanged event fires. Value comes from ValueHandler.Convert and the property
        /// change is raised by hand. An index outside Items makes the List indexer throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void SetSelectedIndex(int selectedIndex)
        {
            _selectedIndex = selectedIndex;
            Value = ValueHandler.Convert(Items?[selectedIndex]);
            OnPropertyChanged(nameof(SelectedIndex));
        }

        public sealed override int SelectedIndex
        {
            get { return _selectedIndex; }
            set { SetProperty(ref _selectedIndex, value, OnSelectedIndexChanged, ShouldIndexChange); }
        }

        /// <summary>
        /// A negative index is ignored for a non-clearable picker; for a clearable one it sets
        /// Value to null. The first event reports int.MinValue as the old index, because
        /// PreviousSelectedIndex starts null.
        /// </summary>
        protected virtual void OnSelectedIndexChanged(int newValue)
        {
            if (newValue < 0 && !IsClearable)
            {
                return;
            }
            
            var newItem = newValue >= 0 ? Items[newValue] : default(T);
            Value = newItem;
            OnSelectedIndexChanged(new PickerChangeArgs<int>(PreviousSelectedIndex ?? int.MinValue, newValue, nameof(SelectedIndex)));
        }

        /// <summary>
        /// Non-clearable: valid when newValue is in Items. Clearable: invalid only when newValue
        /// sits at index 0, the null row. With Items [null, A], null maps to 0 and is invalid, A
        /// maps to 1 and is valid, and an item not in the list maps to -1 and is valid.
        /// </summary>
        protected override bool PerformValidation(T oldValue, T newValue)
        {
            var newIndex = Items.IndexOf(newValue);

            if (!IsClearable)
            {
                return newIndex != -1;
            }
            else
            {
                return newIndex != 0;
            }
        }
    }
}
