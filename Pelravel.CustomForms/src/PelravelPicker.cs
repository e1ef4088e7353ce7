using System;
using Pelravel.Common.Visual;
using Pelravel.Localization.Interfaces;
using Xamarin.Forms;

namespace Pelravel.CustomForms
{
    /// <summary>
    /// Picker with a state-coloured border and a right-hand image that can show its items in a
    /// searchable list dialog instead of the plain one.
    /// </summary>
    public class PelravelPicker : Picker
    {
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(PelravelPicker), PelravelColor.Gray);
        public static readonly BindableProperty DisabledBorderColorProperty =
            BindableProperty.Create(nameof(DisabledBorderColor), typeof(Color), typeof(PelravelPicker), PelravelColor.LightGray);
        public static readonly BindableProperty FocusedBorderColorProperty =
            BindableProperty.Create(nameof(FocusedBorderColor), typeof(Color), typeof(PelravelPicker), PelravelColor.Blue);
        public static readonly BindableProperty RightImageProperty =
            BindableProperty.Create(nameof(RightImage), typeof(string), typeof(PelravelPicker), null);

        public PelravelPicker() : this(null)
        {
        }

        /// <summary>
        /// A non-empty displayMemberPath names the item property whose value is shown.
        /// </summary>
        public PelravelPicker(string displayMemberPath)
        {
            if (!string.IsNullOrEmpty(displayMemberPath))
            {
                ItemDisplayBinding = new Binding(displayMemberPath);
            }

            Focused += (sender, e) =>
            {
                if (ShouldShowPickerDialogOnFocus)
                {
                    Picker_OnClicked?.Invoke(this, EventArgs.Empty);
                }
            };
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public Color DisabledBorderColor
        {
            get => (Color)GetValue(DisabledBorderColorProperty);
            set => SetValue(DisabledBorderColorProperty, value);
        }

        public Color FocusedBorderColor
        {
            get => (Color)GetValue(FocusedBorderColorProperty);
            set => SetValue(FocusedBorderColorProperty, value);
        }

        public string RightImage
        {
            get => (string)GetValue(RightImageProperty);
            set => SetValue(RightImageProperty, value);
        }

        /// <summary>
        /// True opens PelravelSearchListDialog on a tap; false opens the plain list.
        /// </summary>
        public bool DisplaySearchDialog { get; set; } = true;

        public bool DisplaySearchFromMainUI { get; set; }

        /// <summary>
        /// Search shows only when enabled and the item count is above MinItemsBeforeDialogSearchEnabled.
        /// </summary>
        public bool IsDialogSearchEnabled { get; set; } = true;

        public int? MinItemsBeforeDialogSearchEnabled { get; set; }

        public string DialogTitle { get; set; }

        public bool IsAnimated { get; set; }

        public IViewLocalization Localization { get; set; }

        /// <summary>
        /// Turns an item into the row shown in the search dialog; a null result falls back to the
        /// item's text.
        /// </summary>
        public Func<object, DisplayItem> ConvertToDisplayItemFunction { get; set; }

        /// <summary>
        /// Raised on focus when ShouldShowPickerDialogOnFocus is set, to show a page of its own.
        /// </summary>
        public EventHandler Picker_OnClicked { get; set; }

        public bool ShouldShowPickerDialogOnFocus { get; set; }
    }
}
