/*
 * A ViewCell with a bindable ShowDisclosure flag that is false by default, plus a hex color parser
 * for subclasses that falls back to a default.
 */
using System;
using Xamarin.Forms;

namespace Pelravel.CustomForms {
    public class PelravelViewCell : ViewCell {
        public static readonly BindableProperty ShowDisclosureProperty =
            BindableProperty.Create("ShowDisclosure", typeof(bool), typeof(PelravelViewCell), false);

        public bool ShowDisclosure {
            get { return (bool)GetValue(ShowDisclosureProperty); }
            set { SetValue(ShowDisclosureProperty, value); }
        }

        /// <summary>
        /// Null or whitespace input yields defaultColor, as does input whose parse throws
        /// FormatException. defaultColor is parsed without a guard.
        /// </summary>
        protected Color GetColor(string desiredColor, string defaultColor) {
            if (String.IsNullOrWhiteSpace(desiredColor)) {
                return Color.FromHex(defaultColor);
            }

            try {
                return Color.FromHex(desiredColor);
            } catch (FormatException) {
                return Color.FromHex(defaultColor);
            }
        }
    }
}
