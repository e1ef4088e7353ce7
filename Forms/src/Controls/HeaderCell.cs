/*
 * A collapsible header cell with a 17-point title and a title height request of 50, whose
 * extra-text column is sized to its content.
 */
using System;

using Xamarin.Forms;

using Pelravel.CustomForms;

namespace Forms.Controls
{
    public class HeaderCell : CollapsibleHeaderCell
    {
        public HeaderCell()
        {
            DisplayName.FontSize = 17;
            DisplayName.HeightRequest = 50;
        }

        protected override Grid GenerateGrid()
        {
            var grid = base.GenerateGrid();

            // The child's position in Children is used as its column index. A result of -1 means
            // the extra text is not in the grid, so no column is resized.
            var extraTextColumn = grid.Children.IndexOf(_extraText);
            if(extraTextColumn >= 0)
            {
                grid.ColumnDefinitions[extraTextColumn].Width = GridLength.Auto;
            }

            return grid;
        }
    }
}
