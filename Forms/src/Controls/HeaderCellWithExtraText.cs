/*
 * A collapsible header cell that binds its title to Title and its extra text to Subtitle.
 */
using Xamarin.Forms;

namespace Forms.Controls
{
    public class HeaderCellWithExtraText : CollapsibleHeaderCell
    {
        public HeaderCellWithExtraText()
        {
            DisplayName.SetBinding(Label.TextProperty, "Title");
            _extraText.SetBinding(Label.TextProperty, "Subtitle");
        }
    }
}
