/*
 * Builds the list of form cells shown for an inventory order line, returning nothing unless the
 * user may view inventory. It works out the edit rights once and opens a property session on
 * CellProvider for the line. It then adds each field with a rising order number, adding the price
 * and cost cells only under the PRICING view right. Finally it closes the session and drops any
 * null cells.
 */
using Common.Models;
using Common.Models.Generated;
using LLR = Common.Helpers.LLR;
using ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common.Helpers;
using Common.Database;
using Forms.Providers;

namespace Forms.FieldProviders
{
  public class BaseInventoryFieldProvider: BaseOrderLineFieldProvider, IInventoryFieldProvider
  {
    #region IInventoryFieldProvider Members
    public virtual async Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModels(OrderLine obj, int orderId, List<FieldVisibilitySettings> visibilitySettings, bool allowEditWithRights)
    {
      List<IPropertyCellViewModel> retval = new List<IPropertyCellViewModel>();

      // Returns before the property session is opened, so there is nothing to reset on this path.
      if(!PermissionManager.Instance.HasRight<Inventory>(RightAction.View))
        return retval;

      // Opened before any cell is created and closed by ResetPropertySession near the end, so all
      // the Create calls run inside this one session.
      CellProvider.Instance.InitalizeForPropertySession(obj.Id, "OrderLine");

      // A lesser Edit right (RightState.Any) counts only for a line not yet saved, which has a
      // negative Id. For example, Id -5 can be edited with that right, but Id 12 needs the full
      // Edit right.
      bool hasRightToEditInventory = allowEditWithRights && (PermissionManager.Instance.HasRight<Inventory>(RightAction.Edit) || (PermissionManager.Instance.HasRight<Inventory>(RightAction.Edit, RightState.Any) && obj.Id < 0));

      retval.Add(await CreateDescriptionField(visibilitySettings, 10, hasRightToEditInventory, obj.Description, null, LLR.Instance.MobileOrderLineInventoryDescriptionKey, true));

      if(obj.SourceWarehouseId != null)
      {
        Warehouse sourceWarehouse = await DM.CDB.GetByIdAsync<Warehouse>(obj.SourceWarehouseId);
        // This cell is always read-only. If the warehouse is not found, the text is just " - ".
        retval.Add(await CreateStringField<OrderLine>(visibilitySettings.FirstOrDefault(x => x.FieldName == "SourceWarehouseId"), 20, false, "SourceWarehouseId", $"{sourceWarehouse?.WarehouseNumber} - {sourceWarehouse?.Description}"));
      }

      retval.Add(await CreateItemNumberField(visibilitySettings, 30, hasRightToEditInventory, obj.ItemNumber));

      // Status, segment and repair item use their own edit checks instead of
      // hasRightToEditInventory.
      retval.Add(await CreateStatusField<Inventory>(visibilitySettings, 35, CanEditOrderLineStatus<Inventory>(obj.Id, allowEditWithRights), obj.OrderLineStatusId, null));

      retval.Add(await CreateSegmentField(visibilitySettings, 40, CanEditOrderSegmentPicker<Inventory>(obj.Id, allowEditWithRights), orderId, obj.OrderSegmentId));

      retval.Add(await CreateRepairItemField<OrderLine>(visibilitySettings, 50, CanEditRepairItemPicker<Inventory>(obj.Id, allowEditWithRights), orderId, obj.Id, obj.RepairItemId));

      retval.Add(await CreateQuantityField(visibilitySettings, 60, hasRightToEditInventory, obj.Quantity));

      retval.Add(await CreatePromiseDateField(visibilitySettings, 70, hasRightToEditInventory, obj.PromiseDate));

      retval.Add(await CreateSMCostTypeField(visibilitySettings, 80, hasRightToEditInventory, obj.SMCostTypeId, obj.VistaSMCo, "M"));

      // Price and cost cells appear only with the PRICING read right.
      if(PermissionManager.Instance.HasRight<Inventory>(RightAction.View, "PRICING"))
      {
        // Uses the same new-line rule as the general edit right, applied to the PRICING right.
        bool hasRightToEditInventoryUnitPriceCost = allowEditWithRights && (PermissionManager.Instance.HasRight<Inventory>(RightAction.Edit, "PRICING") || (PermissionManager.Instance.HasRight<Inventory>(RightAction.Edit, "PRICING", RightState.Any) && obj.Id < 0));

        retval.Add(await CreateUnitPriceField(visibilitySettings, 91, hasRightToEditInventoryUnitPriceCost, obj.UnitPrice));

        retval.Add(await CreateUnitCostField(visibilitySettings, 92, hasRightToEditInventoryUnitPriceCost, obj.UnitCost));
      }

      retval.Add(await CreateNotesField(visibilitySettings, 100, hasRightToEditInventory, obj.Notes, -1));

      CellProvider.Instance.ResetPropertySession();

      // Any Create call that yielded null is left out of the result.
      return retval.Where(x => x != null);
    }

    #endregion
  }
}
