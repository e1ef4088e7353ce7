/*
 * Supplies a single shared object that holds font family strings for three icon font styles, plus
 * named one-character strings to draw with them. The constructor reads Device.RuntimePlatform once
 * and fills SolidFont, RegularFont and BrandFont in the form that platform expects. The icon
 * properties do not depend on the platform and return fixed literals. Views set a FontFamily from
 * one of the three font properties and the Text from an icon property.
 */
using Xamarin.Forms;

namespace Forms.Helpers
{
    public class FontIconHelper
    {
        /// <summary>
        /// Stays null until Instance is first read.
        /// </summary>
        private static FontIconHelper _instance;
        /// <summary>
        /// Builds the object on first read and returns that same object on every later read; the
        /// private constructor leaves this as the only way to get one.
        /// </summary>
        public static FontIconHelper Instance => _instance ?? (_instance = new FontIconHelper());

        /// <summary>
        /// The switch has no default branch, so on any other RuntimePlatform all three font
        /// properties stay null.
        /// </summary>
        private FontIconHelper()
        {
            switch (Device.RuntimePlatform)
            {
                // Android strings take the form "asset file name#family name".
                case Device.Android:
                    SolidFont = "Font Awesome 5 Pro-Solid-900.otf#Font Awesome 5 Pro Solid";
                    RegularFont = "Font Awesome 5 Pro-Regular-400.otf#Font Awesome 5 Pro Regular";
                    BrandFont = "Font Awesome 5 Brands-Regular-400.otf#Font Awesome 5 Brands Regular";
                    break;
                // On iOS all three properties hold the same bare family name, so choosing Solid,
                // Regular or Brand makes no difference in these strings.
                case Device.iOS:
                    SolidFont = "Font Awesome 5 Pro";
                    RegularFont = "Font Awesome 5 Pro";
                    BrandFont = "Font Awesome 5 Pro";
                    break;
                case Device.UWP:
                    // UWP strings prefix the file with a path under the UWP project's Assets
                    // folder, then "#family".
                    SolidFont = "Forms.UWP/Assets/Fonts/Font Awesome 5 Pro-Solid-900.otf#Font Awesome 5 Pro";
                    RegularFont = "Forms.UWP/Assets/Fonts/Font Awesome 5 Pro-Regular-400.otf#Font Awesome 5 Pro";
                    BrandFont = "Forms.UWP/Assets/Fonts/Font Awesome 5 Brands-Regular-400.otf#Font Awesome 5 Brands Regular";
                    break;
            }
        }

        /// <summary>
        /// Get-only, so the value is fixed after the constructor runs.
        /// </summary>
        public string SolidFont { get; }

        public string RegularFont { get; }

        public string BrandFont { get; }

        /// <summary>
        /// The \x escape reads up to four hex digits, so each of these literals is a single UTF-16
        /// character; it shows as an icon only when drawn with one of the fonts above.
        /// </summary>
        public string ActualTime => "\xf2f2";

        public string Add => "\xf055";

        public string AddressCard => "\xf2bb";

        public string ArrowRight => "\xf061";

        public string Attachment => "\xf310";

        public string Calander => "\xf073";

        public string Camera => "\xf030";

        public string Cancel => "\xf00d";

        public string CellPhone => "\xf3cd";

        public string Chart => "\xf080";

        public string Check => "\xf00c";

        public string Circle => "\xf111";

        public string CircleArrowLeft => "\xf137";

        public string CircleArrowRight => "\xf138";

        public string CircleArrowUp => "\xf139";

        public string CircleArrowDown => "\xf13a";

        public string Clipboard => "\xf46d";

        public string Company => "\xf64f";

        public string Compass => "\xf14e";

        public string Component => "\xf12e";

        /// <summary>
        /// Returns the same literal as AddressCard, but the two are separate literals, so editing
        /// one leaves the other unchanged.
        /// </summary>
        public string Contact => "\xf2bb";

        public string CopyPaste => "\xf0c5";

        public string Edit => "\xf044";

        public string Email => "\xf0e0";

        public string Equipment => "\xf1b2";

        public string Ellipsis => "\xf141";

        public string EyeSlash => "\xf070";

        public string Facebook => "\xf09a";

        public string Fax => "\xf1ac";

        public string Hashtag => "\xf292";

        public string History => "\xf70e";

        public string Home => "\xf015";

        public string InfoCircle => "\xf05a";

        /// <summary>
        /// Shares its literal with Clipboard.
        /// </summary>
        public string InspectionActive => "\xf46d";

        public string InspectionComplete => "\xf46c";

        public string Inventory => "\xf466";

        public string Key => "\xf084";

        public string Map => "\xf57d";

        public string MapMarker => "\xf3c5";

        public string MapMarkerEdit => "\xf607";

        public string MeterReading => "\xf3fd";

        public string MinusCircle => "\xf056";

        public string Note => "\xf249";

        public string Order => "\xf328";

        public string PaperClip => "\xf0c6";

        public string Part => "\xf013";

        public string Pencil => "\xf040";

        public string Phone => "\xf095";

        public string PunchClock => "\xf017";

        public string Save => "\xf0c7";

        public string Scan => "\xf02a";

        public string Segment => "\xf200";

        public string Search => "\xf002";

        /// <summary>
        /// Shares its literal with Part.
        /// </summary>
        public string SettingsTab => "\xf013";

        public string Signature => "\xf5b7";

        public string ShoppingCart => "\xf07a";

        public string Star => "\xf005";

        public string Task => "\xf7d9";

        public string Tech => "\xf406";

        public string TextIcon => "\xf893";

        public string TrashCan => "\xf1f8";

        public string Truck => "\xf0d1";

        public string Twitter => "\xf099";

        public string Undo => "\xf0e2";

        public string Warning => "\xf071";
    }
}
