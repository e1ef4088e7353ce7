/*
 * Holds the forty palette colours as static readonly fields, each parsed from its hex string when
 * the class is initialized. ColorViewPhone builds its grid by reflection, reading the field named
 * by a hue plus a shade digit (e.g. "Red" + 2 gives Red2) for shades 0 to 4 across its eight hues.
 * Renaming or removing a field, or turning it into a property, makes GetField return null, and
 * that constructor then throws.
 */
using Xamarin.Forms;

namespace SignaturePad.Forms
{
    /// <summary>
    /// The palette of the colour views: eight hues in five shades each, read by their XAML as
    /// x:Static values. Row 0 holds the strongest shades; Black0 is the canvas's starting stroke colour.
    /// </summary>
    public static class Colors
    {
        /// <summary>
        /// Shade 0 is grid row 0 in ColorViewPhone, and a hue's column is its index in that view's
        /// Hues array, so Black0 is the top-left swatch.
        /// </summary>
        public static readonly Color Black0 = Color.FromHex("#000000");
        public static readonly Color Red0 = Color.FromHex("#D32F2F");
        public static readonly Color Orange0 = Color.FromHex("#F57C00");
        public static readonly Color Yellow0 = Color.FromHex("#FBC02D");
        public static readonly Color Green0 = Color.FromHex("#388E3C");
        public static readonly Color Blue0 = Color.FromHex("#1976D2");
        public static readonly Color Purple0 = Color.FromHex("#7B1FA2");
        public static readonly Color Pink0 = Color.FromHex("#C2185B");

        /// <summary>
        /// Shade 1 is grid row 1. A swatch lands under its shade-0 swatch because the column comes
        /// from the hue's index, not from the order of fields here.
        /// </summary>
        public static readonly Color Black1 = Color.FromHex("#424242");
        public static readonly Color Red1 = Color.FromHex("#B71C1C");
        public static readonly Color Orange1 = Color.FromHex("#E65100");
        public static readonly Color Yellow1 = Color.FromHex("#F57F17");
        public static readonly Color Green1 = Color.FromHex("#1B5E20");
        public static readonly Color Blue1 = Color.FromHex("#0D47A1");
        public static readonly Color Purple1 = Color.FromHex("#4A148C");
        public static readonly Color Pink1 = Color.FromHex("#880E4F");

        /// <summary>
        /// Shade 2 is grid row 2.
        /// </summary>
        public static readonly Color Black2 = Color.FromHex("#757575");
        public static readonly Color Red2 = Color.FromHex("#F44336");
        public static readonly Color Orange2 = Color.FromHex("#FF9800");
        public static readonly Color Yellow2 = Color.FromHex("#FFEB3B");
        public static readonly Color Green2 = Color.FromHex("#4CAF50");
        public static readonly Color Blue2 = Color.FromHex("#2196F3");
        public static readonly Color Purple2 = Color.FromHex("#9C27B0");
        public static readonly Color Pink2 = Color.FromHex("#E91E63");

        /// <summary>
        /// Shade 3 is grid row 3.
        /// </summary>
        public static readonly Color Black3 = Color.FromHex("#BDBDBD");
        public static readonly Color Red3 = Color.FromHex("#E57373");
        public static readonly Color Orange3 = Color.FromHex("#FFB74D");
        public static readonly Color Yellow3 = Color.FromHex("#FFF176");
        public static readonly Color Green3 = Color.FromHex("#81C784");
        public static readonly Color Blue3 = Color.FromHex("#64B5F6");
        public static readonly Color Purple3 = Color.FromHex("#BA68C8");
        public static readonly Color Pink3 = Color.FromHex("#F06292");

        /// <summary>
        /// Shade 4 is the last row, since ColorViewPhone's loop stops before shade 5.
        /// </summary>
        public static readonly Color Black4 = Color.FromHex("#EEEEEE");
        public static readonly Color Red4 = Color.FromHex("#FFCDD2");
        public static readonly Color Orange4 = Color.FromHex("#FFE0B2");
        public static readonly Color Yellow4 = Color.FromHex("#FFF9C4");
        public static readonly Color Green4 = Color.FromHex("#C8E6C9");
        public static readonly Color Blue4 = Color.FromHex("#BBDEFB");
        public static readonly Color Purple4 = Color.FromHex("#E1BEE7");
        public static readonly Color Pink4 = Color.FromHex("#F8BBD0");
    }
}
