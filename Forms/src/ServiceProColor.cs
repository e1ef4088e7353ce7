/*
 * Holds a fixed color palette in two forms: hex strings and Xamarin.Forms Color values. Each Color
 * is parsed from the string of the same name, so changing one hex value changes both forms and
 * they cannot drift apart. Every field is static readonly and set once, when the class is first
 * used. The transparent value exists only as a string.
 */
using Xamarin.Forms;

namespace Forms
{
    public static class ServiceProColor
    {
        //These values are to be used when we want to set the value in the code...
        public static readonly string TransparentHex = "#00000000";

        /// <summary>
        /// Each string has eight hex digits with alpha first (#AARRGGBB), which is the order
        /// Color.FromHex reads for that length.
        /// </summary>
        public static readonly string OrangeHex = "#FFF89406";
        public static readonly string WhiteHex = "#FFFFFFFF";
        public static readonly string LightBlueHex = "#FFE7EEF4";
        public static readonly string BlueHex = "#FF3084BF";
        public static readonly string LightGrayHex = "#FFE9E9E9";
        public static readonly string GrayHex = "#FFD6D6D6";
        public static readonly string SearchGrayHex = "#FFC9C9CD";
        public static readonly string DarkGrayHex = "#FFB3B3B3";
        public static readonly string LabelGrayHex = "#FF8F8F95";
        public static readonly string BackgroundGrayHex = "#FFF0F1F5";
        public static readonly string MidnightGrayHex = "#FF333333";
        public static readonly string BlackHex = "#FF000000";
        public static readonly string RedHex = "#FFFF0000";
        public static readonly string LighterRedHex = "#FFFFE6E6";
        public static readonly string LightRedHex = "#FFFF4747";
        public static readonly string LimeHex = "#FF00FF00";
        public static readonly string LightGreenHex = "#FF00BB00";
        public static readonly string LightGreenDisabledHex = "#FF9EE79E";
        public static readonly string RedDisabledHex = "#FFE79FA0";

        // These values are to be used if we want to set the colors in the xaml...
        public static readonly Color Orange = Color.FromHex(OrangeHex);
        /// <summary>
        /// Static readonly fields are initialized in textual order after the strings above, so each
        /// FromHex call sees its string already assigned. Moving a Color field above its string
        /// would make it read the string before it is set.
        /// </summary>
        public static readonly Color White = Color.FromHex(WhiteHex);
        public static readonly Color LightBlue = Color.FromHex(LightBlueHex);
        public static readonly Color Blue = Color.FromHex(BlueHex);
        public static readonly Color LightGray = Color.FromHex(LightGrayHex);
        public static readonly Color Gray = Color.FromHex(GrayHex);
        public static readonly Color SearchGray = Color.FromHex(SearchGrayHex);
        public static readonly Color DarkGray = Color.FromHex(DarkGrayHex);
        public static readonly Color LabelGray = Color.FromHex(LabelGrayHex);
        public static readonly Color BackgroundGray = Color.FromHex(BackgroundGrayHex);
        public static readonly Color MidnightGray = Color.FromHex(MidnightGrayHex);
        public static readonly Color Black = Color.FromHex(BlackHex);
        public static readonly Color Red = Color.FromHex(RedHex);
        public static readonly Color LighterRed = Color.FromHex(LighterRedHex);
        public static readonly Color LightRed = Color.FromHex(LightRedHex);
        public static readonly Color Lime = Color.FromHex(LimeHex);
        public static readonly Color LightGreen = Color.FromHex(LightGreenHex);
        public static readonly Color LightGreenDisabled = Color.FromHex(LightGreenDisabledHex);
        /// <summary>
        /// A new color needs both a hex string and a Color parsed from it, placed below the
        /// strings, to keep the two forms in step.
        /// </summary>
        public static readonly Color RedDisabled = Color.FromHex(RedDisabledHex);
    }
}
