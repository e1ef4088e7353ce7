/*
 * Builds the ordered list of property cells shown for a purchase order item. The caller must hold
 * a view right on purchase orders before anything is built. Each field's visibility setting is
 * looked up by field name, its cell is built through a helper that wraps a cell factory in
 * CellBuilder.Build, and it gets a fixed sort position. One edit flag, computed from the order's
 * completion state and the user's edit rights, is shared by most editable cells. Helpers that
 * decline to build a cell return null, and those entries are dropped before sorting.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Common.Database;
using Common.Extensions;
using Common.Helpers;
using Common.Models.Generated;
using Forms.Helpers;
using Forms.Providers;
using Forms.ViewModels;
using ViewModels;
using static Common.Database.DM;
using IPropertyCellViewModel = ViewModels.IPropertyCellViewModel;

namespace Forms.FieldProviders
{
    /// <summary>
    /// Base implementation of IPurchaseOrderItemFieldProvider. GetCellViewModels and
    /// CreateTotalCostField are virtual, so a derived provider can replace the whole list or only
    /// the total cost cell.
    /// </summary>
    public class BasePurchaseOrderItemFieldProvider : BaseEntityFieldProvider, IPurchaseOrderItemFieldProvider
    {
        public virtual async Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModels(PurchaseOrderItem obj, int orderId, List<FieldVisibilitySettings> fieldVisibilitySettings, bool allowEditWithRights)
        {
            var retval = new List<IPropertyCellViewModel>();
            // Without any view right on purchase orders the result is an empty list, and no
            // property session is started.
            if (!PermissionManager.Instance.HasRightAnyTarget<PurchaseOrder>(RightAction.View, RightState.Any))
                return retval;

            // The session opened here with the item's Id stays open until the reset just before
            // returning, so every cell below is created inside it.
            CellProvider.Instance.InitalizeForPropertySession(obj.Id, nameof(PurchaseOrderItem));
            // && binds tighter than ||, so the rule is: the order is not completed (null counts as
            // not completed) and either there is an Edit right in any state, or there is an Edit
            // right for New/InProgress and the item's Id is negative. For example, a user with
            // only the New/InProgress right can edit item -3 but not item 15.
            var hasRightToEditPurchaseOrderItem =
            obj.PurchaseOrder.Completed != true
            && (
                PermissionManager.Instance.HasRight<PurchaseOrder>(RightAction.Edit, RightState.Any) ||
                PermissionManager.Instance.HasRight<PurchaseOrder>(RightAction.Edit, (RightState.New | RightState.InProgress))
                    && obj.Id < 0
                );

            // The order number is always shown read-only. Its visibility setting is still looked
            // up under the PurchaseOrderItem entity type.
            retval.Add(await CreateStringField<PurchaseOrderItem>(GetPOItemFVS(fieldVisibilitySettings, nameof(PurchaseOrder.PurchaseOrderNumber)),
                10, false, nameof(PurchaseOrder.PurchaseOrderNumber), obj.PurchaseOrder.PurchaseOrderNumber));

            retval.Add(await CreateSegmentField(GetPOItemFVS(fieldVisibilitySettings, nameof(PurchaseOrderItem.OrderSegmentId)),
                20, hasRightToEditPurchaseOrderItem, orderId, obj.OrderSegmentId));

            retval.Add(CreateItemNumberField(GetPOItemFVS(fieldVisibilitySettings, nameof(PurchaseOrderItem.ItemNumber)), 30, hasRightToEditPurchaseOrderItem, obj.Inventory,
                "ItemNumber", obj));
            // The trailing argument is 60 when the settings report Vista and 1000 otherwise. The
            // Notes cell further down passes maxLength -1 instead.
            retval.Add(await CreateStringField<PurchaseOrderItem>(GetPOItemFVS(fieldVisibilitySettings, nameof(PurchaseOrderItem.Description)),
                40, hasRightToEditPurchaseOrderItem, nameof(PurchaseOrderItem.Description), obj.Description,
                SettingsAbstraction.Instance.IsVista ? 60 : 1000));

            var unitsOfMeasure = await CDB.GetAllCodesForListAsync<UnitOfMeasure>();
            retval.Add(CreateUnitOfMeasureField(GetPOItemFVS(fieldVisibilitySettings, nameof(PurchaseOrderItem.UnitOfMeasureId)),
                50, hasRightToEditPurchaseOrderItem, obj.UnitOfMeasureId, unitsOfMeasure));

            retval.Add(await CreateBoolField<PurchaseOrderItem>(GetPOItemFVS(fieldVisibilitySettings, nameof(PurchaseOrderItem.Receiving)),
                60, hasRightToEditPurchaseOrderItem, nameof(PurchaseOrderItem.Receiving), obj.Receiving));

            // The conditional keeps a null count as null and passes any other value on as
            // decimal?.
            retval.Add(await CreateDecimalNumberField<PurchaseOrderItem>(GetPOItemFVS(fieldVisibilitySettings, nameof(PurchaseOrderItem.UnitCount)),
                70, hasRightToEditPurchaseOrderItem, nameof(PurchaseOrderItem.UnitCount), obj.UnitCount != null ? (decimal?)obj.UnitCount : null));

            retval.Add(await CreateDecimalNumberField<PurchaseOrderItem>(GetPOItemFVS(fieldVisibilitySettings, nameof(PurchaseOrderItem.UnitCost)),
                80, hasRightToEditPurchaseOrderItem, nameof(PurchaseOrderItem.UnitCost), obj.UnitCost != null ? (decimal?)obj.UnitCost : null));

            // Total cost is formatted with the current culture's currency format, e.g. 12.5
            // becomes "$12.50" under en-US. This cell is never editable.
            retval.Add(CreateTotalCostField(GetPOItemFVS(fieldVisibilitySettings, nameof(PurchaseOrderItem.TotalCost)), 85, false,
                obj.TotalCost.ToString("C", CultureInfo.CurrentCulture)));

            // Under Vista, cost types are filtered by the current technician's VistaSMCo;
            // otherwise an empty filter is passed.
            var smCostTypes = await CDB.GetAllCodesForListAsync<SMCostType>(SettingsAbstraction.Instance.IsVista ? $"{nameof(SMCostType.VistaSMCo)} = {MobileApp.CurrentApp.CurrentTechVistaSMCo}" : string.Empty);
            retval.Add(CreateSMCostTypeField(GetPOItemFVS(fieldVisibilitySettings, nameof(PurchaseOrderItem.SMCostTypeId)),90, hasRightToEditPurchaseOrderItem, obj.SMCostTypeId, smCostTypes));

            retval.Add(await CreateStringField<PurchaseOrderItem>(GetPOItemFVS(fieldVisibilitySettings, nameof(PurchaseOrderItem.Notes)),
                110, hasRightToEditPurchaseOrderItem, nameof(PurchaseOrderItem.Notes), obj.Notes, maxLength: -1));
            CellProvider.Instance.ResetPropertySession();
            // Null cells are removed here. The rest are ordered by SortOrder: 10, 20, 30, 40, 50,
            // 60, 70, 80, 85, 90, 110.
            return retval.Where(x => x != null).OrderBy(x => x.SortOrder);
        }

        protected FieldVisibilitySettings GetPOItemFVS(IEnumerable<FieldVisibilitySettings> visibilitySettings, string fieldName)
        {
            // Returns the first non-deleted setting for PurchaseOrderItem with this field name, or
            // null when there is none.
            return visibilitySettings.FirstOrDefault(x => x.EntityType == nameof(PurchaseOrderItem) && x.FieldName == fieldName && !x.IsDeleted);
        }

        protected IPropertyCellViewModel CreateItemNumberField(FieldVisibilitySettings fvs, int sortOrder, bool hasEditRights, Inventory inventory,
            string propertyName, PurchaseOrderItem obj)
        {
            // With no linked inventory the label shows the item's own ItemNumber; otherwise it
            // shows the inventory number and description.
            return CellBuilder.Build(fvs, () => new PurchaseOrderItemInventorySelectionCellViewModel(inventory == null ? $"{LLR.Instance.Inventory}: {obj.ItemNumber}" : $"{LLR.Instance.Inventory}: {inventory?.InventoryNumber}, {inventory?.Description}", obj)
            {
                PropertyName = propertyName,
                EntityType = nameof(PurchaseOrderItem),
            }, sortOrder, isEditable: hasEditRights);
        }

        protected IPropertyCellViewModel CreateUnitOfMeasureField(FieldVisibilitySettings fvs, int sortOrder, bool hasEditRights, int? selectedId, IEnumerable<UnitOfMeasure> unitsOfMeasure)
        {
            // The missing-data check runs when the picker invokes it. It is true when a stored id
            // is not among the loaded units, e.g. selectedId 7 against ids {1, 2}.
            return CellBuilder.Build(fvs, () => CellProvider.Instance.GetPicker(nameof(PurchaseOrderItem.UnitOfMeasureId), selectedId, unitsOfMeasure, false, false, false,
                        LLR.Instance.MobileMeasurementUnit, isMissingDataCheck: () => selectedId.HasValue && !unitsOfMeasure.Any(uom => uom.Id == selectedId)),
                       sortOrder, isEditable: hasEditRights);
        }

        protected IPropertyCellViewModel CreateSMCostTypeField(FieldVisibilitySettings fvs, int sortOrder, bool hasEditRights, int? selectedId, IEnumerable<SMCostType> costTypes)
        {
            // Returning null here hides the cell; GetCellViewModels filters the null out.
            if (!fvs.GetShowOnMobile())
                return null;

            return CellBuilder.Build(fvs, () => CellProvider.Instance.GetPicker(nameof(PurchaseOrderItem.SMCostTypeId), selectedId, costTypes, false, false, false,
                        LLR.Instance.SMCostType, isMissingDataCheck: () => selectedId.HasValue && !costTypes.Any(ct => ct.Id == selectedId)),
                sortOrder, isEditable: hasEditRights);
        }

        public virtual IPropertyCellViewModel CreateTotalCostField(FieldVisibilitySettings fvs, int sortOrder, bool hasEditRights, string totalCost)
        {
            return CellBuilder.Build(fvs, () => CellProvider.Instance.GetUpdateableStringDisplay(nameof(PurchaseOrderItem.TotalCost), totalCost),
                    sortOrder, isEditable: true);
        }

        protected async Task<IPropertyCellViewModel> CreateSegmentField(FieldVisibilitySettings segmentFVS, int sortOrder, bool hasRightToEdit, int orderId, int? orderSegmentId, bool defaultFVSShow = true)
        {
            // The segment cell needs a view right on OrderSegment and a visible setting.
            // defaultFVSShow is passed to GetShowOnMobile and is true unless the caller overrides
            // it.
            if (PermissionManager.Instance.HasRight<OrderSegment>(RightAction.View, RightState.Any) && segmentFVS.GetShowOnMobile(defaultFVSShow))
            {
                if (hasRightToEdit && segmentFVS.GetEditableOnMobile())
                {
                    // The picker is built only when the edit flag and the setting's
                    // editable-on-mobile value both allow it. Its options are the open segments
                    // for the order, fetched with the current segment id.
                    var segments = await CDB.GetOpenOrderSegments(orderId, orderSegmentId);
                    return CellBuilder.Build(segmentFVS, () => CellProvider.Instance.GetPicker(nameof(PurchaseOrderItem.OrderSegmentId), orderSegmentId, segments, false, false, false,
                        LLR.Instance.SegmentNumberKey, isMissingDataCheck: () => orderSegmentId.HasValue && !segments.Any(s => s.Id == orderSegmentId)),
                        30, isEditable: true);
                }
                else
                {
                    // In the read-only branch only the current segment is read, by Id, using a
                    // parameterised query on the SQLite connection.
                    var currentSegment = await ((MobileSQLiteAsyncConnection)CDB).FindWithQueryAsync<OrderSegment>("SELECT Id,SegmentNumber, Description, LastIntegratedDateTime " +
                                                         $"FROM {nameof(OrderSegment)} WHERE {nameof(OrderSegment.Id)} = ?", orderSegmentId);

                    return CellBuilder.Build(segmentFVS, () => CellProvider.Instance.GetDisplayString(nameof(PurchaseOrderItem.OrderSegmentId), DisplayStringHelper.Instance.GetDisplayString(currentSegment)),
                        sortOrder, isEditable: true);
                }
            }
            // Reached when the OrderSegment view right is missing or the setting hides the field.
            return null;
        }
    }
}
