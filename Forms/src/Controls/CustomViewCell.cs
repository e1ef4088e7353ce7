/*
 * Base cell that gives derived cells a hex-to-Color helper with a fallback.
 */
using Pelravel.CustomForms;
using Xamarin.Forms;

namespace Forms.Controls
{
    public class CustomViewCell : PelravelViewCell
    {
        protected Color GetColor(string desiredColor, string defaultColor)
        {
            Color actualColor = default(Color);
            // If parsing desiredColor throws FormatException, defaultColor is parsed instead. That
            // second parse is outside the try block.
            try
            {
                actualColor = Color.FromHex(desiredColor);
            }
            catch (System.FormatException)
            {
                actualColor = Color.FromHex(defaultColor);
            }
            return actualColor;
        }
    }
}
