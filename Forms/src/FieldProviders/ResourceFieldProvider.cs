/*
 * Builds the property cells for an order line that books a resource. A static extension resolves
 * the platform provider once through DependencyService and forwards each call to it. The provider
 * checks view rights, binds the session to the order line, adds description, segment, promise
 * date, quantity, repair item, cost type, revenue code and notes cells, then resets the session
 * and drops null cells. The revenue codes offered are those linked through EMRR to the resource or
 * its category within the resource's EM group and company.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using Common;
using Common.Models.Generated;
using Common.Helpers;
using Common.Extensions;
using Xamarin.Forms;
using ViewModels;
using Forms.Helpers;
using Forms.ViewModels;
using Forms.Providers;
using System.ComponentModel;
using Common.Models;
using Common.Database;

namespace Forms.FieldProviders
{
	public static class ResourceCellViewModels
	{
		/// <summary>
		/// Resolved when the static class is first used and shared by every later call.
		/// </summary>
		static readonly IResourceFieldProvider Provider = DependencyService.Get<IResourceFieldProvider>();
		public static Task<IEnumerable<IPropertyCellViewModel>> ResourceLineCellViewModels(this OrderLine obj, int orderId, Resource resource, List<FieldVisibilitySettings> visibilitySettings, bool allowEditWithRights)
		{
			return Provider.GetCellViewModels(obj, orderId, resource, visibilitySettings, allowEditWithRights);
		}
	}

	public class BaseResourceFieldProvider : BaseOrderLineFieldProvider, IResourceFieldProvider
	{

		public virtual async Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModels(OrderLine obj, int orderId, Resource resource, List<FieldVisibilitySettings> visibilitySettings, bool allowEditWithRights)
		{
			var retval = new List<IPropertyCellViewModel>();

			if (!PermissionManager.Instance.HasRight<Resource>(RightAction.View, RightState.Any))
				return retval;

			CellProvider.Instance.InitalizeForPropertySession(obj.Id, typeof(OrderLine).Name);

			// Editing needs both the caller's permission flag and resource edit rights.
			var hasRightToEditResource = allowEditWithRights && (PermissionManager.Instance.HasRight<Resource>(RightAction.Edit, RightState.Any) || (PermissionManager.Instance.HasRight<Resource>(RightAction.Edit, RightState.Any) && obj.Id < 0));

			
			// Description is always read-only.
			retval.Add(await CreateDescriptionField(visibilitySettings, 10, false, obj.Description, 250, default(string), true));
			retval.Add(await CreateSegmentField(visibilitySettings, 20, CanEditOrderSegmentPicker<Resource>(obj.Id, allowEditWithRights), orderId, obj.OrderSegmentId, true));
			retval.Add(await CreatePromiseDateField(visibilitySettings, 30, hasRightToEditResource, obj.PromiseDate, default(string), true));
			retval.Add(await CreateQuantityField(visibilitySettings, 40, hasRightToEditResource, obj.Quantity, default(string), true));

			retval.Add(await CreateRepairItemField<OrderLine>(visibilitySettings, 50, CanEditRepairItemPicker<Resource>(obj.Id, allowEditWithRights), orderId, obj.Id, obj.RepairItemId, default(Action<IPropertyCellViewModel>), true, false));
			retval.Add(await CreateSMCostTypeField(visibilitySettings, 60, hasRightToEditResource, obj.SMCostTypeId, MobileApp.CurrentApp.CurrentTechVistaSMCo, "E"));

			// DISTINCT collapses a code linked by both a resource row and a category row; the four
			// arguments bind in order to the four placeholders.
			var revenueCodes = await DM.CDB.QueryAsync<RevenueCode>(
				$"SELECT DISTINCT rc.{nameof(RevenueCode.Id)}, rc.{nameof(RevenueCode.CodeNumber)}, rc.{nameof(RevenueCode.Value)} " +
				$"FROM {nameof(RevenueCode)} AS rc " +
				$"INNER JOIN {nameof(EMRR)} AS emrr ON rc.{nameof(RevenueCode.Id)} = emrr.{nameof(EMRR.RevenueCodeId)} " +
				$"WHERE (emrr.{nameof(EMRR.ResourceId)} = ? OR emrr.{nameof(EMRR.ResourceCategoryId)} = ?) " +
				$"AND emrr.IsDeleted = 0 AND rc.IsDeleted = 0 AND emrr.VistaEMGroup = ? AND emrr.VistaEMCo = ? ORDER BY rc.SortOrder",
				resource.Id, resource.ResourceCategoryId, resource.VistaEMGroup, resource.VistaEMCo);

			// Matched by field name alone, and the cell is built from this single setting rather
			// than the whole list.
			var fvs = visibilitySettings.FirstOrDefault(x => x.FieldName == nameof(OrderLine.RevenueCodeId));
			if (fvs.GetShowOnMobile(false))
				retval.Add(CreateRevenueCodeField(fvs, 70, hasRightToEditResource, obj.RevenueCodeId, revenueCodes));
			retval.Add(await CreateNotesField(visibilitySettings, 80, hasRightToEditResource, obj.Notes, default(int?), default(string), true));

			// Ends the order line session once every cell is built.
			CellProvider.Instance.ResetPropertySession();

			return retval.Where(x => x != null);
		}

		/// <summary>
		/// Builds a revenue code picker from a precomputed list, so it needs no database access.
		/// </summary>
		protected IPropertyCellViewModel CreateRevenueCodeField(FieldVisibilitySettings fvs, int sortOrder, bool hasEditRights, int? selectedId, IEnumerable<RevenueCode> revenueCodes)
		{
			return CellBuilder.Build
			(
				fvs,
				() =>
				{
					// The last lambda returns true when the selected id is set but absent from the
					// list, e.g. selected 12 with codes 3 and 5.
					return CellProvider.Instance.GetPicker<RevenueCode>(nameof(OrderLine.RevenueCodeId), selectedId, revenueCodes, false, false, false, LLR.Instance.RevenueCode, null, () => { return selectedId.HasValue && !revenueCodes.Any(rc => rc.Id == selectedId); });
				},
				sortOrder,
				default(bool?),
				true,
				false,
				50,
				true,
				hasEditRights
			);
		}
	}
}
