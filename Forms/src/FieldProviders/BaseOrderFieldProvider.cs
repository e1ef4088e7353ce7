/*
 * Builds the list of property cells shown for an order. It returns an empty list unless the user
 * may view orders and an order is given; otherwise, for each field, it looks up that field's
 * visibility setting by entity type and field name and adds a cell from CellBuilder when the
 * setting allows display on mobile. Each cell gets a numeric position from 5 to 130 and is
 * editable only when the edit-right check passes. The shared CellProvider session is switched to
 * the customer while the customer cells are built, then set back to the order. Reasons,
 * priorities, the ordering contact and equipment are loaded from CDB before their cells are built.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Common.Database.DM;
using Common.Extensions;
using Common.Helpers;
using Common.Models.Generated;
using Forms.Helpers;
using Forms.ViewModels;
using ViewModels;

namespace Forms.FieldProviders
{
	/// <summary>
	/// The method is virtual so that a subclass can replace or extend the cell list.
	/// </summary>
	public class BaseOrderFieldProvider : IOrderFieldProvider
	{
		public async virtual Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModels(
			Order obj, List<FieldVisibilitySettings> visibilitySettings)
		{
			var retval = new List<IPropertyCellViewModel>();

			// The view right must cover all three states; without it, or with a null order, the
			// caller gets an empty list rather than null.
			if (!PermissionManager.Instance.HasRight<Order>(RightAction.View, (RightState.New | RightState.InProgress)
				| RightState.Completed) || obj == null)
			{
				return retval;
			}

			// The session is keyed by order Id and type name, and it must be set before any order
			// cell is built.
			Providers.CellProvider.Instance.InitalizeForPropertySession(obj.Id, nameof(Order));
			// An Id below zero, for example -1, is treated as an order that has not been saved
			// yet.
			var isNewOrder = obj.Id < 0;
			// Editing is allowed with the edit right for all states, or for a new order when the
			// right covers only New and InProgress. For example, with the narrower right, Id -3
			// gives true and Id 42 gives false.
			var hasRightToEditOrder = PermissionManager.Instance.HasRight<Order>(RightAction.Edit,
					(RightState.New | RightState.InProgress) | RightState.Completed)
				|| (PermissionManager.Instance.HasRight<Order>(RightAction.Edit, (RightState.New | RightState.InProgress)) && isNewOrder);

			if (obj.Customer != null)
			{
				// Customer cells are built under a customer session. The session is set back to
				// the order at the end of this block so that later cells use the order Id.
				Providers.CellProvider.Instance.InitalizeForPropertySession(obj.Customer.Id, nameof(Customer));

				var customerFVS_1 = visibilitySettings?
						.FirstOrDefault(x => x.EntityType == nameof(Customer) && x.FieldName == nameof(Customer.CustomerNumber));
				if (customerFVS_1.GetShowOnMobile(false))
				{
					// When IsJobTypeWorkOrder is true, the customer number is shown under the
					// job-number label; otherwise the label argument is null.
					retval.Add(CellBuilder.Build(customerFVS_1,
						() => Providers.CellProvider.Instance.GetDisplayString(
							nameof(Customer.CustomerNumber),
							obj.Customer.CustomerNumber,
							obj.IsJobTypeWorkOrder == true ? LLR.Instance.JobNumberLabel : null),
						5));
				}

				var customerFVS_2 = visibilitySettings?
						.FirstOrDefault(x => x.EntityType == nameof(Customer) && x.FieldName == nameof(Customer.CustomerName));
				if (customerFVS_2.GetShowOnMobile(false))
				{
					retval.Add(CellBuilder.Build(customerFVS_2,
						() => Providers.CellProvider.Instance.GetDisplayString(
							nameof(Customer.CustomerName),
							obj.Customer.CustomerName,
							obj.IsJobTypeWorkOrder == true ? LLR.Instance.JobDescriptionLabel : null),
						6, maxLength: 100));
				}

				Providers.CellProvider.Instance.InitalizeForPropertySession(obj.Id, nameof(Order));
			}

			var customerPOFVS = visibilitySettings?
					.FirstOrDefault(x => x.EntityType == nameof(Order) && x.FieldName == nameof(Order.CustomerPO));
			if (customerPOFVS.GetShowOnMobile())
			{
				retval.Add(CellBuilder.Build(customerPOFVS,
					() => Providers.CellProvider.Instance.GetString(nameof(Order.CustomerPO), obj.CustomerPO, 150),
					10, maxLength: 50, isEditable: hasRightToEditOrder));
			}

			var jobNumberFVS = visibilitySettings?
					.FirstOrDefault(x => x.EntityType == nameof(Order) && x.FieldName == nameof(Order.JobNumber));
			if (jobNumberFVS.GetShowOnMobile())
			{
				retval.Add(CellBuilder.Build(jobNumberFVS,
					() => Providers.CellProvider.Instance.GetString(nameof(Order.JobNumber), obj.JobNumber, 150),
					20, maxLength: 50, isEditable: hasRightToEditOrder));
			}

			var orderDateFVS = visibilitySettings?
					.FirstOrDefault(x => x.EntityType == nameof(Order) && x.FieldName == nameof(Order.OrderDate));
			if (orderDateFVS.GetShowOnMobile())
			{
				retval.Add(CellBuilder.Build(orderDateFVS,
					() => Providers.CellProvider.Instance.GetDate(nameof(Order.OrderDate), obj.OrderDate),
					30, isEditable: hasRightToEditOrder));
			}

			var orderNumberFVS = visibilitySettings?
					.FirstOrDefault(x => x.EntityType == nameof(Order) && x.FieldName == nameof(Order.OrderNumber));
			if (orderNumberFVS.GetShowOnMobile())
			{
				// The real order number is shown unless the app is on Vista and the order was
				// never integrated. For example, on Vista with LastIntegratedDateTime null, the
				// new-order text is shown instead.
				retval.Add(CellBuilder.Build(orderNumberFVS,
					() => Providers.CellProvider.Instance.GetDisplayString(nameof(Order.OrderNumber), !SettingsAbstraction.Instance.IsVista || obj.LastIntegratedDateTime != null ? obj.OrderNumber : LLR.Instance.MobileNewOrder ),
					40, maxLength: 50, isEditable: hasRightToEditOrder));
			}

			var SLADateFVS = visibilitySettings?
					.FirstOrDefault(x => x.EntityType == nameof(Order) && x.FieldName == nameof(Order.SLADate));
			if (SLADateFVS.GetShowOnMobile())
			{
				retval.Add(CellBuilder.Build(SLADateFVS,
					() => Providers.CellProvider.Instance.GetDate(nameof(Order.SLADate), obj.SLADate),
					50, isEditable: hasRightToEditOrder));
			}

			// Reasons are loaded even when the cell stays hidden, because both the picker and its
			// missing-data check capture this list.
			var callReasons = await CDB.GetAllCodesForListAsync<Reason>();
			var callReasonFVS = visibilitySettings?
					.FirstOrDefault(x => x.EntityType == nameof(Order) && x.FieldName == nameof(Order.ReasonId));
			// Because && binds tighter than ||, the cell shows when the setting allows it, or,
			// outside Vista, when the order has a reason or is new.
			if (callReasonFVS.GetShowOnMobile(false) || (obj.ReasonId != null || isNewOrder) && !SettingsAbstraction.Instance.IsVista)
			{
				// The missing-data check flags a ReasonId with no match in the loaded list, for
				// example ReasonId 7 when no reason has Id 7.
				retval.Add(CellBuilder.Build(callReasonFVS,
					() => Providers.CellProvider.Instance.GetPicker(
						nameof(Order.ReasonId), obj.ReasonId, callReasons, true,
						false, false, LLR.Instance.CallReason,
						isMissingDataCheck: () =>
							obj.ReasonId != null && !callReasons.Any(cr => cr.Id == obj.ReasonId)),
					60, isEditable: hasRightToEditOrder));
			}

			var callPriorities = await CDB.GetAllCodesForListAsync<CallPriority>();
			var priorityFVS = visibilitySettings?
					.FirstOrDefault(x => x.EntityType == nameof(Order) && x.FieldName == nameof(Order.PriorityId));
			// Unlike the reason cell, this condition ignores Vista: any set PriorityId or a new
			// order shows the cell.
			if (priorityFVS.GetShowOnMobile(false) || obj.PriorityId != null || isNewOrder)
			{
				retval.Add(CellBuilder.Build(priorityFVS,
					() => Providers.CellProvider.Instance.GetPicker(
						nameof(Order.PriorityId), obj.PriorityId, callPriorities, true,
						false, false, LLR.Instance.Priority,
						isMissingDataCheck: () =>
							obj.PriorityId != null && !callPriorities.Any(cp => cp.Id == obj.PriorityId)),
					70, isEditable: hasRightToEditOrder));
			}

			var shipToAttentionFVS = visibilitySettings?
					.FirstOrDefault(x => x.EntityType == nameof(Order) && x.FieldName == nameof(Order.ShipToAttention));
			if (shipToAttentionFVS.GetShowOnMobile(false))
			{
				retval.Add(CellBuilder.Build(shipToAttentionFVS,
					() => Providers.CellProvider.Instance.GetDisplayString(
						nameof(Order.ShipToAttention), obj.ShipToAttention),
					80, maxLength: 250, isEditable: hasRightToEditOrder));
			}

			var sitePhoneFVS = visibilitySettings?
					.FirstOrDefault(x => x.EntityType == nameof(Order) && x.FieldName == nameof(Order.SitePhone));
			if (sitePhoneFVS.GetShowOnMobile(false))
			{
				// Phone and extension are merged by FormatPhoneNumber into one display string.
				retval.Add(CellBuilder.Build(sitePhoneFVS,
					() => Providers.CellProvider.Instance.GetDisplayString(
						nameof(Order.SitePhone),
						FormatPhoneNumber(obj)),
					90, maxLength: 150, isEditable: hasRightToEditOrder));
			}

			var siteEmailFVS = visibilitySettings?
					.FirstOrDefault(x => x.EntityType == nameof(Order) && x.FieldName == nameof(Order.SiteEmail));
			if (siteEmailFVS.GetShowOnMobile(false))
			{
				retval.Add(CellBuilder.Build(siteEmailFVS,
					() => Providers.CellProvider.Instance.GetDisplayString(
						nameof(Order.SiteEmail), obj.SiteEmail),
					100, maxLength: 150, isEditable: hasRightToEditOrder));
			}

			var orderedByFVS = visibilitySettings?
					.FirstOrDefault(x => x.EntityType == nameof(Order) && x.FieldName == nameof(Order.OrderedBy));
			if (orderedByFVS.GetShowOnMobile())
			{
				retval.Add(CellBuilder.Build(orderedByFVS,
					() => Providers.CellProvider.Instance.GetDisplayString(
						nameof(Order.OrderedBy),
						obj.OrderedBy,
						LLR.Instance.NameOnOrder),
					110, maxLength: 150, isEditable: hasRightToEditOrder));
			}

			var phoneOnOrderFVS = visibilitySettings?
					.FirstOrDefault(x => x.EntityType == nameof(Order) && x.FieldName == nameof(Order.OrderedById));
			// The is int test holds only when the nullable OrderedById has a value, so no contact
			// lookup runs without an Id.
			if (obj.OrderedById is int && phoneOnOrderFVS.GetShowOnMobile())
			{
				// If no contact is found, phone is null and the cell receives a null phone through
				// phone?.Phone.
				var phone = await CDB.GetByIdAsync<CustomerContact>(obj.OrderedById);
				var phoneCell = CellBuilder.Build(phoneOnOrderFVS,
					() => Providers.CellProvider.Instance.GetParsableString(
						nameof(Order.OrderedById),
						phone?.Phone,
						SettingsAbstraction.Instance.MobileOrderNoteParsingRegex,
						-1,
						LLR.Instance.PhoneOnOrder),
					120, maxLength: 50, isEditable: true);
				// The cell is built as editable and then locked, so the phone stays read-only
				// whatever the edit right is. A null result from CellBuilder is skipped.
				if (phoneCell != null)
				{
					phoneCell.IsEditable = false;
					retval.Add(phoneCell);
				}
			}

			if (obj.SelectedRepairItemId.HasValue)
			{
				var selectedRepairItemIdFVS = visibilitySettings?
					.FirstOrDefault(x => x.EntityType == nameof(Order) && x.FieldName == nameof(Order.SelectedRepairItemId));
				if (selectedRepairItemIdFVS.GetShowOnMobile())
				{
					// Columns come from the settings list joined with commas, or from a default
					// pair. FilterNonExistingColumnsAsync returns a list, and its first entry is
					// used as the column list.
					var displayItems = SettingsAbstraction.Instance.RepairItemPickerDisplayItems.Count > 0 ? string.Join(",", SettingsAbstraction.Instance.RepairItemPickerDisplayItems) : "InventoryNumber, Description";
					displayItems = (await Forms.Helpers.EquipmentRepairItemHelper.Instance.FilterNonExistingColumnsAsync(displayItems))[0];
					// For SelectedRepairItemId 12, this gives SELECT cols FROM `Equipment` WHERE
					// Id IN (SELECT ri.EquipmentId FROM `RepairItem` AS ri WHERE ri.Id = 12).
					var query = string.Format("SELECT {0} FROM `{1}` WHERE {2} IN (SELECT ri.{3} FROM `{4}` AS ri WHERE ri.{5} = {6})",
						displayItems, "Equipment", "Id", "EquipmentId", "RepairItem", "Id", obj.SelectedRepairItemId);
					var equipment = await CDB.FindWithQueryAsync<Equipment>(query);

					// This cell shares position 120 with the phone cell.
					retval.Add(CellBuilder.Build(selectedRepairItemIdFVS,
						() => Providers.CellProvider.Instance.GetDisplayString(
							nameof(Order.SelectedRepairItemId),
							DisplayStringHelper.Instance.GetDisplayString(equipment),
							LLR.Instance.SelectedRepairItem),
						120, maxLength: 50, isEditable: hasRightToEditOrder));
				}
			}

			var descriptionFVS = visibilitySettings?
					.FirstOrDefault(x => x.EntityType == nameof(Order) && x.FieldName == nameof(Order.Description));
			if (descriptionFVS.GetShowOnMobile(false))
			{
				retval.Add(CellBuilder.Build(descriptionFVS,
					() => Providers.CellProvider.Instance.GetString(
						nameof(Order.Description), obj.Description, maxLength: 1000),
					130, isEditable: hasRightToEditOrder));
			}

			return retval;
		}

		/// <summary>
		/// Joins phone and extension with a space. For example, phone 100 and extension 12 give
		/// "100 &lt;ext label&gt; 12", while a blank extension leaves "100 " with a trailing space.
		/// </summary>
		private string FormatPhoneNumber(Order obj) =>
			string.Join(" ",
				obj.SitePhone == null ? string.Empty : obj.SitePhone,
				string.IsNullOrWhiteSpace(obj.SiteExt) ? string.Empty : $"{LLR.Instance.MobileShortExtension} {obj.SiteExt}");
	}
}
