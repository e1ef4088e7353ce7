using Xamarin.Forms;

namespace Pelravel.CustomForms
{
    /// <summary>
    /// Entry with a border whose colour follows its state (focused over disabled over normal) and
    /// an optional forced casing of the typed text.
    /// </summary>
    public class PelravelEntry : Entry
    {
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(PelravelEntry), PelravelColor.Gray);
        public static readonly BindableProperty DisabledBorderColorProperty =
            BindableProperty.Create(nameof(DisabledBorderColor), typeof(Color), typeof(PelravelEntry), PelravelColor.LightGray);
        public static readonly BindableProperty FocusedBorderColorProperty =
            BindableProperty.Create(nameof(FocusedBorderColor), typeof(Color), typeof(PelravelEntry), PelravelColor.Blue);
        public static readonly BindableProperty CaseSensitivityProperty =
            BindableProperty.Create(nameof(CaseSensitivity), typeof(CaseSensitivity), typeof(PelravelEntry), CaseSensitivity.Normal);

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

        public CaseSensitivity CaseSensitivity
        {
            get => (CaseSensitivity)GetValue(CaseSensitivityProperty);
            set => SetValue(CaseSensitivityProperty, value);
        }

        /// <summary>
        /// When false, CaseSensitivity is not applied to the typed text.
        /// </summary>
        public bool ShouldMonitorCaseSensitivity { get; set; } = true;
    }
}
