/*
 * Builds and shows an alert listing time entries that overlap labor on a given order line. It
 * gathers the order line ids of the conflicts plus the current line, fetches their orders in one
 * joined query, then writes one entry per conflict with its local date and time range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common.Database;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Pelravel.MobileServices.Abstractions;
using SQLite;

namespace Forms.Helpers
{
	public class LaborHelper
	{
		public static async Task DisplayLaborConflictAlert(int orderLineId, List<ActualTime> conflicts)
		{
			var alertText = string.Empty;
			// Conflicts without an order line id are dropped here, so they match no row later and
			// fall under the this-order label.
			var allOrderLineIds = conflicts.WhereSelect(x => x.ActualOrderLineId != null, x => x.ActualOrderLineId.Value).ToList();

			// Adding the current line means the IN list is never empty and its order is fetched
			// for the same-order check.
			allOrderLineIds.Add(orderLineId);

			// Rows deleted at any level are excluded, so those conflicts also fall back to the
			// this-order label.
			var lineSegmentOrderData = await DM.CDB.QueryAsync<LineSegmentOrderData>(
				"SELECT o.Id as OrderId, ol.Id as OrderLineId, o.ShipToName, o.OrderNumber," +
				$"o.LastIntegratedDateTime  FROM {nameof(OrderLine)} as ol " +
				$"JOIN {nameof(OrderSegment)} as os ON os.Id = ol.{nameof(OrderLine.OrderSegmentId)} " +
				$"JOIN `{nameof(Order)}` as o ON o.Id= os.{nameof(OrderSegment.OrderId)} " +
				$"WHERE ol.IsDeleted = 0 AND os.IsDeleted = 0 AND o.IsDeleted = 0 " +
				$"AND ol.Id IN ({string.Join<int>(", ", allOrderLineIds)})");

			var currentLineOrderData = lineSegmentOrderData.FirstOrDefault(x => x.OrderLineId == orderLineId);

			foreach (var conflict in conflicts)
			{
				var conflictingShiftTime = conflict.StartDateTime.UtcToLocal().ToString("d") + " " +
				                           conflict.StartDateTime.UtcToLocal().ToString("t") + " - " +
				                           conflict.EndDateTime.UtcToLocal().ToString("t");

				var conflictingOrderData =
					lineSegmentOrderData.FirstOrDefault(x => x.OrderLineId == conflict.ActualOrderLineId);

				if (conflictingOrderData == null ||
					(currentLineOrderData != null && conflictingOrderData.OrderId == currentLineOrderData.OrderId))
				{
					alertText += $"{LLR.Instance.MobileThisOrder} \n\t{conflictingShiftTime}\n";
				}

				else
				{
					// With IsVista on and no integration date yet, a new-order label replaces the
					// order number.
					alertText +=
						$"{conflictingOrderData.ShipToName} - {LLR.Instance.OrderNumber}: " +
						$"{(SettingsAbstraction.Instance.IsVista && !conflictingOrderData.LastIntegratedDateTime.HasValue ? LLR.Instance.MobileNewOrder : conflictingOrderData.OrderNumber)} \n\t{conflictingShiftTime}\n";
				}
			}

			await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileConflictingLaborEntries, alertText, LLR.Instance.Ok);
		}

		/// <summary>
		/// Query columns fill these properties by name, so the SQL aliases must match them.
		/// </summary>
		private class LineSegmentOrderData
		{
			public int OrderLineId { get; set; }
			public int OrderId { get; set; }
			public string ShipToName { get; set; }
			public string OrderNumber { get; set; }
			public DateTime? LastIntegratedDateTime { get; set; }
		}
	}
}
