/*
 * Number-entry cells that filter input: each TextChanged event checks the new text against a regex
 * and the AllowNegativeValue flag, and restores the previous text when it fails. The base cell
 * binds Value through a double converter. The decimal, float and integer subclasses rebind the
 * same property with their own converter, and the integer cell also swaps in a regex that forbids
 * a decimal point.
 */
using System;
using Forms.ViewModels;
using Pelravel.CustomForms;
using ViewModels;
using Xamarin.Forms;
using System.Text.RegularExpressions;
using Common.Helpers;

namespace Forms.Views
{
    public class EntityPropertyNumberCell : CustomPropertyCellBase
    {
        protected PelravelEntry EntryItem;
        
        /// <summary>
        /// Matches partial input as it is typed: "", "-", ".", "-." and "12.5" all pass, while
        /// "12.3.4" or "1a" fail.
        /// </summary>
        private Regex   _numericOnly = new Regex(@"^-?\d*\.?\d*$");
        public bool AllowNegativeValue
        {
            get { return (bool)GetValue(AllowNegativeValueProperty); }
            set { SetValue(AllowNegativeValueProperty, value); }
        }

        /// <summary>
        /// Defaults to true, so negative values are accepted unless a binding or setter turns this
        /// off.
        /// </summary>
        public static readonly BindableProperty AllowNegativeValueProperty =
            BindableProperty.Create(nameof(AllowNegativeValue), typeof(Boolean), typeof(EntityPropertyNumberCell), true,
                BindingMode.OneWay);

        public EntityPropertyNumberCell()
        {
            EntryItem = new PelravelEntry
            {
                Keyboard = Keyboard.Numeric,
                MaxLength = SettingsAbstraction.Instance?.MobileNumericCharacterLimit ?? 15
            };

            EntryItem.SetBinding(Entry.TextProperty, "Value", BindingMode.TwoWay, new NullableNumberToStringConverter<double>());
            EntryItem.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled");

            EntryItem.TextChanged += EntryItem_TextChanged;
            AddChild(EntryItem);
        }

        private void EntryItem_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = e.NewTextValue;
            var oldTextValue = e.OldTextValue;

            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            // A lone minus sign with negatives turned off empties the field rather than restoring
            // the previous text.
            if (string.Equals("-", text) && !AllowNegativeValue)
            {
                EntryItem.Text = string.Empty;
                return;
            }


            if (!Validated(text))
            {
                EntryItem.Text = oldTextValue;
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (!(BindingContext is IPropertyCellViewModel vm))
            {
                return;
            }

            // A disabled cell keeps the settings-based limit even when the view model supplies
            // one.
            if (vm.IsEnabled && vm.MaxLength > 0)
            {
                EntryItem.MaxLength = vm.MaxLength;
            }
        }

        protected string InputRegex
        {
            set { _numericOnly = new Regex(value); }
        }

        bool Validated(string entry)
        {
            if (entry.StartsWith("-") && !AllowNegativeValue)
            {
                return false;
            }

            return _numericOnly.IsMatch(entry);
        }
    }

    public class EntityPropertyDecimalCell : EntityPropertyNumberCell
    {
        public EntityPropertyDecimalCell()
        {
            // Calling SetBinding again on the same Text property replaces the binding made by the
            // base constructor, so values convert as decimal instead of double.
            this.EntryItem.SetBinding(Entry.TextProperty, "Value", BindingMode.Default, new NullableNumberToStringConverter<decimal>());
        }
    }

    public class EntityPropertyFloatCell : EntityPropertyNumberCell
    {
        public EntityPropertyFloatCell()
        {
            this.EntryItem.SetBinding(Entry.TextProperty, "Value", BindingMode.Default, new NullableNumberToStringConverter<float>());
        }
    }

    public class EntityPropertyIntegerCell : EntityPropertyNumberCell
    {
        public EntityPropertyIntegerCell()
        {
            // Example: "-42" passes, while "4.2" fails and the entry reverts to its previous text.
            InputRegex = @"^-?\d*$";
            this.EntryItem.SetBinding(Entry.TextProperty, "Value", BindingMode.Default, new NullableNumberToStringConverter<int>());
        }
    }
}
