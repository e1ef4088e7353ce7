/*
 * A picker cell for choosing an order line. It formats lines for display and keeps the order id
 * and the current line id. GetOrderLine finds the ActualTime for the cell's EntityId, then opens
 * an OrderLineListViewModel page for the order, service tech and current line. It stores the id
 * that CollectData returns, then disposes the list and pops the page. A flag blocks a second run
 * while one is in progress.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Common.Database;
using Common.Helpers;
using Common.Models.Generated;
using Forms.Views;
using ViewModels;

namespace Forms.ViewModels
{
    public class OrderLinePickerCellViewModel : EntityPickerCellViewModel<Common.Models.Generated.OrderLine, global::ViewModels.Infos.PickerCellInfo<Common.Models.Generated.OrderLine>, EntityPickerValueHandler<Common.Models.Generated.OrderLine>>
    {
		int _orderId;
		int _orderLineId;
		bool _gettingLine;

		public OrderLinePickerCellViewModel(
			int orderLineId, 
			int orderId,			
			IEnumerable<OrderLine> lines
		) : base(null, lines, new EntityPickerValueHandler<OrderLine>(), DependencyManager.GetInfo(x => x.CreatePickerProperty<OrderLine>()))
		{
			_orderId = orderId;
			_orderLineId = orderLineId;
		}

		static string OrderLineDisplayString(object o)
		{
			var ol = (OrderLine)o;

			var extends = new List<string>();

			// ServiceTech lines return early, so they show segment details and never the line's
			// own item number or description.
			if (ol.LineType == "ServiceTech")
			{
				var segment = ol.OrderSegment;
				// With IsVista set, a segment lacking LastIntegratedDateTime shows the new-segment
				// text instead of its number.
				extends.Add($"{LLR.Instance.SegmentNumber}: {(SettingsAbstraction.Instance.IsVista && segment.LastIntegratedDateTime == null ? LLR.Instance.MobileNewSegment : segment.SegmentNumber)}");

				if (!string.IsNullOrWhiteSpace(segment.Description))
				{
					extends.Add(segment.Description);
				}

				return string.Join(" - ", extends);
			}

			// Blank parts are skipped: item "A1" with an empty description gives "A1", and both
			// blank give "".
			if (!string.IsNullOrWhiteSpace(ol.ItemNumber))
			{
				extends.Add(ol.ItemNumber);
			}

			if (!string.IsNullOrWhiteSpace(ol.Description))
			{
				extends.Add(ol.Description);
			}

			return string.Join(" - ", extends);
		}

		async Task GetOrderLine()
		{
			// A call made while an earlier one is still awaiting returns here, so only one list
			// page is pushed at a time.
			if(_gettingLine)
			{
				return;
			}

			_gettingLine = true;

			try
			{
				var actualtime = await DM.CDB.FindAsync<ActualTime>(EntityId);

				// A null ServiceTechId is passed to the list as 0.
				int serviceTechId = actualtime.ServiceTechId ?? 0;

				var vm2 = new OrderLineListViewModel(
					_orderId,
					serviceTechId,
					_orderLineId
				);

				await FormsNavigator.Instance.PushPageAsync(ViewFactory.CreatePage(vm2), false);

				// The returned id replaces the stored one, so the next opening starts from the
				// chosen line.
				_orderLineId = await vm2.CollectData();
				vm2.Dispose();

				await FormsNavigator.Instance.PopPageAsync(false);
			}catch { }

			// The flag is cleared after the try block, so a call that threw inside it does not
			// block later calls.
			_gettingLine = false;
		}
	}
}
