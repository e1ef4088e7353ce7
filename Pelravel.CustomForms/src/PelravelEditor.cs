using Xamarin.Forms;

namespace Pelravel.CustomForms
{
    /// <summary>
    /// Editor with the same state-coloured border and forced casing as PelravelEntry.
    /// </summary>
    public class PelravelEditor : Editor
    {
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(PelravelEditor), PelravelColor.Gray);
        public static readonly BindableProperty DisabledBorderColorProperty =
            BindableProperty.Create(nameof(DisabledBorderColor), typeof(Color), typeof(PelravelEditor), PelravelColor.LightGray);
        public static readonly BindableProperty FocusedBorderColorProperty =
            BindableProperty.Create(nameof(FocusedBorderColor), typeof(Color), typeof(PelravelEditor), PelravelColor.Blue);
        public static readonly BindableProperty CaseSensitivityProperty =
            BindableProperty.Create(nameof(CaseSensitivity), typeof(CaseSensitivity), typeof(PelravelEditor), CaseSensitivity.Normal);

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

        public bool ShouldMonitorCaseSensitivity { get; set; } = true;

        /// <summary>
        /// When true, text longer than MaxLength is cut when the editor is attached to its native
        /// control.
        /// </summary>
        public bool ShouldTruncateTextByMaxLength { get; set; }

        /// <summary>
        /// Asks the layout to measure the editor again, so it grows with its text.
        /// </summary>
        public void Invalidate()
        {
            InvalidateMeasure();
        }
    }
}
