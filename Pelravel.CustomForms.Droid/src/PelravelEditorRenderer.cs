/*
 * Connects a PelravelEditor to the native Android edit text. When an element is attached, the
 * renderer copies its text into the control, hooks its focus events, and applies the border,
 * scroll bar, text color and case-based input filters. Focus changes and property changes both
 * lead to SetBorderColor, which rebuilds a stroked rectangle background from the element's current
 * enabled and focused state. Input filters are cleared when an old element is detached or the
 * renderer is disposed. They are rebuilt when MaxLength or CaseSensitivity changes. Focus changes
 * are also passed to the shared OrientationHelper instance.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Java.Lang;
using Pelravel.CustomForms.Droid.Extensions;
using Pelravel.CustomForms.Droid.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using AColor = Android.Graphics.Color;
using AView = Android.Views.View;
using Size = Xamarin.Forms.Size;

[assembly: ExportRenderer(typeof(Pelravel.CustomForms.PelravelEditor), typeof(Pelravel.CustomForms.Droid.PelravelEditorRenderer))]
namespace Pelravel.CustomForms.Droid
{
    /// <summary>
    /// Renders a PelravelEditor as a native edit text with a stroked border whose color follows
    /// enabled and focus state, plus case input filters.
    /// </summary>
    public class PelravelEditorRenderer : EditorRenderer
    {
        public PelravelEditorRenderer(Context context) : base(context) { }

        /// <summary>
        /// Typed view of base.Element. The as-cast yields null when the attached element is not a
        /// PelravelEditor.
        /// </summary>
        protected PelravelEditor Element => base.Element as PelravelEditor;

        /// <summary>
        /// Removes the focus handlers that OnElementChanged added, so the element no longer calls
        /// back into this renderer. It also strips the input filters from the control before the
        /// base class tears it down.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (Element != null)
                {
                    Element.Focused -= OnElementFocusChanged;
                    Element.Unfocused -= OnElementFocusChanged;
                }

                if (Control != null)
                    Control.ClearInputFilters();
            }

            base.Dispose(disposing);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            var newText = e.NewElement?.Text;

            // Example: with MaxLength 10 and a 14-character text, newText keeps the first 10
            // characters and is written back to the new element after the base call. A MaxLength
            // of 0 or below turns truncation off.
            if (Element.ShouldTruncateTextByMaxLength && Element.MaxLength > 0 && newText != null && newText.Length > Element.MaxLength)
                newText = newText.Substring(0, Element.MaxLength);

            if (Control != null)
            {
                // A null element text is treated as empty, so the comparison and the selection
                // length never see null.
                var safeText = Element.Text ?? "";
                // The control is written only when its text differs, so the cursor is not moved
                // when nothing changed.
                if (Control.Text != safeText)
                {
                    Control.Text = safeText;
                    //Position cursor at end of text to match behavior of iOS Entry.
                    Control.SetSelection(Math.Min(Control.Text.Length, safeText.Length));
                }
            }

            base.OnElementChanged(e);

            // Handlers on the old element are removed before handlers are added to the new one, so
            // a reused renderer does not react twice to one focus change.
            if (e.OldElement != null)
            {
                e.OldElement.Focused -= OnElementFocusChanged;
                e.OldElement.Unfocused -= OnElementFocusChanged;

                if (Control != null)
                    Control.ClearInputFilters();
            }

            if (e.NewElement != null)
            {
                e.NewElement.Text = newText;

                Element.Focused += OnElementFocusChanged;
                Element.Unfocused += OnElementFocusChanged;
                SetBorderColor();
                SetIsScrollEnabled();
                SetTextColor();

                if (Control != null)
                {
                    // Any case mode other than Normal turns off keyboard suggestions. The flag is
                    // OR-ed in, so the rest of the input type is kept.
                    if (Element.CaseSensitivity != CaseSensitivity.Normal)
                        Control.InputType |= Android.Text.InputTypes.TextFlagNoSuggestions;

                    Control.SetInputFilters(Element.CaseSensitivity, Element.ShouldMonitorCaseSensitivity);
                }
            }
        }

        /// <summary>
        /// If a disabled editor receives focus, it is unfocused at once. The border is then
        /// recomputed, and the focus state is passed to the orientation helper.
        /// </summary>
        void OnElementFocusChanged(object sender, FocusEventArgs e)
        {
            if (e.IsFocused && !Element.IsEnabled)
                Element.Unfocus();

            SetBorderColor();
            OrientationHelper.Intance.SetCurrentOrientationBasedOnCellFocus(e.IsFocused);
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == Xamarin.Forms.View.IsEnabledProperty.PropertyName)
                Enabled = Element.IsEnabled;

            if (e.PropertyName == Xamarin.Forms.Editor.TextColorProperty.PropertyName)
                SetTextColor();

            if (e.PropertyName == PelravelEditor.BorderColorProperty.PropertyName)
                SetBorderColor();

            if (e.PropertyName == Xamarin.Forms.View.IsEnabledProperty.PropertyName)
                SetBorderColor();

            // A change to either property rebuilds the filter set from the element's current case
            // settings.
            if (e.PropertyName == InputView.MaxLengthProperty.PropertyName || e.PropertyName == PelravelEditor.CaseSensitivityProperty.PropertyName)
                Control.SetInputFilters(Element.CaseSensitivity, Element.ShouldMonitorCaseSensitivity);
        }

        void SetIsScrollEnabled() => Control.VerticalScrollBarEnabled = true;

        /// <summary>
        /// Focused color wins over disabled color, which wins over the normal border color. For
        /// example, a disabled element that is focused shows FocusedBorderColor. Each call replaces
        /// the background with a new rectangle that has a 5-pixel stroke.
        /// </summary>
        void SetBorderColor()
        {
            var color = Element.BorderColor;

            if (!Element.IsEnabled)
                color = Element.DisabledBorderColor;

            if (Element.IsFocused)
                color = Element.FocusedBorderColor;

            using (var shape = new ShapeDrawable(new RectShape()))
            {
                shape.Paint.Color = color.ToAndroid();
                shape.Paint.StrokeWidth = 5f;
                shape.Paint.SetStyle(global::Android.Graphics.Paint.Style.Stroke);
                Control.SetBackground(shape);
            }
        }

        void SetTextColor() => Control.SetTextColor(Element.TextColor.ToAndroid());
    }
}
