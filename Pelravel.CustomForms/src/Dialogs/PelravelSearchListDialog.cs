using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelravel.Common.Visual;
using Xamarin.Forms;

namespace Pelravel.CustomForms.Dialogs
{
    /// <summary>
    /// Dialog listing DisplayItemSource, with an optional search box, for picking one item or
    /// several. A single pick closes it MillisecondsDelayBeforeClose after the tap; the search runs
    /// MillisecondsDelayBeforeSearch after the last keystroke.
    /// </summary>
    public class PelravelSearchListDialog : PelravelDialogBase
    {
        public PelravelSearchListDialog() : this(500, 250)
        {
        }

        public PelravelSearchListDialog(int millisecondsDelayBeforeSearch, int millisecondsDelayBeforeClose)
        {
            MillisecondsDelayBeforeSearch = millisecondsDelayBeforeSearch;
            MillisecondsDelayBeforeClose = millisecondsDelayBeforeClose;
        }

        public int MillisecondsDelayBeforeSearch { get; }

        public int MillisecondsDelayBeforeClose { get; }

        public IList<DisplayItem> DisplayItemSource { get; set; }

        public bool IsSingleSelect { get; set; }

        public bool IsSearchEnabled { get; set; }

        public string SelectedItemColor { get; set; }

        public Color BackgroundColor { get; set; }

        /// <summary>
        /// Shows the dialog; onSelected gets the selected items once it closes confirmed, and is not
        /// called when it is cancelled.
        /// </summary>
        public async Task Show(Action<IList<DisplayItem>> onSelected, bool runOnMainUi = false)
        {
            if (await ShowAndWait(runOnMainUi))
            {
                onSelected?.Invoke(DisplayItemSource?.Where(item => item.IsSelected).ToList());
            }
        }
    }
}
