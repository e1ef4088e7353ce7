using Common;
using Common.Extensions;
using Common.Helpers;
using Common.Models.Generated;

using ViewModels.Infos;

namespace Forms.ViewModels
{
    /// <summary>
    /// An earlier order of the site in the history list: its number as title, its date and
    /// description below, grouped by date. Tapping it opens the order's history.
    /// </summary>
    public class OrderHistoryCellViewModel : EntityCellViewModel
    {
        /// <summary>
        /// The order the cell shows, handed to its history page.
        /// </summary>
        public readonly Order _order;

        public OrderHistoryCellViewModel(Order order, IAppSettings appSettings)
            : base(DependencyManager.GetInfo<CellInfo>(x => x.CreateCell()), order.Id, appSettings)
        {
            _order = order;
            SetTitle(order.OrderNumber);
            Subtitle = order.OrderDate?.ToLocalTime().GetFullDateString() ?? string.Empty;
            LineThree = order.Description;
            GroupID = order.OrderDate?.ToLocalTime().ToString("d") ?? string.Empty;
            Icon = ImagesHelper.Instance.OrderTab;
            ItemTypeString = "order history";
        }
    }
}
