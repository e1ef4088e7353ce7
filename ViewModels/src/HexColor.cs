/*
 * Holds shared color values as "#AARRGGBB" strings, where the first hex pair is alpha (00 is
 * transparent, FF is opaque) and the next three pairs are red, green and blue. They are static
 * readonly fields, not constants, so they are read at run time and can't serve as attribute
 * arguments or switch labels.
 */
namespace ViewModels
{
	public static class HexColor
	{
		/// <summary>
		/// Has the same value as CellViewModel's default background.
		/// </summary>
		public static readonly string TransparentHex = "#00000000";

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
	}
}
