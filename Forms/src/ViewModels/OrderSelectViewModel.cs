using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Common.Attributes;
using Common.Database;
using Common.Helpers;

using Forms.Providers;
using Forms.Views;

using ViewModels;

namespace Forms.ViewModels
{
    /// <summary>
    /// Picks one of the technician's orders for a new item (an appointment, a punch clock, ...);
    /// CollectData gives the picked order's id, 0 when the page is left without one.
    /// </summary>
    [ViewType(typeof(EntityListPage))]
    public class OrderSelectViewModel : PickListViewModel<int, ICellViewModel>
    {
        private readonly bool _includeUnscheduledAppointments;

        public OrderSelectViewModel(string itemTypeString, bool includeUnscheduledAppointments)
            : base(x => x?.IsAdded ?? false, x => x.EntityId, 1)
        {
            ItemTypeString = itemTypeString;
            _includeUnscheduledAppointments = includeUnscheduledAppointments;
            LocalizationKey = LLR.Instance.MobileSelectOrderKey;
            Icon = ImagesHelper.Instance.OrderTab;
            SearchEnabled = true;
        }

        /// <summary>
        /// What the picked order is for.
        /// </summary>
        public string ItemTypeString { get; }

        public override async Task LoadData()
        {
            var lines = await DM.CDB.GetOrderListLines(MobileApp.CurrentApp.CurrentTechId, _includeUnscheduledAppointments) ?? new List<Common.Models.OrderListCellData>();
            var cells = new List<ICellViewModel>();
            foreach (var line in lines.Where(x => x.OrderId.HasValue).GroupBy(x => x.OrderId.Value).Select(x => x.First()))
            {
                if (await CanSelect(line.OrderId.Value))
                {
                    cells.Add(CellProvider.Instance.GetOrderCellViewModel(line, false));
                }
            }

            await ResetAsync(cells);
        }

        /// <summary>
        /// Whether the order may be picked for the item; any order by default.
        /// </summary>
        protected virtual Task<bool> CanSelect(int orderId) => Task.FromResult(true);
    }
}
